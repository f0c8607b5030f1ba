/*
 * Plays the replays in replayList back to back in KickScene, as a static singleton that survives
 * scene loads. Start hooks scene loading and calls playNext, which disables any running
 * ReplayManager, hands it the replay data and loads KickScene. checkIsDone then polls each frame
 * until playback reaches the last frame without dragging, and onReplayDone advances the index.
 * Loading any scene other than KickScene destroys the controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using Amazon.DynamoDBv2.Model;

class ReplayAllControler : MonoBehaviour
{
	public static ReplayAllControler instance;

	public string cloudReplayName = string.Empty;
	public ReplayData cloudReplayData;

	int _currentIndex;
	public List<ReplaySimpleData> replayList;

	bool _firstInKickScene = true;


	void Awake()
	{
		instance = this;
		GameObject.DontDestroyOnLoad (this.gameObject);
	}

	// Use this for initialization
	void Start()
	{
		_currentIndex = 0;

		SceneManager.sceneLoaded += onSceneLoaded;

		// An empty list goes straight back to the league.
		if (replayList.Count == 0) {
			SceneManager.LoadScene ("LeagueScene");
			return;
		}

		playNext ();
	}

	void  onSceneLoaded(Scene arg0, LoadSceneMode arg1)
	{
		if (arg0.name != "KickScene") {
			Destroy (this.gameObject);
		} else {
			if (_firstInKickScene) {
				_firstInKickScene = false;
			}
		}
	}

	void OnDestroy()
	{
		SceneManager.sceneLoaded -= onSceneLoaded;
		instance = null;
	}

	public int currentIndex
	{
		get{
			return _currentIndex;
		}
	}

	void playNext()
	{
		if (ReplayManager.instance != null) {
			ReplayManager.instance.StopAllCoroutines ();
			ReplayManager.instance.enabled = false;
		}

		// When cloudReplayData is set, it is played on every call regardless of the index.
		if (cloudReplayData != null) {
			ReplayManager.data = cloudReplayData;
			SceneManager.LoadScene ("KickScene");
			StartCoroutine (checkIsDone ());
		} else {
			var replayName = replayList [_currentIndex].name;
			ReplayLoader.create (replayName, delegate(ReplayData data, byte[] rawData) {
				if (data != null) {
					ReplayManager.data = data;
					ReplayManager.rawData = rawData;
					ReplayManager.replayName = replayName;
					SceneManager.LoadScene ("KickScene");
					StartCoroutine (checkIsDone ());
				} else {
					// A failed load returns to the league, which also destroys this controller
					// through onSceneLoaded.
					SceneManager.LoadScene ("LeagueScene");
				}
			});
		}
	}

	IEnumerator checkIsDone()
	{
		while (true) {
			yield return null;
			// Done once the current frame reaches the last index, for example frame 99 of 100
			// frames.
			if (ReplayManager.instance != null && ReplayManager.instance.currentFrame >= ReplayManager.data.frames.Count - 1 && !ReplayManager.instance.isDraging ) {
				break;
			}
		}

		onReplayDone ();
	}

	void onReplayDone()
	{
		_currentIndex ++;
		if (_currentIndex >= replayList.Count) {
			_currentIndex = 0;
		}
		// The index wraps to 0 after the last entry; a single-entry list stops after one play.
		if (replayList.Count > 1) {
			playNext ();
		}
	}


}
