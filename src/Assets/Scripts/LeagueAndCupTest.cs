/*
 * Manual test harness for league and cup simulation: Start builds a new league and cup state, and
 * key presses in Update drive it. N plays the player's next round with a forced win, M asks
 * SkipMatchComp to simulate the next match, and S logs the previous round's pairings and results
 * along with the player's league schedule. showInitInfo and showSchedule print configuration and
 * fixture data.
 */
using UnityEngine;
using System.Collections.Generic;


public class TestLeagueAndCup : MonoBehaviour
{

    SkipMatchComp _skiper;

    void Start()
    {


        _skiper = GetComponent<SkipMatchComp>();

        WorldSimulator.initLeague(0, 908, 10042, "Hunter");
        CookieForLeague.setCurrentLeauge(0);
        CupSimulator.initCup();
        QuickSimulateMatchUtil.initRandom();

        
    }


    void showInitInfo() {

        LeagueStatusVO my = CookieForLeague.currentLeagueData;

        Debug.Log("league total rounds: " + LeagueConfProxy.instance.getLeagueVOByIndex(my.myTeamStatus.leagueIndex).totalRounds);
        Debug.Log("cup1 total rounds: " + CupSimulator.myCupStatus(my.cupStatus[0].cupID).info.totalRounds);


        var vo = my.cupStatus[0];
        // Logs each group's teams; the separator line is printed before every team rather than
        // once per group.
        for (int i = 0; i < vo.info.groupNumInGroupStage;i++) {
            
          List<TeamStatusVO> res = CupSimulator.getGroupStageTeams(i, vo, true);

            res.ForEach(p => {

                Debug.Log(i + "---------------------------------------");

                Debug.Log("         " +p.id);

            });

        
        }


    }

    void showSchedule() {


        LeagueStatusVO my = CookieForLeague.currentLeagueData;

        List<ScheduleVO> teamSchedules = StatisticsUtil.getLeagueTeamSchedule(my.myTeam);

       foreach(var p in teamSchedules) {

            // Each line reads round >>> team1 - team2, with the score added only for finished
            // matches.
            string log = p.round +" >>> ";

            log += p.team1 + " - " + p.team2;

            if (p.isDone) {
                log += "     " + p.team1Goals+":"+p.team2Goals;
            }
            Debug.Log(log);
        }


    }

	// Update is called once per frame
	void Update ()
	{
	    if (Input.GetKeyDown(KeyCode.N))
	    {
	        //next
	        manuSkip();

        }

        if (Input.GetKeyDown(KeyCode.M))
        {
            //match
            _skiper.simNextMatch(null);
        }

        if (Input.GetKeyDown(KeyCode.S)) {

            // Both the pairings and the results use round - 1, so the two lists cover the same
            // round.
            var res1 = LeagueEncounterUtil.getEncounterList(CookieForLeague.currentLeagueData.round - 1, CookieForLeague.currentLeagueData.myLeagueIndex);

            res1.ForEach(p => {

                Debug.Log(p.team1 + " ------ " + p.team2);

            });

            Debug.Log("-------------------------------------------------");

            var res2 = WorldSimulator.getMatchResults(CookieForLeague.currentLeagueData.round - 1, CookieForLeague.currentLeagueData.myLeagueIndex);


            res2.ForEach(p => {

                Debug.Log(p.team1 + " : "+ p.team2);

            });

            showSchedule();

        }


    }


    void manuSkip() {

        LeagueStatusVO vo = CookieForLeague.currentLeagueData;


        new SimulateNoMeCupsBeforeRoundCommand().excute(false);

        Debug.Log("start round " + vo.round);



        // This only logs when the player's season, all cups and the whole league season have
        // ended; the round still goes ahead.
        if (WorldSimulator.isMySeasonEnd && CupSimulator.isAllCupEnd && vo.isAllSeasonEnd)
        {
            Debug.Log("all end");
        }

       EncounterVO myEvo = AllEncounterUtil.getEncounterVO(vo.myTeam, vo.round, vo.myTeamStatus.leagueIndex, true);

       // A null encounter means the player's team has no match this round; control passes to
       // SkipNoMeRound, whose callback calls manuSkip again.
       if(myEvo == null) {
            //我的团队轮空
            Debug.Log("start to skip ");
           
            SkipNoMeRound.create(() => {
                this.manuSkip();
            });
            return;
        }

        LeagueSession.instance.evo = myEvo;



        // The simulated score is then overwritten so that the player's team always wins, scoring 2
        // to 4 goals against 0 or 1, because integer Random.Range excludes its maximum.
        MatchResult result = QuickSimulateMatchUtil.getResult(myEvo.team1, myEvo.team2, true, false);

        if (result.team1 == myEvo.myTeam)
        {
            result.team1Goals = UnityEngine.Random.Range(2, 5);
            result.team2Goals = UnityEngine.Random.Range(0, 2);
        }
        else
        {
            result.team2Goals = UnityEngine.Random.Range(2, 5);
            result.team1Goals = UnityEngine.Random.Range(0, 2);
        }

        // League and cup matches go to different round handlers; the cup path also needs the cup's
        // current round from its status.
        if (LeagueSession.instance.evo.isLeague)
        {
            HandleEndOfLeagueRoundThread.run(result, vo.round, ()=> {

                Debug.Log("league round end " + vo.round);

            },false, false);
        }
        else
        {

            CupStatusVO cvo = CupSimulator.getCupStatusVO(myEvo.cupID);

            HandleEndOfCupRoundThread.run(result, LeagueSession.instance.evo.cupID, cvo.round,()=> {

                Debug.Log("cup round end " + cvo.round);

            },false, false);
        }

    }

   

}
