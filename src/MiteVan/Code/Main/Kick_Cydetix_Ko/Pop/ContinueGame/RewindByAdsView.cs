/*
 * A countdown popup that offers a rewarded ad as a way to retry a failed kick. A linear 1.5-second
 * slider tween starts after 0.1 s and plays a tick sound at most every 0.25 s. If the tween
 * completes, the player has given up: the popup is destroyed and play moves on to the league quick
 * end or the arcade result view. Pressing rewind raises the shared retry count and, if an ad is
 * ready, stops the countdown and shows the ad. The ad's completion callback reloads the kick scene
 * only if the popup has not been destroyed in the meantime.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RewindByAdsView : MonoBehaviour
{
    public Slider slider;
    private readonly float duration = 1.5f;
    private Tweener _tween;
    /// <summary>
    /// Realtime stamp of the last tick sound. It starts at 0, so the first tween update always
    /// plays a tick.
    /// </summary>
    private float didaTime;
    private bool _destroyed;

    public static RewindByAdsView create()
    {
        GameObject original = Resources.Load<GameObject>("ui/league/RewindByAdsView");
        GameObject gameObject = Instantiate<GameObject>(original);
        RewindByAdsView component = gameObject.GetComponent<RewindByAdsView>();
        return component;
    }

    private void Start()
    {
        slider.value = 0f;
        _tween = slider.DOValue(1f, duration, false).OnComplete(onCancel).SetEase(Ease.Linear).SetDelay(0.1f).OnUpdate(onTweenUpdate);
    }

    private void onCancel()
    {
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

    public void onRewind()
    {
        // This is counted even when no ad is available, so the retry count logged below already
        // includes this attempt.
        GameSession.retryTime++;
        if (GameSession.mode == GameMode.LEAGUE)
        {
            tryAgainForLeague();
        }
        else
        {
            tryAgainForAcademy();
        }
    }

    private void tryAgainForAcademy()
    {
        if (ShowAwardADCommand.haveRewardAds)
        {
            AM.instance.logEvent("rewindForAcademyByAds", GameSession.retryTime.ToString(), null, 0L);
            if (_tween != null)
            {
                // Killing the tween without completing it means OnComplete, and so onCancel,
                // cannot end the game while the ad is playing.
                _tween.Kill(false);
            }
            SoundManager.playSound(SoundManager.instance.btnClickSound, 0f, 1f, 1f);
            ShowAwardADCommand showAwardADCommand = new ShowAwardADCommand();
            showAwardADCommand.excute(delegate
            {
                // _destroyed is set in OnDestroy, so an ad that finishes after the popup is gone
                // does not reload the scene.
                if (!_destroyed)
                {
                    // An academy retry restores full lives before the kick scene reloads.
                    GameSession.instance.life = GameSession.maxLife;
                    SceneManager.LoadScene("KickScene");
                }
            }, 0f);
        }
    }

    private void tryAgainForLeague()
    {
        if (ShowAwardADCommand.haveRewardAds)
        {
            AM.instance.logEvent("rewindForLeagueByAds", GameSession.retryTime.ToString(), null, 0L);
            SoundManager.playSound(SoundManager.instance.btnClickSound, 0f, 1f, 1f);
            if (_tween != null)
            {
                _tween.Kill(false);
            }
            ShowAwardADCommand showAwardADCommand = new ShowAwardADCommand();
            showAwardADCommand.excute(delegate
            {
                if (!_destroyed)
                {
                    // A league retry shows the loading overlay first and loads the scene 0.08 s
                    // later.
                    StageLoading.create(string.Empty);
                    DelayCall.call(delegate (object p)
                    {
                        SceneManager.LoadScene("KickScene");
                    }, 0.08f, null);
                }
            }, 0f);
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

    private void OnDestroy()
    {
        _destroyed = true;
    }
}
