/*
 * One match between two team ids, tagged as an event, league or cup match.
 */
using UnityEngine;

public class EncounterVO
{
	public int team1;
	public int team2;
	public string leagueIndex;//联赛
	public int cupID;//杯赛id
	public int group;//所在组
	public EventVO eventVO;

	public int myEventTeam;//自己在这次比赛所属的球队，主要是剧情模式，因为剧情模式里出现的自己不一样
	public bool isEvent
	{
		get { return eventVO != null; }
	}

	public bool isLeague
	{
		get { return !string.IsNullOrEmpty(leagueIndex); }
	}

	public bool isCup
	{
		get { return cupID != 0; }
	}

	/// <summary>
	/// Event is checked first, then league, and cup is the fallback; round becomes part of the
	/// league or cup name.
	/// </summary>
	public string getName(int round)
	{
		if (isEvent)
			return eventVO.name;
		if (isLeague)
		{
			return LM.getText("roundInfo_", round,LeagueConfProxy.instance.getLeagueVOByIndex(leagueIndex).name);
		}
		return CupConfProxy.instance.getCupVO(cupID).name + " " + CupSimulator.getRoundName(CupSimulator.getCupStatusVO(cupID), round);
	}

	/// <summary>
	/// Resolves the user's team with the same order: event team, current league team, or the team
	/// from the cup status.
	/// </summary>
	public int myTeam
	{
		get
		{
			if (isEvent)
				return myEventTeam;
			if (isLeague)
				return CookieForLeague.currentLeagueData.myTeam;
			return CupSimulator.getMyTeamByCup(CupSimulator.getCupStatusVO(cupID));
		}
	}
}
