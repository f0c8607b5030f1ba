/*
 * Sets a dribbling AI's two slider ratios. In league mode the good ratio falls from slideMax
 * toward slideMin as enemy ability/100 rises: 0.13 at 0 and 0.105 at 50. The slow ratio falls from
 * its max toward 0.3 as the player's dribble ratio grows. Early rounds of season 1 raise slideMax
 * and lower the slow max. Other modes use slideMax and the slow minimum.
 */
using UnityEngine;

public class InitDribblingAIAiblity
{
	public InitDribblingAIAiblity ()
	{
	}

	public void InitDribblingAI (DribblingAI ai)
	{
		float slideMin = 0.08f;
		float slideMax = 0.13f;
		if (CookieForLeague.currentLeagueData != null && CookieForLeague.currentLeagueData.season == 1 && CookieForLeague.currentLeagueData.round <= 5) {
            slideMax = 0.18f;
		}
		if (GameSession.mode == GameMode.LEAGUE) {
			float ablity = TeamsConfigProxy.instance.getTeamVOByID (MatchSimulator.instance.enemeyTeam).clampledAblity;
			ai.dSliderGoodRatio = Mathf.Lerp (slideMax, slideMin, ablity / 100.0f);
		} else {
			ai.dSliderGoodRatio = slideMax;
		}

		float slowsliderMin = 0.3f;
		float slowsliderMax = 0.8f;
		if (CookieForLeague.currentLeagueData != null && CookieForLeague.currentLeagueData.season == 1 && CookieForLeague.currentLeagueData.round <= 8) {
			slowsliderMax = 0.45f;
		}
		if (GameSession.mode == GameMode.LEAGUE) {
			ai.dSliderSlowRatio = Mathf.Lerp (slowsliderMax, slowsliderMin, SKillDataUtil.dribbleRatio);
		} else {
			ai.dSliderSlowRatio = slowsliderMin;
		}
	}
}
