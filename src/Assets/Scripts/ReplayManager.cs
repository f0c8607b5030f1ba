using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.SceneManagement;
using System;
using DG.Tweening;
using UnityEngine.Events;

/// <summary>
/// Records the ball, keeper, team mates and enemies each frame into the static data, then plays
/// that data back by rebuilding the scene. Recording only covers the frames where needRecord holds,
/// and it ends when the result is known.
/// </summary>
public class ReplayManager : MonoBehaviour {

	const int maxFrames = 900;

    /// <summary>
    /// This is static, so a recording survives the scene reload that starts a replay. Awake reads
    /// it again in the new KickScene.
    /// </summary>
    public static ReplayData data = new ReplayData();

	public GameObject playerPrefab;

    Transform ball;
	SimpleAni keeperAni;
    Transform keeper;
	List<Transform> friends = new List<Transform>();
	List<Transform> enemeys = new List<Transform>();

	List<SimpleAni> friendsAni = new List<SimpleAni>();
	List<SimpleAni> enemeysAni = new List<SimpleAni>();

	int friendsNum;
	int enemeysNum;

	public bool isDraging;

	public bool isRecording;

	public static string replayName;

	public static byte[] rawData;

	public static ReplayManager instance;

	bool _isPlayingLocalReplay = true;

	void Awake()
	{
		// In replay mode the keeper's active state has to match the recording. rebuildScene only
		// sets up the keeper when haveKeepr is true.
		if (GameSession.isReplay) {
			GameObject kObj = KickSceneObjects.keeper;
			if (kObj != null) {
				kObj.SetActive (data.haveKeepr);
			}
		}
		
		instance = this;
	}

	// Use this for initialization
	 IEnumerator Start () {
		// A non-null rawData means a local replay, which advances one frame per LateUpdate.
		// Otherwise FixedUpdate paces frames by their recorded intervals.
		_isPlayingLocalReplay = rawData != null;
		
		if (GameSession.isReplay) {
			startReplay ();
		} else if (!LevelManager.instance.getDataByLevel (GameSession.level).isPassOrDribble) {
			yield return new WaitForSeconds (0.05f);
			startRecord ();
		}
		yield return null;
	}

	float _lastSec = 0;

	// Update is called once per frame
	void LateUpdate () {
		if (Input.GetKeyDown (KeyCode.R)) {
			GameSession.isReplay = true;
			SceneManager.LoadScene ("KickScene");
		}
		if (_recording) {
			record ();
		}
		if (_replaying && _isPlayingLocalReplay) {
			replay ();
		}
	}

	void FixedUpdate()
	{
		if (_replaying && !_isPlayingLocalReplay) {
			// This falls back to 0.016 s when the frame stores 0 or the index is past the end. A
			// stored interval of 33 gives 0.033 s.
			float interval = 0.016f;
			if (_currentFrame < data.frames.Count) {
				int frameInter = data.frames [_currentFrame].interval;
				if (frameInter > 0) {
					interval = frameInter / 1000f;
				} 
			}
			// At most one frame plays per FixedUpdate. Intervals shorter than the fixed timestep
			// therefore play back slower than they were recorded.
			if (Time.time - _lastSec > interval) {
				replay ();
				_lastSec = Time.time;
			}
		}
	}

