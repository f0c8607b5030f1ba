/*
 * A detail popup for one shoe item with a single buy button. create stores the item and three
 * purchase callbacks. Start fills in the texts, marks the item if it is in use, and sets up the
 * buttons and price. It also subscribes refreshPrice to store initialization, and OnDestroy
 * removes that subscription. Pricing and buying share the same priority: coins, then gems, then
 * cash. This way the callback that runs always matches the price shown.
 */
using UnityEngine;
using Coffee.UIEffect;
using DG.Tweening;
using TMPro;
using System;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class ShoesDetailView : MonoBehaviour
{
    public Action callBack;
    Action buyByCoins;
    Action buyByGems;
    Action buyByCash;
    public ShoesVO item;

    public static ShoesDetailView create(ShoesVO vo, Action buyByCoin, Action buyByGems, Action buyByCash)
    {
        GameObject prefab = Resources.Load<GameObject>("ui/league/ShoesDetailView");
        GameObject go = Instantiate(prefab);
        ShoesDetailView view = go.GetComponent<ShoesDetailView>();
        view.item = vo;
        view.buyByCoins = buyByCoin;
        view.buyByGems = buyByGems;
        view.buyByCash = buyByCash;
        return view;
    }

    // Use this for initialization
    void Start()
    {
        
        transform.Find("Panel/title/icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(item.icon + "Shop");
        transform.Find("Panel/title/nameTxt").GetComponent<TextMeshProUGUI>().text = item.name;
        transform.Find("Panel/desc/Text").GetComponent<TextMeshProUGUI>().text = item.desc;

        TextMeshProUGUI statusTxt = transform.Find("Panel/status/Text").GetComponent<TextMeshProUGUI>();
        // Rounds take priority over seconds. An item with neither shows as never expiring.
        if (item.totalRounds > 0)
        {
            statusTxt.text = LM.getText("canUseRounds", item.totalRounds);
        } else if (item.totalSeconds > 0)
        {
            statusTxt.text = LM.getText("canUseTime", TimeUtil.GetTimeString((long)item.totalSeconds));
        }
        else
        {
            statusTxt.text = LM.getText("neverExpire");
        }
        // The cash price can be unknown until the store finishes initializing, so refreshPrice
        // runs again then. OnDestroy must remove this handler, or a destroyed view would still
        // receive the event.
        Purchaser.instance.onInitHandler += refreshPrice;
        // The mask marks the item as currently equipped, matched by id.
        transform.Find("Panel/title/mask").gameObject.SetActive(CookieForLeague.currentLeagueData.usingItems.Find(p => p.item.id == item.id) != null);
        refreshBtns();
        refreshPrice();
    }

    void refreshBtns()
    {
        GameObject buyBtn = transform.Find("Panel/btns/buyBtn").gameObject;
        GameObject closeBtn = transform.Find("Panel/btns/closeBtn").gameObject;
        // An owned item shows only the close button, so it cannot be bought again from here.
        if (CookieForLeague.currentLeagueData.boughtItems.Find(p => p.item.id == item.id) != null)
        {
            closeBtn.SetActive(true);
            buyBtn.gameObject.SetActive(false);
        }
        else
        {
            closeBtn.SetActive(false);
            buyBtn.gameObject.SetActive(true);
        }
    }

    void refreshPrice()
    {
        GameObject buyBtn = transform.Find("Panel/btns/buyBtn").gameObject;
        GameObject closeBtn = transform.Find("Panel/btns/closeBtn").gameObject;
        ItemVO vo = item;
        if (vo.coins > 0)
        {
            buyBtn.transform.Find("cash").gameObject.SetActive(false);
            buyBtn.transform.Find("gems").gameObject.SetActive(false);
            buyBtn.transform.Find("coins").gameObject.SetActive(true);
            buyBtn.transform.Find("coins/price/Text").GetComponent<Text>().text = vo.coins.ToString();
        } else if (vo.gems > 0)
        {
            buyBtn.transform.Find("cash").gameObject.SetActive(false);
            buyBtn.transform.Find("gems").gameObject.SetActive(true);
            buyBtn.transform.Find("coins").gameObject.SetActive(false);
            buyBtn.transform.Find("gems/price/Text").GetComponent<Text>().text = vo.gems.ToString();
        }
        else
        {
            buyBtn.transform.Find("gems").gameObject.SetActive(false);
            buyBtn.transform.Find("coins").gameObject.SetActive(false);
            buyBtn.transform.Find("cash").gameObject.SetActive(true);
            string lp = Purchaser.instance.getLocalPrice(vo.productID);
            buyBtn.transform.Find("cash/Text").GetComponent<Text>().text = lp;
            // An empty local price means the store has no price yet, so the button stays disabled
            // until refreshPrice runs again.
            buyBtn.GetComponent<Button>().interactable = !string.IsNullOrEmpty(lp);
        }
    }

    public void onClose()
    {
        // Destroy is deferred to the end of the frame, so the click sound below still plays.
        Destroy(gameObject);
        SoundManager.playSound(SoundManager.instance.btnClickSound);
    }

    private void OnDestroy()
    {
        Purchaser.instance.onInitHandler -= refreshPrice;
        buyByCoins = null;
        buyByCash = null;
        buyByGems = null;
    }

    public void onClickBuy()
    {
        if (item.coins > 0)
        {
            if (buyByCoins != null)
            {
                buyByCoins();
            }
            
        }else if (item.gems > 0)
        {
            if (buyByGems != null)
            {
                buyByGems();
            }
        }
        else
        {
            if (buyByCash != null)
            {
                buyByCash();
            }
        }
        SoundManager.playSound(SoundManager.instance.btnClickSound);
        // The popup always closes after a click, whether or not a callback was set.
        onClose();
    }
}
