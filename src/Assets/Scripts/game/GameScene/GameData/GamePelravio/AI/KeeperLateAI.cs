using UnityEngine;

//the ball passes the keeper too fast and too close: he reacts too late, stops and turns to watch it
public class KeeperLateAI : BaseAI
{
	void Start ()
	{
		GetComponent<BaseKeeper> ().disableAni = true;
		_ani.playAni ("late", false);
		GetComponent<PlayerMove> ().stopMoveNow ();
	}

	void Update ()
	{
		GetComponent<PlayerMove> ().looAtTarget (_ball.transform.position, 6);
		if (GameSession.instance.isLose) {
			setAI<KeeperHappyAI> ();
		}
	}
}
