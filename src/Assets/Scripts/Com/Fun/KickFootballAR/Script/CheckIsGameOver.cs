/*
 * Judges the outcome of a kick after the shot. LateUpdate times it in passedTime, runs its checks
 * only every tenth frame, and turns GameSession flags, ball motion, camera bounds and stop
 * detection into a win or loss. Many loss rules only set isLose, which a later sampled frame turns
 * into onGameOver(false). onGameOver updates goals, lives and league flags and sets isEnd, which
 * halts further checks. showResultView then routes by game mode.
 */
using UnityEngine;
using DG.Tweening;

public class CheckIsGameOver : MonoBehaviour
{
	Vector3 _orgBallPos;
	LevelData _levelData;
	Rigidbody _ballRig;
	Transform _ballTrans;
	Transform _doorTrans;
	bool _isGoalAttempt;
	public static CheckIsGameOver instance;
	/// <summary>
	/// League mode outside free kicks. When enemies are present, it lifts the stopped-ball limit
	/// from 3 to 150 samples and blocks the loss from a keeper or door hit.
	/// </summary>
	bool _reactFaster;

	public GameObject ball;
    public GameObject door;
    /// <summary>
    /// Frame counter for the every-tenth-frame throttle. Starting at 1, the tenth call sees 10 and
    /// proceeds, while calls 11 to 19 are skipped.
    /// </summary>
    int _time = 1;
	string doorDangerTrigger = "doorDangerTrigger";

    // Use this for initialization
    void Start()
    {
		_orgBallPos = ball.transform.position;
		_levelData = LevelManager.instance.getDataByLevel (GameSession.level);
		_reactFaster = GameSession.mode == GameMode.LEAGUE && _levelData.kickType != KickType.FREEKICK;
		_isGoalAttempt = _levelData.isGT;
		_ballRig = ball.GetComponent<Rigidbody> ();
		_ballTrans = ball.transform;
		_doorTrans = door.transform;
		instance = this;

		if (GameSession.isReplay) {
			enabled = false;
		}
    }

	void OnDestroy()
	{
		instance = null;
	}

	LevelData levelData
	{
		get {
			return LevelManager.instance.getDataByLevel (GameSession.level);
		}
	}

	/// <summary>
	/// Seconds since the shot. It is reset while no shot has been made and frozen while the
	/// application is paused.
	/// </summary>
	float passedTime;
    /// <summary>
    /// Set once the result has been routed, so later showResultView and quickEnd calls do nothing
    /// more.
    /// </summary>
    public bool resultShown;

    void LateUpdate()
    {
		if (GameSession.isReplay) {
			return;
		}

		if (GameSession.instance.isEnd)
		{
			return;
		}

		if (Time.timeScale == 0) {
			return;
		}

        if (!GameSession.instance.shooted)
        {
            passedTime = 0;
            return;
        }

        if(GameSession.instance.isDribble && GameSession.instance.teamMates.Count == 1) {
            return;
        }

		if (!_paused) {
			passedTime += Time.deltaTime;
		}

    	// Comes after the timer update, so time keeps counting on skipped frames.
    	if (_time++ % 10 != 0)
		{
			return;
		}

        if(GameSession.instance.isWin)
        {
            onGameOver(true);
			return;
        }

		bool willLose = false;
		// Read before the rules below, so a loss flag they raise only takes effect on the next
		// sampled frame, ten frames later.
		if (GameSession.instance.isLose)
		{
			willLose = true;
		}

		if (passedTime > 0.5f) {
			// The ball went back past its start point after half a second, in a normal-camera
			// level with no friends.
			if (_ballTrans.position.z < _orgBallPos.z && _levelData.camType == CamType.NORMAL && _levelData.friends.Count == 0 && !GameSession.instance.isWin) {
                GameSession.instance.isLose = true;
            }
		}

        if(passedTime > 0.5f && GameSession.instance.dontCatchBall) {
            if (_ballRig.velocity.z <= 0 && !GameSession.instance.isWin) {
                GameSession.instance.isLose = true;
            }
        }

        if(passedTime > 0.3f && GameSession.instance.dontCatchBall && GameSession.instance.teamMates.Count == 1 && !GameSession.instance.isWin) {
            GameSession.instance.isLose = true;
        }

		if (passedTime >= 2 && shoudBeLose) {
			willLose = true;
		}

		if (willLose) {
			if (!GameSession.instance.isWin) {
				GameSession.instance.isLose = true;
			}
			onGameOver (false);
		}

		if (passedTime > 0.5f) {
			checkIsOutOfCam ();
		}
    }

	public void checkIsOutOfCam()
	{
		Vector3 ballPosition = _ballTrans.position;

		if (isBallOutOfCamera (ballPosition) && !GameSession.instance.isWin) {
            GameSession.instance.isLose = true;
        }
	}

