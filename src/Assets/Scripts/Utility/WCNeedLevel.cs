/*
 * Converts a league's total rounds, at 28 experience each, into a player level through ExpUtil.
 */
using UnityEngine;
public class WCNeedLevel
{

	public WCNeedLevel()
	{

	}

	public static int getLevel(string leagueIndex)
	{
		var vo = LeagueConfProxy.instance.getLeagueVOByIndex(leagueIndex);
		var exp = 28;
		var totalExp = vo.totalRounds * exp;
		int level = ExpUtil.getLevel(totalExp);
		return level;
	}
}
