/*
 * A gem-paid retry popup shown after a failed kick. When the retry is judged too costly, Start
 * hides the popup and cancels it automatically after 0.9 s. Otherwise it runs a 1.5-second
 * countdown slider and subscribes to the session's item-view events, so the countdown stops while
 * the shop is open and restarts when the shop closes. needUseNum gives the cost and leftGems the
 * balance. Rewinding with enough gems reports true to the callback, charges the gems and reloads
 * the kick scene; a timeout reports false and ends the match. The event handlers are removed in
 * OnDestroy.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RewindView : MonoBehaviour
{
    private Action<bool> callBack;

    public Button useButton;

    private readonly float duration = 1.5f;

    public Slider slider;

    public Text costTxt;

    public Text leftTxt;

    public GameObject freeObj;

    public GameObject costObj;

    private Tweener _tween;

    private float didaTime;

    public static RewindView create(Action<bool> callBack)
    {
        GameObject original = Resources.Load<GameObject>("ui/league/RewindView");
        GameObject gameObject = Instantiate<GameObject>(original);
        RewindView component = gameObject.GetComponent<RewindView>();
        // The callback receives true when the player pays to retry and false when the countdown
        // runs out.
        component.callBack = callBack;
        return component;
    }

    private void Start()
    {
        if (tooManyRetry())
        {
            GetComponent<Canvas>().enabled = false;
            DelayCall.call(delegate (object g)
            {
                // Fires 0.6 × 1.5 = 0.9 s after start and ends the popup as if the countdown had
                // expired.
                onCancel();
            }, duration * 0.6f, null);
        }
        else
        {
            slider.value = 0f;
            _tween = slider.DOValue(1f, duration, false).OnComplete(onCancel).SetEase(Ease.Linear).SetDelay(0.1f).OnUpdate(onTweenUpdate);
            costTxt.text = needUseNum.ToString();
            freeObj.gameObject.SetActive(needUseNum == 0);
            costObj.gameObject.SetActive(needUseNum != 0);
            LeagueSession.instance.onItemViewShow += onItemViewShow;
            LeagueSession.instance.onItemViewHide += onItemViewHide;
            LeagueSession.instance.onItemViewStartClose += onItemViewStartClose;
            refresh();
        }
    }

    /// <summary>
    /// A free rewind counts as too many once five retries have been used. Early in season 1 there
    /// are also gem caps. For example, in round 8 with a cost of 3 and 20 gems this returns true.
    /// In rounds 11 to 20 the cost must exceed 5 before the cap applies.
    /// </summary>
    private bool tooManyRetry()
    {
        if (needUseNum == 0 && GameSession.retryTime >= 5)
        {
            return true;
        }
        if (CookieForLeague.currentLeagueData.season == 1 && CookieForLeague.currentLeagueData.round <= 10 && needUseNum >= 3 && CookieForLeague.currentLeagueData.gems < 30)
        {
            return true;
        }
        return CookieForLeague.currentLeagueData.season == 1 && CookieForLeague.currentLeagueData.round <= 20 && needUseNum > 5 && CookieForLeague.currentLeagueData.gems < 30;
    }

    private void onItemViewShow()
    {
        GetComponent<Canvas>().enabled = false;
        if (_tween != null)
        {
            _tween.Kill(false);
        }
        // Resets the bar so the countdown visibly starts from empty when the shop closes.
        GetComponentInChildren<Slider>().value = 0f;
        InitScene.instance.enableCam.gameObject.SetActive(false);
    }

    private void onItemViewHide()
    {
        GetComponentInChildren<Slider>().value = 0f;
        if (_tween != null)
        {
            _tween.Kill(false);
        }
        didaTime = 0f;
        // A fresh countdown with a 1 s delay instead of 0.1 s. didaTime was zeroed just above, so
        // the first update ticks again.
        _tween = slider.DOValue(1f, duration, false).OnComplete(onCancel).SetEase(Ease.Linear).SetDelay(1f).OnUpdate(onTweenUpdate);
        // The balance may have changed in the shop, so the gem label is updated.
        refresh();
        GetComponent<Canvas>().enabled = true;
        InitScene.instance.enableCam.gameObject.SetActive(true);
    }

    private void onItemViewStartClose()
    {
        if (TopMainView.instance != null)
        {
            TopMainView.instance.gameObject.SetActive(false);
        }
        if (ItemView.instance != null)
        {
            Destroy(ItemView.instance.gameObject);
        }
    }

    private void onTweenUpdate()
    {
        if (Time.realtimeSinceStartup - didaTime >= 0.25f)
        {
            SoundManager.playSound(SoundManager.instance.dida, 0f, 0.5f, 0.8f);
            didaTime = Time.realtimeSinceStartup;
        }
    }

    private void refresh()
    {
        leftTxt.text = leftGems.ToString();
    }

    /// <summary>
    /// The stored gems minus the gems already spent in the running match simulation, clamped at 0.
    /// For example, 12 stored and 15 used gives 0.
    /// </summary>
    public static int leftGems
    {
        get
        {
            if (MatchSimulator.instance != null)
            {
                return Mathf.Max(0, CookieForLeague.currentLeagueData.gems - MatchSimulator.instance.result.usedGems);
            }
            return Mathf.Max(0, CookieForLeague.currentLeagueData.gems);
        }
    }

    private void onCancel()
    {
        if (callBack != null)
        {
            callBack(false);
        }
        callBack = null;
        Destroy(base.gameObject);
        if (GameSession.mode == GameMode.LEAGUE)
        {
            CheckIsGameOver.instance.quickEnd();
        }
        else
        {
            ArcadeResultView.create();
        }
    }

    private void OnDestroy()
    {
        callBack = null;
        LeagueSession.instance.onItemViewShow -= onItemViewShow;
        LeagueSession.instance.onItemViewHide -= onItemViewHide;
        LeagueSession.instance.onItemViewStartClose -= onItemViewStartClose;
    }

    public void onRewind()
    {
        SoundManager.playSound(SoundManager.instance.btnClickSound, 0f, 1f, 1f);
        int cost = needUseNum;
        // If the balance is too low, the coin shop opens instead of a retry, and the popup stays.
        if (leftGems < cost)
        {
            Debug.Log("not enough GT");
            onGetMoreGems();
        }
        else
        {
            // The cost was read before this increment, so this attempt is charged at the price for
            // the previous retry count.
            GameSession.retryTime++;
            if (callBack != null)
            {
                callBack(true);
            }
            if (GameSession.mode == GameMode.LEAGUE)
            {
                tryAgainForLeague(cost);
            }
            else
            {
                tryAgainForAcademy(cost);
            }
            Destroy(base.gameObject);
        }
    }

    public void tryAgainForLeague(int costNum)
    {
        if (costNum > 0)
        {
            // The negative delta deducts the gems, and a zero cost skips the call.
            GemsUtil.changeGems(-costNum, true);
        }
        AM.instance.logEvent("rewindForLeague", GameSession.retryTime.ToString(), null, 0L);
        AM.instance.logEvent("rewindForLeagueGems", costNum.ToString(), null, 0L);
        if (_tween != null)
        {
            _tween.Kill(false);
        }
        StageLoading.create(string.Empty);
        DelayCall.call(delegate (object p)
        {
            SceneManager.LoadScene("KickScene");
        }, 0.08f, null);
    }

    public void tryAgainForAcademy(int costNum)
    {
        AM.instance.logEvent("rewindForAcademy", GameSession.retryTime.ToString(), null, 0L);
        AM.instance.logEvent("rewindForAcademyGems", costNum.ToString(), null, 0L);
        if (costNum > 0)
        {
            GemsUtil.changeGems(-costNum, true);
        }
        // Called even when nothing was charged.
        LeagueSession.instance.onGemChange();
        if (_tween != null)
        {
            _tween.Kill(false);
        }
        GameSession.instance.life = GameSession.maxLife;
        SceneManager.LoadScene("KickScene");
    }

    private void onGetMoreGems()
    {
        ReplayManager.instance.recordStop = true;
        new ShowBuyCoinViewCommand().excute(false, true);
        TopMainView.create();
        TopMainView.instance.gameObject.SetActive(true);
    }

    /// <summary>
    /// Retry price in gems, based on the retry count r. Events and non-league modes cost r + 1. In
    /// the league, the shoe buff makes the first retry free and shifts later retries down by one.
    /// Season 2 and later cost r + 1. In season 1, rounds 1 to 3 are free. In rounds 4 to 10, even
    /// values of r are free and odd ones cost (r + 1) / 2, so r = 0, 1, 2, 3 cost 0, 1, 0, 2. From
    /// round 11 on, the cost is r + 1.
    /// </summary>
    public static int needUseNum
    {
        get
        {
            if (LeagueSession.instance.evo != null && LeagueSession.instance.evo.isEvent)
            {
                return GameSession.retryTime + 1;
            }
            if (GameSession.mode != GameMode.LEAGUE)
            {
                return GameSession.retryTime + 1;
            }
            if (GameSession.retryTime == 0 && ShoesBuff.freeRewind)
            {
                return 0;
            }
            LeagueStatusVO leagueStatusVO = CookieForLeague.currentLeagueData;
            int round = leagueStatusVO.round;
            int retries = GameSession.retryTime;
            if (ShoesBuff.freeRewind)
            {
                retries--;
            }
            if (retries < 0)
            {
                retries = 0;
            }
            if (leagueStatusVO.season > 1)
            {
                return retries + 1;
            }
            if (round <= 3)
            {
                return 0;
            }
            if (round <= 10)
            {
                if (retries % 2 == 0)
                {
                    return 0;
                }
                return (retries + 1) / 2;
            }
            else
            {
                return retries + 1;
            }
        }
    }
}