	/// <summary>
	/// The margin gap is 0.2 with more than one teammate, doubled for corner cameras and zero for
	/// side cameras. For example, a corner level with 2 teammates treats x beyond getMaxX(z) - 0.4,
	/// or z below minZ + 0.2, as out.
	/// </summary>
	public bool isBallOutOfCamera(Vector3 position)
	{
		ACam cam = InitScene.instance.enableCam;

		float gap = GameSession.instance.teamMates.Count > 1 ? 0.2f : 0;
		if (_levelData.isCornorCam) {
			gap *= 2;
		}
		else if (_levelData.isSideCam) {
			gap *= 0;
		}

		if (position.x > cam.getMaxX (position.z) - gap)
		{
			return true;
		}

		if (position.x < cam.getMinX (position.z) + gap)
		{
			return true;
		}

		if (position.z < cam.minZ + gap / 2) {
			return true;
		}

		// Pass levels also fail outside the camera's z range, or when the ball is more than 5
		// units ahead in z of every teammate. With mates at z 5 and 8, a ball at z 12 stays in,
		// since it is only 4 past the second mate.
		if (_levelData.isPass) {
			if (position.z >= cam.camMaxZ || position.z <= cam.camMinZ) {
				return true;
			}

			bool willLose = true;

			for (int i = 0; i < GameSession.instance.teamMates.Count; i++)
			{
				if (position.z - GameSession.instance.teamMates [i].transform.position.z <= 5) {
					willLose = false;
					break;
				}
			}

			if (willLose) {
				return true;
			}
		}

		return false;
	}

    /// <summary>
    /// A league win marks a goal if the flagged target teammate holds the ball, or an assist if it
    /// touched the ball. An academy win may show the new-record view once. A loss flags league
    /// failure, resets academy state and costs one life.
    /// </summary>
    void onGameOver(bool win)
    {
        if (win)
        {
			if (GameSession.mode == GameMode.ACADEMY) {
				GameSession.goalNum++;
				if (CookieForLeague.currentLeagueData != null && GameSession.goalNum > CookieForLeague.currentLeagueData.bestTrainGoals && !GameSession.shownArcadeNewRecord && CookieForLeague.currentLeagueData.bestTrainGoals != 0) {
					NewRecordView.create ();
					GameSession.shownArcadeNewRecord = true;
				}
			}

			if (GameSession.mode == GameMode.LEAGUE)
			{
				GameObject targetPlayer = GameSession.instance.teamMates.Find(p => p.GetComponent<TargetPlayerFlag>() != null);

				if (levelData.isPassOrDribble) {
					GoalOrAssistView.create (false, levelData.isPass, levelData.isDribble);
				}

				if (targetPlayer != null)
				{
					if (targetPlayer == GameSession.instance.HoldingBallTeamMate)
					{
						GameSession.instance.isFirstPlayerGoal = true;

						GoalOrAssistView.create (true, levelData.isPass, levelData.isDribble);
					}
					else if (targetPlayer.GetComponent<TargetPlayerFlag>().hitBall)
					{
						GameSession.instance.isFirstPlayerAssist = true;

						GoalOrAssistView.create (false, levelData.isPass, levelData.isDribble);
					}
				}
			}
        }
        else
        {
			if (GameSession.mode == GameMode.LEAGUE)
			{
				GameObject targetPlayer = GameSession.instance.teamMates.Find(p => p.GetComponent<TargetPlayerFlag>() != null);
				if (targetPlayer != null)
				{
					if (targetPlayer == GameSession.instance.HoldingBallTeamMate)
					{
						GameSession.instance.isMyPlayerFail = true;
					}
				}
			}

			if (GameSession.mode == GameMode.ACADEMY) {
				AcademyLevelManager.reset ();
			}
				
            GameSession.instance.life--;
        }

        if(GameSession.mode == GameMode.CHALLENGE && win)
        {
            GameSession.challengeResult.Add(win);
        }

		GameSession.instance.isEnd = true;
    }

	public void quickEnd()
	{
		if (resultShown)
		{
			return;
		}

		showResultView();
	}

