/*
 * Drives a teammate waiting for a pass. Start hooks onHitBallTrigger onto every ball trigger of
 * the player, and OnDestroy unhooks them. Update runs a chain of checks in order and stops at the
 * first that acts: game end, pre-shot freeze, reaction delay, jump, chase through
 * ChaseBallControler within 6 units, then the run position. When none acts, a still, grounded
 * player turns to face the ball. The first valid ball touch after the shot is handled once. A
 * target player wins and nudges the ball away. Any other player stops the ball and switches to
 * ShootAI.
 */
using UnityEngine;
using System.Collections.Generic;
using TExtensionMethods;

public class GetPassBallAI : BaseAI
{
	protected Rigidbody _rig;

	protected float _playerTall;
	
	protected float _startTime;	

	protected Ball ballCom;

	protected Transform _myTrans;
	protected Transform _ballTrans;
	protected Transform _doorTrans;

	protected float maxSpd = 5f;

	protected Vector3 ballVel
	{
		get
		{
			return _ballRig.velocity;
		}
	}

	public float reactTime = 0.35f;
	
	protected BasePlayer player;
	protected Rigidbody _ballRig;

	private LevelData levelData;

	private float range = 7f;

	private Vector3 _startPos = Vector3.zero;

	protected ChaseBallControler _chaseBallControler;

	protected PlayerMove moveComp;

	private bool isTargetPlayer;

	private bool _paused;
	private Vector3 _lastVel;

	protected void Start()
	{
		_startPos = transform.position;

		moveComp = GetComponent<PlayerMove> ();
		moveComp.rotateSpd = 15f;
		
		_ballTrans = _ball.transform;
		_myTrans = transform;
		_doorTrans = _door.transform;
		_ballRig = _ball.GetComponent<Rigidbody>();
		player = GetComponent<BasePlayer>();
		// Each trigger gets the handler. OnDestroy removes the same delegate, so a destroyed AI is
		// not called back.
		foreach(BallTrigger p in player.triggers)
		{
			p.onHitBallHandler.Add(onHitBallTrigger);
		}

		maxSpd = player.maxSpd * 1f;

		maxSpd = ShoesBuff.moveFaster ? maxSpd * 1.15f : maxSpd;

		_playerTall = GetComponent<Collider>().bounds.size.y;

		GetComponent<APlayer>().disableAni = false;
		player.toogleBallTriggers(true);
		_ani.paused = false;

		_startTime = Time.time;

		_rig = GetComponent<Rigidbody>();
		ballCom = _ball.GetComponent<Ball>();

		levelData = LevelManager.instance.getDataByLevel(GameSession.level);

		// Overrides the field's initial 7, so this AI chases within 6 units.
		range = 6f;

		_chaseBallControler = new ChaseBallControler();

		// The controller receives the final speed, including any shoe buff.
		_chaseBallControler.init(GetComponent<APlayer>(), ballCom, maxSpd, RoleEnum.FORWARD);

		isTargetPlayer = GetComponent<TargetPlayerFlag>() != null;
	}
	
	void Update()
	{
		if(checkIsGameEnd())
		{
			return ;
		}

		if(checkPaused())
		{
			return ;
		}

		if(checkIsReact())
		{
			return ;
		}

		if(checkNeedJump())
		{
			return ;
		}
		
		if(checkNeedChaseBall())
		{
			return ;
		}

		if(checkNeedRunPosition())
		{
			return ;
		}

		if(player.ground)
		{
			// The idle turn applies only when grounded and moving slower than about 0.32 units per
			// second.
			if(_rig.velocity.sqrMagnitude < 0.1f)
			{
				moveComp.looAtTarget(_ballTrans.position, 4f);
			}
		}
	}

	bool checkPaused()
	{
		if(!_paused && !GameSession.instance.shooted)
		{
			_paused = true;
			_lastVel = _rig.velocity;
			_rig.isKinematic = true;
		}	
		else if(_paused && GameSession.instance.shooted)
		{
			_paused = false;
			_rig.velocity = _lastVel;
			_rig.isKinematic = false;
		}
		
		if(_paused)
		{
			return true;
		}

		return false;
	}

	protected virtual bool checkNeedRunPosition()
	{
		return false;
	}

	protected virtual bool checkIsReact()
	{
		//反應時間
		if(Time.time - _startTime < reactTime)
		{
			return true;
		}
		
		return false;
	}

