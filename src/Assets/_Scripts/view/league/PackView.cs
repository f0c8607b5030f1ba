/*
 * Purchase dialog for the wc_pack item, built from ui/league/PackView. Start marks the pack as
 * seen, subscribes to Purchaser's init and success events, fills eight reward labels and sets the
 * buy button's price text. OnDestroy unsubscribes and shows TopMainView again. Buying goes through
 * Purchaser, and a success for this product closes the view.
 */
using UnityEngine;
using UnityEngine.UI;

public class PackView : MonoBehaviour {
	public Button buyBtn;

	public PackView() {
	}

	public static PackView create() {
		GameObject prefab = Resources.Load<GameObject>("ui/league/PackView");
		GameObject go = GameObject.Instantiate(prefab) as GameObject;
		PackView view = go.GetComponent<PackView>();
		return view;
	}

	void Start() {
		if (!Cookie.seeWCPack) {
			Cookie.seeWCPack = true;
		}

		Purchaser.instance.onInitHandler += refreshPrice;
		Purchaser.instance.onBuySucessHandler += onPurchaseSuccess;

		// Labels are assigned by position, so content needs at least eight ARender children in
		// this order; with fewer, indexing throws.
		ARender[] rs = transform.Find("Panel/content").GetComponentsInChildren<ARender>();
		var i = 0;
		rs[i++].GetComponentInChildren<TMPro.TextMeshProUGUI>().text = LM.getText("gems") + " + 250";
		rs[i++].GetComponentInChildren<TMPro.TextMeshProUGUI>().text = LM.getText("coin") + " + 15000";
		rs[i++].GetComponentInChildren<TMPro.TextMeshProUGUI>().text = LM.getText("trainer202") + "   " + LM.getText("addRounds", 5);
		rs[i++].GetComponentInChildren<TMPro.TextMeshProUGUI>().text = LM.getText("buff_superPower").Split('|')[0] + "   " + LM.getText("addRounds", 10);
		rs[i++].GetComponentInChildren<TMPro.TextMeshProUGUI>().text = LM.getText("buff_defenceBoost").Split('|')[0] + "   " + LM.getText("addRounds", 10);
		rs[i++].GetComponentInChildren<TMPro.TextMeshProUGUI>().text = LM.getText("buff_attackBoost").Split('|')[0] + "   " + LM.getText("addRounds", 10);
		rs[i++].GetComponentInChildren<TMPro.TextMeshProUGUI>().text = LM.getText("removeAds");
		rs[i++].GetComponentInChildren<TMPro.TextMeshProUGUI>().text = LM.getText("energyRevFast");

		refreshPrice();
	}

	void onPurchaseSuccess(string productID) {
		// Purchaser reports the store-specific ID, so this closes only when that ID equals the
		// pack's productID.
		if (productID == getPVO().productID) {
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Runs at start and again when Purchaser finishes initializing, because prices are read from
	/// its store controller or offline cache.
	/// </summary>
	void refreshPrice() {		
		buyBtn.transform.Find("Text").GetComponent<Text>().text = LM.getText("purchase").ToUpper();
		var pvo = getPVO();
		var price = string.Empty;
		if (pvo != null) {
			price = Purchaser.instance.getLocalPrice(pvo.productID);
			var txt = buyBtn.transform.Find("Text").GetComponent<Text>();
			txt.text += " " + price;
		}
		// An empty price leaves the button disabled. This happens when no pack entry exists or no
		// available product matches.
		buyBtn.GetComponent<Button>().interactable = !string.IsNullOrEmpty(price);
	}

	public void buy() {
		// In the editor the store is skipped and the pack is granted at once.
		if (Application.isEditor) {
			new HandlePackPurchaseCommand().excute(getPVO().productID);
			close();
			return;
		}

		var pvo = getPVO();
		if (pvo != null) {
			Purchaser.instance.BuyProductID(pvo.productID);
		}
	}

	private PackItemVO getPVO() {
		return PackItemConProxy.instance.getItemByProductID("wc_pack");
	}

	void OnDestroy() {
		TopMainView.instance.Show();
		Purchaser.instance.onInitHandler -= refreshPrice;
		Purchaser.instance.onBuySucessHandler -= onPurchaseSuccess;
	}

	public void close() {
		SoundManager.playSound(SoundManager.instance.btnClickSound);
		GameObject.Destroy(gameObject);
	}
}
