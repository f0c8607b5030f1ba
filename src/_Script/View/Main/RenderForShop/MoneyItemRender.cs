/*
 * Fills a money row and buys it. A GemsItemVO row shows its store price and starts a store
 * purchase. A CoinItemVO row shows its gem cost; when enough gems are held, it swaps gems for
 * coins at once, saves, and refreshes the shop. The price is redrawn when the purchaser finishes
 * initializing, through the handler added in Start and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

//a row of the shop's money tab: a gems pack bought with cash, or a coins pack bought with gems
public class MoneyItemRender : ARender {
	public Button buyBtn;

	void Start () {
		Purchaser.instance.onInitHandler += refreshPrice;
	}

	protected override void refreshView () {
		base.refreshView ();
		MoneyItemVO vo = data as MoneyItemVO;
		if (!string.IsNullOrEmpty (vo.icon)) {
			transform.Find ("Panel/icon").GetComponent<Image> ().sprite = Resources.Load<Sprite> (vo.icon);
		}
		transform.Find ("Panel/nameTxt").GetComponent<TextMeshProUGUI> ().text = vo.name;
		transform.Find ("Panel/hot").gameObject.SetActive (vo.hot);
		refreshPrice ();
	}

	void refreshPrice () {
		GemsItemVO gvo = data as GemsItemVO;
		buyBtn.transform.Find ("cash").gameObject.SetActive (gvo != null);
		buyBtn.transform.Find ("gems").gameObject.SetActive (gvo == null);
		if (gvo != null) {
			string price = Purchaser.instance.getLocalPrice (gvo.productID);
			buyBtn.transform.Find ("cash/Text").GetComponent<Text> ().text = price;
			// An empty local price leaves the button disabled.
			buyBtn.interactable = !string.IsNullOrEmpty (price);
		} else {
			buyBtn.transform.Find ("gems/price/Text").GetComponent<Text> ().text = (data as CoinItemVO).costGems.ToString ();
		}
	}

	public void onClickBuy () {
		// No purchase starts while a SaveLeagueThread instance exists.
		if (SaveLeagueThread.instance != null) {
			return;
		}
		SoundManager.playSound (SoundManager.instance.btnClickSound);

		GemsItemVO gvo = data as GemsItemVO;
		if (gvo != null) {
			Purchaser.instance.BuyProductID (gvo.productID);
			return;
		}

		CoinItemVO cvo = data as CoinItemVO;
		ItemView view = GetComponentInParent<ItemView> ();
		if (GemsUtil.gems < cvo.costGems) {
			// Too few gems: an alert whose callback puts gems first and reopens the money tab.
			Alert.create (LM.getText ("noGemAlert"), () => {
				view.gemFirst = true;
				view.onSwitchTab (2);
			});
			return;
		}
		// A pack of 1000 coins at 20 gems takes 20 gems and adds 1000 coins; both changes go into
		// one save.
		GemsUtil.changeGems (-cvo.costGems, false);
		CoinUtil.changeCoin (cvo.num, false);
		CookieForLeague.saveCurrentLeague (true);
		AM.instance.logEvent ("buy_coins_by_gems", cvo.num.ToString ());
		SoundManager.playSound (SoundManager.instance.coin);
		view.onStatusChange ();
	}

	void OnDestroy () {
		Purchaser.instance.onInitHandler -= refreshPrice;
	}
}