    public void startRecord()
    {
        ball = KickSceneObjects.ball.transform;
        GameSession.instance.teamMates.ForEach(p =>
            {
                friends.Add(p.transform);
				friendsAni.Add(p.GetComponentInChildren<SimpleAni>());
            });
        GameSession.instance.enemeys.ForEach(p =>
        {
            enemeys.Add(p.transform);
			enemeysAni.Add(p.GetComponentInChildren<SimpleAni>());
        });
        GameObject kObj = KickSceneObjects.keeper;
        if (kObj != null)
        {
            keeper = kObj.transform;
			keeperAni = keeper.GetComponentInChildren<SimpleAni> ();
        }
        // These counts are captured once and drive the record loops. Players added to the session
        // lists later are not recorded.
        friendsNum = friends.Count;
        enemeysNum = enemeys.Count;
		// This replaces any earlier recording held in the static field.
		data = new ReplayData ();
		data.haveKeepr = keeper != null;
		// Teams, kits and slot are only filled in league mode. Otherwise kit1 = 1 and kit2 = 2
		// keep their defaults.
		if (GameSession.mode == GameMode.LEAGUE) {
			data.kit1 = LeagueClothesSession.myKit;
			data.kit2 = LeagueClothesSession.enemeyKit;
			data.team1 = MatchSimulator.instance.team1;
			data.team2 = MatchSimulator.instance.team2;
			data.slot = CookieForLeague.currentLeagueData.saveSlotID;
		} else {
		}
		LevelData lData = LevelManager.instance.getDataByLevel (GameSession.level);
		data.camType = lData.camType;
		data.forwardCamType = lData.forwardCamType;
		data.windVel = lData.windVel;
		data.groundID = lData.groundID;
		// bullEyePos stays Vector3.zero when no bull eye is visible. rebuildScene treats zero as
		// "no bull eye".
		if (BullEyes.instance.visibleBullEye != null) {
			data.bullEyePos = BullEyes.instance.visibleBullEye.transform.position;
		}

        _recording = true;
    }

    bool _recording;

    public bool recordStop = false;

    bool resultRecorded;

	void record()
	{
		if (recordStop) {
			return;
		}
		if (GameSession.instance.isSessionEnd) {
			return;
		}

		// The check runs before the add, so a replay can hold up to 901 frames.
		if (data.frames.Count > maxFrames) {
			return;
		}

		if (GameSession. instance.isWin || GameSession.instance.isLose) {
			// Zero marks "end not yet seen". Recording continues for 2.5 s after the first win or
			// lose frame.
			if (_endStartTime == 0) {
				_endStartTime = Time.time;
			}
			if (Time.time - _endStartTime >= 2.5f) {
				return;
			}
		}
		
        FrameData frame = getFrame();
        
        
        // Idle frames before a shot, animation or dribble are not stored. Frame 0 of the data is
        // the first active frame.
        if (needRecord)
        {
            if (keeper != null)
            {
				frame.keeper = recordPlayer(keeper, keeperAni, true);
            }

            frame.ball = recordBall();
			for(int i = 0; i < enemeysNum; i++){
				Transform e = enemeys[i];
				SimpleAni ani = enemeysAni [i];
				frame.enemeys.Add(recordPlayer(e, ani));
			}
			for(int i = 0; i < friendsNum; i++){
				Transform f = friends[i];
				SimpleAni ani = friendsAni [i];
				frame.friends.Add(recordPlayer(f, ani));
			}
			if (GameSession.instance.getBallEffect) {
				// The event takes the index of the last frame already stored, because this frame
				// is only added at the end.
				addEvent (new ReplayEventData (4, data.frames.Count - 1));
				GameSession.instance.getBallEffect = false;
			}
			if (GameSession.instance.kickBallEffect) {
				addEvent (new ReplayEventData (5, data.frames.Count - 1));
				GameSession.instance.kickBallEffect = false;
			}
			if (GameSession.instance.isWin && !resultRecorded){
				resultRecorded = true;
				addEvent(new ReplayEventData(1, data.frames.Count - 1));
				if(GameSession.instance.HoldingBallTeamMate != null){
					// goalMan is the mate's index in teamMates. It stays -1 when nobody holds the
					// ball, and IndexOf also gives -1 for a mate not in the list.
					data.goalMan = GameSession.instance.teamMates.IndexOf(GameSession.instance.HoldingBallTeamMate);
				}
			}else if(GameSession.instance.isLose && !resultRecorded){
				resultRecorded = true;
				addEvent(new ReplayEventData(2, data.frames.Count - 1));
			}
			// The interval is stored in whole milliseconds and capped at 100. A delta of 0.0167 s
			// gives 16, and a delta of 0.25 s gives 250, which becomes 100.
			frame.interval = (int)(Time.deltaTime * 1000);
			if (frame.interval > 100) {
				frame.interval = 100;
			}
			data.frames.Add (frame);
        }
	}