	bool checkIsOutOfRange()
	{
		Vector3 dirToBall = _myTrans.position - _ballTrans.position;
		
		dirToBall.y = 0;

		float distanceToBall = dirToBall.magnitude;

		float rangeToBall = ((transform.position - _startPos)).magnitude;

		if(rangeToBall > range && distanceToBall > range/2)
		{
			setAI<PlayerRestAI>();

			gameObject.layer = LayerMask.NameToLayer("onlyCollideGround");
			
			return true;
		}
		
		return false;
	}
	
	bool _hitTrigger;
	private float _stopBallTime;

	bool checkIsGameEnd()
	{
		if(GameSession.instance.isWin || GameSession.instance.isLose)
		{
			// _stopBallTime is set by onHitTargetPlayer, so a target player rests only 0.15 s
			// after stopping the ball. Non-pass levels never switch here.
			if(levelData.isPass && (Time.time - _stopBallTime) >= 0.15f)
			{
				setAI<PlayerRestAI>();
				
				return true;
			}
		}
		
		return false;
	}
	
	bool checkNeedChaseBall()
	{
		if(!player.ground)
		{
			return false;
		}

		Vector3 dirToBall = _ballTrans.position - _myTrans.position;
		
		dirToBall.y = 0;
		
		float distance = dirToBall.magnitude;

		
		if (distance <= range)
		{
			moveToBallDropPos();
			
			return true;
		}

		return false;
	}

	virtual protected void moveToBallDropPos()
	{
		_chaseBallControler.Update(false);
	}
	
	public Vector3 endPos;
	
	protected virtual void onHitBallTrigger(BallTrigger p , TouchPoint touchPoint)
	{
		// Touches in the first 0.1 s after Start are ignored.
		if((Time.time - _startTime < 0.1f))
		{
			return ;
		}

		if (GameSession.instance.isWin)
		{
			return ;
		}
		
		if (!GameSession.instance.shooted)
		{
			return ;
		}
		
		if(GameSession.instance.holded)
		{
			return ;
		}
		
		// This may set isLose, so isLose is read only after the call.
		CheckIsGameOver.instance.checkIsOutOfCam();
		if (GameSession.instance.isLose)
		{
			return ;
		}
		
		// Only the first hit that passes every check is handled for the life of this component.
		if(_hitTrigger)
		{
			return ;
		}
		
		_hitTrigger = true;
		
		GameSession.instance.isPlayerNotShooted = false;

		if(isTargetPlayer)
		{
			onHitTargetPlayer(touchPoint);
		}
		else
		{
			onHitNotTargetPlayer(touchPoint);

			//切換AI
		}
	}

	void onHitNotTargetPlayer(TouchPoint touchPoint)
	{
		GameSession.instance.usingHead = touchPoint == TouchPoint.TOP;
		
		showHitBallEffect();
		
		GetComponent<BasePlayer>().stopBall(touchPoint, Quaternion.LookRotation(transform.forward));
		
		// Stores shootDir scaled by the ball's current speed for use after the session reset
		// below.
		GameSession.instance.lastBallVel = GameSession.instance.shootDir * _ballRig.velocity.magnitude;
		
		GameSession.instance.lastHitBallPlayer = gameObject;

		GameSession.instance.HoldingBallTeamMate = gameObject;

		ShootAI ai = setAI<ShootAI>();
		ai.touchPoint = touchPoint;

		GameSession.instance.reset();

		GameSession.instance.usingHead = touchPoint == TouchPoint.TOP;
	}

	bool checkNeedJump()
	{
		if(isTargetPlayer)
		{
			return false;
		}
		if(!player.ground)
		{
			return false;
		}

		// Height of the ball above the top of the player.
		float verticalDis = (_ballTrans.position.y - _myTrans.position.y) - _playerTall;
		
		Vector3 ballVel = _ballRig.velocity;

		// No jump for a ball that is not rising and is at most 0.15 above the head.
		if(ballVel.y <= 0 && verticalDis <= 0.15f)
		{
			return false;
		}

		Vector3 ballVelXZ = ballVel;
		ballVelXZ.y = 0;

		// Points from the ball to the player, so proj is the ball's speed toward the player.
		Vector3 dirToBall = _myTrans.position - _ballTrans.position;
		
		dirToBall.y = 0;
		
		float horizontalDistance = dirToBall.magnitude;

		if(horizontalDistance > 4)
		{
			return false;
		}

		Vector3 dirToBallXZ = dirToBall;
		dirToBallXZ.y = 0;
		dirToBallXZ = dirToBallXZ.normalized;

		float proj = Vector3.Dot(ballVel, dirToBallXZ);

		// This is the time for the ball to cover the flat gap, e.g. 2 units at 5 units per second
		// is 0.4 s. A ball moving away gives a negative or infinite time and fails the time bounds
		// below.
		float time = (horizontalDistance)/ proj;

		float t = getBallEstimateYPoint(time);

		float estimateVerticalDis = (t - _myTrans.position.y) - _playerTall;

		//距離小球夾角
		float angle = Vector3.Angle(dirToBall, ballVelXZ);

		// To jump, the ball must be 0 to 2 above the head and arrive in 0.05 to 0.8 s. It must be
		// predicted at 0.15 to 1.5 above the head, and its flat path must lie within 15 degrees of
		// the line to the player.
		if(verticalDis < 2 && verticalDis > 0 && time < 0.8f && time > 0.05f && estimateVerticalDis>0.15f && estimateVerticalDis < 1.5f && angle < 15)
		{
			Vector3 vel = _rig.velocity;
			
			// Horizontal speed is damped 5%, and the vertical speed is set to reach the target
			// height in 80% of the arrival time.
			vel *= 0.95f;

			vel.y = getJumpSpd(time * 0.8f, t - _playerTall);
			
			_rig.velocity = vel;
			
			return true;
		}
		
		return false;
	}
	
