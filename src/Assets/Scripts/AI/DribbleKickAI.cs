/*
 * Stages a dribble that leads into a shot. The player is placed 4 units from the ball on a
 * randomized diagonal and runs to 0.65 units from it over 0.9 seconds while a fake ball moves to
 * the real ball. The dribble animation then plays and the ball is marked ready for the inherited
 * ShootAI flow. Ball placement is overridden to do nothing, and heel, curve and shoot behaviour is
 * tuned for this approach.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DribbleKickAI : ShootAI
{
	private GameObject fakeBall = null;

	private Vector3 _targetPos;
	private Vector3 _startPos;
	private float duration = 0.9f;

	private Randomor randomer;
	private Vector3 shootDir = new Vector3(0,0,-1);

	protected override void Start() 
	{
		base.Start ();

		isRunning = true;

		// Seeded from the sum of the ball's absolute coordinates; it must exist before
		// initPlayerPos and initFakeBall use it.
		randomer = new Randomor (Mathf.Abs(_ball.transform.position.z) + Mathf.Abs (_ball.transform.position.x) +
			Mathf.Abs (_ball.transform.position.y));

		GameSession.instance.lastHitBallPlayer = gameObject;
		GameSession.instance.HoldingBallTeamMate = gameObject;

		GameSession.instance.isDribble = true;
		GameSession.instance.lastAction = 3;

		shootDir = -(_door.transform.position - _ball.transform.position);
		shootDir.y = 0;

		// Must come before the coroutine starts, because its first step runs at once and reads
		// _startPos and _targetPos.
		initPlayerPos ();
		GameSession.instance.isFirstBallReady = false;
		StartCoroutine (runToBall ());
		initFakeBall ();
		_ani.playAni ("slow_run", true);
		GetComponent<BasePlayer>().disableAni = true;
	}

	void initFakeBall()
	{
		GameObject fakePrefab = Resources.Load<GameObject> ("prefabs/FakeDribblingBall");
		fakeBall = Instantiate (fakePrefab);
		fakeBall.GetComponent<FakeDribblingBall>().targetPos = _ball.transform.position;
		fakeBall.GetComponent<FakeDribblingBall>().time = duration;
		fakeBall.GetComponent<FakeDribblingBall>().updateRealBallPos = true;

		Vector3 p = transform.position;
		// The fake ball starts at the player's ground position at a random height between 0 and
		// 0.7.
		p.y = randomer.Range(0f, 0.7f);
		fakeBall.transform.position = p;
	}

	IEnumerator runToBall()
	{
		float time = Time.time;
		bool needBreak = false;

		while (true)
		{
			float progress = (Time.time - time) / duration;

			if (progress >= 1) 
			{
				progress = 1;
				needBreak = true;
			}

			transform.position = Vector3.Lerp (_startPos, _targetPos, progress);

			if (needBreak)
			{
				OnReachBall ();
				yield break;
			}

			
			yield return null;
		}
	}

	void OnReachBall()
	{
		_ani.playAni ("dribble", false);
		GameSession.instance.isFirstBallReady = true;

		if (GameSession.instance != null) GameSession.instance.isDribble = false;
	}

	protected override void setBallPos()
	{
		
	}

	/// <summary>
	/// Heel shot only for a low or middle touch, with the ball at or below 0.65, and a shot
	/// direction at least 150 degrees from facing, which means nearly behind.
	/// </summary>
	protected override bool needHeelShoot
	{
		get {
			if (touchPoint != TouchPoint.LOW && touchPoint != TouchPoint.MIDDLE) {
				return false;
			}

			if (_ball.transform.position.y > 0.65f)
			{
				return false;
			}

			float disAngle = Vector3.Angle (transform.forward, GameSession.instance.shootDir.normalized);

			return disAngle >= 150;
		}
	}

	protected override string getShootAniName()
	{
		if (needHeelShoot)
		{
			return "shoot_heel";
		}
		
		if (isCurveShoot) return "shoot_free";
		
		return "shoot_low";
	}

	/// <summary>
	/// Curve needs a sideways touch offset of at least 0.4, more than 30% power, and a touch side
	/// opposite to the shot's side relative to the player's right.
	/// </summary>
	protected override bool isCurveShoot
	{
		get {
			return Mathf.Abs (GameSession.instance.touchPoint.x) >= 0.4f && 
				GameSession.instance.powerPercent > 0.3f
				&& GameSession.instance.touchPoint.x * Vector3.Dot (GameSession.instance.shootDir, transform.right) < 0;
		}
	}

	/// <summary>
	/// Ball left of the door gives a yaw of 45 ± 38 from -z, otherwise -45 ± 38, and the dribble
	/// child is mirrored to match. If the start would fall within 0.2 of 34 units either side of
	/// the goal's x, the approach falls back to straight along -z. The player then faces the ball.
	/// </summary>
	private void initPlayerPos()
	{
		bool isLeft = _ball.transform.position.x < _door.transform.position.x;
		Vector3 dir = Vector3.back;

		if (isLeft)
		{
			dir = Quaternion.Euler (new Vector3(0, 45 + randomer.Range(-38f, 38f), 0)) * Vector3.back;
			transform.Find("body/dribble").localScale = new Vector3(-1, 1, 1);
		} else 
		{
			dir = Quaternion.Euler (new Vector3(0, -45 + randomer.Range(-38f, 38f), 0)) * Vector3.back;
			transform.Find("body/dribble").localScale = new Vector3(1, 1, 1);
		}
		
		_targetPos = _ball.transform.position + dir * 0.65f;
		_targetPos.y = 0;
		
		Vector3 p = _ball.transform.position + dir * 4;
		p.y = 0;
		_startPos = p;

		if (p.x >= 34 + GameConfig.doorPos.x - 0.2f || 
			p.x <= GameConfig.doorPos.x - 34 + 0.2f)
		{
			dir = Vector3.back;

			_targetPos = _ball.transform.position + dir * 0.65f;
			_targetPos.y = 0;
			
			p = _ball.transform.position + dir * 4;
			_startPos = p;
		}

		transform.position = _startPos;
		transform.rotation = Quaternion.LookRotation (-dir);
	}

	public override void shoot()
	{
		// The rigidbody is made dynamic before the base shot. For every shot except the heel shot,
		// the player then gets velocity 3 along the shot direction.
		GetComponent<Rigidbody>().isKinematic = false;
		GameSession.instance.lastHitBallPlayer = gameObject;

		_shooting = true;

		base.shoot ();

		if (_shootAniName != "shoot_heel") 
		{
			GetComponent<Rigidbody>().velocity = GameSession.instance.shootDir.normalized * 3f;
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy ();
	}
}
