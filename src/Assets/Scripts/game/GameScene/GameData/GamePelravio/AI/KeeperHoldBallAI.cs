using UnityEngine;

//the keeper has the ball: he holds it at the point where it met him (holdPoint) and the shot has failed; with the
//keeperLoseBall shoes, once in a match, he fumbles it instead
public class KeeperHoldBallAI : BaseAI
{
	public TouchPoint holdPoint = TouchPoint.MIDDLE;
	bool _lost;

	void Start ()
	{
		GetComponent<BaseKeeper> ().disableAni = true;
		GetComponent<PlayerMove> ().stopMoveNow ();
		if (GameSession.mode == GameMode.LEAGUE && ShoesBuff.keeperLoseBall && MatchSession.instance != null && !MatchSession.instance.keeperLoseBuffWorked) {
			MatchSession.instance.keeperLoseBuffWorked = true;
			_lost = true;
			Rigidbody ballRig = _ball.GetComponent<Rigidbody> ();
			ballRig.velocity = new Vector3 (-ballRig.velocity.x * 0.3f, 2, -ballRig.velocity.z * 0.3f);
			BuffEffectHint.create (transform, 2);
			setAI<KeeperAI> ();
			return;
		}
		_ani.playAni (holdPoint == TouchPoint.LOW ? "hold_low" : holdPoint == TouchPoint.TOP ? "hold_top" : "hold", false);
		GameSession.instance.holded = true;
		if (!GameSession.instance.isWin) {
			GameSession.instance.isLose = true;
		}
	}

	void LateUpdate ()
	{
		if (_lost) {
			return;
		}
		BallTrigger trigger = GetComponentInChildren<BallTrigger> ();
		Transform point = holdPoint == TouchPoint.TOP ? trigger.topPoint : holdPoint == TouchPoint.HIGH ? trigger.highPoint : holdPoint == TouchPoint.LOW ? trigger.lowPoint : trigger.middlePoint;
		Rigidbody ballRig = _ball.GetComponent<Rigidbody> ();
		ballRig.isKinematic = true;
		_ball.transform.position = point.position + transform.forward * 0.45f;
	}
}
