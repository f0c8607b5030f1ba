/*
 * Runs a career save's seasons: creating a new save, simulating every fixture the player's team is
 * not in, recording the player's own match, and rolling over to the next season with promotions
 * and relegations. Every method reads or changes CookieForLeague.currentLeagueData, whose
 * teamsStatus maps each league index to its teams' status. Each round, handleRestTeamsResults and
 * handleMyResult feed results through UpdateLeagueStatusCommand. Once the player's season is over,
 * handleEndOfSeason stores history, swaps in the next contract, moves teams between leagues and
 * saves.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// 模拟进行的所有的同分积分榜的更新 ，以及下赛季的联赛生成
/// </summary>
public class WorldSimulator
{
    public WorldSimulator()
    {
    }

    /// <summary>
    /// Builds a fresh save in slot saveSlotID. A bad team id, an empty name or an out-of-range slot
    /// only logs a warning and returns with nothing written.
    /// </summary>
    public static void initLeague(int saveSlotID ,int teamID,int myNation, string myPlayerName)
    {
        if (teamID <= 0)
        {
            Debug.LogWarning("inaviable team id " + teamID);
            return;
        }

        if (string.IsNullOrEmpty(myPlayerName))
        {
            Debug.LogWarning("inaviable playerName " + myPlayerName);
            return;
        }

        if (saveSlotID <0 || saveSlotID >= CookieForLeague.LEAGUE_DATA_NAMES.Count)
        {
            Debug.LogWarning("inaviable saveSlotID " + saveSlotID);
            return;
        }

        var key = CookieForLeague.getNameBySlotIndex(saveSlotID);
        var vo = new LeagueStatusVO();

        vo.saveSlotID = saveSlotID;
        var date = System.DateTime.Now;
        // Stored as month/day/year from the local clock, without zero padding.
        vo.date = date.Month + "/" + date.Day + "/" + date.Year;
        vo.season = 1;
        vo.round = 1;


        vo.myTeam = teamID;
        vo.myNationalTeam = 0;
        vo.myNation = myNation;
        vo.myPlayerName = myPlayerName;
        vo.myLeagueIndex = TeamsConfigProxy.instance.getTeamVOByID(teamID).initLeagueIndex;
        vo.joinNationalTeamLv = WCNeedLevel.getLevel(vo.myLeagueIndex);      


        vo.myContract = new ContractGenerator().generate(teamID, TeamsConfigProxy.instance.getTeamVOByID(teamID).initLeagueIndex);
        // Starting coin equals the first contract's transfer fee.
        vo.coin = vo.myContract.transterFee;


        vo.startYear = 2000+17;

        vo.skill = new PlayerSkillVO();

        // History for this slot is reset to an empty list.
        CookieForHistory.setHistory(vo.saveSlotID, new List<HistroyVO>());




        vo.records = new List<RoundRecords>();

        vo.energy = 6;

        vo.gotGems = vo.gems = 0;

        vo.finalAwardGot = false;

        vo.lastTrainTime = 0;

        vo.lastGotDailyAwardTime = 0;

        initTeamStatus(vo);

		// The national team is assigned at the start only when the required level is 1 or below.
		// Otherwise handleEndOfSeason assigns it once the player's level reaches
		// joinNationalTeamLv.
		if (vo.myNationalTeam == 0 && vo.joinNationalTeamLv <= 1)
		{
            vo.myNationalTeam = TeamsConfigProxy.instance.getNationalTeam(vo.myNation);
        }

      

        // The old slot data is deleted, the new data is made current, and cups are initialised,
        // all before createLeagueData writes the save.
        CookieForLeague.delete(key ,saveSlotID);
        CookieForLeague.setCurrentLeagueData(vo);
        CupSimulator.initCup();

        CookieForLeague.createLeagueData(vo,key);

        Debug.Log(">>>>>>>>>>>>>>>>>>>>>> init league "+vo.myPlayerName);
    }


    /// <summary>
    /// Puts every configured team whose initial league exists in the config into that league's list
    /// with zeroed stats. Teams without a valid league are left out.
    /// </summary>
    public static void initTeamStatus(LeagueStatusVO vo)
    {
        vo.teamsStatus = new Dictionary<string, List<TeamStatusVO>>();
        TeamsConfigProxy.instance.getTeamList().ForEach(delegate (TeamVO p)
        {
            var leagueIndex = p.initLeagueIndex;
            if (!string.IsNullOrEmpty(leagueIndex) && LeagueConfProxy.instance.getLeagueVOByIndex(leagueIndex) != null)
            {


                if (!vo.teamsStatus.ContainsKey(leagueIndex))
                {
                    vo.teamsStatus[leagueIndex] = new List<TeamStatusVO>();
                }

                var ts = new TeamStatusVO();
                ts.leagueIndex = leagueIndex;
                ts.id = p.id;
                resetTeamStatusVO(ts);
                vo.teamsStatus[leagueIndex].Add(ts);


            }

        });

        checkIsErrorForTeamNum(vo);
    }

    public static void resetTeamStatusVO(TeamStatusVO s)
    {
        s.draw = 0;
        s.win = 0;
        s.lose = 0;
        s.goals = 0;
        s.beGoals = 0;

        s.playedRound = 0;
        // Adds one goal counter per attacking player and one assist counter per midfield player,
        // in config order, so the indexes line up with the team's player lists.
        s.simpleRoundRecords = new List<SimpleRoundRecords>();
        s.aiPlayerGoals = new List<int>();
        TeamsConfigProxy.instance.getTeamVOByID(s.id).attackPlayers.ForEach(delegate (string pp)
        {
            s.aiPlayerGoals.Add(0);
        });

        s.aiPlayerAssits = new List<int>();

        TeamsConfigProxy.instance.getTeamVOByID(s.id).middlePlayers.ForEach(delegate (string pp)
        {
            s.aiPlayerAssits.Add(0);
        });

    }


    public static void simulateToMyStartRound()
    {
    }

    /// <summary>
    /// Searches only leagues whose key prefix before '_' matches the team's nation, and returns an
    /// empty string when the team is in none of them.
    /// </summary>
    public static  string getTeamLeagueIndex(int team)
    {
        var ls = CookieForLeague.currentLeagueData;
        foreach (var p in ls.teamsStatus.Keys)
        {
           
            int nation = TeamsConfigProxy.instance.getTeamVOByID(team).nationID;
            int league = int.Parse(p.Split(hen)[0]);
            if (nation == league)
            {
                int index = ls.teamsStatus[p].FindIndex(delegate (TeamStatusVO pp)
                {
                    return pp.id == team;
                });
                if (index >= 0)
                {
                    return p;                    
                }
            }
        }
        return  string.Empty;
    }

    // 模拟包括自己在内的所有的联赛进度
    public static void handleRestTeamsResults(int round)
    {
        var ls = CookieForLeague.currentLeagueData;
        var team = ls.myTeam;
        foreach (var p in ls.teamsStatus.Keys)
        {
            var list = LeagueEncounterUtil.getEncounterList(round, p);
            foreach (var pp in list)
            {
                // Fixtures that include the player's team are skipped here, because that result
                // arrives through handleMyResult.
                if (pp.team1 != team && pp.team2 != team)
                {
                    var r = QuickSimulateMatchUtil.getResult(pp.team1, pp.team2, true);
                    new UpdateLeagueStatusCommand().excute(r, ls);
                }
            }
        }

    }

    public static void handleMyResult(MatchResult myMatchResult,int round)
    {
        if (myMatchResult == null)
        {
            return;
        }

        var csd = CookieForLeague.currentLeagueData;
        

        if (csd == null)
        {
            Debug.LogWarning(" fatal error , data is broken !");
            return;
        }

        // Rejects rounds past the season: in a 38-round league, round 39 counts as ended and
        // nothing is recorded.
        if (isSeasonEnd(round, csd. myTeamStatus.leagueIndex))
        {
            Debug.LogWarning("round is bigger than maxRounds " + round);
            return;
        }

        var team = csd.myTeam;

        new UpdateLeagueStatusCommand().excute(myMatchResult, csd);


        var rr = new RoundRecords();

        rr.playerGoals = myMatchResult.playerGoals;
        rr.playerMiss = myMatchResult.playerMiss;
        rr. freeKickGoal = myMatchResult.freeKickGoal;
        rr.freeKickMiss = myMatchResult.freeKickMiss;
        rr.keyGoals =myMatchResult.keyGoal;
        rr.assist = myMatchResult.playerAssist;
        rr.passFail = myMatchResult.passFail;
        rr.passSucess = myMatchResult.passSucess;
        rr.dribbleSuccess = myMatchResult.dribbleSucess;
        rr.dribbleFail = myMatchResult.dribbleFail;
        rr.isStarMan = myMatchResult.isManOfMatch;

        rr.myTeam = team;
        rr.opponentTeam = myMatchResult.team1 == team ? myMatchResult.team2 : myMatchResult.team1;
        rr.isHome = myMatchResult.team1 == team;
        rr.round = round;
        // A win gives 3 points, a draw 1 and a loss 0.
        if (myMatchResult.isWin(team))
        {
            rr.points = 3;
        }
        if (myMatchResult.isLose(team))
        {
            rr.points = 0;
        }
        if (myMatchResult.isDraw(team))
        {
            rr.points = 1;
        }

        rr.myTeamGoals = myMatchResult.team1 == team ? myMatchResult.team1Goals : myMatchResult.team2Goals;
        rr.opponentGoals = myMatchResult.team1 == team ? myMatchResult.team2Goals : myMatchResult.team1Goals;

        csd.records.Add(rr);

        LeagueClothesSession.myKit = LeagueClothesSession.enemeyKit = 0;

      
    }



    public static List<MatchResult> getMatchResults(int round, string leagueIndex)
    {
        var csd = CookieForLeague.currentLeagueData;

        var list = csd.teamsStatus[leagueIndex];

        var result = new List<MatchResult>();
        for (int i = 0; i < list.Count; i++)
        {
            var rr = list[i].simpleRoundRecords.Find(delegate (SimpleRoundRecords p)
            {
                return p.round == round;
            });

            // Only the home side's record becomes a MatchResult, so a fixture held in both teams'
            // records is listed once.
            if (rr==null || !rr.isHome)
            {
                continue;
            }
            var mr = new MatchResult();
            mr.team1 = rr.myTeam;
            mr.team2 = rr.opponentTeam;
            mr.team1Goals = rr.myTeamGoals;
            mr.team2Goals = rr.opponentGoals;
            result.Add(mr);
            


        }
        return result;
    }

    public static bool isSeasonEnd(int round, string leagueIndex)
    {
        // A season ends once round reaches totalRounds + 1, for example round 39 of a 38-round
        // league.
        return round >= LeagueConfProxy.instance.getLeagueVOByIndex(leagueIndex).totalRounds + 1;
    }


    /// <summary>
    /// True only when every league in the save has ended at this round; with no leagues at all, it
    /// is true.
    /// </summary>
    public static bool isAllLeagueEnd(int round)
    {
        var csd = CookieForLeague.currentLeagueData;
        foreach (var key in csd.teamsStatus.Keys)
        {
            if (!isSeasonEnd(round, key))
            {
                return false;
            }
        }
        return true;
    }

    public static bool isMySeasonEnd
    {
        get
        {
            var csd = CookieForLeague.currentLeagueData;
            return csd.round >= LeagueConfProxy.instance.getLeagueVOByIndex(csd.myLeagueIndex).totalRounds+1;
        }
    }

    public static void handleEndOfSeason()
    {
        // History is written first, while round still points past the finished season. If the
        // season has not ended, recordMyHistroy logs a warning and writes no history.
        recordMyHistroy();

        var csd = CookieForLeague.currentLeagueData;
        // nextContract must already be set. Its team becomes the player's team, and the field is
        // cleared after its contract has been copied in.
        var team = csd.nextContract.team;

        csd.season++;
        csd.round = 1;
        csd.myTeam = team;

        csd.records.Clear();
        csd.expectTeams.Clear();
        csd.mails.Clear();
		csd.pendingContracts.Clear();

        csd.myContract = csd.nextContract.contract.clone();
        csd.nextContract = null;


        csd.finalAwardGot = false;
                
        csd.finishContract = false;


        
        // Coin grows by the new contract's transfer fee.
        csd.coin += csd.myContract.transterFee;
		if (csd.myNationalTeam == 0 && ExpUtil.currentLevel >= csd.joinNationalTeamLv)
		{
            csd.myNationalTeam = TeamsConfigProxy.instance.getNationalTeam(csd.myNation);
		}

		


        CupSimulator.initCup();

        // Teams are moved between leagues before myLeagueIndex is looked up, so the player's
        // league reflects any promotion or relegation of the new team.
        setUpAndDownteams();

        csd.myLeagueIndex = getTeamLeagueIndex(team);

		if (!GameConfig.AUTO_PLAY)
		{
            Debug.Log(">>> new season " + csd.season + "  with team:" + csd.myTeam + "  " + csd.myLeagueIndex);
        }

        new HandleMailCommand().excute(false);

        CookieForLeague.saveCurrentLeague(true);
    }


    private static void setUpAndDownteams()
    {
        var ld = CookieForLeague.currentLeagueData;


        var ts = new List<TeamStatusVO>();

        foreach (var key in ld.teamsStatus.Keys)
        {
            var t = ld.teamsStatus[key];
            for (var i = 0; i < t.Count; ++i)
            {
                // A top league's upLeagueIndex is its own index, so a promoted team there stays
                // where it is; a relegated team in a bottom league likewise stays.
                if (StatisticsUtil.isInUpgrade(t[i].id))
                {
                    t[i].leagueIndex = LeagueConfProxy.instance.getLeagueVOByIndex(t[i].leagueIndex).upLeagueIndex;
                }
                else if (StatisticsUtil.isInDegrade(t[i].id))
                {
                    t[i].leagueIndex = LeagueConfProxy.instance.getLeagueVOByIndex(t[i].leagueIndex).downLeagueIndex;
                }


                    ts.Add(t[i]);
            }
        }


        // Copying the keys first keeps the loop from replacing values in the dictionary while
        // enumerating it.
        var keys = new List<string>(ld.teamsStatus.Keys);
        foreach ( var key in keys)
        {
            ld.teamsStatus[key] = new List<TeamStatusVO>();
        }

        // Each team goes into the list for its updated leagueIndex with its stats reset. Every
        // target league must already be a key in teamsStatus.
        ts.ForEach(delegate (TeamStatusVO p)
        {
            var t = ld.teamsStatus[p.leagueIndex];
            resetTeamStatusVO(p);
            t.Add(p);
        
        });

        checkIsErrorForTeamNum(ld);
    }

    /// <summary>
    /// Runs only in the editor, and logs any league whose team count differs from its configured
    /// teamNum.
    /// </summary>
    static void checkIsErrorForTeamNum(LeagueStatusVO statusVO)
    {
        if (Application.isEditor)
        {
            foreach (var key in statusVO.teamsStatus.Keys)
            {
                if (statusVO.teamsStatus[key].Count != LeagueConfProxy.instance.getLeagueVOByIndex(key).teamNum)
                {
                    Debug.LogError("fatal error " + key + "'s team num " + statusVO.teamsStatus[key].Count + "/" + LeagueConfProxy.instance.getLeagueVOByIndex(key).teamNum);
                }
            }
        }
    }

    private static char hen = '_';
    private static void recordMyHistroy()
    {
        var csd = CookieForLeague.currentLeagueData;

        if (csd.round <= LeagueConfProxy.instance.getLeagueVOByIndex(csd.myTeamStatus.leagueIndex).totalRounds)
        {
            Debug.LogWarning("season " + csd.season + " is in round " + csd.round + " ,cant start next season");
            return;
        }

        var hv = MakeHistroyVOUtil.make(csd);
        var list = CookieForHistory.getHistory(CookieForLeague.currentLeagueData.saveSlotID);
        // An existing entry for the same season is replaced, with a warning, instead of being
        // added twice.
        int hIndex = list.FindIndex(delegate (HistroyVO pp)
        {
            return pp.season == hv.season;
        });
        if (hIndex >= 0)
        {
            list[hIndex] = hv;
            Debug.LogWarning("histroy repeat " + hv.season);
        }
        else
        {
            list.Add(hv);
        }

        CookieForHistory.setHistory(csd.saveSlotID, list);
    }
}
