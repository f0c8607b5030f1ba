/*
 * Shows one shop item: its icon, name, ownership status and price, with buttons to buy it or to
 * equip and unequip it. Start subscribes to store initialisation, purchase success and pack
 * purchases so the view redraws, and OnDestroy removes those same handlers. Buying with coins or
 * gems changes the league save data right away and saves it. Equipping or unequipping only marks
 * the session as needing a save. Each change is reported to the parent ItemView through
 * sendStatusChange.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using TMPro;

public class ItemRender : ARender {
	public Button buyBtn;
	public Button toggleBtn;

	/// <summary>
	/// This holds the coroutine that counts down the remaining time. It is stopped before each
	/// status redraw so that only one countdown writes the status text.
	/// </summary>
	Coroutine _cor;

	void Start () {
		Purchaser.instance.onInitHandler += refreshPrice;
		Purchaser.instance.onBuySucessHandler += onPurchaseSuccess;
		LeagueSession.instance.onBuyPack += refreshView;
	}

	void onPurchaseSuccess (string productID) {
		ItemVO vo = this.data as ItemVO;
		// Purchase events fire for every product, so only a matching productID causes a redraw.
		if (vo.productID == productID) {
			refreshView ();
		}
	}

	protected override void refreshView () {
		base.refreshView ();
		ItemVO vo = this.data as ItemVO;

		// Type 1 (shoes) loads a sprite named with a "Shop" suffix, and type 2 (boosts) loads the
		// icon name as it is. Other types keep the current sprite.
		if (vo.type == 1) {
			transform.Find ("Panel/icon").GetComponent<Image> ().sprite = Resources.Load<Sprite> (vo.icon + "Shop");
		} else if (vo.type == 2) {
			transform.Find ("Panel/icon").GetComponent<Image> ().sprite = Resources.Load<Sprite> (vo.icon);
		}

		transform.Find ("Panel/nameTxt").GetComponent<TextMeshProUGUI>().text = vo.name;

		refreshStatus ();
		refreshPrice ();
	}

	/// <summary>
	/// Everything is hidden first, then one of three states is shown: in use, bought but not in
	/// use, or not owned. For each state, the status text shows remaining rounds, a ticking time
	/// left, or never expire.
	/// </summary>
	public void refreshStatus () {
		LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
		ItemVO vo = data as ItemVO;

		buyBtn.gameObject.SetActive (false);
		toggleBtn.gameObject.SetActive (false);

		if (null != _cor) {
			StopCoroutine (_cor);
		}

		BoughtItemVO usingItem = statusVO.usingItems.Find (p => p.item.id == vo.id);
		BoughtItemVO boughtItem = statusVO.boughtItems.Find (p => p.item.id == vo.id);

		if (usingItem != null) {
			if (usingItem.useRoundsExpire) {
				transform.Find ("Panel/statusTxt").GetComponent<TextMeshProUGUI>().text = LM.getText ("leftRounds", usingItem.leftRounds);
			} else if (usingItem.useTimeExpire) {
				_cor = StartCoroutine (tickLeftTime (usingItem));
			} else {
				transform.Find ("Panel/statusTxt").GetComponent<TextMeshProUGUI>().text = LM.getText ("neverExpire");
			}

			toggleBtn.gameObject.SetActive (true);
			toggleBtn.GetComponentInChildren<TextMeshProUGUI>().text = LM.getText ("unequip");

			transform.Find ("Panel/mask").gameObject.SetActive (true);
			// This overrides the activation just above: an item in use can only be unequipped if
			// it expires by rounds.
			toggleBtn.GetComponent<Button> ().gameObject.SetActive (usingItem.useRoundsExpire);
		} else if (boughtItem != null) {
			//boughtItem
			if (boughtItem.useRoundsExpire) {
				transform.Find ("Panel/statusTxt").GetComponent<TextMeshProUGUI>().text = LM.getText ("leftRounds", boughtItem.leftRounds);
			} else if (boughtItem.useTimeExpire) {
				_cor = StartCoroutine (tickLeftTime (boughtItem));
			} else {
				transform.Find ("Panel/statusTxt").GetComponent<TextMeshProUGUI>().text = LM.getText ("neverExpire");
			}
			toggleBtn.gameObject.SetActive (true);
			toggleBtn.GetComponentInChildren<TextMeshProUGUI>().text = LM.getText ("equip");

			transform.Find ("Panel/mask").gameObject.SetActive (false);
			toggleBtn.interactable = true;
		} else {
			// This sets the toggle button's label, but the toggle stays hidden in this branch;
			// only the buy button is shown.
			toggleBtn.GetComponentInChildren<TextMeshProUGUI>().text = LM.getText ("buyNow");
			if (vo.totalRounds > 0) {
				transform.Find ("Panel/statusTxt").GetComponent<TextMeshProUGUI>().text = LM.getText ("canUseRounds", vo.totalRounds);
			} else if (vo.totalSeconds > 0) {
				transform.Find ("Panel/statusTxt").GetComponent<TextMeshProUGUI>().text = LM.getText ("canUseTime", TimeUtil.GetTimeString ((long)vo.totalSeconds));
			} else {
				transform.Find ("Panel/statusTxt").GetComponent<TextMeshProUGUI>().text = LM.getText ("neverExpire");
			}

			buyBtn.gameObject.SetActive (true);

			transform.Find ("Panel/mask").gameObject.SetActive (false);
			toggleBtn.interactable = true;
		}
	}


	/// <summary>
	/// Rewrites the time left once a second from the item's live leftTime. It runs until the next
	/// refreshStatus stops it or the object is destroyed.
	/// </summary>
	IEnumerator tickLeftTime (BoughtItemVO vo) {
		while (true) {
			transform.Find ("Panel/statusTxt").GetComponent<TextMeshProUGUI>().text = LM.getText ("leftTime", TimeUtil.GetTimeString ((long)vo.leftTime));

			yield return new WaitForSeconds (1);
		}
	}

	/// <summary>
	/// Only one price group is shown. Coins take priority over gems, and cash is used when both are
	/// zero. The cash button stays disabled until the store returns a non-empty local price.
	/// </summary>
	protected virtual void refreshPrice () {
		buyBtn.transform.Find ("cash").gameObject.SetActive (false);
		buyBtn.transform.Find ("coins").gameObject.SetActive (false);
		buyBtn.transform.Find ("gems").gameObject.SetActive (false);

		ItemVO item = data as ItemVO;

		if (item.coins > 0) {
			buyBtn.transform.Find ("coins").gameObject.SetActive (true);
			buyBtn.transform.Find ("coins/price/Text").GetComponent<Text> ().text = item.coins.ToString ();
		} else if (item.gems > 0) {
			buyBtn.transform.Find ("gems").gameObject.SetActive (true);
			buyBtn.transform.Find ("gems/price/Text").GetComponent<Text> ().text = item.gems.ToString ();
		} else {
			buyBtn.transform.Find ("cash").gameObject.SetActive (true);
			string price = Purchaser.instance.getLocalPrice (item.productID);
			buyBtn.transform.Find ("cash/Text").GetComponent<Text> ().text = price;

			buyBtn.GetComponent<Button> ().interactable = !string.IsNullOrEmpty (price);
		} 
	}

	/// <summary>
	/// Nothing happens while a league save thread exists. Items with a productID go to the store;
	/// otherwise coins are used if they are priced above zero, and gems if not.
	/// </summary>
	public void onClickBuy () {
		if (SaveLeagueThread.instance != null) {
			return;
		}

		ItemVO item = data as ItemVO;

		if (!string.IsNullOrEmpty (item.productID)) {
			buyByCash ();
		} else {
			if (item.coins > 0) {
				buyByCoins ();
			} else {
				buyByGems ();
			}
		}

		SoundManager.playSound (SoundManager.instance.btnClickSound);
	}

	void buyByCash () {
		ItemVO item = data as ItemVO;

		Purchaser.instance.BuyProductID (item.productID);
	}

	void buyByGems () {
		if (SaveLeagueThread.instance != null) {
			return;
		}

		ItemVO vo = data as ItemVO;
		LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
		// The item is added both as owned and as in use before the currency is taken. It is then
		// saved at once so the purchase persists.
		if (GemsUtil.gems >= vo.gems) {
			CookieForLeague.currentLeagueData.addItem (vo.id);
			CookieForLeague.currentLeagueData.addUsingItem (vo.id);
			GemsUtil.changeGems (-vo.gems);

			CookieForLeague.saveCurrentLeague (true);
			LeagueSession.instance.onItemAdd ();

			AM.instance.logEvent ("buy_item_by_gems", vo.name);
			AchievementUtil.unlock ("com.bravavel.footballlegend.achievement.nicekit");

			SoundManager.playSound (SoundManager.instance.pruchaseSuccess);
		} else {
			// When gems are short, the alert offers to open the purchase view, and the early
			// return skips the status change.
			Alert.create (LM.getText ("noGemAlert"), () => new ShowBuyCoinViewCommand ().excute (false, true));
			return;
		}

		sendStatusChange ();
	}

	void buyByCoins () {
		if (SaveLeagueThread.instance != null) {
			return;
		}

		ItemVO vo = data as ItemVO;
		LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
		if (CoinUtil.coin >= vo.coins) {
			CookieForLeague.currentLeagueData.addItem (vo.id);
			CookieForLeague.currentLeagueData.addUsingItem (vo.id);
			CoinUtil.changeCoin (-vo.coins);

			CookieForLeague.saveCurrentLeague (true);
			LeagueSession.instance.onItemAdd ();

			AM.instance.logEvent ("buy_item_by_coins", vo.id.ToString());
			AchievementUtil.unlock ("com.bravavel.footballlegend.achievement.nicekit");

			SoundManager.playSound (SoundManager.instance.pruchaseSuccess);

		} else {
			Alert.create (LM.getText ("noCoinAlert"), () => new ShowBuyCoinViewCommand ().excute (false));
			return;
		}

		sendStatusChange ();
	}

	/// <summary>
	/// The action is chosen from whether the item is currently in usingItems, which matches the
	/// unequip/equip label set in refreshStatus.
	/// </summary>
	public void onToggleUsing () {
		ItemVO vo = data as ItemVO;
		LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
		BoughtItemVO usingItem = statusVO.usingItems.Find (p => p.item.id == vo.id);
		if (usingItem != null) {
			onRemove ();
		} else {
			onEquip ();
		}
	}

	void onEquip () {
		if (SaveLeagueThread.instance != null) {
			return;
		}

		ItemVO item = data as ItemVO;

		CookieForLeague.currentLeagueData.addUsingItem (item.id);
		sendStatusChange ();
		SoundManager.playSound (SoundManager.instance.equip);

		// The save is deferred through needSave instead of calling saveCurrentLeague directly.
		LeagueSession.instance.needSave = true;
	}

	void onRemove () {
		if (SaveLeagueThread.instance != null) {
			return;
		}

		ItemVO item = data as ItemVO;

		CookieForLeague.currentLeagueData.removeUsingItem (item.id);
		sendStatusChange ();
		SoundManager.playSound (SoundManager.instance.equip,0 , 0.5f,1 );
		LeagueSession.instance.needSave = true;
	}

	void sendStatusChange () {
		// This needs an ItemView above this object in the hierarchy.
		GetComponentInParent<ItemView> ().onStatusChange ();
	}

	public override void onClickRender () {
		base.onClickRender ();

		ItemVO vo = data as ItemVO;

		// Only shoes (type 1) and boosts (type 2) open a detail view, which receives the same
		// three buy paths as callbacks.
		if (vo.type == 1) {
			ShoesDetailView.create (vo as ShoesVO,
				() => buyByCoins (),
				() => buyByGems (),
				() => buyByCash ()
			);
		} else if (vo.type == 2) {
			BoostDetailView.create (vo as BoostVO,
				() => buyByCoins (),
				() => buyByGems (),
				() => buyByCash ()
			);
		}

		SoundManager.playSound (SoundManager.instance.btnClickSound);
	}


	void OnDestroy () {
		Purchaser.instance.onInitHandler -= refreshPrice;
		Purchaser.instance.onBuySucessHandler -= onPurchaseSuccess;
		LeagueSession.instance.onBuyPack -= refreshView;
	}
}