	float _endStartTime = 0;

	bool _replaying;

	bool needRecord{
		get{
			if (GameSession.instance.shooted) {
				return true;
			}
			if (GameSession.instance.isPlayingAni) {
				return true;
			}
			if (GameSession.instance.isDribble) {
				return true;
			}
			return false;
		}
	}

	int _currentFrame;

	public int currentFrame{
		get{
			return _currentFrame;
		}
		// Assigning this renders the frame at once, which lets callers scrub.
		set{
			_currentFrame = value;
			playFrame (_currentFrame);
		}
	}

	public delegate void onFirstFrameDelegate();

	public onFirstFrameDelegate onFirstFrame;

	public void startReplay()
	{
		rebuildScene ();
		_replaying = true;
	}

	public bool paused;

	void replay()
	{
		if (!this.enabled) {
			return;
		}
		if (!paused) {
			playFrame (_currentFrame);
			_currentFrame++;
			// At the end, playback holds the last frame, pauses, and restarts from frame 0 after
			// 0.05 s. CancelInvoke keeps the restarts from stacking.
			if (_currentFrame >= data.frames.Count ) {
				_currentFrame = data.frames.Count - 1;
				paused = true;
				CancelInvoke ("resetReplay");
				Invoke ("resetReplay", 0.05f);
			}
		}
	}

	void resetReplay()
	{
		_currentFrame = 0;
		paused = false;
	}

	public FrameData currentFrameData{
		get{
			return data.frames [_currentFrame];
		}
	}

	int _isLastFrameDelay = 0;

	void playFrame(int value)
	{
		FrameData fData = data.frames [value];
		setTrans (ballForReplay, fData.ball, null);
		// The ball tail is hidden on frame 0 and whenever playback is paused.
		if (value >= 1 && !paused) {
			if (!ballTail.activeSelf) {
				ballTail.SetActive (true);
			}
		} else {
			if (ballTail.activeSelf) {
				ballTail.SetActive (false);
			}
		}
		if (bullEyeForReplay != null) {
			// The bull eye stays visible up to and including the frame of its hit event.
			bool isBullEyeActive = _currentFrame <= _bullEyeFrame;
			if (isBullEyeActive && !bullEyeForReplay.activeSelf) {
				bullEyeForReplay.SetActive (true);
			} else if (!isBullEyeActive && bullEyeForReplay.activeSelf) {
				bullEyeForReplay.SetActive (false);
			}
		}
		if (keeperForReplay != null && keeperForReplay.gameObject.activeSelf) {
			setTrans (keeperForReplay, fData.keeper, keeperAni);
			keeperAni.forceSetAni (fData.keeper.aniDex, fData.keeper.aniFrame);
		}
		// The replay actors, their animators and each frame's lists are matched by index. Every
		// frame needs at least as many entries as frame 0 had.
		int enemeyCount = enemeysForReplay.Count;
		for (int i = 0; i < enemeyCount; i++) {
			setTrans (enemeysForReplay [i], fData.enemeys [i], enemeysAni [i]);
			enemeysAni [i].forceSetAni (fData.enemeys [i].aniDex, fData.enemeys [i].aniFrame);
		}
		enemeyCount = friendsForReplay.Count;
		for (int i = 0; i < enemeyCount; i++) {
			setTrans (friendsForReplay [i], fData.friends [i], friendsAni [i]);
			friendsAni [i].forceSetAni (fData.friends [i].aniDex, fData.friends [i].aniFrame);
		}

		// Events are matched by exact frame index. This is a linear scan over at most 100 events.
		List<ReplayEventData> events = data.events.FindAll (p => {
			return p.frame == value;
		});
		enemeyCount = events.Count;
		for (int i = 0; i < enemeyCount; i++) {
			ReplayEventData event1 = events [i];
			handleEvent (event1);
		}

		// This fires for both frame 0 and frame 1.
		if (value <= 1 && onFirstFrame != null) {
			onFirstFrame ();
		}
	}

