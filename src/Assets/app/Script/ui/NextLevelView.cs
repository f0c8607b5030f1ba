/*
 * Shows the end-of-level result in challenge play. Start turns remaining life into a star count,
 * saves it for the level's page, and announces when that save unlocks the league. refreshView sets
 * the win or lose text, buttons and analytics event, and reveals the stars one by one. The next,
 * replay and menu handlers schedule their scene change through DelayCall and then call hide, which
 * blocks input and shows a loading screen; some of these paths try an interstitial ad first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

using TMPro;

public class NextLevelView : MonoBehaviour {


    private int _star;
    private bool showReviewView = false;
    static int adIndex;
    static int winTime = 1;
    static int loseTime = 1;
	void Start () {

        int page = LevelManager.instance.getDataByLevel(GameSession.level).page;
        _star = getStar();
        // This is read before setPageStar so that a league unlock caused by this result can be
        // detected below.
        bool oldStatusIsHidden = !Cookie.unlocked((int)SubPageType.LEAGUE);
        Cookie.setPageStar(page,_star);
        for (int i = 1; i <= 3; i++)
        {
            transform.Find("Panel/stars/star" + i).gameObject.SetActive(false);
        }
        refreshView();
        if (oldStatusIsHidden && Cookie.unlocked((int)SubPageType.LEAGUE))
        {
            GameHint.create(LM.getText("leagueUnlocked"),Color.green);
        }
	}

    /// <summary>
    /// Maps remaining life to stars: 0 or less gives 0, 5 or more gives 3, 3 or more gives 2, and
    /// anything else above 0 gives 1.
    /// </summary>
    int getStar()
    {
        if (GameSession.instance.life <= 0)
        {
            return 0;
        }
        if (GameSession.instance.life >= 5)
        {
            return 3;
        }
        if (GameSession.instance.life >= 3)
        {
            return 2;
        }
        return 1;
    }

    public static NextLevelView create()
    {
        GameObject prefab = Resources.Load<GameObject>("ui/NextLevelView");
        GameObject view = GameObject.Instantiate(prefab);
        return view.GetComponent<NextLevelView>();
    }

    private void refreshView()
    {
        int page = LevelManager.instance.getDataByLevel(GameSession.level).page;
        bool isWin = GameSession.instance.life > 0;

        transform.Find("Panel/stars").gameObject.SetActive(isWin);
        this.GetTText("Panel/Text").text = isWin? LM.getText("levelComplete",page):LM.getText("levelFail",page);
        this.GetTText("Panel/Text").color = isWin ? Color.green : Color.red;

        transform.Find("Panel/btns/nextBtn").gameObject.SetActive(isWin);
        transform.Find("Panel/btns/shareBtn").gameObject.SetActive(isWin);
        StartCoroutine(showStar());
        if (isWin)
        {
            GAManager.LogEvent("challenge", "levelWin", string.Empty,page);
        }
        else
        {
            GAManager.LogEvent("challenge", "levelLose", string.Empty,page);
        }
    }

    IEnumerator showStar()
    {
        // One star appears every 0.3 seconds, so two stars show at 0.3 and 0.6 seconds; hide stops
        // this through StopAllCoroutines.
        for (int i = 1; i <= _star; i++)
        {
            yield return new WaitForSeconds(0.3f);
            transform.Find("Panel/stars/star" + i).gameObject.SetActive(true);
        }
    }

    public void onMenu()
    {
        DelayCall.call((object p)=>{
            SceneManager.LoadScene("StartScene");
        },0.1f);
        hide();
    }

    public void onNext()
    {
        // The review prompt appears at most once per view. It needs a won Android challenge level
        // of 35 or higher that has not yet been reviewed. showReviewView makes the onNext call
        // from either alert button skip the prompt and continue.
        if (Application.platform == RuntimePlatform.Android
            && !showReviewView
            && GameSession.level >= 35 && GameSession.mode == GameMode.CHALLENGE
            && !Cookie.isReviewd
            && GameSession.instance.life > 0)
        {
            GetComponent<Canvas>().enabled = false;
            Cookie.isReviewd = true;
            showReviewView = true;
            Alert.create(LM.getText("review5Stars"),()=>{onNext();Application.OpenURL("market://details?id=com.example.game");},()=>{onNext();});
            return;
        }

        int page = LevelManager.instance.getDataByLevel(GameSession.level).page;
        page += 1;
        // From here the next page starts if it has levels; otherwise the player is told all
        // challenges are done and is returned to the start scene.
        bool adShown = false;
        if (LevelManager.instance.getDataByPage(page).Count > 0)
        {
            if (!showReviewView)
            {
                if (showAd())
                {
                    adShown = true;
                }
                else
                {
                    winTime = 1;
                }
            }
            // Both branches start the next page after 0.5 seconds; when an ad is showing, the
            // canvas is hidden first.
            if (adShown)
            {
                GetComponentInParent<Canvas>().enabled = false;
                DelayCall.call((object p) =>
                {
                    new StartChallengeCommand().excute(page);
                }, 0.5f);
            }
            else
            {
                DelayCall.call((object p) =>
                {
                    new StartChallengeCommand().excute(page);
                }, 0.5f);
            }
        }
        else
        {
            // hide below runs immediately, before the player answers. Confirming tries an ad and
            // then loads the start scene.
            Alert.create(LM.getText("allChallengesDone"), () =>
            {
                adShown = showAd();
                DelayCall.call((object p) =>
                {
                    SceneManager.LoadScene("StartScene");
                }, 0.1f);
            }, 
            null,
            false);
        }
        hide();
    }

    public void onReplay()
    {
        int page = LevelManager.instance.getDataByLevel(GameSession.level).page;
        // loseTime is static, so it counts across views. It starts at 1 and rises on each replay,
        // and an ad is tried on even counts past page 1. If no ad shows, the count resets to 1 and
        // then becomes 2, so the next replay tries again. Example: 1, then 2 (ad shown), 3, 4 (no
        // ad), then 2 again (tried again).
        if (loseTime % 2 == 0 && page > 1 && !showAd())
        {
            loseTime = 1;
        }
        loseTime++;
        DelayCall.call((object p) =>
        {
            new StartChallengeCommand().excute(page);
        },0.03f);
        
        hide();
    }

    bool showAd()
    {
        // An interstitial is shown only when one is already loaded, and the method reports whether
        // it was shown so callers can fall back without waiting.
        if (MeliorGames.Ad.AdMob.AdMobController.Instance.IsInterstitialAdLoaded())
        {
            MeliorGames.Ad.AdMob.AdMobController.Instance.ShowInterstitial();
            return true;
        }
        return false;
    }

    public void onShare()
    {
        string title = LM.getText("fbshareTitle2_");
        string desc = LM.getText("fbshareDesc2_");
    }
    void hide()
    {
        // Turning off the canvas and its raycaster stops the player from pressing another button
        // during the transition.
        GetComponentInParent<Canvas>().enabled = false;
        GetComponentInParent<UnityEngine.UI.GraphicRaycaster>().enabled = false;
        StopAllCoroutines();

        StageLoading.create(string.Empty);
        GameObject.FindGameObjectWithTag("ParticleCamera").gameObject.SetActive(false);
        GameObject.FindGameObjectWithTag("EffectCamera").gameObject.SetActive(false);
    }
}
