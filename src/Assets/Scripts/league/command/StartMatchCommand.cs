using UnityEngine;
public class StartMatchCommand {
	public void excute() {
		if(!CookieForLeague.currentLeagueData.haveNoLimitEnergyItem) {
			EnergyControler.instance.costOneEnergy();
		}

		LeagueSession.instance.expBoost = getExpBoost();
		LeagueSession.instance.coinBoost = getCoinBoost();
	}

	private BoostVO getExpBoost() {
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		BoughtItemVO itemVO = vo.usingItems.Find(p => {
			return  p.item.type == ItemType.BOOST && !(p.item as BoostVO).isBoostCoin;
		});

		if(itemVO != null && !itemVO.expired) {
			return itemVO.item as BoostVO;
		} else {
			return new BoostVO();
		}
	}
	private BoostVO getCoinBoost() {
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		BoughtItemVO itemVO = vo.usingItems.Find(p => {
			bool isBoostCoin = true;
			return p.item.type == ItemType.BOOST && (p.item as BoostVO).isBoostCoin == isBoostCoin;
		});

		if(itemVO != null && !itemVO.expired) {
			return itemVO.item as BoostVO;
		} else {
			return new BoostVO();
		}
	}
}
