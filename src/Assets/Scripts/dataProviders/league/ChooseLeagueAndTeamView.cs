/*
 * The picker has two steps, and a null _leagueIndex marks the league step. Picking a league lists
 * its clubs, and picking a club closes the view with that club's id. Back goes from the clubs to
 * the leagues, or closes from the league step with an empty string. Both rows arrive through
 * onSelectTeamOrLeague, and the current step decides how the id is read.
 */
using System;
using TMPro;
using UnityEngine;

//the team the player expects an offer from: a league first, then one of its clubs; answers the club's id, empty when cancelled
public class ChooseLeagueAndTeamView : MonoBehaviour, IChooseLeagueOrTeam
{
	/// <summary>
	/// close clears this before calling it, so the answer goes out at most once, even if close runs
	/// again while the view hides.
	/// </summary>
	private Action<string> callBack;
	/// <summary>
	/// Null while leagues are listed; otherwise it holds the league whose clubs are shown.
	/// onSelectTeamOrLeague and onBack both branch on it.
	/// </summary>
	private string _leagueIndex;

	public static ChooseLeagueAndTeamView create(Action<string> callBack)
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/ChooseLeagueAndTeamView");
		GameObject obj = Instantiate(prefab) as GameObject;
		ChooseLeagueAndTeamView ret = obj.GetComponent<ChooseLeagueAndTeamView>();
		ret.callBack = callBack;
		return ret;
	}

	void Start()
	{
		showLeagues();
	}

	private void showLeagues()
	{
		_leagueIndex = null;
		// The header stays empty on the league step and shows the league's name on the club step.
		transform.Find("Panel/top/Text").GetComponent<TextMeshProUGUI>().text = string.Empty;
		transform.Find("Panel/teams").gameObject.SetActive(false);
		transform.Find("Panel/leagues").gameObject.SetActive(true);
		transform.Find("Panel/leagues").GetComponentInChildren<SimpleVList>().dataProvider = DataProviderUtil.getDataProvier(LeagueConfProxy.instance.getLeagueVOList());
	}

	private void showTeams(string leagueIndex)
	{
		_leagueIndex = leagueIndex;
		int myTeam = CookieForLeague.currentLeagueData.myTeam;
		transform.Find("Panel/top/Text").GetComponent<TextMeshProUGUI>().text = LeagueConfProxy.instance.getLeagueVOByIndex(leagueIndex).name;
		transform.Find("Panel/leagues").gameObject.SetActive(false);
		transform.Find("Panel/teams").gameObject.SetActive(true);
		// The player's own club (myTeam) is filtered out, so it can never be the answer.
		transform.Find("Panel/teams").GetComponentInChildren<SimpleVList>().dataProvider = DataProviderUtil.getDataProvier(StatisticsUtil.getTeamList(leagueIndex).FindAll(p => p.id != myTeam));
	}

	//a league row shows its clubs; a club row (confirmed) is the answer
	public void onSelectTeamOrLeague(string id)
	{
		SoundManager.playSound(SoundManager.instance.selectSomething);
		if (_leagueIndex == null)
		{
			showTeams(id);
		}
		else
		{
			close(id);
		}
	}

	public void onBack()
	{
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		if (_leagueIndex != null)
		{
			showLeagues();
		}
		else
		{
			close(string.Empty);
		}
	}

	private void close(string teamID)
	{
		// Copied and cleared first, so that a second close finds null and does not call it again.
		Action<string> cb = callBack;
		callBack = null;
		GetComponentInChildren<UIZoomEffect>().hide(true);
		if (cb != null)
		{
			cb(teamID);
		}
	}
}
