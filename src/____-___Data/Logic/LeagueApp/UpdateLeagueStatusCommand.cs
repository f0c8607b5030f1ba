/*
 * Applies one MatchResult to a LeagueStatusVO: each side's TeamStatusVO is looked up in every
 * group of teamsStatus, then team1 is updated as home and team2 as away. Each update adds the
 * scorers' goals and assists, the win, draw or loss, goals for and against, one played round, and
 * a round record.
 */
using System.Collections.Generic;

//the league twin of UpdateCupStatusCommand: both tables and their round records (round = the league round)
public class UpdateLeagueStatusCommand
{
	public void excute(MatchResult result, LeagueStatusVO vo)
	{
		update(findTeam(result.team1, vo), true, result, vo.round);
		update(findTeam(result.team2, vo), false, result, vo.round);
	}

	private TeamStatusVO findTeam(int team, LeagueStatusVO vo)
	{
		// Both teams must be present: a team found in no list gives null, and update then throws.
		foreach (List<TeamStatusVO> list in vo.teamsStatus.Values)
		{
			TeamStatusVO ts = list.Find(p => p.id == team);
			if (ts != null)
			{
				return ts;
			}
		}
		return null;
	}

	private void update(TeamStatusVO ts, bool isHome, MatchResult result, int round)
	{
		List<int> goalPlayers = isHome ? result.team1GoalPlayers : result.team2GoalPlayers;
		List<int> assitsPlayers = isHome ? result.team1AssitsPlayers : result.team2AssitsPlayers;
		goalPlayers.ForEach(p =>
		{
			// Scorer indexes outside the list are skipped; an index listed twice counts twice.
			if (p < ts.aiPlayerGoals.Count && p >= 0)
			{
				ts.aiPlayerGoals[p]++;
			}
		});
		assitsPlayers.ForEach(p =>
		{
			if (p < ts.aiPlayerAssits.Count && p >= 0)
			{
				ts.aiPlayerAssits[p]++;
			}
		});
		ts.win += result.isWin(ts.id) ? 1 : 0;
		ts.lose += result.isLose(ts.id) ? 1 : 0;
		ts.draw += result.isDraw(ts.id) ? 1 : 0;
		ts.goals += isHome ? result.team1Goals : result.team2Goals;
		ts.beGoals += isHome ? result.team2Goals : result.team1Goals;
		ts.playedRound += 1;
		SimpleRoundRecords rec = new SimpleRoundRecords();
		rec.myTeam = ts.id;
		rec.isHome = isHome;
		rec.opponentTeam = isHome ? result.team2 : result.team1;
		rec.myTeamGoals = isHome ? result.team1Goals : result.team2Goals;
		rec.myPenGoals = isHome ? result.team1PenGoals : result.team2PenGoals;
		rec.opponentGoals = isHome ? result.team2Goals : result.team1Goals;
		rec.opponentPenGoals = isHome ? result.team2PenGoals : result.team1PenGoals;
		rec.round = round;
		ts.simpleRoundRecords.Add(rec);
	}
}
