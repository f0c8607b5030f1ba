//my fixture in a league round: a cup match of that round comes before the league match; null when I have none
public class AllEncounterUtil
{
	//isMyTeam: the team is mine, so in a national cup my national team plays
	public static EncounterVO getEncounterVO(int team, int leagueRound, string leagueIndex, bool isMyTeam = false)
	{
		foreach (CupStatusVO cvo in CookieForLeague.currentLeagueData.cupStatus)
		{
			int cupRound = CupSimulator.getCupRoundByLeagueRound(leagueRound, cvo.info);
			if (cupRound == 0 || cvo.round != cupRound)
			{
				continue;
			}
			EncounterVO evo = CupEncounterUtil.getEncounterVO(isMyTeam ? CupSimulator.getMyTeamByCup(cvo) : team, cupRound, cvo);
			if (evo != null)
			{
				return evo;
			}
		}
		return LeagueEncounterUtil.getEncounterVO(team, leagueRound, leagueIndex);
	}
}
