using UnityEngine;

//the keeper's twin of InitEnemeyPlayerAbility: in a league match he is as quick as the opponent is strong (easier in
//the first rounds of the first season, harder when the player's team is behind); elsewhere he is the slowest
public class InitKeeperAbility
{
	public void init (KeeperAI ai)
	{
		float ability = 0;
		if (GameSession.mode == GameMode.LEAGUE && MatchSimulator.instance != null) {
			ability = TeamsConfigProxy.instance.getTeamVOByID (MatchSimulator.instance.enemeyTeam).clampledAblity / 100;
		}
		ai.reactDelay = Mathf.Lerp (0.35f, 0.15f, ability);
		ai.reactDis = Mathf.Lerp (12, 18, ability);
		ai.maxJumpSpd = Mathf.Lerp (4.5f, 6, ability);
		ai.maxRunSpd = Mathf.Lerp (3.5f, 4.5f, ability);
		ai.reactMultipiler = 1;
		if (GameSession.mode != GameMode.LEAGUE || MatchSimulator.instance == null) {
			return;
		}
		LeagueStatusVO league = CookieForLeague.currentLeagueData;
		if (league != null && league.season == 1 && league.round <= 6) {
			ai.reactMultipiler = 1.5f;
		}
		MatchSimulator ms = MatchSimulator.instance;
		if (ms.result != null) {
			int behind = ms.opponentTeamGoals - (ms.result.team1 == ms.myTeam ? ms.result.team1Goals : ms.result.team2Goals);
			if (behind >= 1) {
				ai.reactMultipiler *= behind >= 3 ? 0.6f : behind >= 2 ? 0.75f : 0.85f;
			}
		}
	}
}
