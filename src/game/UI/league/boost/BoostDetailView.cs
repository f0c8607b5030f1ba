/*
 * Detail popup for a league boost. create instantiates the prefab and stores the item plus three
 * purchase callbacks, one per currency. Start fills in the name, icon and up to five benefit rows.
 * It then shows either a buy button priced in coins, gems or store cash, or a close button if the
 * current league's bought items already hold this item. Prices refresh again when Purchaser raises
 * onInitHandler, and onClickBuy runs the callback for the price currency and then closes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BoostDetailView : MonoBehaviour {
	public System.Action callBack;
	System.Action buyByCoins;
	System.Action buyByGems;
	System.Action buyByCash;
	public Button buyBtn;
	public Button closeBtn;
	public Image iconImg;
	public TextMeshProUGUI nameTxt;
    public TextMeshProUGUI statusTxt;
	public BoostVO item;
	public static BoostDetailView create(BoostVO vo, System.Action buyByCoin, System.Action buyByGems, System.Action buyByCash) {
		var prefab = Resources.Load<GameObject>("ui/league/BoostDetailView");
		var newView = GameObject.Instantiate(prefab);
		var detailView = newView.GetComponent<BoostDetailView>();
		detailView.item = vo;
		detailView.buyByCoins = buyByCoin;
		detailView.buyByGems = buyByGems;
		detailView.buyByCash = buyByCash;

		return detailView;
	}

	void Start() {
        // update remaining times
        if (item.totalRounds > 0) {
            statusTxt.text = LM.getText("canUseRounds", item.totalRounds);
        }

        nameTxt.text = item.name;
        iconImg.sprite = Resources.Load<Sprite>(item.icon);

        //update product
        var renders = this.GetComponentsInChildren<ARender>();

        for (int i = 0; i < renders.Length; ++i) {
            renders[i].gameObject.SetActive(false);
        }

        if (item.addSalary > 0) {
            renders[0].gameObject.SetActive(true);
            renders[0].GetComponentInChildren<TextMeshProUGUI>().text = LM.getText("boost_salary", item.addSalary);
        }

        if (item.addGoalAward > 0) {
            renders[1].gameObject.SetActive(true);
            renders[1].GetComponentInChildren<TextMeshProUGUI>().text = LM.getText("boost_goal", item.addGoalAward);
        }

        if (item.addAssistAward > 0) {
            renders[2].gameObject.SetActive(true);
            renders[2].GetComponentInChildren<TextMeshProUGUI>().text = LM.getText("boost_assist", item.addAssistAward);
        }

        if (item.expBoost > 0) {
            renders[3].gameObject.SetActive(true);
            // expBoost is multiplied by 100 before formatting, so 0.25 is passed as 25.
            renders[3].GetComponentInChildren<TextMeshProUGUI>().text = LM.getText("expBoosterInfo", item.expBoost * 100);
        }

        if (item.freeEnergyRound > 0) {
            renders[4].gameObject.SetActive(true);
            renders[4].GetComponentInChildren<TextMeshProUGUI>().text = LM.getText("boost_energy", item.freeEnergyRound);
        }

        // refreshPrice runs now and again whenever Purchaser reports initialization. An empty
        // local price leaves the cash button non-interactable until a later refresh, and OnDestroy
        // removes this handler.
        Purchaser.instance.onInitHandler += refreshPrice;
        refreshBtns();
        refreshPrice();

	}

    void refreshBtns() {
        var bought = CookieForLeague.currentLeagueData.boughtItems.Find(p => p.item.id == item.id);

        if (bought != null) {
            closeBtn.gameObject.SetActive(true);
            buyBtn.gameObject.SetActive(false);
        }
        else {
            buyBtn.gameObject.SetActive(true);
            closeBtn.gameObject.SetActive(false);
        }
    }

	void refreshPrice() {
        var bought = CookieForLeague.currentLeagueData.boughtItems.Find(p => p.item.id == item.id);

        if (bought != null) {
            buyBtn.gameObject.SetActive(false);
            return;
        }

        buyBtn.gameObject.SetActive(true);

		// The currency is chosen in order: coins if positive, else gems if positive, else store
		// cash through productID. onClickBuy uses the same order, so the shown price matches the
		// callback that runs.
		ItemVO itemVO = this.item;
		if (itemVO.coins > 0) { 
			buyBtn.transform.Find("cash").gameObject.SetActive(false);
			buyBtn.transform.Find("gems").gameObject.SetActive(false);
            buyBtn.transform.Find("coins").gameObject.SetActive(true);
            buyBtn.transform.Find("coins/price/Text").GetComponent<UnityEngine.UI.Text>().text = itemVO.coins.ToString();
        } else if (itemVO.gems > 0) { 
			buyBtn.transform.Find("cash").gameObject.SetActive(false);
			buyBtn.transform.Find("gems").gameObject.SetActive(true);
            buyBtn.transform.Find("coins").gameObject.SetActive(false);
            buyBtn.transform.Find("gems/price/Text").GetComponent<UnityEngine.UI.Text>().text = itemVO.gems.ToString();
        } else {
			buyBtn.transform.Find("gems").gameObject.SetActive(false);
            buyBtn.transform.Find("coins").gameObject.SetActive(false);
            buyBtn.transform.Find("cash").gameObject.SetActive(true);
            string str = Purchaser.instance.getLocalPrice(itemVO.productID);
            buyBtn.transform.Find("cash/Text").GetComponent<UnityEngine.UI.Text>().text = str;
            buyBtn.GetComponent<UnityEngine.UI.Button>().interactable = !string.IsNullOrEmpty(str);
        }
    }

	public void onClose() {
		GameObject.Destroy(this.gameObject);
		// Destroy takes effect at the end of the frame, so the click sound still plays after the
		// call.
		SoundManager.playSound(SoundManager.instance.btnClickSound, 0, 1, 1);
	}

	void OnDestroy() {
		Purchaser.instance.onInitHandler -= refreshPrice;
		buyByCoins = null;
		buyByCash = null;
		buyByGems = null;
	}

	public void onClickBuy() {
		if (item.coins > 0) {
			if (buyByCoins != null) buyByCoins(); 
		} else if (item.gems > 0) {
			if (buyByGems != null) buyByGems();
		} else {
			if (buyByCash != null) buyByCash();
		}

		SoundManager.playSound(SoundManager.instance.btnClickSound, 0, 1, 1);
		onClose();
	}
}
