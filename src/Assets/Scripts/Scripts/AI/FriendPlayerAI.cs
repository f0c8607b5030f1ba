/*
 * Teammate AI that, once the session's shot has happened, picks one behaviour per frame from an
 * ordered chain of checks in Update. The first check that returns true ends the frame, so earlier
 * checks take priority over later ones. The checks switch to waiting, resting, celebrating or sad
 * AIs, hold still during a reaction delay, jump for high balls, chase through a
 * ChaseBallControler, run into space in front of the goal, or step away from a ball that is too
 * near. Ball contacts arrive through the player's ball triggers, which are registered in Start and
 * removed in OnDestroy. onHitBallTrigger then records possession in GameSession and replaces this
 * AI with DribbleAI or ShootAI.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendPlayerAI : BaseAI
{

	protected Rigidbody _rig;
	protected float _playerTall;

	protected float maxSpd = 5;
	protected float _startTime;
	public float reactTime = 0.2f;
	public float reactTimeScale = 1;
	protected Ball ballCom ;
	private float shootAgainDelay = 0.65f;
	private float teammateChaseBallDis = 10;
	private ChaseBallControler _chaseControler;
	//target
	protected Transform _myTrans;
	protected Transform _ballTrans;
	protected Transform _doorTrans;
	/// <summary>
	/// A zero vector means no target has been chosen yet. checkNeedRunPosition picks the target
	/// once and keeps it for the life of this component.
	/// </summary>
	private Vector3 _runTargetPos = Vector3.zero;
	protected BasePlayer player;
	private Vector3 _farWayPos = Vector3.zero;
	protected Rigidbody _ballRig;
	protected PlayerMove moveComp;
	private GameObject keeper ;
	private LevelData levelData;
	protected Plane plane;
	/// <summary>
	/// Set on the first accepted ball contact, so later trigger calls are ignored.
	/// </summary>
	protected bool _hitTrigger;

	protected Vector3 ballVel {
		get {
			return _ballRig.velocity;
		}
	}

	/// <summary>
	/// maxSpd starts at the player's maxSpd and rises 20% with the moveFaster shoe buff. The same
	/// buff shortens shootAgainDelay from 0.8 s to 0.3 s.
	/// </summary>
	protected void Start ()
	{
		moveComp = GetComponent<PlayerMove> ();
		moveComp.rotateSpd = 15;
		_ballTrans = _ball.transform;
		_myTrans = transform;
		_doorTrans = _door.transform;
		_ballRig = _ball.GetComponent<Rigidbody> ();
		player = GetComponent<BasePlayer> ();
		BallTrigger[] tmpTrigger = player.triggers;
		for (int i = 0; i < tmpTrigger.Length; i++) {
			// Enter and stay events both reach the same handler, and _hitTrigger makes it act only
			// once.
			tmpTrigger [i].onHitBallHandler.Add (this.onHitBallTrigger);
			tmpTrigger [i].onHitBallStayHandler.Add (this.onHitBallTrigger);
		}
		maxSpd = player.maxSpd * 1.0f;
		_playerTall = GetComponent<Collider> ().bounds.size.y;
		GetComponent<APlayer> ().disableAni = false;
		player.toogleBallTriggers (true);
		_ani.paused = false;
		_startTime = Time.time;
		_rig = GetComponent<Rigidbody> ();
		ballCom = _ball.GetComponent<Ball> ();
		levelData = LevelManager.instance.getDataByLevel (GameSession.level);
		// This overrides the field default of 10, so the chase radius in checkNeedChaseBall tops
		// out at 6.
		teammateChaseBallDis = 6;
		shootAgainDelay = ShoesBuff.moveFaster ? 0.3f : 0.8f;
		keeper = KickSceneObjects.keeper;
		maxSpd = ShoesBuff.moveFaster ? maxSpd*1.2f : maxSpd; 
		_chaseControler = new ChaseBallControler ();
		_chaseControler.init (GetComponent<APlayer> (), ballCom, maxSpd, RoleEnum.FORWARD);

	}

	void Update ()
	{
		if (checkIsGamePause ())
			return;
		if (checkIsGameEnd ())
			return;
		if (checkIsReact ())
			return;
		if (checkNeedJump ())
			return;
		if (checkNeedChaseBall ())
			return;
		if (checkNeedRunPosition ())
			return;
		if (farWayFromTeammates ())
			return;
		// This is the fallback when no check claimed the frame: a grounded player that is nearly
		// stopped turns toward the ball.
		if (GetComponent<BasePlayer> ().ground) {
			if (_rig.velocity.sqrMagnitude < 0.1f) {
				moveComp.looAtTarget (_ballTrans.position, 8);
			}
		}
	}

	private bool checkIsGamePause ()
	{
		if (!GameSession.instance.shooted) {
			setAI<FriendPlayerWaitAI> ();
			return true;
		}

		return false;
	}

	/// <summary>
	/// On a pass level, a finished game sends the player to rest first. Otherwise a win runs the
	/// goal command, and a loss or a held ball switches to the sad AI.
	/// </summary>
	private bool checkIsGameEnd ()
	{
		if (GameSession.instance.isWin || GameSession.instance.isLose) {
			if (levelData.isPass) {
				setAI<PlayerRestAI> ();
				return true;
			}
		}

		if (GameSession.instance.isWin) {
			
			new SetFriendAIWhewGoalCommand ().excute (this, player, _ballTrans);
			return true;
		} else if (GameSession.instance.isLose || GameSession.instance.holded) {
			setAI<FriendPlayerSadAI> ();
			return true;
		}
		return false;
	}

	private bool checkIsReact ()
	{
		// For the first reactTime*reactTimeScale seconds (0.2 s by default), Update stops here and
		// the player does nothing.
		if (Time.time - _startTime < reactTime * reactTimeScale) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns true after running one chase step. The cases are tried in order: a near ball when
	/// this player is the closest, a deflection for the two nearest players, no enemies and this
	/// player nearest, a lone teammate within 3 units, and any squad after 2.2 s.
	/// </summary>
	private bool checkNeedChaseBall ()
	{
		if (!player.ground) {
			return false;
		}

		Vector3 tmpDir = _ballTrans.position - _myTrans.position;
		tmpDir.y = 0;
		var dis = tmpDir.magnitude;

		if (levelData.useModel) {
		
			return false;
		}

		if (GameSession.instance.isDribble && GameSession.instance.lastHitBallPlayer != this.gameObject) {
			return false;
		}

		// The chase radius grows with the distance the ball has travelled, clamped to 2..6. For
		// example, movedDis 1 gives 2, movedDis 4 gives 4 and movedDis 15 gives 6.
		var tmpChaseLimit = ballCom.movedDis / 1;

		tmpChaseLimit = Mathf.Clamp (tmpChaseLimit, 2f, teammateChaseBallDis);
		if (dis < tmpChaseLimit && GameSession.instance.teamMates.Count > 1 && this.isMostNearBallDir) {
			moveToBallDropPos ();
			return true;
		}

		if (GameSession.instance.teamMates.Count > 1) {
			if (GameSession.instance.hitSomthing ||  GameSession.instance.dontCatchBall) {
				if (GameStatus.instance.getNearBallFriendOrder (this.gameObject) <= 1 || this.isMostNearBallDir) {
					if (Time.time - _startTime > shootAgainDelay) {
						moveToBallDropPos ();
						return true;
					}
				}
			}
		}

		if (GameSession.instance.enemeys.Count == 0 && GameStatus.instance.getNearBallFriendOrder (this.gameObject) == 0) {
			if (GameSession.instance.hitSomthing || GameSession.instance.dontCatchBall) {
				moveToBallDropPos ();
				return true;
			}
		}

		if (GameSession.instance.teamMates.Count == 1 && dis < 3 && Time.time - _startTime > shootAgainDelay) {
			moveToBallDropPos ();
			return true;
		}
		if (GameSession.instance.teamMates.Count > 1 && Time.time - _startTime > 2.2f) {
			moveToBallDropPos ();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Sends the player to a spot in front of the goal. The run is skipped when the ball's velocity
	/// has a negative z, the ball is more than 25 behind, the player is alone, the level is a
	/// corner or sideline level, or in certain possession states.
	/// </summary>
	private bool checkNeedRunPosition ()
	{
		if (!GetComponent<BasePlayer> ().ground) {
			return false;
		}

		if (Time.time - _startTime < 0.01f) {
			return false;
		}

		//球往前
		if (_ballRig.velocity.z < 0) {
			return false;
		}

		if (_ballTrans.position.z < _myTrans.position.z - 25) {
			return false;
		}

		int myTeammateCount = GameSession.instance.teamMates.Count;
		//没有队友
		if (myTeammateCount <= 1) {
			return false;
		}   
		//边角控球
		if (levelData.isCornor || levelData.isSideLine) {
			return false;
		}

		if (GameSession.instance.dontCatchBall && GameSession.instance.HoldingBallTeamMate == this.gameObject) {
			return false;
		}

		if (GameSession.instance.playerControlTime <= 1 && GameSession.instance.HoldingBallTeamMate != this.gameObject && !GameSession.instance.isDribble) {
			return false;
		}

		// Finds the largest z among the enemies. With no enemies the value stays at -1000.
		float mostForwonardEnemey = -1000;
		for (int i = 0; i < GameStatus.instance.enemeys.Count; i++) {
			if (GameStatus.instance.enemeys [i].position.z >= mostForwonardEnemey) {
				mostForwonardEnemey = GameStatus.instance.enemeys [i].position.z;
			}
		}

		//比防守最前面的窄还前
		if (_myTrans.position.z >= mostForwonardEnemey) {
			if (_ballTrans.position.z <= mostForwonardEnemey) {//球比防守队员还后面
				return false;
			}
		}

		if (_runTargetPos == Vector3.zero) {
			// The target is 6 to 10 units short of the goal in z, and 1 to 6 units off the goal's
			// centre x on the player's current side.
			if (_myTrans.position.x < GameConfig.doorPos.x) {
				_runTargetPos = GameConfig.doorPos + new Vector3 (Random.Range (-6f, -1f), 0, -Random.Range (6f, 10));
			} else {
				_runTargetPos = GameConfig.doorPos + new Vector3 (Random.Range (1f, 6), 0, -Random.Range (6f, 10));
			}
		}

		var target = _runTargetPos;
		moveComp.moveUpdate (target, maxSpd * 0.9f, 3, ArriveMoveEnum.PRE_DECELERATE);
		return true;
	}

	/// <summary>
	/// When the player is within 5 units of the ball and the ball-to-player direction lies within
	/// 88 degrees of the player-to-goal direction, the player moves to a spot 5 units further from
	/// the ball.
	/// </summary>
	private bool farWayFromTeammates ()
	{
		if (!GetComponent<BasePlayer> ().ground) {
			return false;
		}

		var diffDis = 5f;
		var vToDoor = GameConfig.doorPos - base.transform.position;
		vToDoor.y = 0;
		var vToPlayer = player.transform.position - _ballTrans.position;
		vToPlayer.y = 0;
		var floatDis = vToPlayer.magnitude;
	
		if (Mathf.Abs (Vector3.Angle (vToPlayer, vToDoor)) < 88 && floatDis <= diffDis) {
			var tmpFarDir = _myTrans.position - _ballTrans.position;
			tmpFarDir.y = 0;
			var tmp = _myTrans.position + tmpFarDir.normalized * diffDis;
			// x is pushed out of the band 3.9 either side of the goal centre, to a random offset
			// of 3.9 to 7.8 on the player's side of the ball.
			if (_myTrans.position.x > _ballTrans.position.x && tmp.x < GameConfig.doorPos.x + 3.9f) {
				tmp.x = GameConfig.doorPos.x + 3.9f + Random.Range (0f, 3.9f);
			} else if (_myTrans.position.x <= _ballTrans.position.x && tmp.x > GameConfig.doorPos.x - 3.9f) {
				tmp.x = GameConfig.doorPos.x - 3.9f - Random.Range (0f, 3.9f);
			}


			// z is kept at least 2 above the ball's z and at least 2 below the goal's z. A spot
			// outside the camera cancels the move.
			if (tmp.z < _ballTrans.position.z + 2f) {
				tmp.z = _ballTrans.position.z + 2;
			}

			if (GameConfig.doorPos.z - tmp.z < 2) {
				tmp.z = GameConfig.doorPos.z - 2;
			}
			if (CheckIsGameOver.instance.isBallOutOfCamera (tmp)) {
				return false;
			}
			moveComp.moveUpdate (tmp, maxSpd * 1.0f, 0, ArriveMoveEnum.PRE_DECELERATE);
			return true;
		}
		return false;
	}

	protected void moveToBallDropPos ()
	{
		// Within 2 units of any enemy or the keeper the chase runs in defender role, otherwise in
		// forward role.
		_chaseControler.role = isEnemeyNear ? RoleEnum.DEFENDER : RoleEnum.FORWARD;
		_chaseControler.Update (false);
	}

	private bool isEnemeyNear {
		get {
			List<GameObject> enemeys = GameSession.instance.enemeys;
			int enemeyLen = enemeys.Count;
			for (var i = 0; i < enemeyLen; i++) {
				if (Vector3.Distance (enemeys [i].transform.position, _myTrans.position) <= 2) {
					return true;
				}
			}
			if (keeper != null) {
				if (Vector3.Distance (keeper.transform.position, _myTrans.position) <= 2) {
	 				return true ;
				}
			}
			return false ;
		}
	}

	/// <summary>
	/// True for the friend nearest the ball, or for the second nearest when the first entry of
	/// GameStatus.teamMates holds the ball. The current holder never gets true.
	/// </summary>
	private bool isMostNearBallDir {
		get {
			if (GameSession.instance.HoldingBallTeamMate == this.gameObject) {
				return false;
			}
			var ballOrder = GameStatus.instance.getNearBallFriendOrder (this.gameObject);
			if (ballOrder == 0) {
				return true;
			} else if (ballOrder == 1) {
				if(GameStatus.instance.teamMates[0].gameObject == GameSession.instance.HoldingBallTeamMate){
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Predicts the ball's height after t seconds under constant gravity, floored at 0. For
	/// example, with y 1, vy 5, realGravity 10 and t 0.4, the result is 1 + 2 - 0.8 = 2.2.
	/// </summary>
	private float getBallEstimateYPoint (float t)
	{
		var ballVel = this._ballRig.velocity;
		var g = ballCom.realGravity * -1;
		var curHeight = ballVel.y * t + 0.5f * g * t * t;
		var ballHeight = _ballTrans.position.y + curHeight;
		if (ballHeight < 0) {
			ballHeight = 0;
		}
		return ballHeight;
	}

	/// <summary>
	/// Solves dis = v*t + 0.5*a*t² for v with a fixed a of -11, then clamps v to 1.5..0.9*maxSpd.
	/// For example, dis 1 and t 0.4 give (1 + 0.88)/0.4 = 4.7 before the clamp.
	/// </summary>
	private float getJumpSpd (float t, float dis)
	{
		var a = -11f;
		var spd = (dis - 0.5f * a * t * t) / t;
		if (spd > maxSpd * 0.9f) {
			spd = maxSpd * 0.9f;
		}
		if (spd < 1.5f) {
			spd = 1.5f;
		}
		return spd;
	}

	/// <summary>
	/// The player jumps only when the ball is within 4 units horizontally, heads within 15 degrees
	/// of straight at the player, and is forecast to pass 0.15 to 1.5 above the head within 0.05 to
	/// 0.8 s.
	/// </summary>
	private bool checkNeedJump ()
	{
		if (!player.ground) {
			return false;
		}

		var dis = _ballTrans.position.y - _myTrans.position.y - this._playerTall;
		var ballVel = _ballRig.velocity;
		if (ballVel.y <= 0 && dis <= 0.1f) {
			return false;
		}

		var ballVelHor = ballVel;
		ballVelHor.y = 0;
		var horDir = _myTrans.position - _ballTrans.position;
		horDir.y = 0;
		var vDis = horDir.magnitude;
		if (vDis > 4) { 
			return false;
		}

		var horDirN = horDir;
		horDirN.y = 0;
		horDirN = horDirN.normalized;
		// This is the closing speed along the ball-to-player line. A zero or negative value gives
		// an infinite, NaN or negative t, and the range test below rejects all of them.
		var verticalSpd = Vector3.Dot (ballVel, horDirN);
		var t = vDis / verticalSpd;
		var heightByForecast = getBallEstimateYPoint (t);
		var distanceToJump = heightByForecast - _myTrans.position.y - this._playerTall;//distanceToJump proper:0.15~1.5
		var angle = Vector3.Angle (horDir, ballVelHor);
		if (dis < 2f && dis > 0 && t < 0.8f && t > 0.05f && distanceToJump > 0.15f && distanceToJump < 1.5f && angle < 15) {
			Vector3 vel = Vector3.zero;
			// Only vertical speed is set, aimed to reach the forecast height in 80% of the arrival
			// time. The body is also lifted 0.1 at once.
			vel.y = getJumpSpd (t * 0.8f, heightByForecast - _playerTall);
			this._rig.velocity = vel;
			this._rig.MovePosition (this._myTrans.position + Vector3.up * 0.1f);
			return true;
		}
		return false;
	}

	protected virtual void onHitBallTrigger (BallTrigger p, TouchPoint touchPoint)
	{
		if (_hitTrigger) {
			return;
		}
		// Outside pass levels, contacts within 0.8 s of the ball's start time are ignored while
		// the ball has moved less than 3 units.
		if (Time.time - ballCom.startTime < 0.8f && ballCom.movedDis < 3f && !levelData.isPass) {
			return;
		}
		if (GameSession.instance.isDribble) {
			return;
		}
		if (GameSession.instance.isWin) {
			return;
		}
		if (!GameSession.instance.shooted) {
			return;
		}
		if (GameSession.instance.holded) {
			return;
		}

		// This call may set isLose, which is tested right after.
		CheckIsGameOver.instance.checkIsOutOfCam ();
		if (GameSession.instance.isLose) {
			return;
		}
		if (levelData.useModel) {
			return;
		}

		_hitTrigger = true;
		// Taking the ball from a different holder counts as a pass.
		if (GameSession.instance.HoldingBallTeamMate != null && GameSession.instance.HoldingBallTeamMate != this.gameObject) {
					GameSession.instance.passNum += 1;
		}

		// On normal levels, an offside receiver loses the game and shows the hint instead of
		// taking the ball.
		if (GameSession.instance.offsidePlayers.IndexOf (this.gameObject) >= 0 && levelData.isNormal) {
			if (!GameSession.instance.isWin) {
				GameSession.instance.isLose = true;
			}
			Debug.LogWarning ("OFFSIDE for player");
			OffsideHint.create ();
			return;
		}
		GameSession.instance.lastBallVel = GameSession.instance.shootDir * _ballRig.velocity.magnitude;
		GameSession.instance.lastHitBallPlayer = this.gameObject;
		GameSession.instance.HoldingBallTeamMate = this.gameObject;
		//是否可以直接盘带
		if (checkCanDribble (touchPoint)) {
			setAI<DribbleAI> ();
			return;
		}

		// setAI returns the new ShootAI so the touch point can be passed to it. A TOP contact
		// marks a header.
		ShootAI ai = setAI<ShootAI> ();
		ai.touchPoint = touchPoint;
		GameSession.instance.reset ();
		GameSession.instance.usingHead = touchPoint == TouchPoint.TOP;
		GameSession.instance.isPlayerNotShooted = false;
		showHitBallEffect ();
	}

	protected virtual void showHitBallEffect ()
	{
		SoundManager.playSound (SoundManager.instance.getBall, 0f, 1f, 1f);
		GameSession.instance.getBallEffect = true;
		// The effect is spawned at the ball's position when the delayed call runs, and is
		// destroyed after 1.2 s.
		DelayCall.call (x => {
			var effectPrefab = Resources.Load<GameObject> ("prefabs/GetBallEffect");
			var effect = Instantiate<GameObject> (effectPrefab);
			effect.transform.position = _ballTrans.position;
			Destroy (effect, 1.2f);
		}, 0.001f, null);
	}

	/// <summary>
	/// Dribbling is chosen only on the ground, when mustShot is false, and when blockShoot is true
	/// for a touch that is not TOP.
	/// </summary>
	private bool checkCanDribble (TouchPoint p)
	{
		if (!player.ground) {
			return false;
		}

		if (DribbleAI.mustShot (this.gameObject)) {
			return false;
		}

		if (p != TouchPoint.TOP && DribbleAI.blockShoot (gameObject)) {
			return true;
		}

		return false;
	}

	void OnDestroy ()
	{
		// player is null if Start never ran, and in that case no handlers were added.
		if (player == null) {
			return;
		}
		BallTrigger[] tmpTrigger = player.triggers;
		for (int i = 0; i < tmpTrigger.Length; i++) {
			tmpTrigger [i].onHitBallHandler.Remove (this.onHitBallTrigger);
			tmpTrigger [i].onHitBallStayHandler.Remove (this.onHitBallTrigger);
		}
	}
}
