/*
 * excute checks the product id against each catalog in turn. The no-ads flag is set even when no
 * career is loaded; every other grant needs the current league data and returns early without it.
 * A pack id is handed to HandlePackPurchaseCommand and ends there. Otherwise the gems, other-item
 * and item grants each apply when the id matches, and the league is saved once at the end.
 */
using UnityEngine;

//a paid product: grant what its id stands for (the pack, a gems pack, one of the other items or a pair of shoes)
public class HandlePurchaseSuccessCommand
{
	public void excute (string productID)
	{
		OtherItemVO other = OtherItemConProxy.instance.getItemByProductID (productID);
		if (other != null && other.noAds) {
			Cookie.noAds = true;
		}

		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		if (vo == null) {
			return;
		}

		if (PackItemConProxy.instance.getItemByProductID (productID) != null) {
			new HandlePackPurchaseCommand ().excute (productID);
			return;
		}

		GemsItemVO gems = GemsItemProxy.instance.itemList.Find (p => p.productID == productID);
		if (gems != null) {
			GemsUtil.changeGems (gems.num, false);
			LeagueSession.instance.onGemChange ();
		}

		if (other != null) {
			if (other.noEnergyLimit) {
				vo.haveNoLimitEnergyItem = true;
				vo.noLimitEnergyStartTime = GMTTimer.instance.nowLocalSeconds;
				vo.noLimitEnergyStartServerTime = GMTTimer.instance.nowServerSeconds;
				LeagueSession.instance.onEnergyChange ();
			}
			if (other.energyRecoverFast) {
				vo.energyRecoverFast = true;
			}
			if (other.cele1) {
				// A celebration that is bought is also made the active one.
				vo.boughtCeleAnis.Add (other.id);
				vo.celeAni = other.id;
			}
		}

		ItemVO item = ItemConfProxy.instance.getItemByProductID (productID);
		if (item != null) {
			// The item is both added and put into use at once.
			vo.addItem (item.id);
			vo.addUsingItem (item.id);
			LeagueSession.instance.onItemAdd ();
		}

		CookieForLeague.saveCurrentLeague (false);
	}
}
