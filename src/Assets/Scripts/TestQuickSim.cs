/*
 * Timing test that sets up a league and cup, then waits 2 s. It then takes each team in
 * teamsStatus, fetches that team's encounter list for index 1, quick-simulates every encounter
 * that does not involve myTeam, and applies each result to the league status. The elapsed real
 * seconds are logged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestQuickSim : MonoBehaviour {

    // Use this for initialization
    IEnumerator Start () {

        WorldSimulator.initLeague(0, 6, 1,"Hunter");
        CookieForLeague.setCurrentLeauge(0);
        CookieForLeague.currentLeagueData.myNationalTeam = 10000;

        CupSimulator.initCup();
        QuickSimulateMatchUtil.initRandom();
        yield return new WaitForSeconds(2);
        // realtimeSinceStartup ignores timeScale, and only the test() call is timed.
        float startTime = Time.realtimeSinceStartup;
        test();
        Debug.Log(Time.realtimeSinceStartup - startTime);
    }

    void test()
    {
        
        var lsm = CookieForLeague.currentLeagueData;
        var teamA = lsm.myTeam;


        var teamEncounterIndex = 1;
        foreach (var teamId in lsm.teamsStatus.Keys)
        {
            var encounterList = LeagueEncounterUtil.getEncounterList(teamEncounterIndex, teamId);
            foreach(var encounter in encounterList)
            {
                // Any encounter involving the player's team is skipped, so only other teams'
                // matches are simulated.
                if(encounter.team1!=teamA && encounter.team2 != teamA)
                {
                    var result = QuickSimulateMatchUtil.getResult(encounter.team1, encounter.team2, true, false);
                    new UpdateLeagueStatusCommand().excute(result, lsm);
                }
            }
        }
    }
}
