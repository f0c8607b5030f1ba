/*
 * Stages a first-touch shot. Start puts the player 0.5 units behind the ball on the line from the
 * goal and spawns a FakeMovingBall that flies in from 8–10 units away at a height of 1–3.5. The
 * player turns toward that ball until the level's ballComeTime elapses. onHitBall then makes it
 * the holder, swaps in ShootAI and shows the get-ball effect 0.03 s later.
 */
using System;
using UnityEngine;

public class DirectShootAI : BaseAI
{
	 
	
	private float _startTime;
	
	private float ballComeTime;
	
	private bool _shooting;
	
	private Vector3 playerDir = Vector3.zero;

	// Use this for initialization
	void Start()
	{
		GameSession.instance.isPlayingAni = true;
		LevelData data = LevelManager.instance.getDataByLevel(GameSession.level);
		
		Vector3 v = _door.transform.position - _ball.transform.position;
		v.y = 0;
		v = v.normalized;
		transform.position = _ball.transform.position - v * 0.5f;

		Randomor r = new Randomor(Mathf.Abs(_ball.transform.position.z) + Mathf.Abs(_ball.transform.position.x) + Mathf.Abs(_ball.transform.position.y));
		Quaternion q = Quaternion.LookRotation(v);
		
		// The incoming direction is the goal direction turned by a random yaw of -130° to 30° when
		// the level's ball x is positive, and -30° to 130° otherwise.
		if (data.ballPos.x > 0)
		{
			q *= Quaternion.Euler(0, r.Range(-130,30f), 0);
		}
		else
		{
			q *= Quaternion.Euler(0, r.Range(-30f,130), 0);
		}
		
		Vector3 movingBallDir = q * Vector3.forward;
		
		GameObject ballPerfab = Resources.Load<GameObject>("prefabs/FakeMovingBall");
		GameObject movingBall = GameObject.Instantiate(ballPerfab);
		
		movingBall.GetComponent<FakeMovingBall>().targetPos = _ball.transform.position;
		
		Vector3 startPos = transform.position + movingBallDir * r.Range(8f,10f);
		// If the start point falls within 5 of the goal line, the z part is dropped so the ball
		// arrives along x.
		if (startPos.z > GameConfig.doorPos.z - 5)
		{
			movingBallDir.z = 0;
			startPos = transform.position + movingBallDir.normalized * r.Range(8f,10f);
			
		}
		startPos.y = r.Range(1f,3.5f);
		movingBall.transform.position = startPos;
		_startTime = Time.time;
		ballComeTime = data.ballComeTime;

		playerDir = movingBall.transform.position - transform.position;
		playerDir.y = 0;
		GameSession.instance.isFirstBallReady = false;
		GameSession.instance.lastAction = GameAction.Pass;
	}

	protected void Update()
	{
		if (Time.time - _startTime >= ballComeTime && !_shooting)
		{
			onHitBall();
			_shooting = true;
		}
		else
		{
			torwarsBall();
		}
	}
	
	private void torwarsBall()
	{
		transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(playerDir), Time.deltaTime * 10);
	}

	private void onHitBall()
	{
		GameSession.instance.lastHitBallPlayer = gameObject;
		GameSession.instance.HoldingBallTeamMate = gameObject;
		ShootAI scrip = setAI<ShootAI>();
		// These fields are set right after AddComponent, before ShootAI's Start runs.
		scrip.isRunning = false;
		scrip.touchPoint = getTouchPoint();
		GameSession.instance.reset();
		// Being set after reset(), it ends true whatever reset() assigns.
		GameSession.instance.isFirstBallReady = true;
		DelayCall.call(p =>
		{
			SoundManager.playSound(SoundManager.instance.getBall, 0,1,1);
			GameObject r = Resources.Load<GameObject>("prefabs/GetBallEffect");
			GameObject g = GameObject.Instantiate(r);
			g.transform.position = _ball.transform.position;
			Destroy(g, 1.2f);
			GameSession.instance.getBallEffect = true;
		}, 0.03f);
	}

	private TouchPoint getTouchPoint()
	{
		float playerTall = GetComponent<CapsuleCollider>().bounds.size.y;
		float ballHeight = _ball.transform.position.y;
		// Ball height divided by player height: below 0.25 gives LOW, below 0.5 gives MIDDLE,
		// otherwise HIGH. For example, 0.6 on a 1.8-tall player gives 0.33, which is MIDDLE.
		float temp = ballHeight / playerTall;
		if (temp < 0.25f)
		{
			return TouchPoint.LOW;
		}
		else if (temp < 0.5f)
		{
			return TouchPoint.MIDDLE;
		}
		else
		{
			return TouchPoint.HIGH;
		}
	}
}
