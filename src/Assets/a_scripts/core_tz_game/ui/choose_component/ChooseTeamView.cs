using System;
using System.Collections.Generic;
using UnityEngine;

//pick a team from a list (a league's or a cup's teams, as TextRender rows): the caller gets the team's id
public class ChooseTeamView : MonoBehaviour, IChooseLeagueOrTeam
{
	private Action<string> callBack;
	private List<TeamVO> teams;

	public static ChooseTeamView create(Action<string> callBack, List<TeamVO> teams)
	{
		GameObject prefab = Resources.Load<GameObject>("ui/league/ChooseTeamView");
		GameObject obj = Instantiate(prefab) as GameObject;
		ChooseTeamView view = obj.GetComponent<ChooseTeamView>();
		view.callBack = callBack;
		view.teams = teams;
		return view;
	}

	void Start()
	{
		GetComponentInChildren<SimpleVList>().dataProvider = DataProviderUtil.getDataProvier(teams);
	}

	public void onSelectTeamOrLeague(string id)
	{
		if (callBack != null) {
			callBack(id);
		}
		SoundManager.playSound(SoundManager.instance.selectSomething);
		close();
	}

	public void close()
	{
		callBack = null;
		GetComponentInChildren<UIZoomEffect>().hide(true);
		SoundManager.playSound(SoundManager.instance.btnClickSound);
	}
}
