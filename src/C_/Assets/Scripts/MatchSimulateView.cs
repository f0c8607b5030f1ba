/*
 * Drives the on-screen view of one simulated match. The view is built from a prefab by create,
 * which sets the encounter. Start then fills in team names and the match title, starts the
 * MatchSimulator on the same object, and polls its clock to show the minute. The simulator's
 * half-time, full-time, extra-time and goal events call back into the public handlers, which show
 * the continue panel and update the scores. onContinue moves the match to its next period or
 * closes the view. Closing hands the result to the league, cup or event flow that follows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using TMPro;
using DG.Tweening;

public class MatchSimulateView : MonoBehaviour
{
    /// <summary>
    /// Loads the prefab from Resources and sets evo right after Instantiate. Unity runs Start on a
    /// later frame, so evo is already set when Start reads it.
    /// </summary>
    public static MatchSimulateView create(EncounterVO evo)
    {
        GameObject prefab = Resources.Load<GameObject>("ui/league/MatchSimulateView");
        GameObject viewObj = Instantiate(prefab);
        MatchSimulateView view = viewObj.GetComponent<MatchSimulateView>();
        view.evo = evo;
        return view;
    }

    /// <summary>
    /// The button sprites for the three time scales. refreshAccBtn maps 0.1 to fastestIcon, 0.5 to
    /// fastIcon and 1.0 to normalIcon.
    /// </summary>
    public Sprite normalIcon;
    public Sprite fastIcon;
    public Sprite fastestIcon;

    private MatchSimulator _simulator;
    public Button goalAttemptBtn;

    private EncounterVO evo;

    private TextMeshProUGUI _timeTxt;

    /// <summary>
    /// gg is the suffix put after each minute number, and gg0 is the clock text shown before the
    /// first tick.
    /// </summary>
    string gg = "'";
    string gg0 = "0′";
    string et = "ET";

    /// <summary>
    /// Delay in seconds before the view is destroyed and, for event matches, before the result view
    /// appears. It gives the hide effects time to play.
    /// </summary>
    float hideDuration = 0.8f;

    Image _maskBg;

    void Start()
    {
        // Keeps the view alive across scene loads; onSceneLoaded then shows its canvas only in
        // LeagueScene.
        DontDestroyOnLoad(this.gameObject);
        _simulator = GetComponent<MatchSimulator>();
        Transform topPanel = transform.Find("Panel/top");
        LeagueStatusVO leagueStatusVO = CookieForLeague.currentLeagueData;
        topPanel.Find("team1Icon/nameTxt").GetComponent<TextMeshProUGUI>().text = TeamsConfigProxy.instance.getTeamVOByID(evo.team1).name;
        topPanel.Find("team2Icon/nameTxt").GetComponent<TextMeshProUGUI>().text = TeamsConfigProxy.instance.getTeamVOByID(evo.team2).name;
        // The total-score panel starts transparent and fades in after 0.55 s. For league and event
        // matches it is hidden just below.
        transform.Find("Panel/totalScore").GetComponent<CanvasGroup>().alpha = 0;
        transform.Find("Panel/totalScore").GetComponent<CanvasGroup>().DOFade(1, 0.65f).SetDelay(0.55f);
        transform.Find("Panel/bottom/continue").gameObject.SetActive(false);
        _timeTxt = topPanel.Find("timeInfo/timeTxt").GetComponent<TextMeshProUGUI>();
        if (evo.isEvent)
        {
            topPanel.Find("Text").GetComponent<TextMeshProUGUI>().text = evo.getName(0);
            transform.Find("Panel/totalScore").gameObject.SetActive(false);
        }
        else if (evo.isLeague)
        {
            topPanel.Find("Text").GetComponent<TextMeshProUGUI>().text = evo.getName(leagueStatusVO.round);
            transform.Find("Panel/totalScore").gameObject.SetActive(false);
        }
        else
        {
            CupStatusVO csvo = CupSimulator.getCupStatusVO(evo.cupID);
            topPanel.Find("Text").GetComponent<TextMeshProUGUI>().text = evo.getName(csvo.round);
        }
        int myTeam = evo.myTeam;
        int enameTeam = evo.team1 == myTeam ? evo.team2 : evo.team1;

        // The simulator must be started before tick runs, because tick reads its clock and half
        // flags on every pass.
        _simulator.startMatch(evo.team1, evo.team2, myTeam, evo);

        StartCoroutine(tick());
        SceneManager.sceneLoaded += onSceneLoaded;
        if (ADManager.instance != null)
        {
            ADManager.instance.bannerVisible = false;
        }

        _maskBg = transform.Find("Panel/maskBg").GetComponent<Image>();
        // Keeps the mask's alpha as set in the prefab, clears it to zero, then fades back to that
        // alpha.
        var maskAlpha = _maskBg.color.a;
        _maskBg.color = new Color(1, 1, 1, 0);
        _maskBg.DOFade(maskAlpha, 0.7f).SetDelay(0.25f);

        LeagueSession.instance.onItemViewShow += onItemViewShow;
        LeagueSession.instance.onItemViewHide += onItemViewHide;

        // Brings back the speed chosen in an earlier match. The static field outlives each view.
        _simulator.timeScale = _lastTimeScale;
        refreshAccBtn();
        refreshScore(true);
    }

    void onItemViewShow()
    {
        // While KickScene is active, the item view does not pause the match or hide the canvas.
        if (SceneManager.GetActiveScene().name == "KickScene") return;
        _simulator.paused = true;
        GetComponent<Canvas>().enabled = false;
    }

    void onItemViewHide()
    {
        if (SceneManager.GetActiveScene().name == "KickScene") return;
        _simulator.paused = false;
        GetComponent<Canvas>().enabled = true;
    }

    void onSceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
        if (arg0.name == "LeagueScene")
        {
            GetComponentInParent<Canvas>().enabled = true;
        }
        else
        {
            GetComponentInParent<Canvas>().enabled = false;
        }
    }

    /// <summary>
    /// Rebuilds the clock text every 0.05 s for as long as the object lives. Extra time is checked
    /// first: currentTime 5 gives "95'". In the second half, currentTime 10 gives "55'". When not
    /// in extra time, any currentTime above 45 shows the et text.
    /// </summary>
    IEnumerator tick()
    {
        _timeTxt.text = gg0;

        while (true)
        {
            string t = string.Empty;

            if (_simulator.isExtraMatchTime)
            {
                t = (90 + _simulator.currentTime).ToString() + gg;
            }
            else if (_simulator.currentTime > 45)
            {
                t = et;
            }
            else if (_simulator.isFirstHalf)
            {
                t = _simulator.currentTime.ToString() + gg;
            }
            else
            {
                t = (45 + _simulator.currentTime).ToString() + gg;
            }

            _timeTxt.text = t;
            yield return new WaitForSeconds(0.05f);
        }
    }

    public void handleGoalEvent(MatchEventVO vo)
    {
        // Only goal events with isWin set refresh the score.
        if (vo.isWin)
        {
            refreshScore();
        }
    }

    void onGoKickScene()
    {

    }

    /// <summary>
    /// By default the refresh waits 0.65 s. Start passes now = true so the opening scores show at
    /// once.
    /// </summary>
    public void refreshScore(bool now = false)
    {
        if (!now)
        {
            DelayCall.call(p=> refreshScoreNow(), 0.65f);
        }
        else
        {
            refreshScoreNow();
        }
    }

    void refreshScoreNow()
    {
        Transform topPanel = transform.Find("Panel/top");
        topPanel.Find("team1Icon/scoreTxt").GetComponent<TextMeshProUGUI>().text = _simulator.result.team1Goals.ToString();
        topPanel.Find("team2Icon/scoreTxt").GetComponent<TextMeshProUGUI>().text = _simulator.result.team2Goals.ToString();

        // For the second knockout leg of a cup, the total panel shows both legs added together. In
        // every other cup round the panel is hidden.
        if (evo.isCup)
        {
            CupStatusVO csvo = CupSimulator.getCupStatusVO(evo.cupID);
            if (CupSimulator.isSecondRoundInKnouts(csvo.round, csvo))
            {
                transform.Find("Panel/totalScore").gameObject.SetActive(true);
                // Takes the last round record of my team in this cup, which holds the first leg's
                // goals.
                SimpleRoundRecords record = CupSimulator.myTeamStatus(evo.cupID).simpleRoundRecords[CupSimulator.myTeamStatus(evo.cupID).simpleRoundRecords.Count-1];
                int team1Goals = _simulator.result.team1Goals;
                int team2Goals = _simulator.result.team2Goals;
                if (record.opponentTeam != _simulator.enemeyTeam)
                {
                    Debug.LogError("wrrong opponent !");
                }
                // Adds the first-leg goals to the side my team played on here. Example: this match
                // is 1-0 to team1, and my team is team1 with a record of 2 scored and 3 conceded,
                // so the total is 3-3.
                if (record.myTeam == _simulator.result.team1)
                {
                    team1Goals += record.myTeamGoals;
                    team2Goals += record.opponentGoals;
                }
                else
                {
                    team2Goals += record.myTeamGoals;
                    team1Goals += record.opponentGoals;
                }
                transform.Find("Panel/totalScore/t1").GetComponent<TextMeshProUGUI>().text = team1Goals.ToString();
                transform.Find("Panel/totalScore/t2").GetComponent<TextMeshProUGUI>().text = team2Goals.ToString();
            }
            else
            {
                transform.Find("Panel/totalScore").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shared by all views, so the chosen speed carries over to the next match. It starts at 0.5.
    /// </summary>
    static float _lastTimeScale = 0.5f;

    public void onAcc()
    {
        Image accImg = transform.Find("Panel/top/timeInfo/accBtn").GetComponent<Image>();
        // Cycles 1.0 → 0.5 → 0.1 → 1.0. Any other scale is left as it is, though it is still
        // stored.
        if (_simulator.timeScale == 1.0f)
        {
            _simulator.timeScale = 0.5f;
        }
        else if (_simulator.timeScale == 0.5f)
        {
            _simulator.timeScale = 0.1f;
        }
        else if (_simulator.timeScale == 0.1f)
        {
            _simulator.timeScale = 1.0f;
        }

        _lastTimeScale = _simulator.timeScale;
        refreshAccBtn();
    }

    void refreshAccBtn()
    {
        Image accImg = transform.Find("Panel/top/timeInfo/accBtn").GetComponent<Image>();
        if (_simulator.timeScale == 0.1f)
        {
            accImg.sprite = fastestIcon;
        }
        if (_simulator.timeScale == 0.5f)
        {
            accImg.sprite = fastIcon;
        }
        if (_simulator.timeScale == 1.0f)
        {
            accImg.sprite = normalIcon;
        }
    }

    /// <summary>
    /// At half time the continue button reads as the second-half label, and the highlights button
    /// is hidden.
    /// </summary>
    public void hanldeFirstHalfEndEvent(MatchEventVO vo)
    {
        transform.Find("Panel/bottom/continue").gameObject.SetActive(true);
        transform.Find("Panel/bottom/continue/continueBtn/Text").GetComponent<TextMeshProUGUI>().text = LM.getText("secondHalf");
        transform.Find("Panel/bottom/continue/highLightBtn").gameObject.SetActive(false);
    }

    public void hanldeSecondHalfEndEvent(MatchEventVO vo)
    {
        transform.Find("Panel/bottom/continue").gameObject.SetActive(true);
        transform.Find("Panel/bottom/continue/highLightBtn").gameObject.SetActive(true);
        // Turns off the continue button's animator and sets its image to white.
        transform.Find("Panel/bottom/continue/continueBtn").GetComponentInChildren<Animator>().enabled = false;
        transform.Find("Panel/bottom/continue/continueBtn/Image").GetComponent<Image>().color = Color.white;
        // The label becomes "goET" when the simulator says this encounter needs extra time.
        if (!_simulator.needEXMatch(evo))
        {
            transform.Find("Panel/bottom/continue/continueBtn/Text").GetComponent<TextMeshProUGUI>().text = LM.getText("continue");
        }
        else
        {
            transform.Find("Panel/bottom/continue/continueBtn/Text").GetComponent<TextMeshProUGUI>().text = LM.getText("goET");
        }
    }

    public void hanldeETEndEvent(MatchEventVO vo)
    {
        transform.Find("Panel/bottom/continue").gameObject.SetActive(true);
        transform.Find("Panel/bottom/continue/continueBtn/Text").GetComponent<TextMeshProUGUI>().text = LM.getText("continue");
        transform.Find("Panel/bottom/continue/highLightBtn").gameObject.SetActive(true);
        transform.Find("Panel/bottom/continue/continueBtn").GetComponentInChildren<Animator>().enabled = false;
    }

    public void onContinue()
    {
        // Presses are ignored while the continue panel is hidden. They are also ignored once close
        // has turned off the raycaster, so the view cannot close twice.
        if (!transform.Find("Panel/bottom/continue").gameObject.activeSelf) return;

        if (!GetComponentInParent<UnityEngine.UI.GraphicRaycaster>().enabled) return;

        // Checks the half first, so a match that needs extra time still plays its second half
        // before startExtraMatch.
        if (_simulator.isFirstHalf)
        {
            transform.Find("Panel/bottom/continue").gameObject.SetActive(false);
            _simulator.startSecondHalf();
        }
        else if (_simulator.needEXMatch(evo))
        {
            transform.Find("Panel/bottom/continue").gameObject.SetActive(false);
            _simulator.startExtraMatch();
        }
        else
        {
            close();
        }
    }

    public void onHighLights()
    {
        Debug.Log("highLights: " + MatchSimulator.instance.replays.Count);
        // Replays come from the MatchSimulator singleton, and the highlights view opens only if
        // there is at least one.
        if (MatchSimulator.instance.replays.Count <= 0) return;
        HighLightsView.create(MatchSimulator.instance.replays, _simulator.result);
    }

    private void close()
    {
        transform.Find("Panel/totalScore").GetComponent<CanvasGroup>().DOFade(0, 0.5f);

        // Turns off input for the whole canvas while the hide effects play.
        GetComponentInParent<UnityEngine.UI.GraphicRaycaster>().enabled = false;
        UISlideEffect[] ed = GetComponentsInChildren<UISlideEffect>();
        for (int i = 0; i < ed.Length; i++)
        {
            ed[i].hide(false);
        }
        FBSocreRenderEffect[] seds = GetComponentsInChildren<FBSocreRenderEffect>();
        // Scrolls the list back to the top while the views hide.
        GetComponentInChildren<UnityEngine.UI.ScrollRect>().verticalNormalizedPosition = 1;
        for (int i = 0; i < seds.Length; i++)
        {
            seds[i].hide();
        }
        LeagueStatusVO leagueStatusVO = CookieForLeague.currentLeagueData;

        transform.Find("Panel/mask").GetComponent<CanvasGroup>().DOFade(0, 0.65f);
        // The object is destroyed after hideDuration. The delayed calls below still run and use
        // _simulator.result.
        DelayCall.call(p =>
        {
            Destroy(this.gameObject);
        }, hideDuration);

        if (evo.isEvent)
        {
            DelayCall.call(p => {
                EventMatchResultView.create(_simulator.result);
            }, hideDuration);
        }
        else if (evo.isLeague)
        {
            // League rounds are handled first. Only in its callback does the loading view appear,
            // after 0.5 s, and the result view replace it after 1 s.
            HandleEndOfLeagueRoundThread.run(_simulator.result, leagueStatusVO.round, () =>
            {
                DelayCall.call(p =>
                {
                    AsynLoadingView.create();
                }, 0.5f);
                DelayCall.call(g=> {
                    MyMatchResultView.create(_simulator.result);
                    AsynLoadingView.close();
                }, 1f);
            });
        }
        else
        {
            // For cups, the loading view appears 0.5 s after close no matter what. The cup round
            // is then handled, and its callback shows the result view 1 s later and closes the
            // loading view.
            DelayCall.call(p =>
            {
                AsynLoadingView.create();
            }, 0.5f);
            CupStatusVO csvo = CupSimulator.getCupStatusVO(evo.cupID);
            HandleEndOfCupRoundThread.run(_simulator.result, evo.cupID, csvo.round, () =>
            {
                DelayCall.call(g => {
                    MyMatchResultView.create(_simulator.result);
                    AsynLoadingView.close();
                }, 1f);
            });
        }

        _maskBg.DOFade(0f, 0.65f);
    }

    void OnDestroy()
    {
        // Removes the handlers added in Start, so the singletons and scene events no longer call
        // into a destroyed view.
        SceneManager.sceneLoaded -= onSceneLoaded;
        LeagueSession.instance.onItemViewShow -= onItemViewShow;
        LeagueSession.instance.onItemViewHide -= onItemViewHide;
    }
}
