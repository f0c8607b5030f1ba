using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartPageView : MonoBehaviour {
	public Button newBtn;
	public Button continueBtn;
	public Button loadBtn;
	public static StartPageView instance;
	private bool hiding;
	void Start() {
		Application.runInBackground = false;
		Application.targetFrameRate = GameConfig.FRAME_RATE;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		instance = this;
		GameSession.mode = GameMode.CHALLENGE;
		SoundManager.playSound(SoundManager.instance.slide);

		QuickSimulateMatchUtil.initRandom();
		transform.Find("Panel/verTxt").GetComponent<Text>().text = "v 1.0.0";
		refreshView();
        if (!Cookie.gameFirstStart) {
            AM.instance.logEvent("game_first_start");
            Cookie.gameFirstStart = true;
        }
    }
	private void refreshView() {
		if(string.IsNullOrEmpty(CookieForLeague.lastUsedLeagueName)) {
			continueBtn.interactable = false;
			loadBtn.interactable = false;
			continueBtn.transform.Find("Text").gameObject.SetActive(true);
			continueBtn.transform.Find("Panel").gameObject.SetActive(false);
		} else {
			LeagueStatusVO leagueVO = CookieForLeague.getLeagueData(CookieForLeague.lastUsedLeagueName);
			if(leagueVO != null) {
				TeamVO teamVO = TeamsConfigProxy.instance.getTeamVOByID(leagueVO.myTeam);
				if(teamVO != null) {
					continueBtn.transform.Find("Text").gameObject.SetActive(false);
					continueBtn.transform.Find("Panel").gameObject.SetActive(true);
					continueBtn.transform.Find("Panel/infoTxt").GetComponent<TMPro.TextMeshProUGUI>().text = leagueVO.myPlayerName + "  " + 
						LM.getText("roundAndSeasonInfo", leagueVO.season, leagueVO.round);
				} else {
					continueBtn.transform.Find("Text").gameObject.SetActive(true);
					continueBtn.transform.Find("Panel").gameObject.SetActive(false);
				}
			}
		}
	}

	public static StartPageView create() {
		GameObject prefab = Resources.Load<GameObject>("ui/StartPageView");
		GameObject go = GameObject.Instantiate(prefab) as GameObject;
		return go.GetComponent<StartPageView>();
	}
	public void clearCache() {
		PlayerPrefs.DeleteAll();
	}

	public void showAD() {
		MeliorGames.Core.MonoSingleton<MeliorGames.Ad.AdMob.AdMobController>.Instance.ShowInterstitial();
	}
	public void onNew() {
		if(hiding)
			return;
 

		CookieForLeague.clearCurrentLeagueData();
		DelayCall.call(p => {
			new StartChallengeCommand().excute(1);
			GameObject.Destroy(this.gameObject);
		}, 1f);

		hide();
	}
	public void onLoad() {
		if(hiding)
			return;

		DelayCall.call(p => {
			ChooseDataSlotView.create(true);
			GameObject.Destroy(this.gameObject);
		}, 1f);
		hide();
	}
	public void onContinue() {
		if(hiding)
			return;
		if(string.IsNullOrEmpty(CookieForLeague.lastUsedLeagueName))
			return;
		DelayCall.call(p => {
			CookieForLeague.setCurrentLeauge(CookieForLeague.lastUsedLeagueName);
			SceneManager.LoadScene("LeagueScene");
			GameObject.Destroy(this.gameObject);
		}, 1f);
		hide();
	}
	void hide() {
		GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled = false;
		GetComponent<StartPageTweenEffect>().hide();
		hiding = true;
	}
	private void OnDestroy() {

		instance = null;
	}
	private bool _haveAlert;
	private void Update() {
		if(!_haveAlert && Input.GetKeyDown(KeyCode.Escape) && Application.platform != RuntimePlatform.IPhonePlayer) {
			_haveAlert = true;
			QuitAlert.create(LM.getText("quitGameAlert"), () => {
				Application.Quit();
			}, () => { _haveAlert = false; }, true);
		}
	}
}
