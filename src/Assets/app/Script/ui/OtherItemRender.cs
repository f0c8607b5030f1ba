/*
 * Renders one purchasable shop item and handles buying and equipping it. The render subscribes to
 * store and league events in Start and unsubscribes in OnDestroy. Each event leads back to
 * refreshView or refreshPrice, which rebuild the icon, name, owned state and price from the item's
 * data. Purchases take one of three routes: real money through Purchaser, coins, or gems. The coin
 * and gem routes write league data, save it and notify the parent ItemView. Ownership comes from
 * Cookie.noAds, flags on the current league data, or its boughtCeleAnis list, depending on the
 * item kind.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

using TMPro;
public class OtherItemRender : ARender
{
    public Button buyBtn;
    public GameObject boughtBtn;
    public Button equipBtn;

    void Start()
    {
        // These handlers keep the row current when the store initializes, a purchase completes or
        // league items change.
        Purchaser.instance.onInitHandler += refreshPrice;
        Purchaser.instance.onBuySucessHandler += onPurchaseSuccess;
        LeagueSession.instance.onBuyPack += refreshView;
        LeagueSession.instance.onItemExpire += refreshView;
    }

    void onPurchaseSuccess(string productID)
    {
        // Only a completed purchase of this item's own product refreshes the row.
        OtherItemVO ivo = data as OtherItemVO;
        if (ivo != null && ivo.productID == productID)
        {
            refreshView();
        }
    }
    protected override void refreshView()
    {
        base.refreshView();
        OtherItemVO ivo = data as OtherItemVO;
        transform.Find("Panel/icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(ivo.icon + "Shop");
        transform.Find("Panel/nameTxt").GetComponent<TextMeshProUGUI>().text = ivo.name;

        // The equip button is hidden by default; setEquipStatus shows it again for cele1 items.
        equipBtn.gameObject.SetActive(false);
        refreshStatus();
        refreshPrice();
    }

    //刷新购买状态
    public void refreshStatus()
    {
        // Each kind flag is checked separately. An item with more than one flag set ends up with
        // the buttons from the last matching check.
        LeagueStatusVO data = CookieForLeague.currentLeagueData;
        OtherItemVO ivo = this.data as OtherItemVO;

        if (ivo.noAds)
        {
            setBought(Cookie.noAds);
        }
        if (ivo.noEnergyLimit)
        {
            setBought(data.haveNoLimitEnergyItem);
            // Stopping first keeps only one countdown running when the status is refreshed again.
            StopAllCoroutines();
            StartCoroutine(tickEnergy());
        }
        if (ivo.energyRecoverFast)
        {
            setBought(data.energyRecoverFast);
        }
        if (ivo.cele1)
        {
            setEquipStatus();
        }
    }

    void setEquipStatus()
    {
        LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
        OtherItemVO ivo = this.data as OtherItemVO;
        // A cele1 item is owned when its id is in boughtCeleAnis, and it is equipped when its id
        // also matches celeAni; the mask marks the equipped item.
        bool hasItem = boughtCeleAnis.IndexOf(ivo.id) >= 0;

        boughtBtn.gameObject.SetActive(false);
        buyBtn.gameObject.SetActive(!hasItem);
        equipBtn.gameObject.SetActive(hasItem);
        transform.Find("Panel/mask").gameObject.SetActive(false);
        if (hasItem)
        {
            if (statusVO.celeAni == ivo.id)
            {
                equipBtn.GetComponentInChildren<TextMeshProUGUI>().text = LM.getText("unequip");
                transform.Find("Panel/mask").gameObject.SetActive(true);
            }
            else
            {
                equipBtn.GetComponentInChildren<TextMeshProUGUI>().text = LM.getText("equip");
            }
        }

    }

    //点击卸下
    public void onToggleUsing()
    {

        // Toggling writes celeAni on the current league data, where 0 means nothing is equipped,
        // and then notifies the parent view.
        OtherItemVO ivo = this.data as OtherItemVO;
        LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
        bool hasItem = boughtCeleAnis.IndexOf(ivo.id) >= 0;
        if (!hasItem)
        {
            Debug.LogWarning("no such item bought! " + ivo.id);
            return;
        }
        if (ivo.cele1)
        {
            if (statusVO.celeAni == ivo.id)
            {
                CookieForLeague.currentLeagueData.celeAni = 0;
                // Unequipping plays the same sound with 0.5 instead of 1 as the third argument.
                SoundManager.playSound(SoundManager.instance.equip, 0f, 0.5f, 1f);
            }
            else
            {
                CookieForLeague.currentLeagueData.celeAni = ivo.id;
                SoundManager.playSound(SoundManager.instance.equip, 0f, 1f, 1f);
            }
            sendStatusChange();
        }

    }

    private void setBought(bool value)
    {
        transform.Find("Panel/mask").gameObject.SetActive(value);
        boughtBtn.gameObject.SetActive(value);
        buyBtn.gameObject.SetActive(!value);
    }

    protected virtual void refreshPrice()
    {
        // All three price groups are hidden first so that exactly one is shown: coins when the
        // coin price is positive, otherwise gems when that price is positive, otherwise the store
        // price.
        buyBtn.transform.Find("cash").gameObject.SetActive(false);
        buyBtn.transform.Find("coins").gameObject.SetActive(false);
        buyBtn.transform.Find("gems").gameObject.SetActive(false);
        OtherItemVO ivo = this.data as OtherItemVO;

        if (ivo.coins > 0)
        {
            buyBtn.transform.Find("coins").gameObject.SetActive(true);
            buyBtn.transform.Find("coins/price/Text").GetComponent<Text>().text = ivo.coins.ToString();
        }
        else if (ivo.gems > 0)
        {
            buyBtn.transform.Find("gems").gameObject.SetActive(true);
            buyBtn.transform.Find("gems/price/Text").GetComponent<Text>().text = ivo.gems.ToString();
        }
        else
        {
            buyBtn.transform.Find("cash").gameObject.SetActive(true);
            string priceStr = Purchaser.instance.getLocalPrice(ivo.productID);
            buyBtn.transform.Find("cash/Text").GetComponent<Text>().text = priceStr;
            // A null or empty local price disables buying. onInitHandler runs this method again,
            // so the button can become active later.
            buyBtn.GetComponent<Button>().interactable = !string.IsNullOrEmpty(priceStr);
        }

    }

    public void onClickBuy()
    {
        // No purchase starts while SaveLeagueThread.instance exists.
        if (SaveLeagueThread.instance != null)
            return;
        OtherItemVO ivo = this.data as OtherItemVO;
        // The unlimited-energy item needs GMTTimer to be ready, because tickEnergy measures its
        // countdown from that timer; otherwise the player is asked to connect.
        if (ivo.noEnergyLimit && !GMTTimer.instance.isReady)
        {
            ConnectInternetView.create();
            return;
        }
        // The route here is chosen in a different order from refreshPrice: any productID other
        // than the empty string means cash, then coins, then gems.
        if (ivo.productID != string.Empty)
        {
            buyByCash();
        }
        else if (ivo.coins > 0)
        {
            buyByCoins();
        }
        else
        {
            buyByGems();
        }
        SoundManager.playSound(SoundManager.instance.btnClickSound, 0f, 1f, 1f);
    }

    void buyByCash()
    {
        OtherItemVO ivo = this.data as OtherItemVO;
        Purchaser.instance.BuyProductID(ivo.productID);
        // In the editor the success command also runs here directly, and the row refreshes at
        // once.
        if (Application.isEditor)
        {
            new HandlePurchaseSuccessCommand().excute(ivo.productID);
            refreshView();
        }
    }
    void buyByGems()
    {
        if (SaveLeagueThread.instance != null)
            return;
        OtherItemVO ivo = this.data as OtherItemVO;
        LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
        // With enough gems, the item is added and marked in use before the gems are taken, and
        // then the league is saved. Otherwise an alert offers the coin shop and nothing changes.
        if (GemsUtil.gems >= ivo.gems)
        {
            CookieForLeague.currentLeagueData.addItem(ivo.id);
            CookieForLeague.currentLeagueData.addUsingItem(ivo.id);
            GemsUtil.changeGems(-ivo.gems, false);
            onBuySuccess();
            CookieForLeague.saveCurrentLeague(true);
            AM.instance.logEvent("buy_item_by_gems", ivo.name);
            SoundManager.playSound(SoundManager.instance.pruchaseSuccess, 0f, 1f, 1f);
        }
        else
        {
            Alert.create(LM.getText("noCoinAlert"), () =>
            {
                new ShowBuyCoinViewCommand().excute();
            }, null);
            return;
        }
        sendStatusChange();
    }
    void buyByCoins()
    {
        if (SaveLeagueThread.instance != null)
            return;
        OtherItemVO ivo = this.data as OtherItemVO;
        LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
        // This follows the same flow as buyByGems but with coins, except that no item is added to
        // the league data; only the flags set in onBuySuccess record the purchase.
        if (CoinUtil.coin >= ivo.coins)
        {
            CoinUtil.changeCoin(-ivo.coins, false);
            onBuySuccess();
            CookieForLeague.saveCurrentLeague(true);
            AM.instance.logEvent("buy_item_by_coins", ivo.id.ToString());
            SoundManager.playSound(SoundManager.instance.pruchaseSuccess, 0f, 1f, 1f);
        }
        else
        {
            Alert.create(LM.getText("noCoinAlert"), () =>
            {
                new ShowBuyCoinViewCommand().excute();
            }, null);
            return;
        }
        sendStatusChange();
    }

    void onBuySuccess()
    {
        OtherItemVO ivo = this.data as OtherItemVO;
        if (ivo.energyRecoverFast)
        {
            CookieForLeague.currentLeagueData.energyRecoverFast = true;
        }
        if (ivo.cele1)
        {
            // A bought cele1 item is equipped immediately.
            boughtCeleAnis.Add(ivo.id);
            CookieForLeague.currentLeagueData.celeAni = ivo.id;
        }
        sendStatusChange();
    }

    List<int> boughtCeleAnis
    {
        get
        {
            // The list is created on first use so callers can search and add without a null check;
            // anything added is kept on the current league data.
            if (CookieForLeague.currentLeagueData.boughtCeleAnis == null)
            {
                CookieForLeague.currentLeagueData.boughtCeleAnis = new List<int>();
            }
            return CookieForLeague.currentLeagueData.boughtCeleAnis;
        }

    }
    void sendStatusChange()
    {
        GetComponentInParent<ItemView>().onStatusChange();
    }

    public override void onClickRender()
    {
        base.onClickRender();
        SoundManager.playSound(SoundManager.instance.btnClickSound, 0f, 1f, 1f);
        OtherItemVO ivo = this.data as OtherItemVO;
        CaptionAlert.create(ivo.name, ivo.desc, null, null, false);
    }



    void OnDestroy()
    {
        Purchaser.instance.onInitHandler -= refreshPrice;
        Purchaser.instance.onBuySucessHandler -= onPurchaseSuccess;
        LeagueSession.instance.onBuyPack -= refreshView;
        LeagueSession.instance.onItemExpire -= refreshView;
    }

    IEnumerator tickEnergy()
    {
        while (true)
        {
            if (CookieForLeague.currentLeagueData == null
                || GMTTimer.instance == null )
                yield break;
            // When the item is no longer held, the label goes back to the "bought" text and the
            // countdown ends.
            if (!CookieForLeague.currentLeagueData.haveNoLimitEnergyItem)
            {
                boughtBtn.transform.Find("Text").GetComponent<TextMeshProUGUI>().text = LM.getText("bought");
                yield break;
            }
            // Time left is one day minus the seconds since the item started; for example, an item
            // started 3600 seconds ago leaves 82800.
            double passedTime = GMTTimer.instance.nowLocalSeconds - CookieForLeague.currentLeagueData.noLimitEnergyStartTime;
            double leftTime = (int)TimeSpan.FromDays(1).TotalSeconds - passedTime;
            boughtBtn.transform.Find("Text").GetComponent<TextMeshProUGUI>().text = TimeUtil.GetTimeString((long)leftTime);
            yield return new WaitForSeconds(1f);
        }

    }
}
