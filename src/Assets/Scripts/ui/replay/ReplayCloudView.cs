/*
 * Shows a paged browser for cloud replays with two tabs: a "new" tab that AWSManager loads one
 * page at a time, and a "hot" tab that arrives in one call and is split into pages of ten. Loaded
 * pages are cached in ReplayCloudSession dictionaries, picked by the current tab. Next and prev
 * change a pending page index, which becomes the current page only when its data loads; the
 * current page drives the list and the page buttons. Picking a replay downloads, unzips and
 * deserializes it, then hands it to a new ReplayAllControler.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class ReplayCloudView : MonoBehaviour {

	/// <summary>
	/// Instantiates the prefab from Resources; Awake then sets it as the static instance.
	/// </summary>
	public static ReplayCloudView create()
	{
		GameObject view = Resources.Load<GameObject> ("ui/replay/ReplayCloudView");
		GameObject vObj = Instantiate (view) as GameObject;
		ReplayCloudView v = vObj.GetComponent<ReplayCloudView> ();
		return v;
	}

	public SimpleVList list;

	public GameObject loading;

	public Button newReplayBtn;
	public Button hotReplayBtn;

	public static ReplayCloudView instance;

	/// <summary>
	/// Pending page, set by next, prev or a tab switch; a failed load resets it to the current
	/// page.
	/// </summary>
	int _tempPage = 0;
	/// <summary>
	/// Together with _destroyed, stops late async callbacks from touching the view once it is
	/// closing or destroyed.
	/// </summary>
	bool _hiding = false;
	bool _destroyed = false;

	void Awake()
	{
		instance = this;
		// Keeps the view alive across scene loads; onSceneLoaded fades it back in.
		DontDestroyOnLoad (this.gameObject);
	}

	// Use this for initialization
	void Start () {
		SceneManager.sceneLoaded += onSceneLoaded;
		loading.GetComponent<CanvasGroup> ().alpha = 0;
		showLoading (false);
		loadTempPage ();
	}

	void loadTempPage()
	{
		showPageLoading (true);
		// A cached page is shown without a network call.
		if (dic != null && dic.ContainsKey (_tempPage)) {
			onGetReplays (dic [_tempPage]);
		} else {
			if (_tab == 0) {
				AWSManager.instance.getReplays (onGetNewReplays);
			} else {
				AWSManager.instance.getGoodReplaysFromXML (onGetHotReplays);
			}
		}
	}

	void onGetNewReplays(List<ReplayItem> dataProvider)
	{
		// Drops the result if the user switched tabs while the request was running.
		if (_tab != 0) {
			return;
		}
		onGetReplays (dataProvider);
	}
		

	void onGetHotReplays(List<ReplayItem> dataProvider)
	{
		if (_tab != 1) {
			return;
		}
		if (dataProvider == null) {
			onGetReplays (null);
			return;
		}
		ReplayCloudSession.dicForHot = new Dictionary<int, List<ReplayItem>> ();
		// Page index is i / 10, so 25 items give pages 0, 1 and 2 holding 10, 10 and 5 items.
		for (int i = 0; i < dataProvider.Count; i++) {
			int p = i / 10;
			if (!ReplayCloudSession.dicForHot.ContainsKey (p)) {
				ReplayCloudSession.dicForHot [p] = new List<ReplayItem> ();
			}
			ReplayCloudSession.dicForHot [p].Add (dataProvider [i]);
		}

		// If there are no hot replays, an empty list is committed, so the page still renders.
		if (dic.ContainsKey (_currentPage)) {
			onGetReplays (dic [_currentPage]);
		} else {
			onGetReplays (new List<ReplayItem> ());
		}
	}

	void onGetReplays(List<ReplayItem> dataProvider)
	{
		if (_destroyed || _hiding) {
			return;
		}
		showPageLoading (false);
		// A null result means the load failed: the pending page goes back to the current one and
		// the buttons are refreshed.
		if (dataProvider == null) {
			Alert.create(LM.getText("downloadReplayFail"));
			_tempPage = currentPage;
			refreshPageView ();
			return;
		}

		// Caches the page under the pending index, then commits it through the currentPage setter.
		dic [_tempPage] = dataProvider;
		currentPage = _tempPage;
	}

	Dictionary<int, List<ReplayItem>> dic
	{
		get{
			if (_tab == 0) {
				return ReplayCloudSession.dic;
			}
			return ReplayCloudSession.dicForHot;
		}
	}



	public void playReplay(string url)
	{
		// While the loading overlay is up, further taps are ignored.
		if (loading.activeSelf) {
			return;
		}
		showLoading (true);
		AWSManager.instance.downloadReplay (url, (byte[] p) => {
			if(!_destroyed && !_hiding){
				if(p == null){
					Debug.Log("can't get replay " + url);
					Alert.create(LM.getText("downloadReplayFail"));
					showLoading(false);
				}else{
					showLoading(false);
					byte[] compressedBytes = GZip.Decompress(p);
					playSingle (compressedBytes, url);
				}
			}
		});

	}

	public void playSingle(byte[] bytes, string cloudReplayName)
	{
		CompleteReplayData data = CookieForReplay.DeserializeObject (bytes, typeof(CompleteReplayData)) as CompleteReplayData;
		if (data == null) {
			Alert.create (LM.getText ("replayBroken"));
			return;
		}
		GameSession.mode = GameMode.REPLAY;
		GameSession.isReplay = true;
		GameObject repObj = new GameObject ();
		ReplayAllControler repCon = repObj.AddComponent<ReplayAllControler> ();
		repCon.cloudReplayName = cloudReplayName;
		repCon.cloudReplayData = data.data;
		repCon.replayList = new List<ReplaySimpleData> (){ data.simpleData };
		// The canvas is hidden during playback; onSceneLoaded shows it again for any scene except
		// "KickScene".
		GetComponent<Canvas> ().enabled = false;
	}

	void onSceneLoaded(Scene arg0, LoadSceneMode arg1)
	{
		GetComponent<Canvas> ().enabled = arg0.name != "KickScene";
		GetComponent<CanvasGroup> ().alpha = 0;
		GetComponent<CanvasGroup> ().DOFade (1f, 0.5f);
	}

	void showLoading(bool value)
	{
		loading.SetActive (value);
	}

	public void onClose()
	{
		SoundManager.playSound (SoundManager.instance.selectSomething, 0, 1, 1);
		hide ();
		showLoading (false);
		// The 0.88 second delay lets the slide-out effects finish before the view is destroyed and
		// ReplayView reopens.
		DelayCall.call (delegate {
			Destroy (this.gameObject);
			ReplayView.create (false);
		}, 0.88f);
	}

	void hide()
	{
		_hiding = true;
		GetComponentInParent<GraphicRaycaster> ().enabled = false;
		UISlideEffect[] slides = GetComponentsInChildren<UISlideEffect> ();
		for (int i = 0; i < slides.Length; i++) {
			slides [i].hide (false);
		}
		FBSocreRenderEffect[] points = GetComponentsInChildren<FBSocreRenderEffect> ();
		for (int i = 0; i < points.Length; i++) {
			points [i].hide ();
		}
		GetComponentInChildren<ScrollRect> ().verticalNormalizedPosition = 1;
	}


	void OnDestroy()
	{
		_destroyed = true;
		SceneManager.sceneLoaded -= onSceneLoaded;
		// The session cache is cleared only in debug builds, so it normally survives closing this
		// view.
		if (GameConfig.IS_DEBUG) {
			ReplayCloudSession.reset ();
		}
	}

	public void next()
	{
		_tempPage++;
		loadTempPage ();
	}

	public void prev()
	{
		_tempPage--;
		// Clamped at 0; next has no upper clamp and depends on nextBtn being disabled.
		if (_tempPage < 0) {
			_tempPage = 0;
		}
		loadTempPage ();
	}

	int _currentPage = 0;

	int currentPage{
		get{
			return _currentPage;
		}
		set{
			// Setting the page scrolls to the top, rebinds the list, plays a sound and refreshes
			// the buttons.
			_currentPage = value;
			list.transform.parent.GetComponent<ScrollRect> ().verticalNormalizedPosition = 1;
			list.dataProvider = DataProviderUtil.getDataProvier (dic [_currentPage]);
			SoundManager.playSound (SoundManager.instance.slide, 0, 1, 1);
			refreshPageView ();
		}
	}



	public Button nextBtn;
	public Button prevBtn;
	public TextMeshProUGUI pageTxt;

	void refreshPageView()
	{
		if (_tab == 0) {
			bool nextCanUse = dic.ContainsKey (_currentPage + 1);
			// On the new tab, a non-empty lastKeyEvaluated allows paging past the cached pages.
			bool leftNext = AWSManager.instance.lastKeyEvaluated != null && AWSManager.instance.lastKeyEvaluated.Count > 0;
			nextBtn.interactable = nextCanUse || leftNext;
		} else {
			nextBtn.interactable = dic.ContainsKey (_currentPage + 1);
		}

		prevBtn.interactable = _currentPage > 0;
		pageTxt.text = (_currentPage + 1).ToString ();
	}

	void showPageLoading(bool value)
	{
		loading.gameObject.SetActive (value);
		if (!value) {
			nextBtn.interactable = prevBtn.interactable;
		} else {
			loading.GetComponent<CanvasGroup> ().DOFade (1, 0.7f).SetDelay (0.1f);
		}
	}

	public void onNewReplay()
	{
		// Switching tabs clears the list, swaps which tab button is usable and restarts at page 0.
		list.dataProvider = null;
		newReplayBtn.interactable = false;
		hotReplayBtn.interactable = true;
		_tab = 0;
		_currentPage = 0;
		_tempPage = 0;
		loadTempPage ();
	}

	public void onHotReplay()
	{
		list.dataProvider = null;
		newReplayBtn.interactable = true;
		hotReplayBtn.interactable = false;
		_tab = 1;
		_currentPage = 0;
		_tempPage = 0;
		loadTempPage ();
	}
		
	int _tab = 0;
}
