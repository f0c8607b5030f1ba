/*
 * the kick scene's shared state: statics that outlast a scene (mode, level, lives, the replay flag
 * and the counts), and an instance that InitScene replaces in each scene's Awake unless it is a
 * replay. The instance holds the scene's players and the match's outcome flags, then a group for
 * one kick that reset() puts back to its defaults; hitSomthing folds four of those hit flags into
 * one.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameSession
{
	public enum BALL_ACTION
	{
		VOLLY = 2
	}

	public static GameSession instance = new GameSession();

	public static GameMode mode;
	public static int level = 1;
	public static bool isReplay;
	public static int goalNum;
	public static int retryTime;
	public static int hitBullEyeNum;
	public static List<bool> challengeResult = new List<bool>();
	public static bool haveBullEye;
	public static bool shownBullEye;
	public static bool showBezier;
	public static bool shownArcadeNewRecord;
	public static int keeperCloth;
	public static int maxLife = 5;

	/// <summary>
	/// _life starts at maxLife as it stood when the class loaded; a later change to maxLife reaches
	/// it only through resetLife()
	/// </summary>
	private static int _life = maxLife;

	public static void resetLife()
	{
		_life = maxLife;
	}

	//lives outlast the session of one kick scene
	public int life
	{
		get { return _life; }
		set { _life = value; }
	}

	public List<GameObject> teamMates = new List<GameObject>();
	public List<GameObject> teamMatesAndBall = new List<GameObject>();
	public List<GameObject> enemeys = new List<GameObject>();
	public List<GameObject> offsidePlayers = new List<GameObject>();
	public GameObject HoldingBallTeamMate;
	public GameObject lastHitBallPlayer;

	private bool _isWin;
	public float winTime;
	/// <summary>
	/// winTime stamps only a false-to-true change: setting true again keeps the first time, while
	/// false then true stamps a new one
	/// </summary>
	public bool isWin
	{
		get { return _isWin; }
		set
		{
			if (value && !_isWin)
			{
				winTime = Time.time;
			}
			_isWin = value;
		}
	}
	public bool isLose;
	public bool isEnd;
	public bool isSessionEnd;
	public bool isOutBaseLine;
	public Vector3 outBaseLinePos;
	public bool isMyPlayerFail;
	public bool isFirstPlayerGoal;
	public bool isFirstPlayerAssist;
	public bool isPlayerNotShooted = true;
	public bool isFirstBallReady = true; //a set piece's ball is ready; a run-up or a dribble clears it until the ball is his
	public bool isDribble;
	public bool dribblingPaused;
	public bool defenderRescueMiss;
	public bool applause;
	public bool hitBullEye;
	public int lastAction;
	public int passNum;
	public int playerControlTime;
	public Vector3 shootDir;
	public Vector3 lastBallVel;
	public Vector3 realBallPos;

	//one kick
	public bool shooted;
	public bool powerAndDirSelected;
	public float powerPercent;
	public Vector3 touchPoint;
	public bool superPower;
	public bool holded;
	public bool dontCatchBall;
	public bool usingHead;
	public bool isPlayingAni;
	public bool touchedBigBall;
	public bool getBallEffect;
	public bool kickBallEffect;
	public bool hitDoor;
	public bool hitKeeper;
	public bool hitPlayer;
	public bool hitModel;
	public float hitDoorTime;
	public float hitDoorOrKeeperTime;
	public bool havePain;
	public bool slideTacled;
	public bool flyTacled;
	public bool middleSlideTacled;
	public bool enemeyTacledBall;

	public bool hitSomthing
	{
		get { return hitDoor || hitKeeper || hitPlayer || hitModel; }
	}

	/// <summary>
	/// clears only the one-kick group above; the player lists, the outcome flags such as isWin and
	/// isEnd, and counts such as passNum keep their values
	/// </summary>
	public void reset()
	{
		shooted = false;
		powerAndDirSelected = false;
		powerPercent = 0;
		touchPoint = Vector3.zero;
		superPower = false;
		holded = false;
		dontCatchBall = false;
		usingHead = false;
		isPlayingAni = false;
		touchedBigBall = false;
		getBallEffect = false;
		kickBallEffect = false;
		hitDoor = false;
		hitKeeper = false;
		hitPlayer = false;
		hitModel = false;
		hitDoorTime = 0;
		hitDoorOrKeeperTime = 0;
		havePain = false;
		slideTacled = false;
		flyTacled = false;
		middleSlideTacled = false;
		enemeyTacledBall = false;
	}
}
