using UnityEngine;

//a goal: the keeper stops where he is and hangs his head
public class KeeperSadAI : BaseAI
{
	void Start ()
	{
		GetComponent<BaseKeeper> ().disableAni = true;
		_ani.playAni ("sad", false);
	}

	void FixedUpdate ()
	{
		if (GetComponent<BaseKeeper> ().ground) {
			GetComponent<Rigidbody> ().velocity *= 0.9f;
		}
	}
}
