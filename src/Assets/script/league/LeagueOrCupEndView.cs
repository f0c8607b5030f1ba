/*
 * Shows the end-of-competition summary for either a league season or a cup, based on the encounter
 * stored in LeagueSession. Start picks the branch. Each branch sets the name, order, goals and
 * assists, shows the champion and top-scorer badges, increases the matching achievement counters
 * and plays a cheer. onClose reloads the league scene and unlocks cup-winner achievements. share
 * builds a message and captures and shares a screenshot in a coroutine.
 */
using System;
using System.Collections;
using System.IO;
using GameLogic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LeagueOrCupEndView : MonoBehaviour
{
	public GameObject championObj;
	public GameObject topScorerObj;
	public TMPro.TextMeshProUGUI orderTxt;
	public TMPro.TextMeshProUGUI goalTxt;
	public TMPro.TextMeshProUGUI assitTxt;
	public TMPro.TextMeshProUGUI nameTxt;
	public Button shareButton;
	/// <summary>
	/// Cached in Start; onClose and share read it, so they rely on Start having run.
	/// </summary>
	EncounterVO evo;

	public static LeagueOrCupEndView create ()
	{
		GameObject prefab = Resources.Load<GameObject> ("ui/league/LeagueOrCupEndView");
		GameObject go = Instantiate (prefab) as GameObject;
		LeagueOrCupEndView view = go.GetComponent<LeagueOrCupEndView> ();
		return view;
	}

	void Start ()
	{
		evo = LeagueSession.instance.evo;
		if (evo.isLeague) {
			refreshViewForLeague ();
		} else {
			refreshViewForCup ();
		}
	}

	void refreshViewForLeague ()
	{
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		string leagueName = LeagueConfProxy.instance.getLeagueVOByIndex (vo.myLeagueIndex).name;
		nameTxt.text = leagueName;

        if(AM.instance != null)
            AM.instance.logEvent("seasonEnd", vo.season.ToString(), vo.myLeagueIndex, 0L);
		// An order of 1 means the team won the league.
		int order = StatisticsUtil.teamOrder;
		championObj.gameObject.SetActive (order == 1);
		topScorerObj.gameObject.SetActive (StatisticsUtil.isTopScorer);
		// The counters follow the badge state set just above, so a shown badge and a counted
		// achievement always go together.
		if (championObj.gameObject.activeSelf) {
			AchievementUtil.increase("com.bravavel.footballlegend.achievement.champions10times");
		}
		if (topScorerObj.gameObject.activeSelf) {
			AchievementUtil.increase("com.bravavel.footballlegend.achievement.topscorer10times");
		}
		if (championObj.gameObject.activeSelf || topScorerObj.gameObject.activeSelf) {
			SoundManager.playSound (SoundManager.instance.cheerSound,0,1,1);
		}
		orderTxt.text = LM.getText ("order") + ": " + order;
		goalTxt.text = LM.getText ("goal") + ": " + vo.playerGoals.ToString ();
		assitTxt.text = LM.getText ("assist") + ": " + vo.playerAssists.ToString ();
	}

	void refreshViewForCup ()
	{
		CupStatusVO cupVO = CupSimulator.getCupStatusVO (LeagueSession.instance.evo.cupID);
		int myTeam = CupSimulator.getMyTeamByCup (cupVO);
		int order = CupSimulator.getOrder (myTeam, cupVO);
		string cupName = cupVO.info.name;
		nameTxt.text = cupName;

        if (AM.instance != null)
            AM.instance.logEvent("cupEnd", cupVO.cupID.ToString(),  order.ToString(), 0L);
        championObj.gameObject.SetActive (order == 1);
		// In a cup, the top-scorer badge shows only once the cup has ended.
		topScorerObj.gameObject.SetActive (CupSimulator.isTopScorer (cupVO.cupID) && cupVO.isCupEnd);
		if (championObj.gameObject.activeSelf) {
			AchievementUtil.increase("com.bravavel.footballlegend.achievement.champions10times");
		}
		if (topScorerObj.gameObject.activeSelf) {
			AchievementUtil.increase("com.bravavel.footballlegend.achievement.topscorer10times");
		}
		if (championObj.gameObject.activeSelf || topScorerObj.gameObject.activeSelf) {
			SoundManager.playSound (SoundManager.instance.cheerSound,0,1,1);
		}

		// Cup placement is shown as the name from getOrderName instead of the raw number.
		orderTxt.text = LM.getText ("order") + ": " + CupSimulator.getOrderName (order);
		goalTxt.text = LM.getText ("goal") + ": " + cupVO.playerGoals.ToString ();
		assitTxt.text = LM.getText ("assist") + ": " + cupVO.playerAssists.ToString ();
	}

	/// <summary>
	/// The scene load waits 0.8 s for the zoom-out, while the achievement checks below run right
	/// away.
	/// </summary>
	public void onClose ()
	{
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		GetComponentInChildren<UIZoomEffect> ().hide (false);
		DelayCall.call (delegate(object p) {
			SceneManager.LoadScene ("LeagueScene");
		}, 0.8f, null);

		if (!evo.isLeague) {
			CupStatusVO cupVO = CupSimulator.getCupStatusVO (LeagueSession.instance.evo.cupID);
			int myTeam = CupSimulator.getMyTeamByCup (cupVO);
			int order = CupSimulator.getOrder (myTeam, cupVO);
			// Only a cup winner unlocks achievements. Each zone with isNationalMatch set, and each
			// listed cup id, has its own achievement. The checks are independent, so one win can
			// satisfy more than one of them.
			if (order == 1) {
				if (cupVO.info.zone == 0 && cupVO.info.isNationalMatch) {
					AchievementUtil.unlock ("com.bravavel.footballlegend.achievement.worldchampion");
				}
				if (cupVO.info.zone == 1 && cupVO.info.isNationalMatch) {
					AchievementUtil.unlock ("com.bravavel.footballlegend.achievement.eurochampion");
				}
				if (cupVO.info.zone == 2 && cupVO.info.isNationalMatch) {
					AchievementUtil.unlock ("com.bravavel.footballlegend.achievement.copaamerica");
				}
				if (cupVO.info.zone == 3 && cupVO.info.isNationalMatch) {
					AchievementUtil.unlock ("com.bravavel.footballlegend.achievement.asiachampion");
				}

				if (cupVO.info.id == 5) {
					AchievementUtil.unlock ("com.bravavel.footballlegend.achievement.championcup");
				}
				if (cupVO.info.id == 6) {
					AchievementUtil.unlock ("com.bravavel.footballlegend.achievement.unioncup");
				}
                if (cupVO.info.id == 7) {
                    AchievementUtil.unlock("com.bravavel.footballlegend.achievement.libertadores");
                }
            }
		}
	}

	/// <summary>
	/// The button stays disabled until the screenshot coroutine ends. The message picks champion
	/// first, then top scorer, then a plain placement line.
	/// </summary>
	public void share ()
	{
		shareButton.interactable = false;
		string text = string.Empty;
		if (evo.isLeague) {
			LeagueStatusVO vo = CookieForLeague.currentLeagueData;
			string leagueName = LeagueConfProxy.instance.getLeagueVOByIndex (vo.myLeagueIndex).name;
			if (StatisticsUtil.teamOrder == 1) {
				text = LM.getText ("isChampionShare", TeamsConfigProxy.instance.getTeamVOByID (vo.myTeam).name, leagueName);
			} else if (StatisticsUtil.isTopScorer) {
				text = LM.getText ("isTopScorerShare", vo.playerGoals, vo.playerAssists, leagueName);
			} else {
				text = LM.getText ("isNotChampionShare", TeamsConfigProxy.instance.getTeamVOByID (vo.myTeam).name, StatisticsUtil.teamOrder, leagueName);
			}
		} else {
			CupStatusVO cupVO = CupSimulator.getCupStatusVO (LeagueSession.instance.evo.cupID);
			int myTeam = CupSimulator.getMyTeamByCup (cupVO);
			int order = CupSimulator.getOrder (myTeam, cupVO);
			bool showTopScorer = CupSimulator.isTopScorer (cupVO.cupID);
			string cupName = cupVO.info.name;
			if (order == 1) {
				text = LM.getText ("isChampionShare", TeamsConfigProxy.instance.getTeamVOByID (myTeam).name, cupName);
			} else if (showTopScorer) {
				text = LM.getText ("isTopScorerShare", cupVO.playerGoals, cupVO.playerAssists, cupName);
			} else {
				text = LM.getText ("isNotChampionShare", TeamsConfigProxy.instance.getTeamVOByID (myTeam).name, order, cupName);
			}
		}
		StartCoroutine (shotScreen (LM.getText ("seasonEndShareTitle"), text));
	}

	/// <summary>
	/// Waiting for the end of the frame lets the new frame render before it is captured. The PNG
	/// goes to a fixed name in the temporary cache, so each share overwrites the last. The frame is
	/// destroyed after sharing, and the button is enabled again one frame later.
	/// </summary>
	IEnumerator shotScreen (string caption, string text)
	{
		TextScreenShotFrame screen = TextScreenShotFrame.create (caption, text);
		yield return new WaitForEndOfFrame ();
		Texture2D tex = GPlayService.instance.getTextScreenShot (screen.GetComponent<Canvas> (), screen.transform.Find ("Panel/UICameraForBg").GetComponent<Camera> ());
		String fileName = "sharedImg.png";
		string filePath = Path.Combine (Application.temporaryCachePath, fileName);
		File.WriteAllBytes (filePath, tex.EncodeToPNG ());
		new NativeShare ().AddFile (filePath).SetSubject (caption).SetText (text).Share ();
		Destroy (screen.gameObject);
		yield return null;
		shareButton.interactable = true;
	}
}
