using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using TMPro;

public class AddEnergyView : MonoBehaviour
{

    private static AddEnergyView _instance;
    public TextMeshProUGUI timeTxt;

    public static AddEnergyView create()
    {
        if (_instance != null)
        {
            return null;
        }
        GameObject panelPrefab = Resources.Load<GameObject>("ui/league/AddEnergyView");
        GameObject panelObj = Instantiate(panelPrefab) as GameObject;
        AddEnergyView panel = panelObj.GetComponent<AddEnergyView>();
        return panel;

    }

    void Awake()
    {
        _instance = this;
    }

    // Use this for initialization
    void Start()
    {
        LeagueSession.instance.onEnergyChange += refreshView;
        refreshView();
        StartCoroutine(tick());
    }

    private IEnumerator tick()
    {
        while (true)
        {
            timeTxt.text = LM.getText("energyRecoverTime_", TimeUtil.GetTimeString(EnergyControler.instance.getTotalLeftTime()));
            yield return new WaitForSeconds(1);
        }
    }

    private void refreshView()
    {
        transform.Find("Panel/content/add1/Button/Text").GetComponent<TextMeshProUGUI>().text = coinsPerEnergy.ToString();

        int diff = 6 - EnergyControler.instance.currentEnergy;
        if (diff <= 1)
        {
            transform.Find("Panel/content/addfull").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("Panel/content/addfull").gameObject.SetActive(true);
            transform.Find("Panel/content/addfull/Button/Text").GetComponent<TextMeshProUGUI>().text = coinToGems(diff * coinsPerEnergy).ToString();
            transform.Find("Panel/content/addfull/Image/Text").GetComponent<TextMeshProUGUI>().text = "+" + diff;
        }


        LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;

        int diffWeeks = 2;
        #if UNITY_IOS
        diffWeeks = 1;
        #endif
        bool haveAds = ShowAwardADCommand.haveRewardAds;
        bool needMoney = statusVO.coin < coinsPerEnergy * 2;
        if (((statusVO.totalWeeks - statusVO.lastWatchADWeek >= diffWeeks) || needMoney) && haveAds)
        {
            transform.Find("Panel/content/ad").gameObject.SetActive(true);
        }
        else
        {
            transform.Find("Panel/content/ad").gameObject.SetActive(false);
        }

        if (!statusVO.gotFreeEnergy && EnergyControler.instance.currentEnergy == 0 && statusVO.season == 1)
        {
            transform.Find("Panel/content/free").gameObject.SetActive(true);
        }
        else
        {
            transform.Find("Panel/content/free").gameObject.SetActive(false);
        }

        if (EnergyControler.instance.currentEnergy >= 6)
        {
            onClose();
        }

        refreshPrice();
    }

    private void refreshPrice()
    {

        if (CookieForLeague.currentLeagueData.haveNoLimitEnergyItem)
        {
            transform.Find("Panel/content/noLimit").gameObject.SetActive(false);
            return;
        }
        OtherItemVO vo = OtherItemConProxy.instance.itemList.Find(p => p.noEnergyLimit);
        string price = Purchaser.instance.getLocalPrice(vo.productID);
        transform.Find("Panel/content/noLimit/Button").GetComponent<UnityEngine.UI.Button>().interactable = !string.IsNullOrEmpty(price);
        transform.Find("Panel/content/noLimit/Button/Text").GetComponent<UnityEngine.UI.Text>().text = price;
        transform.Find("Panel/content/noLimit/Image/Text").GetComponent<TextMeshProUGUI>().text = LM.getText("buff_noEnergyLimit").Split('|')[1];

    }

    public void onBuyUnlimitEnergy()
    {
        Purchaser.instance.onBuySucessHandler -= onPurchaseSuccess;
        Purchaser.instance.onBuyFailHandler -= onBuyFailHandler;
        Purchaser.instance.onBuySucessHandler += onPurchaseSuccess;
        Purchaser.instance.onBuyFailHandler += onBuyFailHandler;

        OtherItemVO vo = OtherItemConProxy.instance.itemList.Find(p => p.noEnergyLimit);
        if (vo == null)
        {
            return;
        }

        Purchaser.instance.BuyProductID(vo.productID);

        if (Application.isEditor)
        {
            new HandlePurchaseSuccessCommand().excute(vo.productID);
            refreshView();
        }

    }

    private void onBuyFailHandler(string productID)
    {
        OtherItemVO vo = OtherItemConProxy.instance.itemList.Find(p => p.noEnergyLimit);
        if (vo != null && vo.productID == productID)
        {
            Purchaser.instance.onBuySucessHandler -= onPurchaseSuccess;
            Purchaser.instance.onBuyFailHandler -= onBuyFailHandler;
        }
    }

