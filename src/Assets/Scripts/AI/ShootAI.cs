using System.Collections;
using UnityEngine;

//the team-mate who has the ball at his feet: he waits for the player's shot (Shoot.shoot calls shoot()),
//plays the kick and sends the ball off with Shoot.realShoot
public class ShootAI : BaseAI
{
	public bool needSetBallPos = true;
	public TouchPoint touchPoint = TouchPoint.LOW;
	public bool isRunning;
	public Vector3 startForward;

	protected bool _shooting;
	protected string _shootAniName;

	protected virtual void Start ()
	{
		GetComponent<APlayer> ().disableAni = true;
		if (startForward == Vector3.zero) {
			startForward = transform.forward;
		}
		if (needSetBallPos) {
			setBallPos ();
		}
	}

	protected virtual void Update ()
	{
		if (_shooting || GameSession.instance.shooted) {
			return;
		}
		if (needSetBallPos) {
			setBallPos ();
		}
	}

	//the ball rests at the height where it touched the player, in front of him, until the shot; at the shot he steps
	//behind it on the drag's line and turns to it (his back to it for a heel kick), as a free kick's taker does
	protected virtual void setBallPos ()
	{
		if (_shooting) {
			Vector3 dir = GameSession.instance.shootDir;
			dir.y = 0;
			if (dir != Vector3.zero) {
				Vector3 behind = _ball.transform.position - dir.normalized * 0.5f;
				transform.position = new Vector3 (behind.x, transform.position.y, behind.z);
				transform.rotation = Quaternion.LookRotation (_shootAniName == "shoot_heel" ? -dir : dir);
			}
			return;
		}
		BallTrigger trigger = GetComponent<BasePlayer> ().triggers [0];
		Transform point = touchPoint == TouchPoint.TOP ? trigger.topPoint : touchPoint == TouchPoint.HIGH ? trigger.highPoint : touchPoint == TouchPoint.MIDDLE ? trigger.middlePoint : trigger.lowPoint;
		float radius = _ball.GetComponent<Collider> ().bounds.size.y / 2;
		Vector3 pos = transform.position + startForward * 0.5f;
		pos.y = Mathf.Max (radius, point.position.y);
		Rigidbody rig = _ball.GetComponent<Rigidbody> ();
		rig.isKinematic = true;
		rig.velocity = Vector3.zero;
		rig.angularVelocity = Vector3.zero;
		_ball.transform.position = pos;
	}

	protected virtual bool needHeelShoot {
		get {
			return touchPoint == TouchPoint.LOW && Vector3.Angle (transform.forward, GameSession.instance.shootDir) >= 150;
		}
	}

	protected virtual bool isCurveShoot {
		get {
			return Mathf.Abs (GameSession.instance.touchPoint.x) >= 0.4f;
		}
	}

	protected virtual string getShootAniName ()
	{
		if (touchPoint == TouchPoint.TOP) {
			return "shoot_top";
		}
		if (touchPoint == TouchPoint.HIGH) {
			return "shoot_tall";
		}
		if (needHeelShoot) {
			return "shoot_heel";
		}
		if (touchPoint == TouchPoint.MIDDLE) {
			return "shoot_middle";
		}
		return isCurveShoot ? "shoot_free" : "shoot_low";
	}

	public virtual void shoot ()
	{
		_shooting = true;
		_shootAniName = getShootAniName ();
		if (needSetBallPos) {
			setBallPos ();
		}
		_ani.playAni (_shootAniName, false);
		StartCoroutine (kick ());
	}

	//the foot meets the ball a moment into the kick; a runner waits until he has reached it
	IEnumerator kick ()
	{
		while (isRunning && !GameSession.instance.isFirstBallReady) {
			yield return null;
		}
		yield return new WaitForSeconds (0.1f);
		SHOOT_TYPE type = SHOOT_TYPE.NORMAL;
		if (touchPoint == TouchPoint.TOP) {
			type = SHOOT_TYPE.HEAD;
		} else if (_shootAniName == "shoot_heel") {
			type = SHOOT_TYPE.HEEL;
		}
		_ball.GetComponent<Shoot> ().realShoot (type);
		yield return new WaitForSeconds (0.3f);
		setAI<FriendPlayerAI> ();
	}

	protected virtual void OnDestroy ()
	{
		APlayer player = GetComponent<APlayer> ();
		if (player != null) {
			player.disableAni = false;
		}
	}
}
