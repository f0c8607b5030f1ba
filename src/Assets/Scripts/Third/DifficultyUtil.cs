using UnityEngine;

//how hard the kicks and the simulated match are: 1 to 3 from the league or cup played, easy at the start of the first season
public class DifficultyUtil
{
	static bool isEasyStart
	{
		get
		{
			LeagueStatusVO vo = CookieForLeague.currentLeagueData;
			return vo.season == 1 && vo.round <= 6;
		}
	}

	static int getDifficulty(EncounterVO evo)
	{
		if (isEasyStart)
		{
			return 1;
		}
		if (evo != null && evo.isCup)
		{
			return CupConfProxy.instance.getCupVO(evo.cupID).difficulty;
		}
		return LeagueConfProxy.instance.getLeagueVOByIndex(CookieForLeague.currentLeagueData.myLeagueIndex).difficulty;
	}

	public static int LeagueDifficulty
	{
		get { return getDifficulty(LeagueSession.instance.evo); }
	}

	public static float bigBallSlow()
	{
		if (GameSession.mode != GameMode.LEAGUE)
		{
			return 1f;
		}
		return 0.8f + 0.1f * (LeagueDifficulty - 1);
	}

	public static bool useWind()
	{
		return LeagueDifficulty >= 2;
	}

	public static bool noFriendForShoot()
	{
		return isEasyStart;
	}

	public static bool onlyNormalShoot()
	{
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		return vo.season == 1 && vo.round <= 2;
	}

	public static bool ballDontMoveInPass()
	{
		return LeagueDifficulty == 1;
	}

	public static int getShootDefenderNum()
	{
		return 2 + LeagueDifficulty + Random.Range(0, 2);
	}

	public static int getPassFriendNum()
	{
		return 2 + Random.Range(0, 2);
	}

	public static int getPassDefenderNum()
	{
		return LeagueDifficulty + Random.Range(0, 2);
	}

	public static int getPassDifficulty()
	{
		return LeagueDifficulty;
	}

	public static int getCornorEnemeyNum()
	{
		return 1 + LeagueDifficulty;
	}

	public static int getCornorDifficulty()
	{
		return LeagueDifficulty;
	}

	public static int getDribbleDefenderNum()
	{
		return 1 + LeagueDifficulty;
	}

	//the first shots of the player in a match that are easy
	public static int getEaseShootTimes(int enemeyTeam)
	{
		if (isEasyStart)
		{
			return 2;
		}
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		return TeamsConfigProxy.instance.getTeamVOByID(enemeyTeam).ability < TeamsConfigProxy.instance.getTeamVOByID(vo.myTeam).ability ? 1 : 0;
	}

	//scales the chance that the opponent does not score: less when the player misses most of his chances
	public static float getGoalRatioByPlayerMiss(int playerMiss, int totalPlayerTriggerNum, EncounterVO evo)
	{
		float ratio = 1f + (3 - getDifficulty(evo)) * 0.05f;
		if (totalPlayerTriggerNum > 0 && playerMiss * 2 > totalPlayerTriggerNum)
		{
			ratio *= 0.9f;
		}
		return ratio;
	}

	public static int getEnemeyMaxGoals()
	{
		return 2 + LeagueDifficulty;
	}

	public static int getEnemeyMaxMoreGoals()
	{
		return 1 + LeagueDifficulty;
	}
}