	void handleEvent(ReplayEventData e)
	{
		// Effect events are skipped while dragging. When they do play, they also advance
		// _currentFrame, so the following frame is not shown.
		if (!isDraging) {
			if (e.type == 4 || e.type == 5) {
				showEffect (e.type);
				_currentFrame++;
				return;
			}
		} 
		// Types 1 (win) and 2 (lose) have no playback action. Type 3 plays a sound by name, and
		// type 6 is a bull eye hit.
		if (e.type == 1) {

		} else if (e.type == 2) {

		} else if (e.type == 3) {
			if (!isDraging) {
				if (e.sound == "barHitBallSound") {
					SoundManager.playSound (SoundManager.instance.barHitBallSound, 0, e.soundVol, 1);
				} else if (e.sound == "groundHitBallSound") {
					SoundManager.playSound (SoundManager.instance.groundHitBallSound, 0, e.soundVol, 1);
				} else if (e.sound == "bodyHitBallSound") {
					SoundManager.playSound (SoundManager.instance.bodyHitBallSound, 0, e.soundVol, 1);
				} else if (e.sound == "keeperHitBallSound") {
					SoundManager.playSound (SoundManager.instance.keeperHitBallSound, 0, e.soundVol, 1);
				} else if (e.sound == "modelHitBallSound") {
					SoundManager.playSound (SoundManager.instance.modelHitBallSound, 0, e.soundVol, 1);
				} else if(e.sound == "netHitBallSound"){
					SoundManager.playSound (SoundManager.instance.netHitBallSound, 0, e.soundVol, 1);
				}
			}
		} else if (e.type == 6) {
			if (!isDraging) {
				BullEyes.instance.showHitEffectForReplay ();
				SoundManager.playSound (SoundManager.instance.hitBullEye, 0, 1, 1);
			}
		}
		// Super power on (7) and off (8) are applied even while dragging, so scrubbing leaves the
		// effect in the right state.
		if (e.type == 7) {
			BallSuperPowerEffect effect = ballForReplay != null ? ballForReplay.GetComponentInChildren<BallSuperPowerEffect> () : null;
			if (ballForReplay != null && effect != null) {
				effect.isSuperPowerOnInReplay = true;
			}
		} else if (e.type == 8) {
			BallSuperPowerEffect effect = ballForReplay != null ? ballForReplay.GetComponentInChildren<BallSuperPowerEffect> () : null;
			if (ballForReplay != null && effect != null) {
				effect.isSuperPowerOnInReplay = false;
			}
		}
	}

	void setTrans(Transform t, ReplayObjectVO vo, SimpleAni ani)
	{
		// A null entry leaves the transform where it is, such as the keeper in a frame that has
		// none. scaleX restores the animation's horizontal flip.
		if (vo == null) {
			return;
		}
		t.position = vo.pos;
		t.rotation = vo.rotation;
		if (ani != null) {
			GameObject obj = ani.getCurrentAniParentObj ();
			if (obj != null) {
				obj.transform.localScale = new Vector3 (vo.scaleX, 1, 1);
			}
		}
	}

	Transform ballForReplay;
	Transform keeperForReplay;

	GameObject ballTail;
	GameObject bullEyeForReplay;
	List<Transform> enemeysForReplay;
	[HideInInspector]
	public List<Transform> friendsForReplay;

	int _bullEyeFrame = -1;

