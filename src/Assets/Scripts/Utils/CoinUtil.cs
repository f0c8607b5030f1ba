/// <summary>
/// Reads and changes the coins of the current league save, writing the save only when saveNow is
/// true.
/// </summary>
public class CoinUtil
{
	public static int coin
	{
		get { return CookieForLeague.currentLeagueData.coin; }
	}

	public static void changeCoin(int change, bool saveNow = false)
	{
		CookieForLeague.currentLeagueData.coin += change;
		if (saveNow)
		{
			CookieForLeague.saveCurrentLeague();
		}
	}
}
