using UnityEngine;

//the kick scene's holder: sets the level up (GameSession.level) - the camera, the ball, the keeper and the players -
//and, once the judge has ended the kick, shows its result or offers a lost one again
public class InitScene : MonoBehaviour
{
	public static InitScene instance;

	public GameObject ball;
	public GameObject door;
	public GameObject keeper;
	public PutPlayer putPlayer;
	public ACam forwardCam;
	public ACam leftCornorCam;
	public ACam rightCornorCam;
	public ACam leftSideCam;
	public ACam rightSideCam;
	public float resultDelay = 1.5f;

	[HideInInspector]
	public ACam enableCam;

	LevelData levelData;
	float _endTime;
	bool _rewindOffered;

	void Awake ()
	{
		instance = this;
		if (!GameSession.isReplay || GameSession.instance == null) {
			GameSession.instance = new GameSession ();
		}
		levelData = LevelManager.instance.getDataByLevel (GameSession.level);
		KickSceneObjects.ball = ball;
		KickSceneObjects.door = door;
		KickSceneObjects.keeper = levelData.haveKeeper || GameSession.isReplay ? keeper : null;
		keeper.SetActive (KickSceneObjects.keeper != null);

		enableCam = getCam (levelData.camType);
		foreach (ACam cam in new ACam[] { forwardCam, leftCornorCam, rightCornorCam, leftSideCam, rightSideCam }) {
			cam.GetComponent<Camera> ().enabled = cam == enableCam;
			cam.light.enabled = cam == enableCam;
			cam.enabled = cam == enableCam;
		}
		enableCam.init ();
		if (GameSession.isReplay) {
			return;
		}
		enableCam.putBall (door, ball);
		if (KickSceneObjects.keeper != null) {
			putKeeper ();
		}
		putPlayer.put ();
	}

	void OnDestroy ()
	{
		if (instance == this) {
			instance = null;
		}
	}

	ACam getCam (CamType type)
	{
		switch (type) {
		case CamType.LEFT_CORNOR:
			return leftCornorCam;
		case CamType.RIGHT_CORNOR:
			return rightCornorCam;
		case CamType.LEFT_SIDE:
			return leftSideCam;
		case CamType.RIGHT_SIDE:
			return rightSideCam;
		}
		return forwardCam;
	}

	//the keeper stands keeperDis out of the goal, on the line from its centre to the ball, facing the ball
	void putKeeper ()
	{
		Vector3 doorPos = door.transform.position;
		Vector3 dir = ball.transform.position - doorPos;
		dir.y = 0;
		Vector3 pos = doorPos + dir.normalized * levelData.keeperDis;
		pos.y = 0;
		keeper.transform.position = pos;
		keeper.transform.rotation = Quaternion.LookRotation (dir);
	}

	void Update ()
	{
		if (GameSession.isReplay || !GameSession.instance.isEnd || CheckIsGameOver.instance == null || CheckIsGameOver.instance.resultShown) {
			return;
		}
		if (_endTime == 0) {
			_endTime = Time.time;
		}
		if (Time.time - _endTime >= resultDelay && !_rewindOffered) {
			if (canRewind) {
				offerRewind ();
			} else {
				CheckIsGameOver.instance.showResultView ();
			}
		}
	}

	//a missed chance of a match, or the academy's last life lost, may be played again: its cancel ends the kick
	bool canRewind {
		get {
			return GameSession.instance.isLose && (GameSession.mode == GameMode.LEAGUE || GameSession.mode == GameMode.ACADEMY && GameSession.instance.life <= 0);
		}
	}

	//for gems, or for a rewarded video when the gems fall short of its cost
	void offerRewind ()
	{
		_rewindOffered = true;
		if (RewindView.leftGems < RewindView.needUseNum && ShowAwardADCommand.haveRewardAds) {
			RewindByAdsView.create ();
		} else {
			RewindView.create (null);
		}
	}
}
