/*
 * Shows the player's career goals, assists and market value, and lets the player upload each one
 * as a Google Play leaderboard score and then open that board. Every button path first goes
 * through checkISGPlayServiceReady. When the service is not connected, that check shows a connect
 * prompt and subscribes OnGPlayConnected instead of going on. The show methods turn on the loading
 * overlay and upload the score. In the upload callback they open the leaderboard and clear the
 * overlay, unless the view was destroyed in the meantime. OnDestroy drops the connect subscription
 * and sets _destroyed, so late callbacks leave the UI alone.
 */
using UnityEngine;
using System;
using TMPro;

public class SubmitScoreView : MonoBehaviour
{
    public TextMeshProUGUI goalTxt;
    public TextMeshProUGUI assistTxt;
    public TextMeshProUGUI valueTxt;

    /// <summary>
    /// Set only in OnDestroy. The upload callbacks check it because they can return after the view
    /// is gone.
    /// </summary>
    private bool _destroyed;
    public static SubmitScoreView create()
    {
        GameObject prefab = Resources.Load<GameObject>("ui/league/SubmitScoreView");
        GameObject go = Instantiate(prefab);
        SubmitScoreView script = go.GetComponent<SubmitScoreView>();
        return script;
    }

    void Start()
    {
        loading = false;
        TotalLeagueRecordInfo totalInfo = StatisticsUtil.getTotalRecordInfo();
        goalTxt.text = totalInfo.goals.ToString();
        assistTxt.text = totalInfo.assists.ToString();
        // N0 adds group separators and no decimals in the current culture, so 1234567 becomes
        // 1,234,567 under en-US. The euro sign is then put in front.
        string v = string.Format("{0:N0}", StatisticsUtil.getMarketValue());
        valueTxt.text = "€" + v;
    }

    bool checkISGPlayServiceReady()
    {
        if (GPlayService.instance == null)
        {
            Debug.LogWarning("Google play service is not exists");
            return false;
        }
        if (!GPlayService.instance.isReady)
        {
            ConnectGPlayAlert.create();
            // Removing before adding keeps a single subscription even if the user taps several
            // buttons while disconnected.
            GPlayService.instance.OnConnectSuccessHandler -= OnGPlayConnected;
            GPlayService.instance.OnConnectSuccessHandler += OnGPlayConnected;
            return false;
        }
        return true;
    }

    void OnGPlayConnected()
    {
        // Unsubscribes itself so that a later reconnect does not show the success hint again.
        GPlayService.instance.OnConnectSuccessHandler -= OnGPlayConnected;
        GameHint.create(LM.getText("connectGPSuccess"), Color.green);
    }

    void submitGoals(Action<bool> callBack)
    {
        if (!checkISGPlayServiceReady())
        {
            return;
        }
        SoundManager.playSound(SoundManager.instance.btnClickSound);
        TotalLeagueRecordInfo totalInfo = StatisticsUtil.getTotalRecordInfo();
        // The caller's callback runs first, then a green or red hint reports the result. The
        // assists and value uploads repeat the same pattern.
        GPlayService.instance.SubmitScore("YOUR_LEADERBOARD_TOP_SCORERS_ID", totalInfo.goals, (success) =>
         {
             if (callBack != null)
             {
                 callBack(success);
             }
             if (success)
             {
                 GameHint.create(LM.getText("scoreUploadSucess"), Color.green);
             }
             else
             {
                 GameHint.create(LM.getText("scoreUploadFail"), Color.red);
             }
         });
    }
    public void showGoals()
    {

        if (!checkISGPlayServiceReady())
        {
            return;
        }
        SoundManager.playSound(SoundManager.instance.btnClickSound);
        loading = true;
        // The bool result is ignored, so the leaderboard opens whether or not the upload
        // succeeded.
        submitGoals((p) =>
        {
            if (!_destroyed)
            {
                GPlayService.instance.ShowLeaderBoard("YOUR_LEADERBOARD_TOP_SCORERS_ID");
                loading = false;
            }
        }
        );
    }

    void submitAssits(Action<bool> callBack)
    {
        if (!checkISGPlayServiceReady())
        {
            return;
        }
        SoundManager.playSound(SoundManager.instance.btnClickSound);
        TotalLeagueRecordInfo totalInfo = StatisticsUtil.getTotalRecordInfo();
        GPlayService.instance.SubmitScore("YOUR_LEADERBOARD_BEST_ASSISTS_ID", totalInfo.assists, (success) =>
         {
             if (callBack != null)
             {
                 callBack(success);
             }
             if (success)
             {
                 GameHint.create(LM.getText("scoreUploadSucess"), Color.green);
             }
             else
             {
                 GameHint.create(LM.getText("scoreUploadFail"), Color.red);
             }
         });
    }
    public void showAssists()
    {
        if (!checkISGPlayServiceReady())
        {
            return;
        }
        SoundManager.playSound(SoundManager.instance.btnClickSound);
        loading = true;
        submitAssits((p) =>
        {
            if (!_destroyed)
            {
                GPlayService.instance.ShowLeaderBoard("YOUR_LEADERBOARD_BEST_ASSISTS_ID");
                loading = false;
            }
        }
        );
    }

    void submitValue(Action<bool> callBack)
    {
        if (!checkISGPlayServiceReady())
        {
            return;
        }
        SoundManager.playSound(SoundManager.instance.btnClickSound);
        int v = StatisticsUtil.getMarketValue();
        GPlayService.instance.SubmitScore("YOUR_LEADERBOARD_BEST_PLAYERS_ID", v, (success) =>
        {
            if (callBack != null)
            {
                callBack(success);
            }
            if (success)
            {
                GameHint.create(LM.getText("scoreUploadSucess"), Color.green);
            }
            else
            {
                GameHint.create(LM.getText("scoreUploadFail"), Color.red);
            }
        });
    }

    public void showValue()
    {
        if (!checkISGPlayServiceReady())
        {
            return;
        }
        SoundManager.playSound(SoundManager.instance.btnClickSound);
        loading = true;
        submitValue((p) =>
        {
            if (!_destroyed)
            {
                GPlayService.instance.ShowLeaderBoard("YOUR_LEADERBOARD_BEST_PLAYERS_ID");
                loading = false;
            }
        }
       );
    }

    /// <summary>
    /// Unlike the show methods, this uploads no score and does not use the loading overlay.
    /// </summary>
    public void showAchievements()
    {
        if (!checkISGPlayServiceReady())
        {
            return;
        }
        SoundManager.playSound(SoundManager.instance.btnClickSound);
        AchievementUtil.show();
    }
    /// <summary>
    /// Write-only. Each set toggles the Panel/loading child, which is looked up by path every time.
    /// </summary>
    bool loading
    {
        set
        {
            transform.Find("Panel/loading").gameObject.SetActive(value);
        }
    }
    public void close()
    {
        // Destroy takes effect only at the end of the frame, so the click sound below still plays.
        Destroy(gameObject);
        SoundManager.playSound(SoundManager.instance.btnClickSound);
    }

    void OnDestroy()
    {
        if (GPlayService.instance != null)
        {
            GPlayService.instance.OnConnectSuccessHandler -= OnGPlayConnected;
        }
        _destroyed = true;
    }

}
