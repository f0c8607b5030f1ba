/*
 * Runs a player through one or more short dribble legs toward the goal and then hands control to
 * ShootAI. Start picks the first heading and calls nextDribble. nextDribble sends a fake ball
 * ahead along dribbleDir and starts the runToBall coroutine, which moves the player to just behind
 * that point. When a leg ends, OnReachBall aims again with setDribbleDir and either dribbles again
 * or switches to shooting, using the static tests mustShot and blockShoot. GameSession.isDribble
 * is set in Awake and cleared when leaving for the shoot or lose states.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

public class DribbleAI : BaseAI 
{
	private GameObject _keeper;
	private float _playerTall;

	[SerializeField]
	private GameObject fakeBallPrefab;
	private GameObject fakeBall;

	public int dribbleNum;
	/// <summary>
	/// Base length of one leg; dribbleDis scales it, and isCloseToDoorOrKeeper adds 0.5 to it to
	/// project where the ball would end.
	/// </summary>
	private static float ORG_DRIBBLE_DIS = 5.5f;
	/// <summary>
	/// Scales both the leg length and the leg time: 0.5 gives a 2.75 unit leg lasting 0.5 seconds.
	/// </summary>
	private float dribbleDisScale = 1f;
	public int maxDribbleNum = 2;


	/// <summary>
	/// Horizontal unit direction of the current leg; it starts pointing toward negative z.
	/// </summary>
	private Vector3 dribbleDir = new Vector3(0,0,-1);


	protected override void Awake() 
	{
		base.Awake ();

		GameSession.instance.isDribble = true;

	}

	void Start() 
	{
		
		_keeper = KickSceneObjects.keeper;

		if (GameSession.instance.isPlayerNotShooted) 
		{
			maxDribbleNum = 1;
		}

		_playerTall = GetComponent<CapsuleCollider>().bounds.size.y;

		fakeBallPrefab = Resources.Load<GameObject> ("prefabs/FakeDribblingBall");

		// Animation is driven from switchAni while dribbling; the lose path in OnReachBall sets
		// this back to false.
		GetComponent<BasePlayer>().disableAni = true;

		_ani.playAni ("slow_run", true);
		_isRunning = true;

		// Both branches aim with setDribbleDirForShoot; the unblocked branch then replaces the 1
		// leg and 0.5 scale it set with 2 and 0.9.
		if (blockShoot(gameObject))
		{
			setDribbleDirForShoot ();
		} else 
		{
			setDribbleDirForShoot ();

			maxDribbleNum = 2;
			dribbleDisScale = 0.9f;
		}
		
		nextDribble ();

		SoundManager.playSound (SoundManager.instance.dribble, 0f, 0.38f, 1f);

		GameSession.instance.lastAction = 3;
	}

	float dribbleDis
	{
		get { return ORG_DRIBBLE_DIS * dribbleDisScale; }
	}

	void setDribbleDir()
	{
		Vector3 dirToDoor = GameConfig.doorPos - transform.position;
		dirToDoor.y = 0;

		// True when the player is within 2.6 units of the goal's x on either side.
		bool canShoot = transform.position.x < (GameConfig.doorPos.x + 2.6000001f)
			&& transform.position.x > (GameConfig.doorPos.x - 2.6000001f);
		
		if (dribbleNum == 0 && canShoot)
		{
			dribbleDir = dirToDoor;
		} else 
		{
			// Beyond 3.9 units to one side, the aim point is the goal centre moved 3.9 units (7.8
			// * 0.5) toward that side, so the player closes in gradually.
			Vector3 targetPos = _door.transform.position;

			if (transform.position.x < (GameConfig.doorPos.x - 3.9f))
			{
				targetPos = _door.transform.position - Vector3.right * 7.8f * 0.5f;
			}
			if (transform.position.x > (GameConfig.doorPos.x + 3.9f))
			{
				targetPos = _door.transform.position + Vector3.right * 7.8f * 0.5f;
			}

			dribbleDir = targetPos - transform.position;
		}

		dribbleDir.y = 0;
		dribbleDir = dribbleDir.normalized;


		// Limits the turn per leg: scale = 13 / angle, clamped to 0.5..1. At 26 degrees the scale
		// is 0.5, so the new heading lies halfway between forward and the target. Under 13 degrees
		// the target is taken fully.
		float maxAngle = 13f;
		float angle = Mathf.Abs(Vector3.Angle (dribbleDir, transform.forward));

		float scale = maxAngle / angle;

		if (scale > 1) scale = 1;
		if (scale < 0.5) scale = 0.5f;

		dribbleDir = Vector3.Lerp (transform.forward, dribbleDir, scale);
		dribbleDir = dribbleDir.normalized;

	}

	void setDribbleDirForShoot()
	{
		// After a run handover, the current heading is kept and the leg limits stay unchanged.
		if (fromRunToShootAI) {
			dribbleDir = transform.forward;
			return;
		}

		dribbleDisScale = 0.5f;
		maxDribbleNum = 1;

		List<GameObject> players = new List<GameObject> ();

		players.AddRange (GameSession.instance.enemeys.ToArray ());
		players.AddRange (GameSession.instance.teamMates.ToArray ());
		// The dribbler is kept out of the player list passed to the finder.
		players.Remove (gameObject);

		GameObject keeper = KickSceneObjects.keeper;
		if (keeper != null) {
			players.Add (keeper);
		}

		// Takes the first direction the finder returns, searched with the current leg length. If
		// it finds none, the player heads straight at the goal.
		List<Vector3> dirs = new DribbleDirFinder ().find (transform, GameConfig.doorPos, players, dribbleDis, 90);

		if (dirs.Count > 0) {
			dribbleDir = dirs [0];
			dribbleDir.y = 0;
			dribbleDir = dribbleDir.normalized;
		} else {
			dribbleDir = GameConfig.doorPos - transform.position;
			dribbleDir.y = 0;

			dribbleDir = dribbleDir.normalized;
		}
	}

	public bool fromRunToShootAI = false;

	private Vector3 _playerTargetPos;

	private Coroutine _cor;
	public float dribbleProgress;
	private bool _isRunning;



	private Vector3 _targetPos;
	private Vector3 _startPos;
	private float duration
	{
		get {
			return dribbleNum <= 1 ? 1 * dribbleDisScale : 1 * dribbleDisScale;
		}
	}

	/// <summary>
	/// Starts one leg. The ball target is dribbleDis ahead on the ground and the player target 0.7
	/// short of it, so the player ends just behind the ball: with 5.5 the ball lands at 5.5 and the
	/// player at 4.8. Any running leg coroutine is stopped first so that only one moves the player.
	/// </summary>
	void nextDribble()
	{
		dribbleNum++;
		_startPos = transform.position;
		Vector3 pos = _startPos;
		pos.y = 0;

		initFakeBall ();

		_targetPos = pos + dribbleDir * dribbleDis;
		_playerTargetPos = pos + dribbleDir * (dribbleDis - 0.7f);

		fakeBall.GetComponent<FakeDribblingBall>().targetPos = _targetPos;
		fakeBall.GetComponent<FakeDribblingBall>().time = duration;

		if (_cor != null) 
		{
			StopCoroutine (_cor);
		}
		_cor = StartCoroutine (runToBall ());
	}

	void initFakeBall()
	{
		// Each leg replaces the previous fake ball, starting it at the real ball's position.
		if (fakeBall != null) Destroy (fakeBall);
		fakeBall = Instantiate (fakeBallPrefab);
		fakeBall.transform.position = _ball.transform.position;
	}

	/// <summary>
	/// Moves the player by elapsed Time.time over duration and keeps the current height. On the
	/// last frame progress is clamped to 1, so the player lands exactly on _playerTargetPos. It
	/// then waits for the end of that frame before calling OnReachBall.
	/// </summary>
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

			dribbleProgress = progress;
			Vector3 nowPos = Vector3.Lerp (_startPos, _playerTargetPos, progress);
			nowPos.y = transform.position.y;
			transform.position = nowPos;

			if (needBreak)
			{
				yield return new WaitForEndOfFrame();
				OnReachBall ();
				yield break;
			}

			rotateToBall ();
			switchAni ();

			yield return null;
		}
	}

	/// <summary>
	/// playAni is called only when the grounded state changes, so the looping run clip is not
	/// restarted every frame.
	/// </summary>
	private void switchAni()
	{
		APlayer player = GetComponent<APlayer> ();

		if (player.ground)
		{
			if (!_isRunning) 
			{
				_ani.playAni ("slow_run", true);
			}
			_isRunning = true;
		} else {
			if (_isRunning) 
			{
				_ani.playAni ("stopBall_tall", false);
			}
			_isRunning = false;
		}
	}

	/// <summary>
	/// On a lost session this restores animation and switches to the sad AI. Otherwise it aims
	/// again and shoots when forced: a run handover, mustShot, or a fifth leg. It dribbles again
	/// only when the shot is blocked and another player is close ahead.
	/// </summary>
	void OnReachBall()
	{
		if (GameSession.instance.isLose)
		{
			GetComponent<BasePlayer>().disableAni = false;

			if (GameSession.instance != null) GameSession.instance.isDribble = false;

			setAI<FriendPlayerSadAI>();

			return;
		}

		setDribbleDir ();

		if (fromRunToShootAI || mustShot (gameObject) || dribbleNum >= 5) 
		{
			goShootState ();
		} else 
		{
			bool nextDribbleAI = blockShoot (gameObject) && tooCloseToOtherPlayer();

			if (nextDribbleAI) {
				nextDribble ();
			} else {
				goShootState ();
			}
		}
	}

	/// <summary>
	/// True for an enemy within 1.2 units and more than 0.5 further along +z, or for a team mate
	/// other than this one within 1.2 units and further along +z.
	/// </summary>
	private bool tooCloseToOtherPlayer()
	{
		if (GameStatus.instance.enemeys.Find(p => {
			float dis = Vector3.Distance(transform.position, p.position);

			return dis < 1.2f && p.position.z > transform.position.z + 0.5f;
		  }) != null) return true;

		if (GameStatus.instance.teamMates.Find (p => {
			return p != transform && Vector3.Distance (transform.position, p.position) < 1.2f && p.position.z > transform.position.z;
		}) != null)	return true;

		return false;
	}

	private void goShootState()
	{
		// Installs ShootAI with a low touch point and no ball repositioning; usingHead is set
		// after reset, so it follows that touch point.
		ShootAI ai = (ShootAI)setAI<ShootAI> ();
		ai.needSetBallPos = false;
		ai.touchPoint = TouchPoint.LOW;

		GameSession.instance.reset ();

		GameSession.instance.usingHead = ai.touchPoint == TouchPoint.TOP;

		GameSession.instance.lastBallVel = transform.forward * 5;
		GameSession.instance.isFirstBallReady = true;

		if (GameSession.instance != null) GameSession.instance.isDribble = false;
	}


	/// <summary>
	/// Returns true on the first test that matches: near the goal in distance or z, on a corner
	/// level within 15 in z, a projected ball end 6 units ahead that is off camera, the keeper near
	/// the player or that end point, or a wide angle close to goal.
	/// </summary>
	public static bool isCloseToDoorOrKeeper(GameObject player, Vector3 dir) 
	{
		Vector3 posPlayer = player.transform.position;
		if (Vector3.Distance (GameConfig.doorPos, posPlayer) < 15 ||
			Mathf.Abs(GameConfig.doorPos.z - posPlayer.z) < 15) 
		{
			return true;
		}

		if (LevelManager.instance.getDataByLevel (GameSession.level).isCornor && 
			Mathf.Abs(GameConfig.doorPos.z - posPlayer.z) < 15) {
			return true;
		}


		Vector3 ballEndPos = player.transform.position + dir.normalized * (ORG_DRIBBLE_DIS + 0.5f);

		if (CheckIsGameOver.instance.isBallOutOfCamera (ballEndPos))
		{
			return true;
		}

		GameObject keeper = KickSceneObjects.keeper;

		if (keeper != null)
		{
			if (Vector3.Distance (keeper.transform.position, posPlayer) < 10) {
				return true;
			}

			if (Vector3.Distance (ballEndPos, keeper.transform.position) < 8)
			{
				return true;
			}
		}

		if (Vector3.Angle (dir, Vector3.forward) > 50 && Vector3.Distance (GameConfig.doorPos, posPlayer) < 15 ||
			(keeper != null && Vector3.Distance (keeper.transform.position, posPlayer) < 6))  
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Forces a shot after more than 3 seconds of player control, within 7 units of the goal or 6
	/// in z, or with the keeper within 8 units.
	/// </summary>
	public static bool mustShot(GameObject player)
	{
		if (GameSession.instance.playerControlTime > 3)
		{
			return true;
		}

		Vector3 posPlayer = player.transform.position;

		if (Vector3.Distance (GameConfig.doorPos, posPlayer) < 7 ||
			Mathf.Abs(GameConfig.doorPos.z - posPlayer.z) < 6) 
		{
			return true;
		}

		GameObject keeper = KickSceneObjects.keeper;
		if (keeper != null && Vector3.Distance (keeper.transform.position, posPlayer) < 8)
		{
			return true;
		}

		return false;
	}


	/// <summary>
	/// Far from the goal in z (18 or more) a shot is always blocked, and near it (5 or less) never.
	/// In between, a shot is blocked when the player faces within 90 degrees of -z, when any enemy
	/// is under 1.25 units away, or when an enemy within 1.5 units lies less than 60 degrees off
	/// the line to the goal.
	/// </summary>
	public static bool blockShoot(GameObject player) 
	{
		Vector3 dir = GameConfig.doorPos - player.transform.position;
		dir.y = 0;

		Vector3 posPlayer = player.transform.position;

		if (Mathf.Abs (posPlayer.z - GameConfig.doorPos.z) >= 18)
		{
			return true;
		}

		if (Mathf.Abs (posPlayer.z - GameConfig.doorPos.z) <= 5)
		{
			return false;
		}
			
		if (Vector3.Angle (player.transform.forward, Vector3.back) <= 90)
		{
			return true;
		}
			
		List<GameObject> bodyCols = new List<GameObject> (GameSession.instance.enemeys.ToArray ());

		for (int i = 0; i < bodyCols.Count; i++)
		{
			GameObject bodyCol = bodyCols [i];

			Vector3 disVec = bodyCol.transform.position - player.transform.position;
			disVec.y = 0;

			float dis = disVec.magnitude;

			if (Mathf.Abs (Vector3.Angle (disVec, dir)) < 60 && dis <= 1.5f)
			{
				return true;
			}

			if (dis < 1.25f)
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Eases the rotation toward dribbleDir at Time.deltaTime * 5 and zeroes pitch and roll so the
	/// player stays upright.
	/// </summary>
	private void rotateToBall()
	{
		// Rotate to ball
		Vector3 fixDisBallProjVec = dribbleDir;
		fixDisBallProjVec.y = 0;
		Quaternion qua = Quaternion.LookRotation(fixDisBallProjVec);
		Quaternion euler = Quaternion.Lerp(transform.rotation, qua, Time.deltaTime * 5);
		Vector3 eulerAngle = euler.eulerAngles;

		eulerAngle.x = eulerAngle.z = 0;
		transform.rotation = Quaternion.Euler(eulerAngle);
	}

	private void OnDestroy()
	{
		
	}
}
