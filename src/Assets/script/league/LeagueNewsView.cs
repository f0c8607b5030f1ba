/*
 * Shows the news text for the current league state and then hands off to the next screen. If there
 * is no news, the view destroys itself and moves on at once; otherwise close hides the effects and
 * moves on after 0.8 s.
 */
using UnityEngine;
using UnityEngine.PlayerLoop;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using FootballLegend.Ads;
using MeliorGames.Ad.AdMob;
using GameLogic;

public class LeagueNewsView:MonoBehaviour {

	public static LeagueNewsView create(){
		GameObject prefab = Resources.Load<GameObject> ("ui/league/LeagueNewsView");
		GameObject go = Instantiate (prefab) as GameObject;
		LeagueNewsView view = go.GetComponent<LeagueNewsView>();
		return view;
	}

	void Start() {
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		string str = NewsLangConfig.instance.getEnableNews(vo);
		if (! string.IsNullOrEmpty(str)) {
			transform.Find("Panel/Text").GetComponent<Text>().text = str;
			SoundManager.playSound (SoundManager.instance.slide,0,1,1);
		} else {
			Debug.LogWarning ("NO NEWS !");
			Destroy (gameObject);
			nextStep ();
		}

		// There is no bottom section in round 1.
		if (vo.round == 1) {
			transform.Find ("bottom").gameObject.SetActive (false);
		}
	}
	/// <summary>
	/// Stops close from running twice while the hide animation plays.
	/// </summary>
	private bool _hiding;
	public void close(){
		if (_hiding) {
			return;
		}
		_hiding = true;

		LeagueStatusVO v = CookieForLeague.currentLeagueData;
		if (v.season <= 1 && v.round == 1) {
			AchievementUtil.unlock ("com.bravavel.footballlegend.achievement.firstcontact");
		}
		GetComponentInChildren<UIZoomEffect> ().hide (true);
		if (GetComponentInChildren<UISlideEffect> () != null) {
			GetComponentInChildren<UISlideEffect> ().hide ();
		}

		DelayCall.call (delegate(object obj) {
			nextStep ();
		}, 0.8f);

		// The interstitial is shown only when a session exists, no award ad was flagged, and this
		// is not round 1.
		if (LeagueSession.instance != null && !LeagueSession.instance.showAwardAD && CookieForLeague.currentLeagueData.round != 1) {
			AdMobController.Instance.ShowInterstitial ();
		}
	}

	/// <summary>
	/// When skills are enabled, skill assignment comes first if the skills are not full or a level
	/// has been reached that was not yet shown; otherwise the main view opens.
	/// </summary>
	void nextStep() {
		if (StatisticsUtil.enableSkills > 0) {
			if(!StatisticsUtil.isSKillFull ||CookieForLeague.currentLeagueData.lastLevelShowed < ExpUtil.currentLevel){
				AssignSkillView.create ();
			}else{
				LeagueMainView.create ();
			}
		}else {
			LeagueMainView.create ();
		}
	}

	static int adPoint = 1;
	void showAD ()
	{
		AdMobController.Instance.ShowInterstitial ();
		adPoint++;
	}
}
