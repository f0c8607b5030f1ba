/*
 * Fast-forwards the league and cup rounds the player does not take part in, behind a loading
 * screen, then runs a callback. create refuses to make a second one while instance is set. Start
 * records the starting round and a progress target, then calls check. check ends with onAllDone if
 * the player has a league encounter this round or all seasons and cups have ended. Otherwise
 * simuNextRound resolves cup rounds without the player and passes the league round to
 * HandleEndOfLeagueRoundThread, whose callback calls check again. onAllDone saves if anything was
 * simulated and destroys the object.
 */
using UnityEngine;
using System;

public class SkipNoMeRound : MonoBehaviour
{
    public static SkipNoMeRound instance;
    private Action callBack;

    private StageLoading _loading;
    private int _startRound;
    private int maxRounds;

    private bool anyChange;

    public SkipNoMeRound()
    {

    }

    public static SkipNoMeRound create(Action callBack)
    {
        if(instance != null)
        {
            Debug.LogError("there have been a SkipNoMeRound");
            // The callback is not kept and null is returned, so callers get no component back.
            callBack = null;
            return null;
        }
        
        SkipNoMeRound obj = new GameObject("SkipNoMeRound").AddComponent<SkipNoMeRound>();
        obj.callBack = callBack;
        return obj;
    }

    void Awake()
    {
        // Awake sets instance as soon as AddComponent runs, before create returns.
        instance = this;
    }

    // Use this for initialization
    void Start ()
    {
        _startRound = CookieForLeague.currentLeagueData.round;
        int nextRound = CupSimulator.getMyNextCupsLeagueRound();
        // The progress target is the later of the player's next cup round and the league's last
        // round.
        maxRounds = Mathf.Max(nextRound, LeagueConfProxy.instance.maxRounds);
        _loading = StageLoading.create(LM.getText("simuEndSeason" , new object[]{ "1%"}));
        check();
    }

    private void simuNextRound()
    {
        anyChange = true;
        LeagueStatusVO vo = CookieForLeague.currentLeagueData;
        vo.cupStatus.ForEach((p) =>
        {
            int cupsLeagueRound = CupSimulator.getCupRoundByLeagueRound(vo.round, p.info);
            if (cupsLeagueRound != 0 && p.round == cupsLeagueRound)
            {
                var vos = CupEncounterUtil.getEncounterList(cupsLeagueRound, p);
                int myTeam = CupSimulator.getMyTeamByCup(p);
                var myVo = vos.Find((q) =>
                {
                    return q.team1 == myTeam || q.team2 == myTeam;
                });

                if (myVo == null)
                {
                    CupSimulator.handleRestTeamsResults(cupsLeagueRound, p.cupID);
                    CupSimulator.handleEndOfRound(p);
                }
                else
                {
                    Debug.LogError("SkipNoMeRound have my Team " + p.cupID + "  " + cupsLeagueRound);
                }
            }
        });

        // check runs again from this callback, so rounds are simulated one at a time until a stop
        // condition holds.
        HandleEndOfLeagueRoundThread.run(null, vo.round, () =>
        {
            check();
        }, false);
        
        // Progress as a share of rounds done; for example, start 10, target 30 and round 15 give
        // 25%.
        float ratio = (vo.round - _startRound) * 1f / (maxRounds - _startRound);
        _loading.updateMsg(LM.getText("simuEndSeason", new object[] { (int)(ratio * 100) + "%" }));
    }

    private void check()
    {
        LeagueStatusVO vo = CookieForLeague.currentLeagueData;
        EncounterVO encounterVO = AllEncounterUtil.getEncounterVO(vo.myTeam, vo.round, vo.myLeagueIndex, true);
        // A non-null encounter means the player plays this round, so skipping stops here.
        if (encounterVO != null)
        {
            onAllDone();
        }
        else if (vo.isAllSeasonEnd && CupSimulator.isAllCupEnd)
        {
            onAllDone();
        }
        else
        {
            simuNextRound();
        }
    }

    private void onAllDone()
    {
        // The callback runs before the save and the Destroy.
        if(callBack != null)
        {
            callBack();
        }

        if (anyChange)
        {
            CookieForLeague.saveCurrentLeague();
        }
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        callBack = null;
        // The loading screen is removed whenever this object is destroyed.
        if (_loading != null)
        {
            Destroy(_loading.gameObject);
        }
        // Clearing instance lets a later create succeed.
        instance = null;
    }
}
