using UnityEngine;

//the shot failed: the keeper is glad
public class KeeperHappyAI : BaseAI
{
	void Start ()
	{
		GetComponent<BaseKeeper> ().disableAni = true;
		_ani.playAni ("happy", true);
	}

	void FixedUpdate ()
	{
		if (GetComponent<BaseKeeper> ().ground) {
			GetComponent<Rigidbody> ().velocity *= 0.9f;
		}
	}
}
