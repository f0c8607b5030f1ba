/*
 * Runs league and cup matches unattended for debugging. Start sets the debug and auto-play flags,
 * builds a new league and cup state and starts the loop: playNextRound has SkipMatchComp simulate
 * one match, retrying after a second if it declines, and onRoundEnd then continues, ends the
 * season and starts another after a delay, or, when the season is over without a next contract,
 * logs stats and moves the player to a random club and national team. The loop stops after the
 * object is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class AutoPlay : MonoBehaviour
{
    SkipMatchComp _skiper;

    /// <summary>
    /// Position in the league index list used by the next transfer; it wraps to 0 after the last
    /// league, so with three leagues it runs 0, 1, 2, 0.
    /// </summary>
    int leagueOrder = 0;

    void Start()
    {
        GameConfig.IS_DEBUG = true;
        GameConfig.AUTO_PLAY = true;

        Application.runInBackground = true;
        _skiper = GetComponent<SkipMatchComp>();

        WorldSimulator.initLeague(0, 45, 10015, "Hunter");
        CookieForLeague.setCurrentLeauge(0);
        CupSimulator.initCup();
        QuickSimulateMatchUtil.initRandom();


        playNextRound();

    }

    void playNextRound() {

        // Stops the chain, including delayed retries, once OnDestroy has run.
        if (_destroyed) {
            return;
        }

        bool success = _skiper.simNextMatch(() => {

            onRoundEnd();


        });
        if (!success) {
            log("skiper ignored");

            DelayCall.call((p) =>
            {
                playNextRound();

            }, 1);

          
        }
      
    }

    void onRoundEnd()
    {
        LeagueStatusVO vo = CookieForLeague.currentLeagueData;

        // The season only counts as over when the league and every cup are finished.
        bool isSeasonEnd = vo.isAllSeasonEnd && CupSimulator.isAllCupEnd;

        // With no next contract the player is transferred first, and transter calls back into
        // onRoundEnd afterwards.
        if (isSeasonEnd && vo.nextContract == null)
        {
            transter();
            return;
        }
        else if (isSeasonEnd) {

            onSeasonEnd();

            return;
        }
      
        if (!isSeasonEnd)
        {
            playNextRound();
        }
   
    }



    void getFinalAward()
    {

        var left = ContractResultView.create(CookieForLeague.currentLeagueData.myContract);

        // Once the result view's button is enabled, the contract result is confirmed and the loop
        // resumes at onRoundEnd.
        left.onBtnEnableCallBack = () =>
        {
            left.onContinue();
            onRoundEnd();
        };
    }

    void showAssignSkillView() {
        LeagueStatusVO vo = CookieForLeague.currentLeagueData;
      
        var view = AssignSkillView.create();

        assignSkill(view);
       
        
    }


    /// <summary>
    /// Adds one skill after the delay, then adds another every 0.5 s while
    /// StatisticsUtil.enableSkills is above zero and isSKillFull is false; after that the loop
    /// resumes at onRoundEnd.
    /// </summary>
    void assignSkill(AssignSkillView view, float delay = 1.5f) {

        DelayCall.call((p) => {

            view.addSkill(0);

            log(">>> skillAdded end");

            if (StatisticsUtil.enableSkills > 0 && !StatisticsUtil.isSKillFull) {
                assignSkill(view, 0.5f);
            }
            else
            {
                onRoundEnd();
            }
            

        }, delay);
    }


    void transter() {

        // Stats are logged before the contract state changes.
        tryData();

        LeagueStatusVO vo = CookieForLeague.currentLeagueData;
        List<string> allLeague = LeagueConfProxy.instance.getLeagueIndexList();
        string nextLeague = allLeague[leagueOrder];
        leagueOrder++;
        if (leagueOrder >= LeagueConfProxy.instance.getLeagueIndexList().Count) {
            leagueOrder = 0;
        }

        new AddTeamInvitationCommand().exucte();

        // Integer Random.Range excludes its upper bound, so the index always falls within a
        // non-empty team list.
        TeamStatusVO teamVo = vo.teamsStatus[nextLeague][UnityEngine.Random.Range(0, vo.teamsStatus[nextLeague].Count)];
        new AddTeamInvitationCommand().addContract(vo, TeamsConfigProxy.instance.getTeamVOByID(teamVo.id));

        // Defaults to the contract just added, which is the last pending one; about 65% of the
        // time it is replaced by the pending contract for the current team.
        vo.nextContract = vo.pendingContracts[vo.pendingContracts.Count - 1];
     

        if (UnityEngine.Random.Range(0f, 1f) <= 0.65f)
        {
            vo.nextContract = vo.pendingContracts.Find(p => {
                return p.team == vo.myTeam;
            });

        }

        vo.myNationalTeam = TeamsConfigProxy.instance.nationalTeamList[UnityEngine.Random.Range(0, TeamsConfigProxy.instance.nationalTeamList.Count)].id;


        log(string.Format("joined club {0}({4}) in {1}    national team {2}({3})", vo.nextContract.team, LeagueConfProxy.instance.getLeagueVOByIndex(nextLeague).name, vo.myNationalTeam, TeamsConfigProxy.instance.getTeamVOByID(vo.myNationalTeam).name,
            TeamsConfigProxy.instance.getTeamVOByID(vo.nextContract.team).name));

        onRoundEnd();

    }

    void onSeasonEnd()
    {

        log("<color=green>" + string.Format("season end {0}", CookieForLeague.currentLeagueData.season) + "</color>");

        // startNewSeason, which restarts the match loop, runs 1.5 s after end-of-season handling.
        WorldSimulator.handleEndOfSeason();

        DelayCall.call((p)=> { 

        startNewSeason();

        }, 1.5f);


    }


    void startNewSeason()
    {
        LeagueStatusVO vo = CookieForLeague.currentLeagueData;

        List<CupStatusVO> allCops = CupSimulator.getAllJoinedCups(vo.myTeam);
        List<CupStatusVO> allNationalCups = CupSimulator.getAllJoinedCups(vo.myNationalTeam);

        allCops.AddRange(allNationalCups.ToArray());

        allCops.ForEach(p => {

            log("Joined cup " + p.info.name);

        });

        playNextRound();

    }




    /// <summary>
    /// Logs an error when the team's league schedule length differs from the configured round
    /// total, then logs league and cup placings, scorer and assist ranks, and the player's goals
    /// and assists.
    /// </summary>
    void tryData() {

        LeagueStatusVO vo = CookieForLeague.currentLeagueData;

        List<ScheduleVO> teamSchedules = StatisticsUtil.getLeagueTeamSchedule(vo.myTeam);
        StatisticsUtil.getTotalRecordInfo();

        List<HistroyVO> histrotyInfo = CookieForHistory.getHistory(vo.saveSlotID);

        if (teamSchedules.Count != LeagueConfProxy.instance.getLeagueVOByIndex(vo.myLeagueIndex).totalRounds)
        {
            Debug.LogError("error");

            if(teamSchedules.FindAll(p=>p.isDone).Count != LeagueConfProxy.instance.getLeagueVOByIndex(vo.myLeagueIndex).totalRounds) {
                Debug.LogError("error");
            }
        }

        log(string.Format("League:{0}   teamOrder:{1}  scorerOrder:{2}   assitOrder:{3}   goals:{4}  assits:{5}",
            LeagueConfProxy.instance.getLeagueVOByIndex(vo.myLeagueIndex).name, StatisticsUtil.teamOrder, StatisticsUtil.scorerOrder, StatisticsUtil.assistOrder,
            vo.playerGoals, vo.playerAssists));


        List<CupStatusVO> allCops = CupSimulator.getAllJoinedCups(vo.myTeam);
        List<CupStatusVO> allNationalCups = CupSimulator.getAllJoinedCups(vo.myNationalTeam);

        allCops.AddRange(allNationalCups.ToArray());

        allCops.ForEach(p =>
        {
            int myTeam = CupSimulator.getMyTeamByCup(p);
            string teamOrder = CupSimulator.getOrderName(CupSimulator.getOrder(CupSimulator.getMyTeamByCup(p),p));
            int scorerOrder = CupSimulator.scorerOrder(p.cupID, myTeam);
            int assistOrder = CupSimulator.assistOrder(p.cupID, myTeam);

                log(string.Format("Cup:{0}  teamOrder:{1}  scorerOrder:{2}   assitOrder:{3}   goals:{4}  assits:{5}",
           p.info.name, teamOrder, scorerOrder, assistOrder, p.playerGoals, p.playerAssists));

            List<ScheduleVO> sVos =  StatisticsUtil.getCupTeamSchedule(myTeam, p.cupID);

        });

    }

    void log(string s) {
        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>  " + s);
    }


    bool _destroyed = false;
    void OnDestroy() {
        _destroyed = true;
    }

}
