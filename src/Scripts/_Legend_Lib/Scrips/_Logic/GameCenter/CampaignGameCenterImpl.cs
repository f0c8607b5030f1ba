/*
 * Sets an enemy player AI's reaction time, tackle and pass reaction distance, top speed,
 * slide-tackle ratio and no-react time after touching the ball. In league mode each value is read
 * from the enemy team's clampledAblity, taken as 0–100, through Mathf.Lerp, which clamps its
 * fraction to 0–1. Other modes get fixed values. Reaction time is then scaled by harderRatio,
 * which depends on the current score.
 */
using UnityEngine.SocialPlatforms;

public class InitEnemeyPlayerAbility {
	public InitEnemeyPlayerAbility () {
	}


	public void InitEnemeyPlayerAI (EnemeyPlayerAI ai) {
		initTaclePassReactTime (ai);
		initTaclePassReactDis (ai);
		initPlayerSpd (ai);
		initSlideTacleRatio (ai);
		initCollideBallNoReactTime (ai);
	}

	/// <summary>
	/// This checks whether MatchSimulator.instance exists, not the game mode. For example, ability
	/// 50 gives 50/100*0.6 = 0.3, and the result is kept within 0.2–0.8.
	/// </summary>
	private void initSlideTacleRatio (EnemeyPlayerAI ai) {
		if (MatchSimulator.instance != null) {
			float ratio = TeamsConfigProxy.instance.getTeamVOByID (MatchSimulator.instance.enemeyTeam).clampledAblity;
			ai.slideTackeRatio = UnityEngine.Mathf.Clamp (ratio / 100 * 0.6f, 0.2f, 0.8f);
		} else {
			ai.slideTackeRatio = 0.5f;
		}
	}

	private void initCollideBallNoReactTime (EnemeyPlayerAI ai) {
		float min = 0.35f;
		float max = 0.8f;
		if (GameSession.mode == GameMode.LEAGUE) {
			float myTeamAbility = TeamsConfigProxy.instance.getTeamVOByID (MatchSimulator.instance.enemeyTeam).clampledAblity;
			// Higher ability gives a shorter pause: ability 0 gives 0.8, ability 100 gives 0.35,
			// and ability 50 gives 0.575.
			ai.collideBallNoReactTime = UnityEngine.Mathf.Lerp (max, min, myTeamAbility / 100);
		} else {
			ai.collideBallNoReactTime = max;
		}
	}



	private void initTaclePassReactDis (EnemeyPlayerAI ai) {
		float min = 5;
		float max = 8;
		if (GameSession.mode == GameMode.LEAGUE) {
			float myTeamAbility = TeamsConfigProxy.instance.getTeamVOByID (MatchSimulator.instance.enemeyTeam).clampledAblity;
			ai.taclePassReactDis = UnityEngine.Mathf.Lerp (min, max, myTeamAbility / 100);
		} else {
			ai.taclePassReactDis = max;
		}
	}


	private void initPlayerSpd (EnemeyPlayerAI ai) {
		float min = 4.8F;
		float max = 4f;
		if (GameSession.mode == GameMode.LEAGUE) {
			float myTeamAbility = TeamsConfigProxy.instance.getTeamVOByID (MatchSimulator.instance.enemeyTeam).clampledAblity;
			// This interpolates from 4 to 4.8, so ability 100 gives speed 4.8; non-league matches
			// use 4.
			ai.maxSpd = UnityEngine.Mathf.Lerp (max, min, myTeamAbility / 100);
		} else {
			ai.maxSpd = max;
		}
	}

	private void initTaclePassReactTime (EnemeyPlayerAI ai) {
		float min = 0.15F;
		float max = 0.75F;
		if (GameSession.mode == GameMode.LEAGUE) {
			//第一轮降低难度
			if (CookieForLeague.currentLeagueData.season == 1 && CookieForLeague.currentLeagueData.round <= 6) {
				// Rounds 1–6 of season 1 skip the ability lookup and use 0.75*1.5 = 1.125, before
				// harderRatio is applied.
				ai.reactTime = max * 1.5f;
			} else {
				float myTeamAbility = TeamsConfigProxy.instance.getTeamVOByID (MatchSimulator.instance.enemeyTeam).clampledAblity;
				ai.reactTime = UnityEngine.Mathf.Lerp (max, min, myTeamAbility / 100);
			}
		} else {
			ai.reactTime = max;
		}

		ai.reactTime *= harderRatio;
	}

	/// <summary>
	/// The result is 1 outside league mode or when there is no match or result. Otherwise the gap
	/// enemeyGoal - myGoal, as assigned below, maps 3 or more to 0.6, 2 to 0.75, 1 to 0.85, and
	/// anything else to 1.
	/// </summary>
	float harderRatio {
		get {
			if (GameSession.mode != GameMode.LEAGUE)
				return 1f;

			MatchSimulator ms = MatchSimulator.instance;
			if (ms == null)
				return 1;

			if (ms.result == null)
				return 1;

			int myGoal = ms.team1 == ms.myTeam ? ms.result.team2Goals : ms.result.team1Goals;
			int enemeyGoal = ms.team1 == ms.myTeam ? ms.result.team1Goals : ms.result.team2Goals;

			if (enemeyGoal - myGoal >= 3)
				return 0.6f;

			if (enemeyGoal - myGoal >= 2)
				return 0.75f;

			if (enemeyGoal - myGoal >= 1)
				return 0.85f;

			return 1f;
		}
	}

}
