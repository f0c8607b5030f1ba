/*
 * Defender behaviour while a teammate dribbles. Each Update runs its checks in a fixed order: shot
 * not live, match won, match lost or ball held, then close to the goal. The first check that fires
 * swaps in another behaviour and ends the frame. If none fires, chasePlayer moves the defender.
 */
using UnityEngine;

public class DefenceDribblePlayerAI : BaseAI
{
	private Ball ballCom;
	
	private Rigidbody _rig;
	private Transform _ballTrans;
	private Transform _myTrans;
	private Transform _doorTrans;
	private float _playerTall;
	
	private BasePlayer player;
	
	private Rigidbody _ballRig;

	private LevelData levelData;

	private PlayerMove moveComp;

	private float maxSpd = 3f;

	private void Start()
	{
		moveComp = GetComponent<PlayerMove>();
		moveComp.rotateSpd = 25;
		_myTrans = transform;
		_doorTrans = _door.transform;
		
		_ballTrans = _ball.transform;
		_ballRig = _ball.GetComponent<Rigidbody>();
		player = GetComponent<BasePlayer>();
		
		_playerTall = GetComponent<Collider>().bounds.size.y;
		// Speed comes from BasePlayer, and animation is switched back on so BasePlayer can pick
		// run or stand from the velocity.
		maxSpd = player.maxSpd;
		
		player.disableAni = false;
		
		_rig = GetComponent<Rigidbody>();
	}

	private void Update()
	{
		if(checkIsGamePaused())
			return;
		if(checkIsGameEnd())
			return;
		if(checkToCloseDoor())
			return;
		chasePlayer();
	}


	private bool checkToCloseDoor()
	{
		// Compares only z, so any defender within 5 units of the goal line switches, whatever its
		// x.
		if (_myTrans.position.z > GameConfig.doorPos.z - 5)
		{
			//离门很近了直接冲门
			setAI<EnemeyPlayerAI>();
			return true;
		}

		return false;
	}

	private bool checkIsGamePaused()
	{
		if (!GameSession.instance.shooted)
		{
			setAI<EnemeyPlayerWaitAI>();
			return true;
		}
		return false;
	}

	private bool checkIsGameEnd()
	{
		if (GameSession.instance.isWin)
		{
			setAI<EnemeyPlayerSadAI>();
			return true;
		}
		if (GameSession.instance.isLose || GameSession.instance.holded)
		{
			setAI<EnemeyPlayerHappyAI>();
			return true;
		}

		return false;
	}
	
	private void chasePlayer()
	{
		if (GameSession.instance.HoldingBallTeamMate == null)
		{
			return;
		}
		
		
		Transform PlayerTrans = GameSession.instance.HoldingBallTeamMate.transform;
		Vector3 target = PlayerTrans.forward;
		target = target.normalized;
		// The defender does not head for the holder. It turns its own facing toward the holder's
		// facing by deltaTime×3 per frame (about 5% at 60 fps) and moves to a point 1.5 units
		// ahead.
		target = Vector3.Lerp(_myTrans.forward, target, Time.deltaTime * 3);
		
		Vector3 runPos = target.normalized * 1.5f + _myTrans.position;
		
		moveComp.moveUpdate(runPos, maxSpd, 0f, ArriveMoveEnum.IMMDIATELY_STOP,false);
	}
}
