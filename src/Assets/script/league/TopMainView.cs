/*
 * Keeps one top bar alive through the static instance. create builds it from the prefab only when
 * none exists, then shows it. Awake subscribes the refresh methods to LeagueSession's change
 * events, and OnDestroy removes them and clears instance if it still points here. Show redraws
 * only when league data is loaded.
 */
using UnityEngine;
using UnityEngine.UI;

//the bar over the league's views: coins, gems and energy as the career's events change them (energy bought for coins or gems
//raises only its own), and the blocker while a purchase loads
public class TopMainView : MonoBehaviour
{
	public static TopMainView instance;

	public static TopMainView create()
	{
		if (instance == null)
		{
			GameObject prefab = Resources.Load<GameObject>("ui/league/TopMainView");
			GameObject go = Instantiate(prefab) as GameObject;
			instance = go.GetComponent<TopMainView>();
		}
		instance.Show();
		return instance;
	}

	void Awake()
	{
		instance = this;
		SetLoadingBlocker(false);
		LeagueSession.instance.onCoinChange += refreshCoin;
		LeagueSession.instance.onGemChange += refreshGem;
		// An energy change redraws all three counters, not only energy.
		LeagueSession.instance.onEnergyChange += refreshView;
	}

	void refreshView()
	{
		refreshCoin();
		refreshGem();
		refreshEnergy();
	}

	void refreshCoin()
	{
		transform.Find("Panel/coin/coinTxt").GetComponent<Text>().text = CoinUtil.coin.ToString();
	}

	void refreshGem()
	{
		transform.Find("Panel/gem/gemTxt").GetComponent<Text>().text = GemsUtil.gems.ToString();
	}

	void refreshEnergy()
	{
		// init runs every time, before energy is read.
		EnergyControler.init();
		transform.Find("Panel/energy/energyTxt").GetComponent<Text>().text = EnergyControler.instance.currentEnergy + "/" + EnergyControler.MAX_ENERGY;
	}

	public void Show()
	{
		gameObject.SetActive(true);
		if (CookieForLeague.currentLeagueData != null)
		{
			refreshView();
		}
	}

	public void hide()
	{
		gameObject.SetActive(false);
	}

	public void SetLoadingBlocker(bool value)
	{
		transform.Find("loadingBlocker").gameObject.SetActive(value);
	}

	void OnDestroy()
	{
		// Unsubscribes only while a session exists.
		if (LeagueSession.hasInstance)
		{
			LeagueSession.instance.onCoinChange -= refreshCoin;
			LeagueSession.instance.onGemChange -= refreshGem;
			LeagueSession.instance.onEnergyChange -= refreshView;
		}
		// A newer bar may hold instance; it is cleared only when it is this one.
		if (instance == this)
		{
			instance = null;
		}
	}
}
