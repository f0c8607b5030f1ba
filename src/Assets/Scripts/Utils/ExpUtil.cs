/*
 * The total exp needed for a level is 5·(level−1)·(level+2): 0 for level 1, 20 for 2, 50 for 3 and
 * 90 for 4. The current level and progress are read from the league save.
 */
using UnityEngine;

//exp and levels: level n needs 10 * (n + 1) more exp than level n - 1
public class ExpUtil
{
	public static int getExp(int level)
	{
		if (level <= 1)
		{
			return 0;
		}
		return 5 * (level - 1) * (level + 2);
	}

	public static int getLevel(int exp)
	{
		int level = 1;
		// Climbs while the next total is reached, so 55 exp passes 20 and 50 but not 90, giving
		// level 3.
		while (getExp(level + 1) <= exp)
		{
			level++;
		}
		return level;
	}

	public static int currentLevel
	{
		get { return getLevel(CookieForLeague.currentLeagueData.exp); }
	}

	public static float getProgressToNextLevel()
	{
		int exp = CookieForLeague.currentLeagueData.exp;
		int level = getLevel(exp);
		// For 55 exp at level 3 this gives (55−50)/(90−50) = 0.125.
		return (exp - getExp(level)) * 1f / (getExp(level + 1) - getExp(level));
	}

	public static void addExp(int exp, bool saveNow)
	{
		CookieForLeague.currentLeagueData.exp += exp;
		if (saveNow)
		{
			CookieForLeague.saveCurrentLeague();
		}
	}
}
