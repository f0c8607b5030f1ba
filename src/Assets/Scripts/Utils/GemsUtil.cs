/// <summary>
/// Changes the gems of the current league save. Only gains are also added to gotGems, and the save
/// is written only when saveNow is true.
/// </summary>
public class GemsUtil
{
	public static int gems
	{
		get { return CookieForLeague.currentLeagueData.gems; }
	}

	public static void changeGems(int change, bool saveNow = false)
	{
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		vo.gems += change;
		if (change > 0)
		{
			vo.gotGems += change;
		}
		if (saveNow)
		{
			CookieForLeague.saveCurrentLeague();
		}
	}
}
