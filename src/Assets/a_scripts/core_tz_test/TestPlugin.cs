/*
 * Debug panel whose button methods try out purchasing, full-screen ads, Google Play leaderboards
 * and achievements, and AWS replay fetching. Each result is added as a line to the txt field.
 * Start subscribes logging handlers to the Purchaser events.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestPlugin : MonoBehaviour
{
    public Text txt;
    // Use this for initialization
    void Start()
    {
        Purchaser.instance.onInitHandler += () =>
        {
            log("google store init success");
        };
        Purchaser.instance.onBuySucessHandler += p =>
        {
            log("buy success " + p);
        };
        Purchaser.instance.onBuyFailHandler += p =>
        {
            log("buy fail " + p);
        };
        log("start");
    }

    public void showAds()
    {
        if (!UAManager.instance.isFullADLoaded)
        {
            log("UAManager dont have full ad loaded");
            return;
        }
        UAManager.instance.showFullAD();
    }

    public void buy()
    {
        // A purchase is tried only once the store reports it is initialized; otherwise a message
        // is logged.
        if (Purchaser.instance.IsInitialized())
        {
            Purchaser.instance.BuyProductID("gems_30");
        }
        else
        {
            log("purchaser not ready !");
        }
    }

    public void showAds2()
    {
        ADManager.instance.showFullAD();
    }

    /// <summary>
    /// When already connected, it logs an analytics event and returns. Otherwise it only subscribes
    /// a failure logger and starts no login itself.
    /// </summary>
    public void loginToGP()
    {
        if (GPlayService.instance.isReady)
        {
            AM.instance.logEvent("HaveLoginedGP5", "no_set_action");
            log("have logined gp");
            return;
        }
        GPlayService.instance.OnConnectFailHandler += () =>
        {
            log("login gp fail");
        };
    }

    public void submitScore()
    {
        // Submits a fixed score of 5 and logs the bool result.
        GPlayService.instance.SubmitScore("YOUR_TEST_LEADERBOARD_ID", 5, p => { log("submit score :" + p); });
    }

    public void showLeaderBoard()
    {
    }

    public void unlockAchive()
    {
        AchievementUtil.unlock("YOUR_ACHIEVEMENT_OWN_GOAL_ID");
        // Unlocks one achievement and increments another by 3 steps.
        AchievementUtil.increase("YOUR_ACHIEVEMENT_500_ASSISTS_ID", 3);
    }

    public void showAchive()
    {
        AchievementUtil.show();
    }

    public void getReplays()
    {
        AWSManager.instance.getReplays(p => { log("get replays " + (p != null)); });
    }

    /// <summary>
    /// Appends rather than replaces, so the text field builds up a running log.
    /// </summary>
    public void log(string msg)
    {
        txt.text += msg + "\n";
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Backspace))
        {
            Application.Quit();
        }
    }

    public void debugMsg(string s)
    {
        log(s);
    }
}