	void rebuildScene()
	{
		// This needs at least one frame, because empty data throws here.
		FrameData fData = data.frames [0];
		ballForReplay = KickSceneObjects.ball.transform;
		ballForReplay.transform.position = fData.ball.pos;
		// The collider is disabled, the body made kinematic then removed, and Ball disabled, so
		// only recorded positions move the ball. Destroy is deferred to the end of the frame, so
		// isKinematic covers the current frame.
		ballForReplay.GetComponent<Collider> ().enabled = false;
		ballForReplay.GetComponent<Rigidbody> ().isKinematic = true;
		Destroy (ballForReplay.GetComponent<Rigidbody> ());
		ballForReplay.GetComponent<Ball> ().enabled = false;
		ballTail = ballForReplay.transform.Find ("tail").gameObject;
		if (data.bullEyePos != Vector3.zero) {
			bullEyeForReplay = BullEyes.instance.setABullEyeForReplay (data.bullEyePos);
			ReplayEventData bullEyeEvent = data.events.Find (p => {
				return p.type == 6;
			});
			if (bullEyeEvent != null) {
				_bullEyeFrame = bullEyeEvent.frame;
			}
		}
		enemeysForReplay = new List<Transform> ();
		friendsForReplay = new List<Transform> ();
		if (data.haveKeepr) {
			keeperForReplay = KickSceneObjects.keeper.transform;
			keeperAni = keeperForReplay.GetComponentInChildren<SimpleAni> ();
			keeperForReplay.transform.position = fData.keeper.pos;
			keeperForReplay.transform.rotation = fData.keeper.rotation;
			keeperForReplay.GetComponent<APlayer> ().isKeeper = true;
			keeperForReplay.gameObject.SetActive (true);
			keeperForReplay.GetComponent<Rigidbody> ().isKinematic = true;
			Destroy (keeperForReplay.GetComponent<Rigidbody> ());
			keeperForReplay.GetComponent<BaseKeeper> ().enabled = false;
			keeperForReplay.GetComponentInChildren<SimpleAni> ().forceSetAni (fData.keeper.aniDex, fData.keeper.aniFrame);
			if (keeperForReplay.GetComponent<BaseAI> () != null) {
				Destroy (keeperForReplay.GetComponent<BaseAI> ());
			}
		}

		// Replay actors are fresh playerPrefab instances, and frame 0 decides how many there are.
		for (int i = 0; i < fData.enemeys.Count; i++) {
			GameObject eObj = Instantiate (playerPrefab) as GameObject;
			enemeysForReplay.Add (eObj.transform);
			enemeysAni.Add (eObj.GetComponentInChildren<SimpleAni> ());
			eObj.transform.position = fData.enemeys [i].pos;
			eObj.transform.rotation = fData.enemeys [i].rotation;
			eObj.GetComponent<Rigidbody> ().isKinematic = true;
			Destroy (eObj.GetComponent<Rigidbody> ());
			eObj.GetComponent<Collider> ().enabled = false;
			if (eObj.GetComponent<BaseAI> () != null) {
				Destroy (eObj.GetComponent<BaseAI> ());
			}
			eObj.GetComponent<BasePlayer> ().isFriend = false;
			eObj.GetComponent<BasePlayer> ().enabled = false;
			eObj.GetComponentInChildren<SimpleAni> ().forceSetAni (fData.enemeys [i].aniDex, fData.enemeys [i].aniFrame);
		}
		for (int i = 0; i < fData.friends.Count; i++) {
			GameObject fObj = Instantiate (playerPrefab) as GameObject;
			friendsForReplay.Add (fObj.transform);
			friendsAni.Add (fObj.GetComponentInChildren<SimpleAni> ());
			fObj.transform.position = fData.friends [i].pos;
			fObj.transform.rotation = fData.friends [i].rotation;
			fObj.GetComponent<Rigidbody> ().isKinematic = true;
			Destroy (fObj.GetComponent<Rigidbody> ());
			fObj.GetComponent<Collider> ().enabled = false;
			if (fObj.GetComponent<BaseAI> () != null) {
				Destroy (fObj.GetComponent<BaseAI> ());
			}
			fObj.GetComponent<BasePlayer> ().isFriend = true;
			fObj.GetComponent<BasePlayer> ().enabled = false;
			fObj.GetComponentInChildren<SimpleAni> ().forceSetAni (fData.friends [i].aniDex, fData.friends [i].aniFrame);
		}
	}

