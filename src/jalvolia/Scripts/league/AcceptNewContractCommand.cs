/*
 * Stores the accepted pending contract as the next contract and saves. It then unlocks
 * achievements based on the new team's star rating and on how many consecutive seasons, counted
 * backwards from the newest history entry, were with the same team.
 */
using System.Collections.Generic;

public class AcceptNewContractCommand
{
	public void excute(PendingContractVO vo)
	{
		LeagueStatusVO so = CookieForLeague.currentLeagueData;
		so.nextContract = vo;
		CookieForLeague.saveCurrentLeague(true);

		if(TeamsConfigProxy.instance.getTeamVOByID(so.nextContract.team).star >= 9)
		{
            AchievementUtil.unlock("com.bravavel.footballlegend.achievement.topclub");
        }

		List<HistroyVO> hvoList = CookieForHistory.getHistory(so.saveSlotID);
		// The count starts at 1 for the new contract, so two matching latest history entries make
		// 3.
		int loyalty = 1;
		bool is_loyaltyUnlcok = false;
        for(int i=hvoList.Count-1; i>=0; i--)
        {
			if (hvoList[i].team == vo.team)
			{
				loyalty ++;
			}
			else
			{
				break;
			}
			if (loyalty >= 3 && !is_loyaltyUnlcok)
			{
				AchievementUtil.unlock("com.bravavel.footballlegend.achievement.loyalty");
				is_loyaltyUnlcok = true;
			}
			if(loyalty >= 5)
			{
				AchievementUtil.unlock("com.bravavel.footballlegend.achievement.localhero");
				break;
			}
		}

        AchievementUtil.increase("com.bravavel.footballlegend.achievement.20seasons", 1);
	}
}