	float getBallEstimateYPoint(float t)
	{
		Vector3 ballVel = _ballRig.velocity;
		
		float g = ballCom.realGravity * -1;
		
		// The height follows constant acceleration, y0 + vy*t + 0.5*g*t^2. For example, y0 2, vy
		// 3, realGravity 10 and t 0.4 give 2 + 1.2 - 0.8 = 2.4, with the result clamped at 0.
		float estimateVerticalDis = ballVel.y * t + 0.5f * g * t * t;

		float y = _ballTrans.position.y + estimateVerticalDis;

		if(y < 0)
		{
			y = 0;
		}
		
		return y;
	}
	
	float getJumpSpd(float t, float dis)
	{
		float g = -11f;
		
		// Solves dis = v*t + 0.5*g*t^2 for v with g = -11. For example, dis 0.6 and t 0.32 give
		// (0.6 + 0.563) / 0.32, about 3.63, then clamped to between 1.5 and 0.8 * maxSpd.
		float v = (dis - 0.5f * g * t * t)/ t;
		
		if(v > maxSpd * 0.8f)
		{
			v = maxSpd * 0.8f;
		}

		if(v < 1.5f)
		{
			v = 1.5f;
		}
		
		return v;
	}

	void onHitTargetPlayer(TouchPoint touchPoint)
	{
		// A touch by the target player counts as a win unless the loss is already set.
		if (!GameSession.instance.isLose)
		{
			GameSession.instance.isWin = true;
		}

		GameSession.instance.lastHitBallPlayer = gameObject;
		
		GameSession.instance.usingHead = touchPoint == TouchPoint.TOP;
		
		GameSession.instance.isPlayerNotShooted = false;

		showHitBallEffect();

		GetComponent<BasePlayer>().stopBall(touchPoint, Quaternion.LookRotation(transform.forward));

		// Read by checkIsGameEnd to delay resting by 0.15 s.
		_stopBallTime = Time.time;

		_rig.velocity *= 0.25f;


		Vector3 dir = _ballTrans.position - _myTrans.position;
		dir.y = 0;
		transform.rotation = Quaternion.LookRotation(dir);
		
		// The flat speed is (3 - ball height) * 0.5, clamped to 1 to 2.5. A ball at height 1 gets
		// 1, at 0 gets 1.5.
		float ballFlyHeight = Mathf.Clamp((3 - _ballTrans.position.y) * 0.5f, 1f, 2.5f);

		Vector3 newBallVel = dir.normalized;

		newBallVel *= ballFlyHeight;
		
		// Keeps 10% of the ball's vertical speed, and wind stops affecting it.
		newBallVel.y = _ballRig.velocity.y * 0.1f;

		ballCom.affectByWind = false;

		_ballRig.velocity = newBallVel;
	}

	protected virtual void showHitBallEffect()
	{
		SoundManager.playSound(SoundManager.instance.academyGoalSound, 0f, 1.0f, 1.0f);

		GameSession.instance.getBallEffect = true;
		
		// The effect spawns at the ball's position after a 0.001 s delay and is destroyed 1.2 s
		// later.
		DelayCall.call(x=> 
		               {
			GameObject prefab = (GameObject)Resources.Load("prefabs/GetBallEffect");
			GameObject getBallEffect = (GameObject)Instantiate(prefab);
			getBallEffect.transform.position = _ballTrans.position;
			Destroy(getBallEffect, 1.2f);
		}, 0.001f, null);
	}

	void OnDestroy()
	{
		foreach(BallTrigger p in player.triggers)
		{
			p.onHitBallHandler.Remove(onHitBallTrigger);
		}
	}
}