	ReplayObjectVO recordBall()
	{
		ReplayObjectVO vo = getVO ();
		vo.pos = ball.position;
		vo.rotation = ball.rotation;
		return vo;
	}

	ReplayObjectVO recordPlayer(Transform p, SimpleAni ani, bool isKeeper = false)
	{
		ReplayObjectVO vo = getVO ();
		vo.pos = p.position;
		vo.rotation = p.rotation;
		vo.aniDex = ani.currentAni;
		vo.aniFrame = ani.currentFrame;
		GameObject aniObj = ani.getCurrentAniParentObj ();
		if (aniObj != null) {
			// scaleX defaults to 1 when no animation object is current.
			vo.scaleX = aniObj.transform.localScale.x;
		} else {
			vo.scaleX = 1;
		}
		return vo;
	}

	ReplayObjectVO getVO()
	{
		return new ReplayObjectVO ();
	}

	FrameData getFrame()
	{
		return new FrameData ();
	}

    public void addEvent(ReplayEventData e)
    {
		// Only the first 100 events are kept, and later ones are dropped silently.
		if (data.events.Count < 100) {
			data.events.Add (e);
		}
    }

	void showEffect(int type)
	{
		GameObject eObj = null;
		// Only type 5 shows a visual effect, which is removed after 1.2 s. Type 4 does nothing
		// here.
		if (type == 5) {
			eObj = Resources.Load<GameObject> ("prefabs/ShootEffect");
			SoundManager.playSound (SoundManager.instance.kickBallSound, 0, 1, 1);
		}
		if (eObj != null) {
			GameObject eEffectObj = Instantiate (eObj) as GameObject;
			eEffectObj.transform.position = ballForReplay.transform.position;
			Destroy (eEffectObj, 1.2f);
		}
	}
}

[Serializable]
public class ReplayObjectVO
{
    public Quaternion rotation;
    public Vector3 pos;
	public int aniDex;
	public int aniFrame;
    public float scaleX = 1;
}

[Serializable]
public class FrameData
{
	public List<ReplayObjectVO> friends = new List<ReplayObjectVO>();
	public List<ReplayObjectVO> enemeys = new List<ReplayObjectVO>();
	public ReplayObjectVO ball;
	public ReplayObjectVO keeper;
	/// <summary>
	/// This is in milliseconds, from 0 to 100. Zero makes playback use 0.016 s.
	/// </summary>
	public int interval;
}

[Serializable]
public partial class ReplayEventData{
	public ReplayEventData(int type, int frame, string sound = null, float soundVol = 1)
	{
		this.frame = frame;
		this.type = type;
		this.sound = sound;
		this.soundVol = soundVol;
	}

	public ReplayEventData()
	{
		
	}

	public int frame;
	public string sound;
	public int type;
	public float soundVol = 1;
}

[Serializable]
public class ReplayData{
	public int team1;
	public int team2;
	public int slot;
	public CamType camType;
	public ForwardCamType forwardCamType;
	public GameMode mode;
	public Vector3 windVel;
	public int time;
	public bool saved;
	public int kit1 = 1;
	public int kit2 = 2;
	public List<FrameData> frames = new List<FrameData>();
	/// <summary>
	/// -1 means no goal scorer was recorded.
	/// </summary>
	public int goalMan = -1;
	public int groundID = 1;
    public List<ReplayEventData> events = new List<ReplayEventData>();
	public bool haveKeepr = true;
	/// <summary>
	/// Vector3.zero means there is no bull eye.
	/// </summary>
	public Vector3 bullEyePos = Vector3.zero;
}
