using UnityEngine;

//the keeper has jumped straight up (KeeperAI gave him the speed) to a ball over his head; he lands and keeps the goal again
public class KeeperJumpUpAI : BaseAI
{
	float _startTime;

	void Start ()
	{
		GetComponent<BaseKeeper> ().disableAni = true;
		_ani.playAni ("jump", false);
		_startTime = Time.time;
	}

	void Update ()
	{
		if (Time.time - _startTime > 0.2f && GetComponent<BaseKeeper> ().ground) {
			GetComponent<BaseKeeper> ().disableAni = false;
			setAI<KeeperAI> ();
		}
	}
}