    /// <summary>
    /// Without a session it falls back to the league scene. isSessionEnd is set even on repeat
    /// calls, because it comes before the resultShown guard.
    /// </summary>
    public void showResultView()
    {
		if (GameSession.instance == null) {
			UnityEngine.SceneManagement.SceneManager.LoadScene ("LeagueScene");
			return;
		}

		if (GameSession.haveBullEye) {
			GameSession.shownBullEye = true;
		}

		GameSession.instance.isSessionEnd = true;
        if (resultShown)
        {
            return;
        }

		if (GameSession.instance.isWin) {
			onWin ();
		}
		else {
			onLose ();
		}

        resultShown = true;
		// League matches report the outcome to MatchSimulator. The replay and pass count are
		// recorded only for levels that are neither pass nor dribble.
		if (GameSession.mode == GameMode.LEAGUE && MatchSimulator.instance != null && MatchSimulator.instance.currentMatchEvent != null)
		{
			PlayerControlResultVO defaultVO = new PlayerControlResultVO();
			defaultVO.isMyFault = GameSession.instance.isMyPlayerFail;

			if (GameSession.instance.isWin)
			{
				defaultVO.isWin = true;
				defaultVO.isAssist = GameSession.instance.isFirstPlayerAssist;
				defaultVO.isGoal = GameSession.instance.isFirstPlayerGoal;
			}
			else
			{
				defaultVO.isAssist = defaultVO.isGoal = defaultVO.isWin = false;
			}

			if (!_levelData.isPassOrDribble) {
				MatchSimulator.instance.addReplay (ReplayManager.data, defaultVO.isGoal, !GameSession.instance.isWin, defaultVO.isAssist);
				defaultVO.passNum = GameSession.instance.passNum;
			}

			MatchSimulator.instance.onPlayerOprateDone (defaultVO);
			UnityEngine.SceneManagement.SceneManager.LoadScene ("LeagueScene");
		}
    }

	void onWin()
	{
		if (GameSession.mode == GameMode.CHALLENGE) {
			AM.instance.logEvent ("finish_challenge", GameSession.level.ToString (), null);
			if (GameSession.level >= 5) {
				TutoFinishedView.create ();
				AM.instance.logEvent ("tuto_done");
			} else {
				GameSession.level++;
				UnityEngine.SceneManagement.SceneManager.LoadScene ("KickScene");
			}
		} else if (GameSession.mode == GameMode.ACADEMY) {
			GameSession.level++;
			UnityEngine.SceneManagement.SceneManager.LoadScene ("KickScene");
		}
	}

	void onLose()
	{
		if (GameSession.mode == GameMode.CHALLENGE) {
			AM.instance.logEvent ("lose_challenge", GameSession.level.ToString (), null);
			// Tutorial levels give back the life taken in onGameOver and retry right away.
			int tuto = LevelManager.instance.getDataByLevel (GameSession.level).tuto;
			if (tuto > 0) {
				GameSession.instance.life++;
				UnityEngine.SceneManagement.SceneManager.LoadScene ("KickScene");
			} else {
				if (GameSession.instance.life <= 0) {
					NextLevelView.create ();
				} else {
					UnityEngine.SceneManagement.SceneManager.LoadScene ("KickScene");
				}
			}
		} else if (GameSession.mode == GameMode.ACADEMY) {
			if (GameSession.instance.life <= 0) {
				ArcadeResultView.create ();
			} else {
				AcademyLevelManager.reset ();
				UnityEngine.SceneManagement.SceneManager.LoadScene ("KickScene");
			}
		}
	}

	/// <summary>
	/// Called on sampled frames after two seconds. Outside dribble levels, a speed below 0.06
	/// counts as a stop sample. The fourth such sample in a row fails the kick, or the 151st when
	/// _reactFaster is set and enemies exist.
	/// </summary>
	bool shoudBeLose
	{
		get {
			if (_ballRig.velocity.z > 1) {
				return false;
			}

			if (_levelData.friends.Count > 0 && !_levelData.isPass) {
				return false;
			}

			bool willLose = GameSession.instance.hitKeeper || GameSession.instance.hitDoor;

			if (!_levelData.isDribble) {
				if (_ballRig.velocity.magnitude < 0.06f) {
					stopTime++;
					if (stopTime > 3) {
						if (!_reactFaster || GameSession.instance.enemeys.Count == 0) {
							return true;
						}
					}
					if (stopTime > 150) {
						return true;
					}
				} else {
					stopTime = 0;
				}

			} else {
				stopTime = 0;
			}

        	if (GameSession.instance.hitModel) {
				if (_doorTrans.position.z - _ballTrans.position.z > 6) {
					return true;
				}
			}

			// A keeper or door hit fails the kick unless the ball is under 6 in z and 10 in x from
			// the door, _reactFaster is set with enemies present, the level is a goal attempt, or
			// the ball is heading for the danger trigger.
			if (willLose) {
				bool jihuZhidui = _doorTrans.position.z - _ballTrans.position.z < 6 && Mathf.Abs (_ballTrans.position.x - _doorTrans.position.x) < 10;

				bool react1 = _reactFaster && GameSession.instance.enemeys.Count > 0;

				if (!jihuZhidui && !react1 && !_isGoalAttempt && !isInDangerDir) {
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Casts up to 30 units along the ball's velocity, against the doorDangerTrigger layer only.
	/// </summary>
	bool isInDangerDir
	{
		get {
			Ray ray = new Ray (_ballTrans.position, _ballRig.velocity);
			bool willEnter = Physics.Raycast (ray, 30, 1 << LayerMask.NameToLayer (doorDangerTrigger));
			return willEnter;
		}
	}

	bool _paused;
	void OnApplicationPause(bool isPause)
	{
		_paused = isPause;
	}

	int stopTime;
}
