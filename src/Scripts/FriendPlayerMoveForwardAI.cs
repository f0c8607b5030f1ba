/*
 * Runs a teammate forward at 80% of its max speed toward the door along a randomly skewed heading,
 * then hands control to another AI. Start works out the heading and moves the player back one
 * second of travel along it, so the run ends near where it began. It aborts at once if that start
 * point would sit at the edge of the camera view. LateUpdate holds the animation while waiting for
 * the first shot. Once the run may go on, it hands off on any of these: nearing the door, a win, a
 * loss, a hit, or this player being the teammate nearest the ball, within 7 units, after the shot.
 */
using UnityEngine;

public class FriendPlayerMoveForwardAI : BaseAI
{
	private float _moveSpd = 5f;
	//环绕镜头移动或相机內移动的前進比率，預設0
	public Vector3 posRatio = new Vector3();

	Vector3 _moveDir;

	bool isCornorCam;

	void Start ()
	{
		_moveDir = getMoveDir();
		float stepLen = 1.0f;

		// For example, a maxSpd of 6 gives 4.8 units per second.
		_moveSpd = GetComponent<BasePlayer>().maxSpd * 0.8f;

		// With stepLen 1 and speed 4.8, the start point is 4.8 units behind along _moveDir, so
		// LateUpdate brings the player back to its spawn spot after about one second.
		Vector3 targetPos = transform.position - _moveDir * stepLen * _moveSpd;
		
		Vector3 viewPos = InitScene.instance.enableCam.GetComponent<Camera>().WorldToViewportPoint(targetPos);
		
		// If the start point falls in the outer 1% on either side of the viewport, the AI switches
		// at once and the player keeps its spawn position.
		if(viewPos.x > 0.99f || viewPos.x < 0.01)
		{
			resetAI();
			return;
		}

		isCornorCam = InitScene.instance.enableCam is CornorCam;
		
		transform.position = targetPos;

		transform.rotation = Quaternion.LookRotation(_moveDir);
		
		GetComponent<BasePlayer>().disableAni = true;
		
		_ani.playAni("run", true, null);
	}
	
	Vector3 getMoveDir()
	{
		Vector3 dirToTargetGoal = _door.transform.position - transform.position;
		// Flattened, so the random turn below is about the vertical axis only.
		dirToTargetGoal.y = 0;

		LevelData data = LevelManager.instance.getDataByLevel(GameSession.level);

		// On non-pass levels the side of the skew is chosen by the player's x against the ball's.
		// On pass levels it is chosen by which half of the camera view the player is in.
		if(!data.isPass)
		{
			if(transform.position.x < _ball.transform.position.x)
			{
				// A player left of the ball turns by +5 to +25 degrees about y. One on the right
				// turns by -25 to -5, so both bend the same way relative to the ball.
				dirToTargetGoal = Quaternion.Euler(0, Random.Range(5f, 25f), 0) * dirToTargetGoal;
			}
			else
			{
				dirToTargetGoal = Quaternion.Euler(0, Random.Range(-25f, -5f), 0) * dirToTargetGoal;
			}


			return dirToTargetGoal.normalized;
		}

		if(InitScene.instance.enableCam.GetComponent<Camera>().WorldToViewportPoint(transform.position).x < 0.5f)
		{
			dirToTargetGoal = Quaternion.Euler(0, Random.Range(5f, 25f), 0) * dirToTargetGoal;
		}
		else
		{
			dirToTargetGoal = Quaternion.Euler(0, Random.Range(-25f, -5f), 0) * dirToTargetGoal;
		}
		
		return dirToTargetGoal.normalized;
	}

	void LateUpdate()
	{
		// Before the shot, once the first ball is ready and the big ball is untouched, the runner
		// freezes in place with its animation paused.
		if(!GameSession.instance.shooted && GameSession.instance.isFirstBallReady && GameSession.instance.touchedBigBall==false)
		{
			_ani.paused = true;
			return ;
		}

		_ani.paused = false;

		Transform t = transform;

		t.position += _moveDir * Time.deltaTime * _moveSpd;

		// The run stops 8 units short of the door's z. The current speed is handed to the
		// rigidbody so the player keeps sliding under physics after the switch.
		if(t.position.z >= GameConfig.doorPos.z - 8)
		{
			GetComponent<Rigidbody>().velocity = transform.forward * _moveSpd;

			resetAI();

			return;
		}
		
		if (GameSession.instance.isWin)
		{
			resetAI();
			return;
		}
		// Unlike the win case, a loss also hands the run speed to the rigidbody before switching.
		if (GameSession.instance.isLose)
		{
			GetComponent<Rigidbody>().velocity = transform.forward * _moveSpd;
			resetAI ();
			return ;
		}
		
		if (GameSession.instance.hitSomthing)
		{
			resetAI();
			return ;
		}
		
		Vector3 dirToBall = _ball.transform.position - t.position;
		dirToBall.y = 0;

		float reactDis = getReactDis();
		
		// All three must hold: the ball is within 7 flat units, this is the teammate nearest the
		// ball, and the shot has happened.
		if (dirToBall.magnitude < reactDis && isMostNearBallDir && GameSession.instance.shooted)
		{
			GetComponent<Rigidbody>().velocity = t.forward * _moveSpd;
			
			resetAI();
		}
	}

	float getReactDis()
	{
		return 7f;
	}

	void resetAI()
	{
		// Pass levels switch to GetPassBallAI. Other levels switch to FriendPlayerAI and zero its
		// reactTime.
		LevelData data = LevelManager.instance.getDataByLevel(GameSession.level);

		if(data.isPass)
		{
			GetPassBallAI ai = setAI<GetPassBallAI>();
		}
		else
		{
			FriendPlayerAI ai = setAI<FriendPlayerAI>();

			ai.reactTime = 0;
		}
	}

	bool isMostNearBallDir
	{
		get
		{
			// False when there are no teammates. Otherwise true only when this object ranks 0 in
			// getNearBallFriendOrder.
			return GameSession.instance.teamMates.Count > 0 && GameStatus.instance.getNearBallFriendOrder(gameObject) == 0;
		}
	}
}
