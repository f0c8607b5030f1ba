/*
 * A panel that sells extra replay slots for the current league save. Each of the four buy methods
 * raises CookieForLeague.currentLeagueData.maxReplays by a fixed step once checkReachMax and a
 * funds check pass, charges coins or gems, fires the LeagueSession change callbacks so other views
 * refresh, and redraws the panel. When funds are short the panel offers the buy-currency view and
 * destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;

public class AddReplaySlotsView : MonoBehaviour {
    
    public static AddReplaySlotsView create()
    {
        // The prefab at this Resources path must carry an AddReplaySlotsView component; otherwise
        // GetComponent hands null back to the caller.
        GameObject panelPrefab = Resources.Load<GameObject>("ui/league/AddReplaySlotsView");
        GameObject panelObj = Instantiate(panelPrefab) as GameObject;
        AddReplaySlotsView panel = panelObj.GetComponent<AddReplaySlotsView>();
        return panel;

    }

    // Use this for initialization
    void Start()
    {
        refreshView();
    }

    /// <summary>
    /// Prices per tier: 5 slots for 5000 coins, 10 for 9500, 20 for 18000 and 100 for 90 gems;
    /// refreshView shows the same values on the buttons.
    /// </summary>
    private int coins_5 = 5000;
    private int coins_10 = 9500;
    private int coins_20 = 18000;
    private int gems_100 = 90;
    /// <summary>
    /// Upper bound on maxReplays, checked by checkReachMax before each purchase.
    /// </summary>
    private int MAX_VALUE = 250;

    private void refreshView()
    {
        List<ReplaySimpleData> replayList = CookieForReplay.getReplayList(CookieForLeague.currentLeagueData.saveSlotID);
        int replayCount = replayList.Count;
        // Header shows the localized label followed by replays stored in the current save slot
        // against the purchased maximum, such as (12/50).
        transform.Find("Panel/top").GetComponentInChildren<TextMeshProUGUI>().text = LM.getText("replays") + "(" + replayCount + "/" + CookieForLeague.currentLeagueData.maxReplays + ")";
        transform.Find("Panel/r0/Text").GetComponent<TextMeshProUGUI>().text = LM.getText("replaySlot_", 5);
        transform.Find("Panel/r1/Text").GetComponent<TextMeshProUGUI>().text = LM.getText("replaySlot_", 10);
        transform.Find("Panel/r2/Text").GetComponent<TextMeshProUGUI>().text = LM.getText("replaySlot_", 20);
        transform.Find("Panel/r3/Text").GetComponent<TextMeshProUGUI>().text = LM.getText("replaySlot_", 100);

        transform.Find("Panel/r0/Button/Image/Text").GetComponent<TextMeshProUGUI>().text = coins_5.ToString();
        transform.Find("Panel/r1/Button/Image/Text").GetComponent<TextMeshProUGUI>().text = coins_10.ToString();
        transform.Find("Panel/r2/Button/Image/Text").GetComponent<TextMeshProUGUI>().text = coins_20.ToString();
        transform.Find("Panel/r3/Button/Image/Text").GetComponent<TextMeshProUGUI>().text = gems_100.ToString();
    }

    public void add5()
    {
        // The cap is checked before funds, so a purchase that would pass the cap never prompts the
        // player to buy coins.
        if (!checkReachMax(5))
        {
            return;
        }
        if (CoinUtil.coin < this.coins_5)
        {
            Alert.create(LM.getText("noCoinAlert"), () => 
            {
                new ShowBuyCoinViewCommand().excute(true);
                // The alert's confirm callback opens the buy view, shows the top view and destroys
                // this panel.
                showTopView();
                Destroy(gameObject);
            }, null, true);
            return;
        }
        // The slot count is raised and the coins deducted before the callbacks fire, so listeners
        // read the updated values.
        CookieForLeague.currentLeagueData.maxReplays += 5;
        CoinUtil.changeCoin(-this.coins_5, true);
        if (LeagueSession.instance.onCoinChange != null)
        {
            LeagueSession.instance.onCoinChange();
        }

        if (LeagueSession.instance.onReplaySlotChange != null)
        {
            LeagueSession.instance.onReplaySlotChange();
        }
        SoundManager.playSound(SoundManager.instance.pruchaseSuccess);

        refreshView();

    }

    public void add10()
    {
        if (!checkReachMax(10))
        {
            return;
        }
        if (CoinUtil.coin < this.coins_10)
        {
            Alert.create(LM.getText("noCoinAlert"), () =>
            {
                new ShowBuyCoinViewCommand().excute(true);
                showTopView();
                Destroy(gameObject);
            }, null, true);
            return;
        }
        CookieForLeague.currentLeagueData.maxReplays += 10;
        CoinUtil.changeCoin(-this.coins_10, true);
        if (LeagueSession.instance.onCoinChange != null)
        {
            LeagueSession.instance.onCoinChange();
        }

        if (LeagueSession.instance.onReplaySlotChange != null)
        {
            LeagueSession.instance.onReplaySlotChange();
        }
        SoundManager.playSound(SoundManager.instance.pruchaseSuccess);
        refreshView();
    }

    public void add20()
    {
        if (!checkReachMax(20))
        {
            return;
        }
        if (CoinUtil.coin < this.coins_20)
        {
            Alert.create(LM.getText("noCoinAlert"), () =>
            {
                new ShowBuyCoinViewCommand().excute(true);
                showTopView();
                Destroy(gameObject);
            }, null, true);
            return;
        }
        CookieForLeague.currentLeagueData.maxReplays += 20;
        CoinUtil.changeCoin(-this.coins_20, true);
        if (LeagueSession.instance.onCoinChange != null)
        {
            LeagueSession.instance.onCoinChange();
        }

        if (LeagueSession.instance.onReplaySlotChange != null)
        {
            LeagueSession.instance.onReplaySlotChange();
        }
        SoundManager.playSound(SoundManager.instance.pruchaseSuccess);
        refreshView();
    }

    public void add100()
    {
        if (!checkReachMax(100))
        {
            return;
        }
        // This tier is paid in gems, so it checks GemsUtil and fires onGemChange instead of
        // onCoinChange.
        if (GemsUtil.gems < gems_100)
        {
            Alert.create(LM.getText("noGemAlert"), () =>
            {
                new ShowBuyCoinViewCommand().excute(true, true);
                showTopView();
                Destroy(gameObject);
            }, null, true);
            return;
        }
        CookieForLeague.currentLeagueData.maxReplays += 100;
        GemsUtil.changeGems(-gems_100, true);
        if (LeagueSession.instance.onGemChange != null)
        {
            LeagueSession.instance.onGemChange();
        }

        if (LeagueSession.instance.onReplaySlotChange != null)
        {
            LeagueSession.instance.onReplaySlotChange();
        }
        SoundManager.playSound(SoundManager.instance.pruchaseSuccess);
        refreshView();
    }

    private bool checkReachMax(int num)
    {
        // Reaching the cap exactly is allowed: at 230 slots adding 20 gives 250 and passes, while
        // at 240 it gives 260, so the alert shows and nothing is charged.
        if (CookieForLeague.currentLeagueData.maxReplays + num > MAX_VALUE)
        {
            Alert.create(LM.getText("replayReachMax", MAX_VALUE));
            return false;
        }
        return true;
    }

    private void showTopView()
    {
        // The instance read on the next line must already be set once create returns.
        TopMainView.create();
        TopMainView.instance.gameObject.SetActive(true);
    }


    public void close()
    {
        SoundManager.playSound(SoundManager.instance.btnClickSound, 0, 1, 1);
        // Closing only destroys the panel; purchases already made stay applied.
        Destroy(gameObject);
    }
}
