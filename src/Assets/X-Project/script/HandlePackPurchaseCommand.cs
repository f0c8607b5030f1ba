/*
 * Grants a fixed purchase pack: gems, coins, and stocks of four items that are also switched into
 * use, plus no ads and faster energy recovery. It then saves the league data and, after a 0.1
 * second delay, tells the league session the pack was bought.
 */
using UnityEngine;

public class HandlePackPurchaseCommand
{
	public HandlePackPurchaseCommand ()
	{
	}

	public void excute (string productID)
	{
		GemsUtil.changeGems (250, false);
		CoinUtil.changeCoin (15000, false);

		CookieForLeague.currentLeagueData.addFreeItem (202, 5);
		CookieForLeague.currentLeagueData.addUsingItem (202);
		CookieForLeague.currentLeagueData.addFreeItem (17, 10);
		CookieForLeague.currentLeagueData.addUsingItem (17);
		CookieForLeague.currentLeagueData.addFreeItem (12, 10);
		CookieForLeague.currentLeagueData.addUsingItem (12);
		CookieForLeague.currentLeagueData.addFreeItem (16, 10);
		CookieForLeague.currentLeagueData.addUsingItem (16);

		Cookie.noAds = true;
		CookieForLeague.currentLeagueData.energyRecoverFast = true;

		LeagueSession.instance.onItemAdd ();
		CookieForLeague.saveCurrentLeague (false);
		DelayCall.call ((p) => {
			LeagueSession.instance.onBuyPack ();
		}, 0.1f, null);
	}
}
