/*
 * Applies one MatchResult to a cup's standings. For each side it finds the team by id, credits
 * per-player goals and assists, adds the win, loss or draw, goals for and against and one played
 * round, then appends a SimpleRoundRecords. team1 is recorded as home and team2 as away.
 */
using UnityEngine;

public class UpdateCupStatusCommand
{
	public UpdateCupStatusCommand()
	{
		
	}
	public void excute(MatchResult result, CupStatusVO vo)
	{
		{
			//update team1status
			TeamStatusVO team1 = vo.teamsStatus.Find(p => p.id == result.team1);
			// If the team id is not in teamsStatus, Find returns null and the updates below throw
			// a NullReferenceException.
			result.team1GoalPlayers.ForEach(p => 
			{
				// Player indexes outside the counter list are skipped instead of throwing.
				if (p < team1.aiPlayerGoals.Count && p >= 0)
				{
					team1.aiPlayerGoals[p]++;
				}
			});
			result.team1AssitsPlayers.ForEach(p => 
			{
				if (p < team1.aiPlayerAssits.Count && p >= 0)
				{
					team1.aiPlayerAssits[p]++;
				}
			});
			team1.win += result.isWin(team1.id) ? 1 : 0;
			team1.lose += result.isLose(team1.id) ? 1 : 0;
			team1.draw += result.isDraw(team1.id) ? 1 : 0;
			team1.goals += result.team1Goals;
			team1.beGoals += result.team2Goals;
			team1.playedRound += 1;
			SimpleRoundRecords rec = new SimpleRoundRecords();
			rec.myTeam = team1.id;
			rec.isHome = true;
			rec.opponentTeam = result.team2;
			rec.myTeamGoals = result.team1Goals;
			rec.myPenGoals = result.team1PenGoals;
			rec.opponentGoals = result.team2Goals;
			rec.opponentPenGoals = result.team2PenGoals;
			// Stamped with the cup's round at call time, so the record carries whatever round vo
			// holds when this runs.
			rec.round = vo.round;
			team1.simpleRoundRecords.Add(rec);
		}
		{
			//updte team2status
			TeamStatusVO team2 = vo.teamsStatus.Find(p => p.id == result.team2);
			result.team2GoalPlayers.ForEach(p => 
			{
				if (p < team2.aiPlayerGoals.Count && p >= 0)
				{
					team2.aiPlayerGoals[p]++;
				}
			});
			result.team2AssitsPlayers.ForEach(p => 
			{
				if (p < team2.aiPlayerAssits.Count && p >= 0)
				{
					team2.aiPlayerAssits[p]++;
				}
			});
			team2.win += result.isWin(team2.id) ? 1 : 0;
			team2.lose += result.isLose(team2.id) ? 1 : 0;
			team2.draw += result.isDraw(team2.id) ? 1 : 0;
			team2.goals += result.team2Goals;
			team2.beGoals += result.team1Goals;
			team2.playedRound += 1;
			SimpleRoundRecords rec = new SimpleRoundRecords();
			rec.myTeam = team2.id;
			rec.isHome = false;
			rec.opponentTeam = result.team1;
			rec.myTeamGoals = result.team2Goals;
			rec.myPenGoals = result.team2PenGoals;
			rec.opponentGoals = result.team1Goals;
			rec.opponentPenGoals = result.team1PenGoals;
			rec.round = vo.round;
			team2.simpleRoundRecords.Add(rec);
		}
	}
}
