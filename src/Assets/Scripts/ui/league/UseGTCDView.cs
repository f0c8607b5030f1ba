/*
 * Countdown popup shown after a match that offers to spend gems on one more goal attempt. Start
 * fills in team names, scores and, for a cup second leg, the aggregate, then tweens a slider from
 * 0 to 1; when it completes, onCancel clears the simulator's wait flag and closes the view.
 * LeagueSession's item-view events pause the countdown while another view is shown and restart it
 * afterwards. OnDestroy removes these subscriptions.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

public class UseGTCDView : MonoBehaviour
{
    public TextMeshProUGUI team1NameTxt;
    public TextMeshProUGUI team2NameTxt;
    public TextMeshProUGUI team1ScoreTxt;
    public TextMeshProUGUI team2ScroeTxt;
    public TextMeshProUGUI gtTxt;
    public TextMeshProUGUI aggText;

    private int team1;
    private int team2;
    private EncounterVO evo;

    private Tweener _tween;
    private float didaTime;

    private float duration = 1.8f;
    /// <summary>
    /// Price of the extra attempt: 5 gems in cup matches, 3 otherwise, including when evo is null.
    /// </summary>
    private int gemsForGT
    {
        get
        {
            if (evo!=null && evo.isCup)
                return 5;
            return 3;
        }
    }
    public static UseGTCDView create(EncounterVO evo)
    {
        GameObject p = Resources.Load<GameObject>("ui/league/UseGTCDView");
        GameObject g = GameObject.Instantiate(p);
        UseGTCDView view = g.GetComponent<UseGTCDView>();
        view.evo = evo;

        return view;
    }

    void Start()
    {
        if (evo == null)
        {
            // Falls back to the simulator's current encounter when no encounter was passed to
            // create.
            evo = MatchSimulator.instance.evo;
        }

        team1 = evo.team1;
        team2 = evo.team2;
        TeamVO team1VO = TeamsConfigProxy.instance.getTeamVOByID(team1);
        TeamVO team2VO = TeamsConfigProxy.instance.getTeamVOByID(team2);


        // Names and scores are filled in only when both team ids are non-zero.
        if (team1 != 0 && team2 != 0)
        {
            team1NameTxt.text = team1VO.name;
            team2NameTxt.text = team2VO.name;
            team1ScoreTxt.text = MatchSimulator.instance.result.team1Goals.ToString();
            team2ScroeTxt.text = MatchSimulator.instance.result.team2Goals.ToString();

        }

        refreshGTNum();

        GetComponentInChildren<Slider>().value = 0;
        didaTime = 0;

        // The slider runs linearly from 0 to 1 over 1.8 seconds after a 0.8 second delay; reaching
        // the end counts as declining.
        _tween = GetComponentInChildren<Slider>().DOValue(1, duration).OnComplete(onCancel).SetEase(Ease.Linear).SetDelay(0.8f).OnUpdate(onTweenUpdate);


        LeagueSession.instance.onItemViewShow += onItemViewShow;
        LeagueSession.instance.onItemViewHide += onItemViewHide;


        refreshTotalScore();

        AM.instance.logEvent("GTViewShow");
    }

    private void refreshTotalScore()
    {
        aggText.transform.parent.parent.gameObject.SetActive(false);
        if (evo.isCup)
        {

            CupStatusVO statusVO = CupSimulator.getCupStatusVO(evo.cupID);
            if (CupSimulator.isSecondRoundInKnouts(statusVO.round, statusVO))
            {

                // The previous leg is the last simple round record of the player's team in this
                // cup.
                SimpleRoundRecords lastRecord = CupSimulator.myTeamStatus(evo.cupID).simpleRoundRecords[CupSimulator.myTeamStatus(evo.cupID).simpleRoundRecords.Count - 1];



                int me = MatchSimulator.instance.result.team1Goals;
                int opp = MatchSimulator.instance.result.team2Goals;

                if (lastRecord.opponentTeam != MatchSimulator.instance.enemeyTeam)
                {
                    Debug.LogError("wrrong opponent !");
                }
                // The record stores goals from the player's side, so they are added to whichever
                // side team1 is. Example: a current 1-0 and a first leg recorded as 2-1 with team1
                // as myTeam shows 3  AGG.  1.
                if (lastRecord.myTeam == MatchSimulator.instance.result.team1)
                {
                    me += lastRecord.myTeamGoals;
                    opp += lastRecord.opponentGoals;
                }
                else
                {
                    opp += lastRecord.myTeamGoals;
                    me += lastRecord.opponentGoals;
                }




                aggText.text = me + "  AGG.  " + opp;
                aggText.transform.parent.parent.gameObject.SetActive(true);
            }
        }
    }

    private void refreshGTNum()
    {
        LeagueStatusVO vo = CookieForLeague.currentLeagueData;
        gtTxt.text = "-" + gemsForGT;
    }

    private void onItemViewShow()
    {
        // Hides the view and stops the countdown without firing onCancel, because killing a tween
        // does not run its OnComplete by default.
        GetComponent<Canvas>().enabled = false;
        if (_tween != null)
        {
            _tween.Kill();
        }
        GetComponentInChildren<Slider>().value = 0;
    }


    private void onItemViewHide()
    {
        GetComponentInChildren<Slider>().value = 0;
        if (_tween != null)
        {
            _tween.Kill();
        }
        didaTime = 0;
        // Restarts the full countdown from zero, this time with a 1 second delay.
        _tween = GetComponentInChildren<Slider>().DOValue(1, duration).OnComplete(onCancel).SetEase(Ease.Linear).SetDelay(1f).OnUpdate(onTweenUpdate);

        refreshGTNum();
        GetComponent<Canvas>().enabled = true;
    }

    private void onTweenUpdate()
    {
        // Plays a tick at most every 0.25 seconds while the slider moves.
        if (Time.time - didaTime >= 0.25f)
        {
            SoundManager.playSound(SoundManager.instance.dida, 0, 0.5f, 0.8f);
            didaTime = Time.time;
        }
    }

    private void onCancel()
    {
        MatchSimulator.instance.needWaitGT = false;
        close();

        AM.instance.logEvent("GTViewCancel", gemsForGT.ToString());
    }

    public void onUse()
    {
        LeagueStatusVO vo = CookieForLeague.currentLeagueData;
        int gem = vo.gems;
        // Without enough gems the coin shop opens and the popup stays, so the countdown keeps
        // running.
        if (gem < gemsForGT)
        {
            new ShowBuyCoinViewCommand().excute(false, true);
            return;
        }
        // The price is negated and clamped so that this call can never add gems.
        int change = -gemsForGT;
        if (change > 0)
            change = 0;

        GemsUtil.changeGems(change);
        close();

        MatchSimulator.instance.addGoalAttemptForLast();
        SoundManager.playSound(SoundManager.instance.btnClickSound);

        AM.instance.logEvent("GTViewUse", gemsForGT.ToString());
    }

    void close()
    {
        SoundManager.playSound(SoundManager.instance.btnClickSound);
        Destroy(this.gameObject);
    }

    private void OnDestroy()
    {
        LeagueSession.instance.onItemViewShow -= onItemViewShow;
        LeagueSession.instance.onItemViewHide -= onItemViewHide;

        if (_tween != null)
        {
            _tween.Kill();
        }
    }
}
