/*
 * Computes league standings, scorer and assist leaderboards, schedules, achievement checks and a
 * market value from the current career save in CookieForLeague.currentLeagueData. Team details
 * come from TeamsConfigProxy and league or cup rules from LeagueConfProxy and CupConfProxy.
 * Ranking helpers copy the per-league team status into fresh lists and sort them by weighted
 * scores, and the rank properties then search those lists for the player's club or the player's
 * own entry. Every member reads the shared save at call time, and nothing is cached between calls.
 * Career totals and market value combine archived seasons from CookieForHistory with a snapshot of
 * the live season.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds only static helpers; the public constructor creates an instance with no state.
/// </summary>
public class StatisticsUtil
{


	public StatisticsUtil ()
	{
    }

    /// <summary>
    /// Returns a new list of the league's teams in table order. Each team scores points*100000 plus
    /// goal difference, plus 0.1 for the player's club, and higher scores come first. For example,
    /// 10 points with +3 scores 1000003 and outranks 9 points with +50 at 900050, so points decide
    /// unless the goal difference gap reaches 100000. List.Sort is not stable, so teams with equal
    /// scores may come out in any order.
    /// </summary>
    public  static List<TeamStatusVO> getSortedTeams(string leagueIndex){
        LeagueStatusVO cla=CookieForLeague.currentLeagueData;
        List<TeamStatusVO> ctl=new List<TeamStatusVO>();
        // Copies entries one by one so the in-place sort below reorders only this list and not the
        // saved one.
        for(int i=0;i<cla.teamsStatus[leagueIndex].Count;i++){
            ctl.Add(cla.teamsStatus[leagueIndex][i]);
        }
	    ctl.Sort(delegate(TeamStatusVO p1, TeamStatusVO p2) {
	        float v1=p1.points*100000;
	        float v2=p2.points*100000; 
	        v1+=p1.goals-p1.beGoals;
	        v2+=p2.goals-p2.beGoals;  
	        v1+=(p1.id==cla.myTeam?0.1f:0);
	        v2+=(p2.id==cla.myTeam?0.1f:0);
	        if (v1 > v2) return -1;
	        else if (v1 < v2) return 1;
	        else return 0;
	    });
        return  ctl;
    }

    /// <summary>
    /// Makes the same copy but orders it by each team's configured ability, highest first; equal
    /// abilities come out in no fixed order.
    /// </summary>
    public  static List<TeamStatusVO> getSortedTeamsByAbility(string leagueIndex){
        LeagueStatusVO cla=CookieForLeague.currentLeagueData;
        List<TeamStatusVO> ctl=new List<TeamStatusVO>();
        for(int i=0;i<cla.teamsStatus[leagueIndex].Count;i++){
            ctl.Add(cla.teamsStatus[leagueIndex][i]);
        }
	    ctl.Sort(delegate(TeamStatusVO p1, TeamStatusVO p2) {
	        float v1=TeamsConfigProxy.instance.getTeamVOByID(p1.id).ability;
	        float v2=TeamsConfigProxy.instance.getTeamVOByID(p2.id).ability;
	        if (v1 > v2) return -1;
	        else if (v1 < v2) return 1;
	        else return 0;
	    });
        return  ctl;
    }

    //获取军名次

    public static int getTeamOrder(int teamID, List<TeamStatusVO> sortedTeams = null)
    {
        // Returns the 1-based table position of a team within its own league, found through
        // WorldSimulator. Callers ranking many teams can pass a list from getSortedTeams to avoid
        // one sort per call. That list must come from the team's league for the search to find it.
        // A team not in the list gets 1.
        LeagueStatusVO cla = CookieForLeague.currentLeagueData;
        string leagueIndex = WorldSimulator.getTeamLeagueIndex(teamID);
        if (sortedTeams == null)
            sortedTeams = getSortedTeams(leagueIndex);

        for (int i = 0; i < sortedTeams.Count; i++)
        {
            if (sortedTeams[i].id == teamID)
            {
                return i + 1;
            }
        }
        return 1;
    }

    /// <summary>
    /// Builds one league's goal leaderboard by pairing each AI team's attackPlayers[i] with
    /// aiPlayerGoals[i]. The human player is added only when leagueIndex is the player's league.
    /// Anyone with zero goals is left out, so an empty result means nobody has scored. Passing sort
    /// as false returns unsorted entries, so a caller can merge lists and call sortPlayerByGoals
    /// once.
    /// </summary>
    public  static List<PlayerScoreVO> getTopScores(string leagueIndex, bool sort = true)
    {

        LeagueStatusVO cla = CookieForLeague.currentLeagueData;
        List<PlayerScoreVO> ctl = new List<PlayerScoreVO>();
        foreach (TeamStatusVO tsv in cla.teamsStatus[leagueIndex])
        {
            for (int i = 0; i < tsv.aiPlayerGoals.Count; i++)
            {
                // Assumes attackPlayers holds a name for every index of aiPlayerGoals.
                var name = TeamsConfigProxy.instance.getTeamVOByID(tsv.id).attackPlayers[i];
                var goal = tsv.aiPlayerGoals[i];

                var vo = new PlayerScoreVO();
                vo.name = name;
                vo.team = tsv.id;
                vo.goals = goal;
                if (vo.goals > 0)
                {
                    ctl.Add(vo);
                }
            }
        }
        if (cla.myLeagueIndex == leagueIndex)
        {
            var pvo = new PlayerScoreVO();
            pvo.name = cla.myPlayerName;
            pvo.team = cla.myTeam;
            pvo.goals = cla.playerGoals;
            pvo.isPlayer = true;
            if (pvo.goals > 0)
            {
                ctl.Add(pvo);
            }
        }
        if (sort)
            sortPlayerByGoals(ctl);
        return ctl;
    }

    /// <summary>
    /// Sorts in place by goals, highest first. Each entry scores goals*10, plus 1 if its team is
    /// the player's club and plus 1 if it is the player's national team. The bonus is at most 2, so
    /// it only reorders equal goal counts. For example, 5 goals at the player's club scores 51 and
    /// goes above 5 goals elsewhere at 50, while 4 goals with both bonuses scores 42 and stays
    /// below both.
    /// </summary>
    public static void sortPlayerByGoals(List<PlayerScoreVO> arr)
    {
        var cla = CookieForLeague.currentLeagueData;
        arr.Sort(delegate(PlayerScoreVO p1, PlayerScoreVO p2)
        {
            int v1 = p1.goals * 10;
            int v2 = p2.goals * 10;

            if (p1.team == cla.myTeam)
            {
                v1++;
            }

            if (p2.team == cla.myTeam)
            {
                v2++;
            }


            if (p1.team == cla.myNationalTeam)
            {
                v1++;
            }

            if (p2.team == cla.myNationalTeam)
            {
                v2++;
            }
            if (v1 > v2) 
                return -1;    
            else if (v1 < v2)
                return 1;
            else 
                return 0;
        });
    }


    //我是否射夺冠
    public static bool isTopScorer
    {
        get
        {
            // True when the human player's goal count equals the top entry's in the player's
            // league, so a shared first place counts. A goalless player has no entry and gets
            // false.
            LeagueStatusVO cla=CookieForLeague.currentLeagueData;
		    var arr=getTopScores(cla.myTeamStatus.leagueIndex);
            // An empty leaderboard would make arr[0] throw below.
            if (arr.Count == 0) return false;  //可能是0
            var pvo = arr.Find(p => p.isPlayer);

            if (pvo != null) 
            {

                if (pvo.goals == arr[0].goals)
                    return true;

            }
            return false;                    
        }
    }




    /// <summary>
    /// Builds the assist leaderboard in the same way as getTopScores, pairing middlePlayers names
    /// with aiPlayerAssits by index. Entries with zero assists are dropped, and the goals field
    /// inherited from PlayerScoreVO stays 0. The indexing assumes middlePlayers and aiPlayerAssits
    /// have an entry for every index of aiPlayerGoals.
    /// </summary>
    public static List<PlayerAssitVO> getTopAssister(string leagueIndex, bool sort = true)
    {
        var cla = CookieForLeague.currentLeagueData;   
        var ctl = new List<PlayerAssitVO>();
        foreach (TeamStatusVO tsv in cla.teamsStatus[leagueIndex])
        {
            var tvo = TeamsConfigProxy.instance.getTeamVOByID(tsv.id);
            for (int i = 0; i < tsv.aiPlayerGoals.Count; i++)
            {
                var name = tvo.middlePlayers[i];
                var assit = tsv.aiPlayerAssits[i];

                var vo = new PlayerAssitVO();
                vo.name = name;
                vo.team = tsv.id;
                vo.assits = assit;
                if (vo.assits > 0)
                {
                    ctl.Add(vo);
                }
            }



        }
        if (cla.myLeagueIndex == leagueIndex)
        {
            var pvo = new PlayerAssitVO();
            pvo.name = cla.myPlayerName;
            pvo.team = cla.myTeam;
            pvo.assits = cla.playerAssists;
            pvo.isPlayer = true;
            if (pvo.assits > 0)
            {
                ctl.Add(pvo);

            }
        }

        if (sort)
            sortPlayerByAssits(ctl);

        return ctl;
    }

    /// <summary>
    /// Applies the sortPlayerByGoals weighting to assists: assists*10 plus up to 2 for the player's
    /// club and national team. For example, 3 assists at the player's club scores 31 and goes above
    /// 3 assists elsewhere at 30.
    /// </summary>
    public static void sortPlayerByAssits(List<PlayerAssitVO> arr)
    {

        var cla = CookieForLeague.currentLeagueData;
        arr.Sort(delegate(PlayerAssitVO p1, PlayerAssitVO p2)
        {
            int v1 = p1.assits * 10;
            int v2 = p2.assits * 10;

            if (p1.team == cla.myTeam)
            {
                v1++;
            }

            if (p2.team == cla.myTeam)
            {
                v2++;
            }


            if (p1.team == cla.myNationalTeam)
            {
                v1++;
            }

            if (p2.team == cla.myNationalTeam)
            {
                v2++;
            }
                
            if (v1 > v2) 
                return -1;
            else if (v1 < v2)
                return 1;
            else 
                return 0;
        });
    }

    //小王名次
    public static int  assistOrder
    {
        // Returns the player's 1-based position in the assist ranking of the player's league, or
        // -1 when the player has no entry, which is the case with zero assists.
        get
        {
            LeagueStatusVO cla=CookieForLeague.currentLeagueData;
		    var arr=getTopAssister(cla.myTeamStatus.leagueIndex);

            int index = arr.FindIndex(p => p.isPlayer);
            if (index >= 0) 
                return index+1;
            return -1;                    
        }
    }

    //前锋名次
    public static int scorerOrder
    {
        // Goal counterpart of assistOrder: returns the 1-based position, or -1 when the player has
        // no goals and so no entry.
        get
        {
            LeagueStatusVO cla = CookieForLeague.currentLeagueData;
            var arr = getTopScores(cla.myTeamStatus.leagueIndex);
            var pvo = arr.Find(p => p.isPlayer);
            if (pvo == null)
                return -1;
            else return arr.IndexOf(pvo) + 1;

        }
    }

    //获取军名次
    public static int  teamOrder
    {
        // Returns the player's club position in the table of the league recorded in myTeamStatus,
        // falling back to 1 if the club is not found.
        get
        {
            LeagueStatusVO cla=CookieForLeague.currentLeagueData;
            var arr=getSortedTeams(cla.myTeamStatus.leagueIndex);
            for(int i=0;i<arr.Count;i++){
                if(arr[i].id==cla.myTeam){
                    return i+1;
                }
            }
            return 1;
        }
    }



    /// <summary>
    /// Maps each team status of the league, in saved order, to its config TeamVO.
    /// </summary>
    public static List<TeamVO> getTeamList(string leagueIndex)
    {

        LeagueStatusVO cla = CookieForLeague.currentLeagueData;
        var tsv = cla.teamsStatus[leagueIndex];
        var res = new List<TeamVO>();
        tsv.ForEach(p => res.Add(TeamsConfigProxy.instance.getTeamVOByID(p.id)));
        return res;
    }

    /// <summary>
    /// Does the same for every league in teamsStatus and appends the results in key enumeration
    /// order, which Dictionary does not specify.
    /// </summary>
    public static List<TeamVO> getAllTeamList()
    {
        var res = new List<TeamVO>();
        LeagueStatusVO cla = CookieForLeague.currentLeagueData;
        foreach (var index in cla.teamsStatus.Keys)
        {
            var tsv = cla.teamsStatus[index];
            tsv.ForEach(p => res.Add(TeamsConfigProxy.instance.getTeamVOByID(p.id)));
        }
        return res;
    }


    /// <summary>
    /// Builds one entry per league round, from 1 to totalRounds. Played rounds come from the team's
    /// simpleRoundRecords and future ones from LeagueEncounterUtil. team1 is always the home side,
    /// so an away record is flipped. A round with neither a record nor an encounter keeps team ids
    /// of 0 and is skipped, so the list can be shorter than totalRounds. A national team gets a
    /// warning and an empty list.
    /// </summary>
    public static List<ScheduleVO> getLeagueTeamSchedule(int teamID) //获取联赛模式的我的赛程
    {

        var ctl = new List<ScheduleVO>();
        LeagueStatusVO cla = CookieForLeague.currentLeagueData;
        if (!TeamsConfigProxy.instance.getTeamVOByID(teamID).isNationalTeam)
        {

            var leagueIndex = WorldSimulator.getTeamLeagueIndex(teamID);
            // Assumes the team is present in its own league's status list.
            var tsv = cla.teamsStatus[leagueIndex].Find(p => p.id == teamID);

            for (int i = 0; i < LeagueConfProxy.instance.getLeagueVOByIndex(leagueIndex).totalRounds; i++)
            {
                var vo = new ScheduleVO();
                vo.leagueIndex = leagueIndex;
                int week = i + 1;
                var srr = tsv.simpleRoundRecords.Find(p => p.round == week);
                if (srr != null)
                {
                    // Example: an away record with myTeam 7, opponent 3 and a 2–1 score becomes
                    // team1 3, team2 7, team1Goals 1, team2Goals 2.
                    vo.team1 = srr.isHome ? srr.myTeam : srr.opponentTeam;
                    vo.team2 = !srr.isHome ? srr.myTeam : srr.opponentTeam;
                    vo.team1Goals = srr.isHome ? srr.myTeamGoals : srr.opponentGoals;
                    vo.team2Goals = !srr.isHome ? srr.myTeamGoals : srr.opponentGoals;
                    vo.isDone = true;
                    vo.round = srr.round;
                }
                else
                {  //查询未来的
                    var evo = LeagueEncounterUtil.getEncounterVO(teamID, week, leagueIndex);
                    if (evo != null)
                    {
                        vo.team1 = evo.team1;
                        vo.team2 = evo.team2;
                        vo.isDone = false;
                        vo.round = week;
                    }
                }

                // Ids left at 0 mean neither source filled this round.
                if (vo.team1 != 0 && vo.team2 != 0)
                {
                    ctl.Add(vo);
                }
            }
        }
        else
        {
            Debug.LogWarning("ask for a national team's league ???");
        }

        return ctl;
    }


    /// <summary>
    /// Lists one team's matches in one cup: first every played round from the team's records, then
    /// pending encounters from the cup's current round onward. Each entry keeps the cup round and
    /// the matching league round from CupSimulator, and leaves leagueIndex unset so isLeague is
    /// false. Rounds with no encounter are omitted. If the team is in no cup with that id, the list
    /// is empty.
    /// </summary>
    public static List<ScheduleVO> getCupTeamSchedule(int teamID, int cupID)//获取杯赛的我的赛程
    {

        var res = new List<ScheduleVO>();
        LeagueStatusVO cla = CookieForLeague.currentLeagueData;

        var cups = CupSimulator.getCupsOfTeam(teamID);
        cups.ForEach(cvo =>
        {

            if (cvo.cupID == cupID)
            {

                var tsv = cvo.teamsStatus.Find(p => p.id == teamID);
                if (tsv != null)
                {
                    for (int i = 0; i < tsv.simpleRoundRecords.Count; i++)
                    {
                        var vo = new ScheduleVO();
                        vo.cupID = cvo.cupID;
                        vo.cupRound = tsv.simpleRoundRecords[i].round;
                        vo.round =    CupSimulator.getLeagueRoundByCupRound(vo.cupRound, cvo.info);

                        var srr = tsv.simpleRoundRecords[i];
                        vo.team1 = srr.isHome ? srr.myTeam : srr.opponentTeam;
                        vo.team2 = !srr.isHome ? srr.myTeam : srr.opponentTeam;
                        vo.team1Goals = srr.isHome ? srr.myTeamGoals : srr.opponentGoals;
                        vo.team2Goals = !srr.isHome ? srr.myTeamGoals : srr.opponentGoals;
                        vo.isDone = true;
                        res.Add(vo);
                    }
                }
                int totalGroupRounds = cvo.info.totalRoundsInGroupStage;
                // Scans totalRoundsInGroupStage rounds starting at the cup's current round; for
                // example, round 3 with 6 group rounds checks rounds 3 through 8.
                for (int i = cvo.round, len = cvo.round + totalGroupRounds; i < len; i++)
                {
                    var evo = CupEncounterUtil.getEncounterVO(teamID, i, cvo);
                    if (evo != null)
                    {
                        var vo = new ScheduleVO();
                        vo.cupID = cvo.cupID;
                        vo.cupRound = i;
                        vo.round = CupSimulator.getLeagueRoundByCupRound(vo.cupRound, cvo.info);

                        vo.team1 = evo.team1;
                        vo.team2 = evo.team2;
                        vo.isDone = false;
                        res.Add(vo);
                    }
                }
            }
        });


        return res;
    }

    /// <summary>
    /// True only when the player has scored and has strictly more goals than every AI teammate in
    /// myTeamStatus; a tie with any teammate gives false.
    /// </summary>
    public static bool isTopScorerInTeam
    {
        get
        {
            LeagueStatusVO cla = CookieForLeague.currentLeagueData;

            if (cla.playerGoals <= 0) return false;
            for (int i = 0; i < cla.myTeamStatus.aiPlayerGoals.Count; i++)
            {
                if (cla.myTeamStatus.aiPlayerGoals[i] >= cla.playerGoals) return false;
            }
            return true;
        }
    }
    //累计准确率
    public static float playerAccurate
    {
        // Returns the share of shots scored across all saved match records, goals / (goals +
        // misses); for example, 6 goals and 4 misses give 0.6. Returns 0 when there are no
        // attempts, avoiding a division by zero.
        get
        {
            int totalGoals = 0;
            int totalMiss = 0;
            LeagueStatusVO cla = CookieForLeague.currentLeagueData;
            cla.records.ForEach(p => { totalGoals += p.playerGoals; totalMiss += p.playerMiss; });
            if (totalGoals + totalMiss == 0) return 0;
            else return totalGoals * 1f / (totalGoals + totalMiss);
        }
    }


    //任意球达人
    public static bool isFreeKicker
    {
        // Requires at least 5 free-kick goals and a success rate of at least 60%. For example, 5
        // scored and 3 missed gives 0.625 and passes, while 5 scored and 4 missed gives about
        // 0.556 and fails.
        get
        {
            int totalGoals = 0;
            int totalMiss = 0;
            LeagueStatusVO cla = CookieForLeague.currentLeagueData;
            cla.records.ForEach(p => { totalGoals += p.freeKickGoal; totalMiss += p.freeKickMiss; });
            // This check also keeps the ratio below from dividing by zero.
            if (totalGoals + totalMiss == 0) return false;
            return totalGoals>=5 && (totalGoals * 1f / (totalGoals + totalMiss) >= 0.6f);
        }
    }

    public static bool isPerfectForward
    {
        get
        {
            // Requires season goals at least equal to the league's total rounds, and no match
            // record in which the player neither scored nor assisted.
            LeagueStatusVO cla = CookieForLeague.currentLeagueData;
            if (cla.playerGoals<LeagueConfProxy.instance.getLeagueVOByIndex(cla.myTeamStatus.leagueIndex).totalRounds) return false;
            var rdv=cla.records.Find(p=>p.playerGoals<=0 && p.assist<=0);
            if(rdv==null)return true;else return false;
        }
    }




    public static bool isLeagueCupChampion
    {
        get
        {
            // True when the player's club won any non-national cup in cupStatus, with the winner
            // taken from CupSimulator.getCupChampion.
            LeagueStatusVO cla = CookieForLeague.currentLeagueData;
            for (int i = 0; i < cla.cupStatus.Count; i++)
            {
                if (cla.cupStatus[i].info.isNationalMatch)
                    continue;

                int teamId = cla.cupStatus[i].info.isNationalMatch ? cla.myNationalTeam : cla.myTeam;

                if (CupSimulator.getCupChampion(cla.cupStatus[i]) == teamId)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public static bool isNationalCupChampion
    {
        get
        {
            // Mirrors isLeagueCupChampion: only national cups are checked, against the player's
            // national team.
            LeagueStatusVO cla = CookieForLeague.currentLeagueData;
            for (int i = 0; i < cla.cupStatus.Count; i++)
            {
                if (!cla.cupStatus[i].info.isNationalMatch)
                    continue;
                int teamId = cla.cupStatus[i].info.isNationalMatch ? cla.myNationalTeam : cla.myTeam;

                if (CupSimulator.getCupChampion(cla.cupStatus[i]) == teamId)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public static bool haveHatTrick
    {
        get
        {
            // True if any match record has 3 or more player goals.
            LeagueStatusVO cla = CookieForLeague.currentLeagueData;
            var srr=cla.records.Find(p=>p.playerGoals>=3);
            return srr!=null?true:false;
        }
    }



    public static bool haveKeyGoal
    {
        get
        {
            // True if any match record has at least one key goal.
            LeagueStatusVO cla = CookieForLeague.currentLeagueData;
            var srr = cla.records.Find(p => p.keyGoals >= 1);
            return srr != null ? true : false;
        }
    }

    /// <summary>
    /// True when the team's 1-based position is above teamNum minus downTeamNum; with 20 teams and
    /// 3 relegated, positions 18 to 20 return true. A league with no lower league, or whose lower
    /// league is itself, returns false. A team missing from sortedTeams gets index -1, which is
    /// position 0, so the result is false.
    /// </summary>
    public static bool isInDegrade(int team, List<TeamStatusVO> sortedTeams = null) //降级区
    {
        string leagueIndex = WorldSimulator.getTeamLeagueIndex(team);

        if (string.IsNullOrEmpty(LeagueConfProxy.instance.getLeagueVOByIndex(leagueIndex).downLeagueIndex))
        {
            return false;
        }
        if (leagueIndex == LeagueConfProxy.instance.getLeagueVOByIndex(leagueIndex).downLeagueIndex)
        {
            return false;//最低级不必要降级
        }
        if (sortedTeams == null)
            sortedTeams = getSortedTeams(leagueIndex);
        int teamIdx = sortedTeams.FindIndex(p => p.id == team);
        return ((teamIdx + 1) > (LeagueConfProxy.instance.getLeagueVOByIndex(leagueIndex).teamNum - LeagueConfProxy.instance.getLeagueVOByIndex(leagueIndex).downTeamNum));
    }

    /// <summary>
    /// True when the team's 0-based index is below upTeamNum; with 2 promotion places, positions 1
    /// and 2 return true. A league with no higher league, or that names itself as one, returns
    /// false. A pre-sorted list can be passed to reuse one sort, but it must belong to the team's
    /// league.
    /// </summary>
    public static bool isInUpgrade(int team, List<TeamStatusVO> sortedTeams = null) //升级区
    {
        string leagueIndex = WorldSimulator.getTeamLeagueIndex(team);
        if (string.IsNullOrEmpty(LeagueConfProxy.instance.getLeagueVOByIndex(leagueIndex).upLeagueIndex))
        {
            return false;
        }
        if (leagueIndex == LeagueConfProxy.instance.getLeagueVOByIndex(leagueIndex).upLeagueIndex)
        {
            return false;//最高级不必要升级
        }
        if (sortedTeams == null)
            sortedTeams = getSortedTeams(leagueIndex);
        int teamIdx = sortedTeams.FindIndex(p => p.id == team);
        return teamIdx < LeagueConfProxy.instance.getLeagueVOByIndex(leagueIndex).upTeamNum;
    }

    public static int totalSkills
    {
        get
        {
            var cla = CookieForLeague.currentLeagueData;
            var psv = cla.skill;
            // Returns the sum of the five skill values.
            return psv.drop + psv.power + psv.dribble + psv.volly + psv.spin;
        }
    }

    /// <summary>
    /// Returns skill points left to spend: level minus one, minus one point for every 5 skill units
    /// already spent, using integer division. For example, level 10 with 20 skill units gives 10 -
    /// 4 - 1 = 5.
    /// </summary>
    public static int enableSkills
    {
        get
        {
            var cla = CookieForLeague.currentLeagueData;
            var psv = cla.skill;
            return (ExpUtil.currentLevel - totalSkills / 5 - 1);
        }
    }

    /// <summary>
    /// True only when all five skills are at 100 or above.
    /// </summary>
    public static bool isSKillFull
    {
        get
        {
            var cla = CookieForLeague.currentLeagueData;
            var psv = cla.skill;
            return psv.power >= 100 &&
                psv.spin >= 100 &&
                psv.drop >= 100 &&
                psv.dribble >= 100 &&
                psv.volly >= 100;
        }
    }

    /// <summary>
    /// Builds career totals over every archived season of the current save slot, plus a live-season
    /// snapshot from MakeHistroyVOUtil while not retired. Each season adds goals, assists, rounds
    /// played, its difficulty and its final team order. The top-scorer and title lists store the
    /// difficulty of each award: league awards come from HistoryParser and cup awards from the cup
    /// config.
    /// </summary>
    public static TotalLeagueRecordInfo getTotalRecordInfo()
    {
        var cla = CookieForLeague.currentLeagueData;
        var historyList = new List<HistroyVO>();
        var history = CookieForHistory.getHistory(CookieForLeague.currentLeagueData.saveSlotID);
        // Copies into a new list so the snapshot added below goes only into that list and not into
        // the stored history.
        history.ForEach(p => historyList.Add(p));
        if (!cla.retired)
        {
            var histroyVO = MakeHistroyVOUtil.make(cla);
            historyList.Add(histroyVO);
        }

        int topScorer = 0;
        var result = new TotalLeagueRecordInfo();

        historyList.ForEach(p =>
        {
            var parser = new HistoryParser(p);
            result.goals += parser.playerGoals;
            result.assists += parser.playerAssist;
            result.matchs += p.roundRecords.Count;
            if (parser.isTopScorer)
            {
                result.topScorerLevelList.Add(p.diffculty);
            }
            if (parser.isChampion)
            {
                result.championLevelList.Add(p.diffculty);
            }
            result.leagueLevels.Add(p.diffculty);
            result.teamOrders.Add(p.teamOrder);
            p.cupRecords.ForEach(Q =>
                {
                    result.goals += Q.playerGoals;
                    result.assists += Q.playerAssists;
                    result.matchs += Q.playedRounds;
                    var cvo=CupConfProxy.instance.getCupVO(Q.cupID);
                    // A cup goalOrder of 1 counts as a top-scorer award and an order of 1 as a
                    // title, each at the cup's difficulty.
                    if (Q.goalOrder == 1)
                    {
                        result.topScorerLevelList.Add(cvo.difficulty);
                    }
                    if (Q.order == 1)
                    {
                        result.championLevelList.Add(cvo.difficulty);
                    }
                }
            );
        });
        return result;
    }

    //身价计算方式：
    //进球 * （ 10  * 球队等级 ) + 助攻 * （ 3  * 球队等级 )  + 出勤率 * ( 1 * 球队等级)



    public static int getMarketValue()
    {

        // The raw value adds goals*difficulty*10, assists*difficulty*3 and rounds
        // played*difficulty per season. The live season, when not retired, is scored here without
        // being added to historyList, so it gets only these three terms. Archived seasons also get
        // a placing bonus and cup bonuses.
        int value = 0;
        var cla = CookieForLeague.currentLeagueData;
        var historyList = new List<HistroyVO>();
        var history = CookieForHistory.getHistory(CookieForLeague.currentLeagueData.saveSlotID);
        history.ForEach(p => historyList.Add(p));
        if (!cla.retired)
        {
            var histroyVO = MakeHistroyVOUtil.make(cla);
            var parser = new HistoryParser(histroyVO);
            value += parser.playerGoals * histroyVO.diffculty * 10;
            value += parser.playerAssist * histroyVO.diffculty * 3;
            value += histroyVO.roundRecords.Count * histroyVO.diffculty;
        }

        historyList.ForEach(p =>
        {
            var parser = new HistoryParser(p);
            value += parser.playerGoals * p.diffculty * 10;
            value += parser.playerAssist * p.diffculty * 3;
            value += p.roundRecords.Count * p.diffculty;
            // The placing bonus is a multiple of difficulty: 400, 300, 250, 200, 150 and 120 for
            // places 1 to 6, then 80 for 7 to 10, 50 for 11 to 15 and 30 beyond.
            if (p.teamOrder == 1)
            {
                value += p.diffculty * 400;
            }
            else if (p.teamOrder == 2)
            {
                value += p.diffculty * 300;
            }
            else if (p.teamOrder == 3)
            {
                value += p.diffculty * 250;
            }
            else if (p.teamOrder == 4)
            {
                value += p.diffculty * 200;
            }
            else if (p.teamOrder == 5)
            {
                value += p.diffculty * 150;
            }
            else if (p.teamOrder == 6)
            {
                value += p.diffculty * 120;
            }
            else if (p.teamOrder <= 10)
            {
                value += p.diffculty * 80;
            }
            else if (p.teamOrder <= 15)
            {
                value += p.diffculty * 50;
            }
            else
            {
                value += p.diffculty * 30;
            }

            p.cupRecords.ForEach(Q =>
                {
                    var cvo=CupConfProxy.instance.getCupVO(Q.cupID);

                    // National cups pay flat amounts, while club cups below pay multiples of the
                    // cup's difficulty.
                    if (cvo.isNationalMatch)
                    {
                        if (Q.order == 1)
                        {
                            value += 2000;
                        }
                        else if (Q.order == 2)
                        {
                            value += 1600;
                        }
                        else if (Q.order <= 4)
                        {
                            value += 1000;
                        }
                        else if (Q.order <= 8)
                        {
                            value += 600;
                        }
                        else if (Q.order <= 16 && cvo.maxTeams > 16)
                        {
                            value += 300;
                        }

                        if (Q.goalOrder == 1)
                        {
                            value += 1000;
                        }
                        else if (Q.goalOrder == 2)
                        {
                            value += 400;
                        }
                        else if (Q.goalOrder <= 3)
                        {
                            value += 200;
                        }
                    }
                    else
                    {
                        if (Q.order == 1)
                        {
                            value += cvo.difficulty * 400;
                        }
                        else if (Q.order == 2)
                        {
                            value += cvo.difficulty * 320;
                        }
                        else if (Q.order <= 4)
                        {
                            value += cvo.difficulty * 240;
                        }
                        else if (Q.order <= 8)
                        {
                            value += cvo.difficulty * 180;
                        }
                        else if (Q.order <= 16)
                        {
                            value += cvo.difficulty * 120;
                        }

                        if (Q.goalOrder == 1)
                        {
                            value += cvo.difficulty * 200;
                        }
                        else if (Q.goalOrder == 2)
                        {
                            value += cvo.difficulty * 160;
                        }
                        else if (Q.goalOrder <= 3)
                        {
                            value += cvo.difficulty * 100;
                        }
                    }
                });
        });
        // Maps the raw value to a price with t = value / 250000 in a Lerp from 100000 to
        // 300000000. Mathf.Lerp clamps t, so a value of 125000 gives 150050000 and any value of
        // 250000 or more gives the cap. The result is then divided by the cap, passed through
        // Easings.SineEaseOut, scaled back and rounded up.
        int a = 250000;
        int b = 300000000;
        int c  = 100000;
        int cur = Mathf.CeilToInt(Mathf.Lerp(c, b, value *1f / a));
        cur = Mathf.Clamp(cur, c, b);
        float v  = cur * 1f / b;

        float easev = Easings.SineEaseOut(v);
        cur  = Mathf.CeilToInt(easev * b);
        return cur;

    }

    /// <summary>
    /// True from round totalRounds - 5 onward in the player's league, judged by the saved current
    /// round; with 38 rounds, that is round 33 or later.
    /// </summary>
    public static bool isTransferOpen(int round)
    {
        var cla = CookieForLeague.currentLeagueData;
        return cla.round >= (myLeaguetotalRounds - 5);
    }


    public static int myLeaguetotalRounds
    {
        get
        {
            // Returns the total rounds of the player's current league, taken from config.
            return LeagueConfProxy.instance.getLeagueVOByIndex(CookieForLeague.currentLeagueData.myLeagueIndex).totalRounds;
        }
    }

}

/// <summary>
/// One leaderboard entry; isPlayer marks the human player's row, which the rank properties search
/// for.
/// </summary>
public class PlayerScoreVO
{
    public string name;
    public int team;
    public int goals;
    public bool isPlayer;
}

/// <summary>
/// Assist entry that reuses name, team and isPlayer from PlayerScoreVO.
/// </summary>
public class PlayerAssitVO : PlayerScoreVO
{
    public int assits;
}

/// <summary>
/// One fixture, with team1 as the home side. League entries set leagueIndex and round. Cup entries
/// set cupID, cupRound and round mapped to the league calendar. isDone separates played results
/// from upcoming ones, whose goal fields stay 0.
/// </summary>
public class ScheduleVO
{
    public int round;
    public int team1;
    public int team2;
    public int team1Goals;
    public int team2Goals;
    public bool isDone;
    public int cupRound;
    public string leagueIndex;
    public int cupID;
    public bool isLeague
    {
        get
        {
            return !string.IsNullOrEmpty(leagueIndex);
        }
    }
}

/// <summary>
/// Career totals from getTotalRecordInfo; the level lists hold one difficulty per season, title or
/// top-scorer award.
/// </summary>
public class TotalLeagueRecordInfo
{
    public int goals;
    public int assists;
    public int matchs;
    public List<int> leagueLevels = new List<int>();
    public List<int> championLevelList = new List<int>();
    public List<int> topScorerLevelList = new List<int>();
    public List<int> teamOrders = new List<int>();
    public int champions
    {
        get
        {
            return championLevelList.Count;
        }
    }
    public int topScorers
    {
        get
        {
            return topScorerLevelList.Count;
        }
    }

    public int bestLeagueLevel
    {
        get
        {
            // Returns the highest difficulty in leagueLevels with 1 as the floor, so an empty list
            // gives 1.
            int bestLevel = 1;
            leagueLevels.ForEach(p =>
            {
                if (p > bestLevel)
                {
                    bestLevel = p;
                }
            });
            return bestLevel;
        }
    }
}


/// <summary>
/// List item for choosing a team; its data holds a TeamVO.
/// </summary>
class TeamRenderForStartLeague : ARender
{

    public TeamRenderForStartLeague()
    {
    }
    public override void onClickRender()
    {
        base.onClickRender();
        // Sends onSelectTeam with the TeamVO to this object and its parents; DontRequireReceiver
        // avoids an error when nothing handles it.
        SendMessageUpwards("onSelectTeam",data as TeamVO,SendMessageOptions.DontRequireReceiver);
    }

    protected override void refreshView()
    {
        var vo  = data as TeamVO;
    }

    public override void onSelect()
    {
        // Shows the background, sets its alpha to 0 and fades it to 1 over one second with
        // DOTween.
        transform.Find("bg").GetComponent<Image>().enabled=true;
        transform.Find("bg").GetComponent<Image>().color=new Color(0,0,0,0);
        transform.Find("bg").GetComponent<Image>().DOFade(1,1); 
    }
    public override void onDisSelect()
    {
        // Hides the background at once.
        transform.Find("bg").GetComponent<Image>().enabled = false;
    }
}
