/*
 * Runs a teammate to the public endPos with PlayerMove. The rigidbody is frozen until the shot and
 * its velocity restored afterwards. Update tries its checks in order and stops at the first that
 * returns true. When the game ends, it switches to PlayerRestAI on pass levels or FriendPlayerAI
 * otherwise. It hands control to GetPassBallAI or FriendPlayerAI once the grounded player is
 * within 7 flat units of the ball or within 0.25 units of endPos.
 */
using UnityEngine;

public class FriendRunDestinationAI : BaseAI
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

	void Start()
	{
		_startPos = transform.position;

		moveComp = GetComponent<PlayerMove> ();
		moveComp.rotateSpd = 15f;
		
		_ballTrans = _ball.transform;
		_myTrans = transform;
		_doorTrans = _door.transform;
		_ballRig = _ball.GetComponent<Rigidbody>();
		player = GetComponent<BasePlayer>();

		// For example, a maxSpd of 6 becomes 6.9 with the moveFaster shoe buff.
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
		range = 7f;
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
		
		if(checkNeedChaseBall())
		{
			return ;
		}

		if(checkNeedRunPosition())
		{
			return ;
		}
	}

	bool _paused = false;
	Vector3 _lastVel;
	
	bool checkPaused()
	{
		// These branches fire only when the shot state changes. The velocity is saved on freezing
		// and put back on release, so a player moving before the freeze resumes with the same
		// motion.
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

	bool checkNeedChaseBall()
	{
		// Airborne players never hand off here.
		if(!player.ground)
		{
			return false;
		}

		Vector3 dirToBall = _ballTrans.position - _myTrans.position;
		
		dirToBall.y = 0;
		
		float distance = dirToBall.magnitude;

		
		// At 7 flat units or closer the AI switches. The method still returns false, so Update
		// also runs checkNeedRunPosition this frame.
		if (distance <= range)
		{
			resetAI();
			return false;
		}

		return false;
	}

	protected bool checkNeedRunPosition()
	{
		// Moves toward endPos with pre-arrival deceleration until within 0.25 units, then switches
		// AI. Either way it returns true.
		if(Vector3.Distance(endPos, transform.position) >= 0.25f)
		{
			moveComp.moveUpdate(endPos, maxSpd, 0, ArriveMoveEnum.PRE_DECELERATE, false);

			return true;
		}

		resetAI();

		return true;
	}
	
	public Vector3 endPos;

	void resetAI()
	{
		LevelData data = LevelManager.instance.getDataByLevel(GameSession.level);
		
		if(data.isPass)
		{
			setAI<GetPassBallAI>();
		}
		else
		{
			setAI<FriendPlayerAI>();
		}
	}

	protected PlayerMove moveComp;

	bool checkIsGameEnd()
	{
		// The check repeats every frame while isEnd stays set.
		if (GameSession.instance.isEnd)
		{
			if(levelData.isPass)
			{
				setAI<PlayerRestAI>();
			}
			else
			{
				setAI<FriendPlayerAI>();
			}
			return true;
		}
		
		return false;
	}
}
