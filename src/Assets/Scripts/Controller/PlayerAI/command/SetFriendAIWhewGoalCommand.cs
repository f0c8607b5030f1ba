/*
 * Picks a goal reaction for a grounded friendly player and leaves an airborne one unchanged: in
 * league mode the ball holder celebrates and others run to teammates, otherwise a small
 * celebration.
 */
using UnityEngine;

public class SetFriendAIWhewGoalCommand
{
	public SetFriendAIWhewGoalCommand()
	{
	}

	public void excute(BaseAI ai, BasePlayer player, Transform ballTrans)
	{
		if (player.ground)
		{
			if (GameSession.mode == GameMode.LEAGUE)
			{
				if (GameSession.instance.HoldingBallTeamMate == player.gameObject)
				{
					// CeleAI1 needs league data whose celebration item exists and has cele1 set.
					if (CookieForLeague.currentLeagueData != null && OtherItemConProxy.instance.getItemVOByID(CookieForLeague.currentLeagueData.celeAni) != null && OtherItemConProxy.instance.getItemVOByID(CookieForLeague.currentLeagueData.celeAni).cele1 == true)
					{
						ai.setAI<CeleAI1>();
					}
					else
					{
						ai.setAI<CelebrateAI>();
					}
				}
				else
				{
					ai.setAI<RunToTeammateAI>();
				}
			}
			else
			{
				ai.setAI<SmallCelebrateAI>();
			}
		}
	}
}
