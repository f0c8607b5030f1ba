/*
 * Runs one match minute by minute as Unity coroutines, announcing each event to sibling components
 * with SendMessage and tallying the score and player stats in result. startMatch stores the teams
 * and starts tick; startSecondHalf and startExtraMatch restart the clock, and extra time runs in
 * tickForET. Each minute looks up the scheduled event in MatchEventManager, adjusts its kick type
 * and passes it to addMatchEvent. That method either rolls an AI outcome with calIsGoal, or opens
 * the kick scene and waits for onPlayerOprateDone. Every wait also blocks while paused is true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class MatchSimulator : MonoBehaviour
{

	/// <summary>
	/// Sibling MatchEventManager, fetched in Awake; it holds the match's scheduled events.
	/// </summary>
	private MatchEventManager _eventManager;
	private static MatchSimulator _instance;
	public bool paused;
	public List<LeagueReplayData> replays = new List<LeagueReplayData> ();

	/// <summary>
	/// Scales the pause between minutes: at 0.5 each minute waits 0.3 * 0.5 = 0.15 s.
	/// </summary>
	public float timeScale = 0.5f;
	private float _eventShowTime = 1.2f;
	private float oneMinutesTime = 0.3f;

	public MatchResult result;
	
	private bool _isCup;
	private int _team1;
	private int _team2;
	private int _myTeam;
	private int _enemeyTeam;


	private EncounterVO _evo;
	/// <summary>
	/// Stamps the replay with the current full-match minute. Only isMiss affects the stored status;
	/// isGoal and isAssit are not used.
	/// </summary>
	public void addReplay (ReplayData data, bool isGoal, bool isMiss, bool isAssit)
	{
		LeagueReplayData rd = new LeagueReplayData ();
		rd.replay = data;
		data.time = currentFullTime;
		if (isMiss) {
			rd.status = 0;
		} else {
			rd.status = 1;
		}
		replays.Add (rd);
	}

	/// <summary>
	/// Keeps one instance. A second simulator destroys its whole GameObject, and only the first one
	/// fetches the event manager.
	/// </summary>
	private void Awake ()
	{
		if (_instance != null) {
			Destroy (gameObject);
		} else {
			_instance = this;
			_eventManager = GetComponent<MatchEventManager> ();
		}
	}

	private void Start ()
	{
		MatchSession.init ();
	}


	public static MatchSimulator instance {
		get { return _instance; }
	}

	public int myTeam {
		get { return _myTeam; }
	}

	public int enemeyTeam {
		get { return _enemeyTeam; }
	}

	public int team1 {
		get { return _team1; }
	}

	public int team2 {
		get { return _team2; }
	}

	public EncounterVO evo {
		get { return _evo; }
	}

	/// <summary>
	/// The teams and evo are stored before the my-team check. If my team is not playing, they stay
	/// set, but result is not recreated and the clock never starts.
	/// </summary>
	public void startMatch (int team1, int team2, int myTeam, EncounterVO evo)
	{
		_team1 = team1;
		_team2 = team2;
		_isCup = evo.isCup;
		_evo = evo;
		initSession ();


		timeScale = 0.5f;
		_myTeam = myTeam;
		if (team1 != myTeam && team2 != myTeam) {
			Debug.LogWarning ("cant simulate match without my team " + _myTeam);
			return;
		}
		_enemeyTeam = team1 == myTeam ? team2 : team1;
		_eventManager.initEvents (myTeam, enemeyTeam, team1, team2);
		result = new MatchResult ();
		result.team1 = _team1;
		result.team2 = _team2;
		begin ();
	}

	/// <summary>
	/// begin runs up to tick's first one-second wait and resets the clock; the assignment after it
	/// then overrides that reset. The first tick therefore lands on minute 46 of the second-half
	/// clock, which is full time 91.
	/// </summary>
	public void DebugToEndOfMatch ()
	{
		StopAllCoroutines ();
		_isFirstHalf = false;
		begin ();
		_currentTime = 45;
	}

	private void initSession ()
	{
		GameSession.retryTime = 0;
		GameSession.haveBullEye = GameSession.shownBullEye = false;
	}

	/// <summary>
	/// Resets the period clock and starts tick, or tickForET once startExtraMatch has set the
	/// extra-time flag.
	/// </summary>
	private void begin ()
	{
		_isRunning = true;
		_currentTime = 0;
		if (!_isExtraMatchTime) {
			StartCoroutine (tick ());
		} else {
			StartCoroutine (tickForET ());
		}
	}


	private bool _isRunning;

	public bool isRunning {
		get { return _isRunning; }
	}

	/// <summary>
	/// Half of the base time is fixed and half scales with timeScale. At 0.5 this gives 1.2 * 0.5 +
	/// 0.5 * 1.2 * 0.5 = 0.9 s; at 1 it gives the full 1.2 s.
	/// </summary>
	private float eventShowTime {
		get { return _eventShowTime * 0.5f + timeScale * _eventShowTime * 0.5f; }
	}

	/// <summary>
	/// Regular length of one half in minutes; tick allows 15 more minutes before it forces the end
	/// event.
	/// </summary>
	private int _totalTime = 45;
	private bool _isFirstHalf = true;

	public bool isFirstHalf {
		get { return _isFirstHalf; }
	}

	/// <summary>
	/// Stops every coroutine and puts the clock at the end of the second half, so currentFullTime
	/// reads 90.
	/// </summary>
	public void forceEnd ()
	{
		_isFirstHalf = false;
		_currentTime = _totalTime;
		StopAllCoroutines ();
	}

	/// <summary>
	/// Events already played, appended by addMatchEvent.
	/// </summary>
	public List<MatchEventVO> passedEventList = new List<MatchEventVO> ();

	private int _currentTime;

	public int currentTime {
		get { return _currentTime; }
	}


	/// <summary>
	/// Full-match minute: minute 12 reads 12 in the first half, 57 in the second half and 102 in
	/// extra time.
	/// </summary>
	public int currentFullTime {
		get {
			if (isExtraMatchTime) {
				return 90 + _currentTime;
			}
			if (!isFirstHalf) {
				return _totalTime + _currentTime;
			}
			return _currentTime;
		}
	}

	private IEnumerator tick ()
	{
		yield return new WaitForSeconds (1f);
		yield return StartCoroutine (checkPause ());
		while (true) {
			yield return StartCoroutine (checkPause ());
			_currentTime++;
			MatchEventVO vo = currentMatchEvent;
			// After minute 60 of a half, the end event replaces whatever is scheduled.
			if (_currentTime > _totalTime + 15) {
				vo = _eventManager.getEndEvent (_currentTime, isFirstHalf, false);
			}
			if (vo != null) {
				// A session allows one free kick. Once hadFreeKick is set, later free-kick draws
				// become normal kicks. Before that, in every round divisible by 4, my team's first
				// ordinary attack is forced to a free kick.
				if (vo.action == KickType.FREEKICK && MatchSession.instance.hadFreeKick) {
					vo.action = KickType.NORMAL;
				}
				if (!MatchSession.instance.hadFreeKick) {
					if (CookieForLeague.currentLeagueData.round % 4 == 0 && vo.attackTeam == _myTeam && !vo.isEndEvent && !vo.isStartEvent) {
						vo.action = KickType.FREEKICK;
					}
				}
				if (vo.action == KickType.FREEKICK) {
					MatchSession.instance.hadFreeKick = true;
				}

				// At this difficulty, corners, sideline kicks and free kicks are played as normal
				// shots.
				if (DifficultyUtil.onlyNormalShoot ()) {
					if (vo.action == KickType.CORNOR || vo.action == KickType.SLIDELINE || vo.action == KickType.FREEKICK) {
						vo.action = KickType.NORMAL;
					}
				}

				//prevent player drag out without team
				if (vo.playerTrigger) {
					// If my team trails and this is its last scheduled chance, a pass or dribble
					// becomes a shot.
					if (vo.action == KickType.DRIBBLE || vo.action == KickType.PASS) {
						if (vo.attackTeam == myTeam) {
							int oppoGoal = team1 == myTeam ? result.team2Goals : result.team1Goals;
							int myGoal = team1 == myTeam ? result.team1Goals : result.team2Goals;
							if (myGoal < oppoGoal && leftMyChance == 0) {
								vo.action = KickType.NORMAL;
							}
						}

					}
				}

				yield return StartCoroutine (addMatchEvent (vo));
				// The minute's event is looked up again, so the end check below uses whatever is
				// now scheduled at this minute. Extra-time events are kept as they are.
				if (!vo.isExtraTime) {
					vo = currentMatchEvent;
				}
				if (vo.isEndEvent) {					
					_isRunning = false;
					yield break;
				}
			}
			yield return new WaitForSeconds (oneMinutesTime * timeScale);
			yield return StartCoroutine (checkPause ());
		}
	}

	private int _etEventNum;

	/// <summary>
	/// Shows the extra-time start event, then ticks. At the minutes from getETEventTimes it adds an
	/// event, passing true for the first two, until someone scores. Extra time ends from minute 30
	/// after a goal in it, or at minute 36 regardless.
	/// </summary>
	private IEnumerator tickForET ()
	{
		yield return new WaitForSeconds (1f);
		yield return StartCoroutine (checkPause ());
		yield return StartCoroutine (showETStartEvent (_eventManager.getETStartEvent ()));
		List<int> eventTimes = _eventManager.getETEventTimes ();
		while (true) {
			yield return StartCoroutine (checkPause ());
			_currentTime++;
			if (!_goalInET && eventTimes.IndexOf (_currentTime) != -1) {
				_eventManager.addETEvent (_etEventNum < 2, _currentTime);
				_etEventNum++;
			}
			MatchEventVO vo = currentMatchEvent;
			if ((_goalInET && _currentTime >= 30) || _currentTime >= 36) {
				vo = _eventManager.getEndEvent (_currentTime, false, true);
			}
			
			if (vo != null) {
				yield return StartCoroutine (addMatchEvent (vo));
				if (vo.isEndEvent) {					
					_isRunning = false;
					yield break;
				}
			}
			yield return new WaitForSeconds (oneMinutesTime * timeScale);
			yield return StartCoroutine (checkPause ());
		}
	}

	/// <summary>
	/// Counts later, non-extra-time opponent attacks, leaving out start and end events; calIsGoal
	/// uses it.
	/// </summary>
	public int leftOpponenetChance {
		get {
			return _eventManager.eventList.FindAll (p => p.fullTime > currentFullTime 
				&& !p.isExtraTime
				&& p.attackTeam != myTeam && !p.isEndEvent && !p.isStartEvent).Count;
		}
	}

	/// <summary>
	/// Same count for my team; zero means the current event is its last scheduled chance.
	/// </summary>
	public int leftMyChance {
		get {
			return _eventManager.eventList.FindAll (p => p.fullTime > currentFullTime 
				&& !p.isExtraTime
				&& p.attackTeam == myTeam && !p.isEndEvent && !p.isStartEvent).Count;
		}
	}

	/// <summary>
	/// Like leftMyChance, but passes and dribbles are not counted, so only shot chances remain.
	/// </summary>
	public int leftMyShootChance {
		get {
			int len = _eventManager.eventList.FindAll (p => p.fullTime > currentFullTime
				&& !p.isExtraTime
				&& p.attackTeam == myTeam && !p.isEndEvent && !p.isStartEvent && p.action != KickType.PASS && p.action != KickType.DRIBBLE).Count;
			return len;
		}
	}

	public MatchEventVO currentMatchEvent {
		get { return _eventManager.getMatchEventByTime (_currentTime, isFirstHalf, _isExtraMatchTime); }
	}

	/// <summary>
	/// The AI outcome is rolled first; calIsGoal returns false for player-triggered events, which
	/// get their result from onPlayerOprateDone. After an end event's display, the minute's event
	/// is looked up again. If a different non-end event is now scheduled there, the branches below
	/// play it.
	/// </summary>
	private IEnumerator addMatchEvent (MatchEventVO vo)
	{

		vo.isWin = calIsGoal (vo);
		yield return null;
		yield return StartCoroutine (checkPause ());
		if (vo.isEndEvent) {
			yield return StartCoroutine (showEndEvent (vo));
			if(!vo.isExtraTime)
			{
				vo = currentMatchEvent;
			}
		}
		if (vo.isStartEvent && !vo.isEndEvent) {
			yield return StartCoroutine (showMatchStartEvent (vo));
		} else if (vo.attackTeam == _myTeam && vo.playerTrigger && !vo.isEndEvent) {
			yield return StartCoroutine (showAttackEvent (vo));
			yield return StartCoroutine (showPreShootEvent (vo));
			_isWaitingPlayerOperate = true;
			goKickScene (vo);
			yield return StartCoroutine (waitForPlayerOprate (vo));
		} else if (!vo.isEndEvent) {
			yield return StartCoroutine (showAttackEvent (vo));
			yield return StartCoroutine (showPreShootEvent (vo));
			yield return StartCoroutine (showShootEvent (vo));	
			yield return StartCoroutine (showGoalEvent (vo));
			yield return StartCoroutine (showShootResultEvent (vo));
		}
		// The lookup above can return null, so the add is guarded.
		if (vo != null) {
			passedEventList.Add (vo);
		}

		yield return null;
		yield return StartCoroutine (checkPause ());
	}

	private int _playerControlTimes = 0;
	private int _playerShootTimes = 0;

	/// <summary>
	/// True while the player has taken fewer shots than the difficulty treats as easy against this
	/// opponent.
	/// </summary>
	public bool easyShot {
		get {
			return _playerShootTimes < DifficultyUtil.getEaseShootTimes (enemeyTeam);
		}
	}

	/// <summary>
	/// Notifies listeners, builds the kick level from the kick type, easy-shot state and
	/// goal-attempt flag, then runs the command that starts the league kick.
	/// </summary>
	private void goKickScene (MatchEventVO vo)
	{
		SendMessage ("onGoKickScene", SendMessageOptions.DontRequireReceiver);
		LeagueLevelManager.generate (new LevelDataCondition (){ kickType = vo.action, isEasyShoot = easyShot, isGT = vo.isGoalAttempt });
		new StartLeagueKickCommand ().excute (false);
	}

	private string kickScene = "KickScene";


	private bool _isWaitingPlayerOperate = false;

	/// <summary>
	/// Polls every 0.05 s. It finishes only once onPlayerOprateDone has cleared the wait flag and
	/// the active scene is no longer KickScene. It then tallies the result and shows the pass,
	/// dribble or shot outcome.
	/// </summary>
	private IEnumerator waitForPlayerOprate (MatchEventVO vo)
	{
		while (true) {
			yield return new WaitForSeconds (0.05f);
			yield return StartCoroutine (checkPause ());
			if (!_isWaitingPlayerOperate) {
				if (UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name != kickScene) {
					yield return null;
					yield return StartCoroutine (checkPause ());
					yield return StartCoroutine (showGoalEvent (vo));
					if (vo.isPass) {
						yield return StartCoroutine (showPassResultEvent (vo));
					} else if (vo.isDribble) {
						yield return StartCoroutine (showDribbleResultEvent (vo));
					} else {
						yield return StartCoroutine (showShootResultEvent (vo));	
					}

					yield break;
				}
			}
		}
	}

	/// <summary>
	/// Writes the player's result into the event scheduled for the current minute. Passes and
	/// dribbles count as control but not as shots, and the shot count drives easyShot.
	/// </summary>
	public void onPlayerOprateDone (PlayerControlResultVO res)
	{
		_playerControlTimes++;
		if (currentMatchEvent.action != KickType.PASS && currentMatchEvent.action != KickType.DRIBBLE) {
			_playerShootTimes++;
		}

		currentMatchEvent.isWin = res.isWin;
		currentMatchEvent.isMyPlayerGoal = res.isGoal;
		currentMatchEvent.isMyPlayerAssist = res.isAssist;
		currentMatchEvent.isMyFault = res.isMyFault;
		currentMatchEvent.passNum = res.passNum;
		_isWaitingPlayerOperate = false;
	}

	private IEnumerator showAttackEvent (MatchEventVO vo)
	{
		// With the shoe attack boost, the attack message is skipped once per session, on my team's
		// last scheduled chance.
		if(!MatchSession.instance.attackBoostWorked && ShoesBuff.attackBoost && vo.attackTeam == _myTeam && !vo.isStartEvent && !vo.isEndEvent && leftMyChance == 0)
		{
			MatchSession.instance.attackBoostWorked = true;
			yield break;
		}
		SendMessage ("handleAttackEvent", vo, SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds (eventShowTime);
		yield return StartCoroutine (checkPause ());
	}

	private IEnumerator showPreShootEvent (MatchEventVO vo)
	{
		SendMessage ("handlePreShootEvent", vo, SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds (eventShowTime);
		yield return StartCoroutine (checkPause ());
	}

	private IEnumerator showETStartEvent (MatchEventVO vo)
	{
		SendMessage ("handleETStartEvent", vo, SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds (eventShowTime * 2f);
		yield return StartCoroutine (checkPause ());
	}

	private IEnumerator showShootEvent (MatchEventVO vo)
	{
		SendMessage ("handleShootEvent", vo, SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds (1f);
		yield return StartCoroutine (checkPause ());
	}

	/// <summary>
	/// Set by any winning event in extra time; it stops new extra-time events and lets extra time
	/// end from minute 30.
	/// </summary>
	private bool _goalInET = false;

	/// <summary>
	/// Updates result before the goal message. For my team's player-triggered events it records
	/// pass, dribble or shot stats. For any winning shot, it adds to the score and may record an
	/// assist.
	/// </summary>
	private IEnumerator showGoalEvent (MatchEventVO vo)
	{
		
		if (vo.isWin) {
			if (_isExtraMatchTime) {
				_goalInET = true;
			}
			if (vo.playerTrigger && vo.attackTeam == _myTeam) {
				if (vo.action == KickType.PASS) {
					result.passSucess++;

				} else if (vo.action == KickType.DRIBBLE) {
					result.dribbleSucess++;
				} else {
					if (vo.isMyPlayerGoal) {
						result.playerGoals++;
						// A key goal is a player goal at or after the 45th minute of the second
						// half while my team was level or behind. The team score is only raised
						// further down, so it still shows the situation before this goal.
						if (_currentTime >= _totalTime && !_isFirstHalf && myTeamGoals <= opponentTeamGoals) {
							result.keyGoal++;
						}
						if (vo.action == KickType.FREEKICK) {
							result.freeKickGoal++;
						}
					}
					if (vo.isMyPlayerAssist) {
						result.playerAssist++;
					}
					if (!vo.isMyPlayerGoal) {
						result.teamateGoals++;
					}
				}
			}

			if (!vo.isPass && !vo.isDribble) {
				if (!vo.isMyPlayerGoal) {
					if (vo.attackTeam == _team1) {
						// For goals not scored by the player, a scorer index is drawn from the
						// attacking team's attack players.
						vo.shootPlayerDex = UnityEngine.Random.Range (0, TeamsConfigProxy.instance.getTeamVOByID (vo.attackTeam).attackPlayers.Count);
						result.team1GoalPlayers.Add (vo.shootPlayerDex);
					} else {
						vo.shootPlayerDex = UnityEngine.Random.Range (0, TeamsConfigProxy.instance.getTeamVOByID (vo.attackTeam).attackPlayers.Count);
						result.team2GoalPlayers.Add (vo.shootPlayerDex);
					}
				}
				if (vo.attackTeam == _team1) {
					result.team1Goals++;
				} else {
					result.team2Goals++;
				}


				// An AI assist is tried for a player-triggered goal with passes but no player
				// assist, and for any other shot without a player assist. recordAIAssist may still
				// skip it.
				if (vo.passNum > 0 && vo.playerTrigger && !vo.isMyPlayerAssist) {
					recordAIAssist (vo.attackTeam);
				} else if (!vo.isMyPlayerAssist && vo.action != KickType.PASS && vo.action != KickType.DRIBBLE) {
					recordAIAssist (vo.attackTeam);
				}
			}
		
		} else {
			if (vo.playerTrigger && vo.attackTeam == _myTeam) {
				if (vo.action == KickType.PASS) {
					result.passFail++;
				} else if (vo.action == KickType.DRIBBLE) {
					result.dribbleFail++;
				} else {
					result.playerMiss++;
					if (vo.action == KickType.FREEKICK) {
						result.freeKickMiss++;
					}
				}
			}
		}
		yield return null;
		yield return StartCoroutine (checkPause ());
		if (vo.isWin && !vo.isPass && !vo.isDribble) {
			if (vo.isWin) {
				SendMessage ("handleGoalEvent", vo, SendMessageOptions.DontRequireReceiver);
				yield return new WaitForSeconds (2f);
				yield return StartCoroutine (checkPause ());
			}
		}
	}

	private IEnumerator showShootResultEvent (MatchEventVO vo)
	{

		SendMessage ("handleShootResultEvent", vo, SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds (eventShowTime);
		yield return StartCoroutine (checkPause ());
	}

	private IEnumerator showPassResultEvent (MatchEventVO vo)
	{
		SendMessage ("handlePassResultEvent", vo, SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds (eventShowTime);
		yield return StartCoroutine (checkPause ());
	}

	private IEnumerator showDribbleResultEvent (MatchEventVO vo)
	{
		SendMessage ("handleDribbleResultEvent", vo, SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds (eventShowTime);
		yield return StartCoroutine (checkPause ());
	}


	/// <summary>
	/// At the end of the regular second half, it first waits for the goal-attempt decision. If a
	/// goal attempt is now current, the end message is skipped so that the attempt plays instead.
	/// </summary>
	private IEnumerator showEndEvent (MatchEventVO vo)
	{
		if (!_isFirstHalf && vo.isEndEvent && !vo.isExtraTime) {
			yield return StartCoroutine (waitForGT ());
		}

		if (currentMatchEvent != null && currentMatchEvent.isGoalAttempt) {
			yield break;
		}

		yield return StartCoroutine (checkPause ());
		if (vo.isEndEvent) {
			if (_isExtraMatchTime) {
				SendMessage ("hanldeETEndEvent", vo, SendMessageOptions.DontRequireReceiver);			
				yield return new WaitForSeconds (eventShowTime);
				yield return StartCoroutine (checkPause ());
			} else {
				if (_isFirstHalf) {
					SendMessage ("hanldeFirstHalfEndEvent", vo, SendMessageOptions.DontRequireReceiver);			
					yield return new WaitForSeconds (eventShowTime);
					yield return StartCoroutine (checkPause ());
				} else {
					SendMessage ("hanldeSecondHalfEndEvent", vo, SendMessageOptions.DontRequireReceiver);			
					yield return new WaitForSeconds (eventShowTime);
					yield return StartCoroutine (checkPause ());
				}
			}

		}
	}

	private IEnumerator showMatchStartEvent (MatchEventVO vo)
	{
		SendMessage ("handleMatchStartEvent", vo, SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds (1.1f);
		yield return StartCoroutine (checkPause ());
	}

	private bool _gtUsed = false;

	/// <summary>
	/// When needGT holds, it opens the goal-attempt view and yields each frame until needWaitGT is
	/// cleared, for example by addGoalAttemptForLast. The offer is then marked used, so it happens
	/// at most once per match.
	/// </summary>
	private IEnumerator waitForGT ()
	{
		if (needGT) {
			UseGTCDView.create (_evo);
			needWaitGT = true;
		} else {
			needWaitGT = false;
		}

		while (needWaitGT) {
			yield return null;
		}
		_gtUsed = true;

		Debug.Log ("waitForGT over");
	}

	/// <summary>
	/// Cleared by addGoalAttemptForLast to release waitForGT; because it is public, other code can
	/// clear it too.
	/// </summary>
	public bool needWaitGT = false;

	/// <summary>
	/// League matches offer an attempt when the score is level or my team trails by exactly one;
	/// for example 2-1 with my team as team2 returns true. Event matches never do, and cups defer
	/// to needGTForCup.
	/// </summary>
	private bool needGT {
		get {
			if (_gtUsed) {
				return false;
			}
			if (_evo.isEvent) {
				return false;
			}
			if (_evo.isLeague) {
				if (result.team1Goals == result.team2Goals) {
					return true;
				}
				if (result.team1Goals - result.team2Goals == 1 && team2 == myTeam) {
					return true;
				}

				if (result.team2Goals - result.team1Goals == 1 && team1 == myTeam) {
					return true;
				}
			}

			if (_evo.isCup) {
				return needGTForCup (_evo.cupID);
			}

			return false;
		}
	}

	/// <summary>
	/// Schedules a goal attempt at the current minute, but no earlier than minute 2, and releases
	/// waitForGT.
	/// </summary>
	public void addGoalAttemptForLast ()
	{
		int time = Mathf.Max (2, _currentTime);
		_eventManager.addGoalAttempEvent (time, _isFirstHalf);
		needWaitGT = false;
	}

	private IEnumerator checkPause ()
	{
		while (paused) {
			yield return null;
		}
	}

	/// <summary>
	/// Rolls an AI attack's outcome. ratio is the chance of a miss: it starts at defence / (defence
	/// + attack) and is then adjusted. For example, defence 60 and attack 80 give 60 / 140 ≈ 0.43
	/// before adjustments.
	/// </summary>
	private bool calIsGoal (MatchEventVO vo)
	{
		// Player-triggered, start and end events never score here.
		if (vo.playerTrigger || vo.isStartEvent || vo.isEndEvent) {
			return false;
		}

		int attackTeam = vo.attackTeam;
		int defenceTeam = vo.attackTeam == team1 ? team2 : team1;

		int enemeyGoal = team1 == myTeam ? result.team2Goals : result.team1Goals;
		int myGoal = team1 == myTeam ? result.team1Goals : result.team2Goals;

		// The player's failed shots, passes and dribbles so far; several rules below depend on it.
		int playerMiss = result.playerMiss + result.passFail + result.dribbleFail;

		float defence = getDefence (defenceTeam);
		float attack = getAttack (attackTeam);


		float ratio = defence / (defence + attack);

		// A penalty starts from a fixed 0.2 miss ratio, so it scores about 80% of the time before
		// adjustments.
		if (vo.action == KickType.PENALTY) {
			ratio = 0.2f;
		}

		if (evo.isLeague) {
			int teamWinStreak = 0;
			// The streaks are counted back from the latest league record. Three points extends the
			// win streak; anything below three, draws included, extends the lose streak.
			for (int i = CookieForLeague.currentLeagueData.records.Count - 1; i >= 0; i--) {
				if (CookieForLeague.currentLeagueData.records [i].points == 3) {
					teamWinStreak++;
				} else {
					break;
				}
			}

			int teamLoseStreak = 0;
			for (int i = CookieForLeague.currentLeagueData.records.Count - 1; i >= 0; i--) {
				if (CookieForLeague.currentLeagueData.records [i].points < 3) {
					teamLoseStreak++;
				} else {
					break;
				}
			}
			//auto rubber
			if (teamLoseStreak >= 2 && enemeyGoal >= myGoal) {
				// For example, a lose streak of 2 with the opponent leading 1-0 gives 1 + (2 + 1)
				// / 10 = 1.3, a 30% higher miss ratio.
				float detT = 1 + (teamLoseStreak + (enemeyGoal - myGoal)) / 10f;
				ratio *= detT;
			}

			//auto compensate
			if (enemeyGoal <= playerMiss) {
				// In season 1 up to round 13, the win-streak reduction is skipped.
				if (CookieForLeague.currentLeagueData.season == 1 && CookieForLeague.currentLeagueData.round <= 13) {
					//is new season skip and give a goal
				} else {
					if (teamWinStreak >= 5) {
						ratio *= 0.6f;
					} else if (teamWinStreak >= 4) {
						ratio *= 0.7f;
					} else if (teamWinStreak >= 3) {
						ratio *= 0.8f;
					} else if (teamWinStreak >= 2) {
						ratio *= 0.9f;
					}
				}
			}

			if (teamWinStreak <= 1 && teamLoseStreak <= 1) {
				ratio *= defence > attack ? 1.2f : 1.1f;
			}

			if (teamWinStreak <= 1 && enemeyGoal >= playerMiss) {
				ratio = 1f;
			}
		} else {
			ratio *= defence > attack ? 1.2f : 1.0f;
		}


		// Scaled by the player's misses relative to the total number of player-triggered events.
		ratio *= DifficultyUtil.getGoalRatioByPlayerMiss (playerMiss, _eventManager.totalPlayerTriggerNum, evo);

		// From here on, each matching condition forces a sure miss (ratio 1), and one match is
		// enough.
		if ((defence / attack) >= 1.5f && enemeyGoal >= 1 && playerMiss <= 3) {
			ratio = 1f;
		} else if ((defence / attack) >= 1.3f && enemeyGoal >= 2 && playerMiss <= 3) {
			ratio = 1f;
		}

		//bust win single
		if (defence > attack && playerMiss == 0) {
			ratio = 1f;
		}

		if (_evo.isLeague && enemeyGoal >= DifficultyUtil.getEnemeyMaxGoals ()) {
			ratio = 1f;
		}

		if (_evo.isLeague && enemeyGoal - myGoal >= DifficultyUtil.getEnemeyMaxMoreGoals ()) {
			ratio = 1f;
		}

		if (leftOpponenetChance == 0 && playerMiss == 0) {
			ratio = 1f;
		}

		if (enemeyGoal - myGoal >= 1 && playerMiss <= 1) {
			ratio = 1f;
		}

		if (enemeyGoal - myGoal >= 1 && leftMyShootChance == 0) {
			ratio = 1f;
		}

		if (!MatchSession.instance.defenceBoostWorked && ShoesBuff.defenceBoost) {
			// The shoe defence boost works at most once per session: on a 25% roll, when the
			// opponent has no chances left, or when the opponent leads by two or more.
			if (UnityEngine.Random.Range (0f, 1f) <= 0.25f || leftOpponenetChance == 0 || enemeyGoal - myGoal >= 2) {
				MatchSession.instance.defenceBoostWorked = true;
				ratio = 1f;
			}
		}

		// Extra time overrides everything before it: ratio 0 makes every AI event a goal.
		if (_isExtraMatchTime) {
			ratio = 0f;
		}


		bool isGoal = false;
		// The roll lies between 0.0001 and 0.9999, so ratio 1 always misses and ratio 0 always
		// scores. A ratio of 0.43 scores on about 57% of rolls.
		float ran = UnityEngine.Random.Range (0.0001f, 0.9999f);

		if (ran >= ratio) {

			isGoal = true;
		}
		return isGoal;	
	}

	public int myTeamGoals {
		get { return result.team1 == myTeam ? result.team1Goals : result.team2Goals; }
	}

	public int opponentTeamGoals {
		get { return result.team1 == myTeam ? result.team2Goals : result.team1Goals; }
	}

	/// <summary>
	/// Ability from the team config. In cups, an opponent's ability is raised 20% and capped at 99,
	/// so 70 becomes 84 and 85 becomes 99. My team's ability is scaled by the global multiplier.
	/// </summary>
	private float getDefence (int team)
	{
		float ret = TeamsConfigProxy.instance.getTeamVOByID (team).ability;
		if (_isCup && team != myTeam) {
			ret = Mathf.Min (99, ret * 1.2f);
		}
		if (team == myTeam) {
			return ret * GlobalSetting.myAbilityMultiper;
		}
		return ret;
	}

	/// <summary>
	/// Same rules as getDefence.
	/// </summary>
	private float getAttack (int team)
	{
		float ret = TeamsConfigProxy.instance.getTeamVOByID (team).ability;
		if (_isCup && team != myTeam) {
			ret = Mathf.Min (99, ret * 1.2f);
		}
		if (team == myTeam) {
			return ret * GlobalSetting.myAbilityMultiper;
		}
		return ret;
	}

	public void startSecondHalf ()
	{
		_isFirstHalf = false;
		begin ();
	}

	public void startExtraMatch ()
	{
		_isFirstHalf = false;
		_isExtraMatchTime = true;
		begin ();
	}

	private bool _isExtraMatchTime = false;

	public bool isExtraMatchTime {
		get { return _isExtraMatchTime; }
	}

	/// <summary>
	/// Only the registered instance clears the singleton and destroys the match session; a
	/// duplicate removed in Awake leaves both alone.
	/// </summary>
	private void OnDestroy ()
	{
		if (_instance != this) {
			return;
		}
		_instance = null;
		MatchSession.destroy ();
	}

	/// <summary>
	/// Skipped for free kicks and on about 45% of rolls. Otherwise it adds a random midfielder
	/// index to the attacking team's assist list.
	/// </summary>
	private void recordAIAssist (int team)
	{
		if (currentMatchEvent.action == KickType.FREEKICK) {
			return;
		}
		if (UnityEngine.Random.Range (0f, 1f) <= 0.45f) {
			return;
		}
		int a = UnityEngine.Random.Range (0, TeamsConfigProxy.instance.getTeamVOByID (team).middlePlayers.Count);
		if (team == _team1) {		
			result.team1AssitsPlayers.Add (a);
		} else {		
			result.team2AssitsPlayers.Add (a);
		}
	}

	/// <summary>
	/// A cup match needs extra time when the round must have a winner and getResultOf2Teams returns
	/// 0 for this result. An event match needs it when the event allows extra time and the score is
	/// level.
	/// </summary>
	public bool needEXMatch (EncounterVO evo)
	{
		if (evo.isCup) {
			CupStatusVO cvo = CupSimulator.getCupStatusVO (evo.cupID);
			if (cvo.info.isMustWinOrLoseRound (cvo.round)) {
				if (CupSimulator.getResultOf2Teams (evo, result) == 0) {
					return true;
				}
			}
		} else if (evo.isEvent) {
			return evo.eventVO.haveET && result.team1Goals == result.team2Goals;
		}

		return false;
	}

	/// <summary>
	/// In ordinary rounds, the league rule is applied to this match's score. In must-win rounds, it
	/// returns false for a single result of -1 with my team as evo.team1, or 1 with my team as
	/// evo.team2. Otherwise the aggregate from getAggMatchResult decides: an attempt is offered
	/// when it is level or my team is one behind.
	/// </summary>
	private bool needGTForCup (int cupID)
	{
		CupStatusVO cvo = CupSimulator.getCupStatusVO (cupID);

		bool mustWinOrLose = cvo.info.isMustWinOrLoseRound (cvo.round);
		if (!mustWinOrLose) {
			if (result.team1Goals == result.team2Goals) {
				return true;
			}
			if (result.team1Goals - result.team2Goals == 1 && team2 == myTeam) {
				return true;
			}
			
			if (result.team2Goals - result.team1Goals == 1 && team1 == myTeam) {
				return true;
			}
		} else {
			int singleRes = CupSimulator.getResultOf2Teams (evo, result);
			if (singleRes == -1 && evo.team1 == myTeam) {
				return false;
			}
			if (singleRes == 1 && evo.team2 == myTeam) {
				return false;
			}

			MatchResult res = CupSimulator.getAggMatchResult (_team1, _team2, cvo.round, cvo);
			
			if (res.team1Goals - res.team2Goals == 1 && team2 == myTeam) {
				return true;
			}
			if (res.team2Goals - res.team1Goals == 1 && team1 == myTeam) {
				return true;
			}
			
			if (res.team1Goals == res.team2Goals) {
				return true;
			}
		}
		return false;
	}
}