    private void onPurchaseSuccess(string productID)
    {
        OtherItemVO vo = OtherItemConProxy.instance.itemList.Find(p => p.noEnergyLimit);
        if (vo != null && vo.productID == productID)
        {
            Purchaser.instance.onBuySucessHandler -= onPurchaseSuccess;
            Purchaser.instance.onBuyFailHandler -= onBuyFailHandler;
            refreshView();
        }
    }

    private bool _changed;

    public void onAddFree()
    {
        LeagueStatusVO statusVO = CookieForLeague.currentLeagueData;
        if (statusVO.gotFreeEnergy)
        {
            return;
        }
        statusVO.gotFreeEnergy = true;
        EnergyControler.instance.addEnergy(6, true);
        LeagueSession.instance.onEnergyChange();
        SoundManager.playSound(SoundManager.instance.energy, 0, 0.9f, 1);
        SoundManager.playSound(SoundManager.instance.btnClickSound, 0, 1, 1);
        _changed = true;
    }

    public void onAdd1()
    {
        if (CoinUtil.coin < coinsPerEnergy)
        {
            Alert.create(LM.getText("noCoinAlert"), () =>
            {
                new ShowBuyCoinViewCommand().excute(false, false);
                Destroy(gameObject);
            }, null, true);
            return;
        }

        CoinUtil.changeCoin(-coinsPerEnergy, false);
        EnergyControler.instance.addEnergy(1, true);
        LeagueSession.instance.onEnergyChange();
        SoundManager.playSound(SoundManager.instance.energy, 0, 0.9f, 1);
        SoundManager.playSound(SoundManager.instance.btnClickSound, 0, 1, 1);
        _changed = true;
    }

    public void onAddFull()
    {
        SoundManager.playSound(SoundManager.instance.btnClickSound, 0, 1, 1);
        int diff = 6 - EnergyControler.instance.currentEnergy;
        int gems = coinToGems(coinsPerEnergy * diff);
        if (GemsUtil.gems < gems)
        {
            Alert.create(LM.getText("noGemAlert"), () =>
            {
                new ShowBuyCoinViewCommand().excute(false, true);
                Destroy(gameObject);
            }, null, true);
            return;
        }
        GemsUtil.changeGems(-gems, false);
        EnergyControler.instance.addEnergy(diff, true);
        LeagueSession.instance.onEnergyChange();
        SoundManager.playSound(SoundManager.instance.energy, 0, 0.9f, 1);
        _changed = true;
    }

    private int coinToGems(int coins)
    {
        return Mathf.Max(1, Mathf.RoundToInt(coins / 50f));
    }

    public void onAd()
    {
        SoundManager.playSound(SoundManager.instance.btnClickSound, 0, 1, 1);
        bool haveAds = ShowAwardADCommand.haveRewardAds;
        if (!haveAds)
        {
            Alert.create(LM.getText("noAdsForNow"), null, null, false);
            return;
        }
        transform.Find("Panel/content/ad/Button").GetComponent<UnityEngine.UI.Button>().enabled = false;
        new ShowAwardADCommand().excute(onWatchedAds, 0f);
    }

    bool _destroyed;
    private void onWatchedAds()
    {

        if (_destroyed)
        {
            return;
        }
        CookieForLeague.currentLeagueData.lastWatchADWeek = CookieForLeague.currentLeagueData.totalWeeks;
        EnergyControler.instance.addEnergy(1, true);
        LeagueSession.instance.onEnergyChange();
        SoundManager.playSound(SoundManager.instance.energy, 0, 0.9f, 1);
        _changed = true;
        onClose();
    }

    private int coinsPerEnergy
    {
        get
        {
            int difficulty = LeagueConfProxy.instance.getLeagueVOByIndex(CookieForLeague.currentLeagueData.myLeagueIndex).difficulty;
            if (difficulty == 1)
            {
                return Mathf.FloorToInt(50);
            }
            else if (difficulty == 2)
            {
                return Mathf.FloorToInt(100);
            }
            else
            {
                return Mathf.FloorToInt(150);
            }
        }
    }


    public void onClose()
    {
        GetComponentInChildren<UIZoomEffect>().hide(true);
        SoundManager.playSound(SoundManager.instance.btnClickSound, 0, 1, 1);
    }

    void OnDestroy()
    {
        LeagueSession.instance.onEnergyChange -= refreshView;
        _instance = null;

        Purchaser.instance.onBuySucessHandler -= onPurchaseSuccess;
        Purchaser.instance.onBuyFailHandler -= onBuyFailHandler;
        _destroyed = true;
    }
}
