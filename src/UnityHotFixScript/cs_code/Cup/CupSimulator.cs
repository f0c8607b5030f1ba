/*
 * Runs the cup competitions stored in CookieForLeague.currentLeagueData. It picks the cups held in
 * the current year, builds group tables, decides ties and moves winners into the next knockout
 * round. It also answers ranking, scorer and round-name queries. Each running cup is a CupStatusVO
 * in cupStatus, holding per-team records and the knokoutTeams32/16/8/4/2/1 slot lists. For each
 * round, call handleMyResult and handleRestTeamsResults, then handleEndOfRound, which fills the
 * next slot list and increments round. Two teams in a slot list meet when they share a group
 * value, and getTeamsInRound returns the stored lists themselves, so adding to its result changes
 * the cup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class CupSimulator
{
    /// <summary>
    /// Maps a group index to its display letter for getTeamGroupName; with eight entries, only
    /// group indexes 0 to 7 can be named.
    /// </summary>
    public static readonly List<string> teamGroupNames = new List<string>() { "A", "B", "C", "D", "E", "F", "G", "H" };

    public CupSimulator()
    {
    }

    /// <summary>
    /// Cache for getLeagueToCupRounds, keyed by cup id, mapping a league round to its 1-based cup
    /// round. Entries are built once per id and nothing in this class removes them, so a later
    /// change to a cup's roundsArr for the same id is not seen.
    /// </summary>
    private static Dictionary<int, Dictionary<int, int>> _leagueCupRoundDic = new Dictionary<int, Dictionary<int, int>>();

    public static void initCup()
    {
        var statusVO = CookieForLeague.currentLeagueData;
        // A myNation of 0 is replaced with 10000 before any cup is set up.
        if (statusVO.myNation == 0)
        {
            statusVO.myNation = 10000;
        }
        var cupList = CupConfProxy.instance.cupList;
        // Replacing the list drops every earlier CupStatusVO, so calling initCup while cups are
        // running loses their progress.
        statusVO.cupStatus = new List<CupStatusVO>();
        int nowYear = statusVO.year;
        cupList.ForEach(p =>
        {
            var cvo = CupConfProxy.instance.getCupVO(p.id);
            // A cup runs when the years since its startYear are a whole multiple of intervalYear.
            // Example: startYear 2, intervalYear 4, year 10 gives 8 % 4 == 0, so it runs; year 9
            // gives 7 % 4 == 3, so it is skipped. The >= 0 test excludes years before the start,
            // where for example -4 % 4 is also 0. intervalYear must be non-zero, since integer %
            // by zero throws.
            if ((nowYear - cvo.startYear) % cvo.intervalYear == 0 && nowYear - cvo.startYear >= 0)
            {
                CupStatusVO csvo = new CupStatusVO();
                csvo.cupID = p.id;
                statusVO.cupStatus.Add(csvo);
            }
        });






        // Second pass, after all cups for the year are listed. National cups take their teams from
        // setTeamsForNational and are grouped with the extra true argument; the rest take theirs
        // from setTeamsForLeague.
        foreach (var vo in statusVO.cupStatus)
        {
            if (vo.info.isNationalMatch)
            {
                InitTeamsForCup.setTeamGroupForGroupStage(InitTeamsForCup.setTeamsForNational(vo.cupID), true);
            }
            else
            {
                InitTeamsForCup.setTeamGroupForGroupStage(InitTeamsForCup.setTeamsForLeague(vo.cupID));
            }
        }
    }

    /// <summary>
    /// 获取某支球队在小组赛的信息
    /// </summary>
    /// <param name="team"></param>
    /// <param name="statusVO"></param>
    /// <returns></returns>
    public static TeamStatusVO getGroupStageTeamStatusVO(int team, CupStatusVO statusVO)
    {
        // Builds a fresh TeamStatusVO and recounts goals, results and rounds played from
        // group-stage records only, rather than reading stored totals.
        TeamStatusVO res = new TeamStatusVO();
        res.id = team;
        var ori = statusVO.teamsStatus.Find(p => p.id == team);
        // A team that is not in this cup gives null rather than an empty status.
        if (ori == null)
        {
            return null;
        }
        res.cupID = ori.cupID;
        res.aiPlayerAssits = ori.aiPlayerAssits;
        res.aiPlayerGoals = ori.aiPlayerGoals;
        // Knockout records are dropped by round number. Example with 3 group rounds and records
        // 2-1, 0-0, 1-3, then a round-4 3-0: goals 3, beGoals 4, win 1, draw 1, lose 1,
        // playedRound 3; the round-4 match is ignored.
        res.simpleRoundRecords = ori.simpleRoundRecords.FindAll(p => p.round <= statusVO.info.totalRoundsInGroupStage);
        res.simpleRoundRecords.ForEach(p =>
        {
            res.goals += p.myTeamGoals;
            res.beGoals += p.opponentGoals;
            res.win += p.myTeamGoals > p.opponentGoals ? 1 : 0;
            res.lose += p.myTeamGoals < p.opponentGoals ? 1 : 0;
            res.draw += p.myTeamGoals == p.opponentGoals ? 1 : 0;
            res.playedRound++;
        });
        return res;
    }

    /// <summary>
    /// 获取一个组的球队
    /// </summary>
    /// <param name="group"></param>
    /// <param name="statusVO"></param>
    /// <returns></returns>
    public static List<TeamStatusVO> getTeamsOfGroup(int group, CupStatusVO statusVO)
    {
        // Group membership comes from getTeamGroup, so the first knockout slot list must already
        // hold every team of the cup with its group index.
        var res = statusVO.teamsStatus.FindAll(p => getTeamGroup(p.id, statusVO) == group);
        if (res.Count < 4)
        {
            Debug.Log(1);
        }
        return res;
    }

    /// <summary>
    /// 获取一个组的球队成绩
    /// </summary>
    /// <param name="group"></param>
    /// <param name="statusVO"></param>
    /// <returns></returns>
    public static List<TeamStatusVO> getGroupStageTeams(int group, CupStatusVO statusVO, bool sort)
    {
        List<TeamStatusVO> res = new List<TeamStatusVO>();
        // Each team is rebuilt through getGroupStageTeamStatusVO, so only group-stage matches
        // count here.
        getTeamsOfGroup(group, statusVO).ForEach(p =>
        {
            res.Add(getGroupStageTeamStatusVO(p.id, statusVO));
        });
        if (sort)
        {
            // Sorting is optional; without it, teams stay in teamsStatus order.
            sortTeamsInGroupStage(res, statusVO);
        }
        return res;
    }

    /// <summary>
    /// 获取一支球队在小组赛中的排名
    /// </summary>
    /// <param name="team"></param>
    /// <param name="statusVO"></param>
    /// <returns></returns>
    public static int getTeamOrderInGroupStage(int team, CupStatusVO statusVO)
    {
        // Rank is the 1-based position in the sorted group. For example, the team listed second
        // after sorting gets 2.
        var group = CupSimulator.getTeamGroup(team, statusVO);
        var res = getGroupStageTeams(group, statusVO, true);
        return res.FindIndex(p => p.id == team) + 1;
    }

    /// <summary>
    /// 排序小组赛成绩
    /// 积分，净胜球，进球数，玩家优先，ID优先
    /// </summary>
    /// <param name="list"></param>
    private static void sortTeamsInGroupStage(List<TeamStatusVO> list, CupStatusVO statusVO)
    {
        // The tie-break always uses the player's national team id, whatever kind of cup is being
        // sorted.
        var myTeam = CookieForLeague.currentLeagueData.myNationalTeam;
        // Each criterion gives its weight to only one side, and lower weights can never outweigh a
        // higher one: goal difference plus goals add at most 1100, below the 10000 for points, and
        // goals add at most 100, below the 1000 for goal difference. Example: p1 has more points
        // but p2 has better goal difference and more goals, so res1 = 10000 and res2 = 1100, and
        // p1 sorts first.
        list.Sort((p1, p2) =>
        {
            int res1 = 0;
            int res2 = 0;
            if (p1.points > p2.points)
            {
                res1 += 10000;
            }
            if (p1.points < p2.points)
            {
                res2 += 10000;
            }
            if (p1.goals - p1.beGoals > p2.goals - p2.beGoals)
            {
                res1 += 1000;
            }
            if (p1.goals - p1.beGoals < p2.goals - p2.beGoals)
            {
                res2 += 1000;
            }
            if (p1.goals > p2.goals)
            {
                res1 += 100;
            }
            if (p1.goals < p2.goals)
            {
                res2 += 100;
            }
            // Only when points, goal difference and goals are all equal does the player's team win
            // the tie.
            if (res1 == res2)
            {
                if (p1.id == myTeam)
                {
                    res1 += 1;
                }
                if (p2.id == myTeam)
                {
                    res2 += 1;
                }
            }
            if (res1 > res2)
            {
                return -1;
            }
            else if (res1 < res2)
            {
                return 1;
            }

            // Teams still equal compare as 0 and keep no defined order, since List.Sort is not
            // stable.
            return 0;
        });
    }

    public static int getGroupStageResultOf2Teams(int team1, int team2, CupStatusVO statusVO, bool forceWin = true)
    {
        // Head-to-head decider over group rounds only. Each team's goals, including myPenGoals,
        // are read from its own records against the other team. Goals scored away from home,
        // without penalty goals, are then used as the next tie-breaker.
        var res1 = statusVO.teamsStatus.Find(p => p.id == team1);
        int awayGoal1 = 0;
        int allGoal1 = 0;
        res1.simpleRoundRecords.ForEach(p =>
        {
            if (p.myTeam == team1 && p.opponentTeam == team2 && p.round <= statusVO.info.totalRoundsInGroupStage)
            {
                allGoal1 += (p.myTeamGoals + p.myPenGoals);
                if (!p.isHome)
                {
                    awayGoal1 += p.myTeamGoals;
                }
            }
        });

        var res2 = statusVO.teamsStatus.Find(p => p.id == team2);
        int awayGoal2 = 0;
        int allGoal2 = 0;
        res2.simpleRoundRecords.ForEach(p =>
        {
            if (p.myTeam == team2 && p.opponentTeam == team1 && p.round <= statusVO.info.totalRoundsInGroupStage)
            {
                allGoal2 += (p.myTeamGoals + p.myPenGoals);
                if (!p.isHome)
                {
                    awayGoal2 += p.myTeamGoals;
                }
            }
        });

        // The score is total * 100 + away goals, so away goals only matter when totals are equal.
        // Example: team1 scored 2 at home and 1 away (301), team2 scored 1 at home and 2 away
        // (302), so the result is 1 and team2 is ahead. A return of -1 means team1 ranks first, as
        // in a sort comparer.
        if (allGoal1 * 100 + awayGoal1 > allGoal2 * 100 + awayGoal2)
        {
            return -1;
        }
        else if (allGoal1 * 100 + awayGoal1 < allGoal2 * 100 + awayGoal2)
        {
            return 1;
        }
        // With forceWin, an exact tie still gets a winner: the lower team id. A tie returns 0 only
        // when forceWin is false.
        if (forceWin)
        {
            if (team1 < team2)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }
        return 0;
    }

    /// <summary>
    /// Same decider as in the group stage, but over a knockout tie. The default forceWin makes the
    /// result never 0, and the result from one side is always the opposite of the result from the
    /// other side; handleEndOfRound relies on this.
    /// </summary>
    public static int getKnockoutResultOf2Teams(int team1, int team2, int round, CupStatusVO statusVO, bool forceWin = true)
    {
        var res1 = statusVO.teamsStatus.Find(p => p.id == team1);
        int awayGoal1 = 0;
        int allGoal1 = 0;
        res1.simpleRoundRecords.ForEach(p =>
        {
            if (p.myTeam == team1 && p.opponentTeam == team2)
            {
                // The round itself counts, plus the round before it when that earlier round is
                // also a knockout round, which covers both legs of a tie. Example with 6 group
                // rounds: round 8 counts rounds 7 and 8; round 7 counts only 7, because round 6 is
                // a group round.
                if (p.round == round || (p.round == round - 1 && p.round > statusVO.info.totalRoundsInGroupStage))
                {
                    allGoal1 += (p.myTeamGoals + p.myPenGoals);
                    if (!p.isHome)
                    {
                        awayGoal1 += p.myTeamGoals;
                    }
                }
            }
        });

        var res2 = statusVO.teamsStatus.Find(p => p.id == team2);
        int awayGoal2 = 0;
        int allGoal2 = 0;
        res2.simpleRoundRecords.ForEach(p =>
        {
            if (p.myTeam == team2 && p.opponentTeam == team1)
            {
                if (p.round == round || (p.round == round - 1 && p.round > statusVO.info.totalRoundsInGroupStage))
                {
                    allGoal2 += (p.myTeamGoals + p.myPenGoals);
                    if (!p.isHome)
                    {
                        awayGoal2 += p.myTeamGoals;
                    }
                }
            }
        });
        if (allGoal1 * 100 + awayGoal1 > allGoal2 * 100 + awayGoal2)
        {
            return -1;
        }
        else if (allGoal1 * 100 + awayGoal1 < allGoal2 * 100 + awayGoal2)
        {
            return 1;
        }
        if (forceWin)
        {
            if (team1 < team2)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }
        return 0;
    }

    /// <summary>
    /// Same two-leg window as getKnockoutResultOf2Teams, but it only sums goals (with myPenGoals)
    /// into a MatchResult. It does not weigh away goals or pick a winner.
    /// </summary>
    public static MatchResult getAggMatchResult(int team1, int team2, int round, CupStatusVO statusVO)
    {
        MatchResult result = new MatchResult();
        var res1 = statusVO.teamsStatus.Find(p => p.id == team1);
        int allGoal1 = 0;
        res1.simpleRoundRecords.ForEach(p =>
        {
            if (p.myTeam == team1 && p.opponentTeam == team2)
            {
                if (p.round == round || (p.round == round - 1 && p.round > statusVO.info.totalRoundsInGroupStage))
                {
                    allGoal1 += (p.myTeamGoals + p.myPenGoals);
                }
            }
        });
        var res2 = statusVO.teamsStatus.Find(p => p.id == team2);
        int allGoal2 = 0;
        res2.simpleRoundRecords.ForEach(p =>
        {
            if (p.myTeam == team2 && p.opponentTeam == team1)
            {
                if (p.round == round || (p.round == round - 1 && p.round > statusVO.info.totalRoundsInGroupStage))
                {
                    allGoal2 += (p.myTeamGoals + p.myPenGoals);
                }
            }
        });
        result.team1 = team1;
        result.team2 = team2;
        result.team1Goals = allGoal1;
        result.team2Goals = allGoal2;
        return result;
    }


    public static int getResultOf2Teams(EncounterVO evo, MatchResult result)
    {
        // Looks up the cup by the encounter's cupID; the cup must be in cupStatus.
        var cupVO = getCupStatusVO(evo.cupID);
        //普通杯赛
        if (!cupVO.info.homeAwayRound)
        {
            // Single-match cups: plain goal comparison, with -1 meaning team1 wins and 0 meaning a
            // draw.
            if (result.team1Goals > result.team2Goals)
            {
                return -1;
            }
            else if (result.team1Goals < result.team2Goals)
            {
                return 1;
            }
            return 0;
        }
        //主客场赛制
        else
        {
            //第一轮
            int res = result.team1Goals;
            // Two-leg cups: the goals in result are taken as the first leg, and the second leg is
            // added from team1's stored records.
            int awayGoal = 0;
            int opGoals = result.team2Goals;
            int opAwayGoals = result.team2Goals;
            //第二轮
            var tvo = cupVO.teamsStatus.Find(p => p.id == evo.team1);
            // Only team1's most recent record is used, so team1 must have at least one record.
            var roundRecords = tvo.simpleRoundRecords[tvo.simpleRoundRecords.Count - 1];
            // The latest record is added only if it was against team2 in a knockout round.
            // Otherwise no second leg is added, and an error is logged unless the cup is already
            // at or past its last round.
            if (roundRecords.opponentTeam == evo.team2 && roundRecords.round > cupVO.info.totalRoundsInGroupStage)
            {
                res += roundRecords.myTeamGoals;
                awayGoal += roundRecords.myTeamGoals;
                opGoals += roundRecords.opponentGoals;
            }
            else
            {
                if (cupVO.round < cupVO.info.totalRounds)
                {
                    Debug.LogError("this is not the second round of homeaway cup");
                }
            }
            // Same weighting as the other deciders: total * 100 + away goals, with 0 returned when
            // both are equal.
            if (res * 100 + awayGoal > opGoals * 100 + opAwayGoals)
            {
                return -1;
            }
            else if (res * 100 + awayGoal < opGoals * 100 + opAwayGoals)
            {
                return 1;
            }
        }

        return 0;
    }

    /// <summary>
    /// 查找一只球队所在分组
    /// 淘汰赛第一轮时使用（或小组赛）
    /// </summary>
    /// <param name="team"></param>
    /// <param name="statusVO"></param>
    /// <returns></returns>
    public static int getTeamGroup(int team, CupStatusVO statusVO)
    {
        // Group indexes are read from the first knockout slot list, knokoutTeams32 for 32-team
        // cups and knokoutTeams16 otherwise. The team must be in that list.
        var list = statusVO.info.maxTeams == 32 ? statusVO.knokoutTeams32 : statusVO.knokoutTeams16;
        var group = list.Find(p => p.team == team).group;
        return group;
    }

    /// <summary>
    /// 查找一只球队所在分组的名称
    /// </summary>
    /// <param name="team"></param>
    /// <param name="statusVO"></param>
    /// <returns></returns>
    public static string getTeamGroupName(int team, CupStatusVO statusVO)
    {
        // Example: group 0 gives "A" and group 4 gives "E"; a group of 8 or more is outside
        // teamGroupNames and throws.
        return teamGroupNames[getTeamGroup(team, statusVO)];
    }

    /// <summary>
    /// 处理其他球队赛果
    /// 每次推进一轮时调用
    /// 
    /// </summary>
    public static void handleRestTeamsResults(int cupRound, int cupID)
    {
        //模拟各杯赛其他轮次的比赛
        foreach (var cvo in CookieForLeague.currentLeagueData.cupStatus)
        {
            // Only the cup with the given cupID is simulated; other entries in cupStatus are
            // skipped.
            if (cvo.cupID != cupID)
            {
                continue;
            }
            var encounterList = CupEncounterUtil.getEncounterList(cupRound, cvo);

            foreach (var evo in encounterList)
            {
                //获取玩家所在球队
                var myTeam = getMyTeamByCup(cvo);

                // The player's match is left out here; handleMyResult records it.
                if (evo.team1 != myTeam && evo.team2 != myTeam)
                {
                    // The flag passed to the simulator is true only in group rounds and in two-leg
                    // knockout rounds before the last stage. Example with 6 group rounds, 10 total
                    // rounds, a third-place match and single-leg knockouts: round 3 gives true,
                    // round 7 false and round 9 false. The check uses cvo.round, not the cupRound
                    // argument.
                    bool pk = true;
                    if (cvo.round >= cvo.info.totalRounds)
                    {
                        pk = false;
                    }
                    else if (cvo.round >= cvo.info.totalRounds - 1 && cvo.info.have3rdMatch)
                    {
                        pk = false;
                    }
                    else if (cvo.round > cvo.info.totalRoundsInGroupStage && !cvo.info.homeAwayRound)
                    {
                        pk = false;
                    }
                    MatchResult result = QuickSimulateMatchUtil.getResult(evo.team1, evo.team2, pk);

                    // Each simulated result is applied to the cup straight away through
                    // UpdateCupStatusCommand.
                    new UpdateCupStatusCommand().excute(result, cvo);
                }
            }
        }
    }

    //处理我方结果
    public static void handleMyResult(MatchResult myMatchResult, CupStatusVO statusVO)
    {

        // A null result does nothing, and neither does a result for a cup that has already ended.
        if (myMatchResult == null)
        {
            return;
        }
        if (statusVO.info.isCupEnd(statusVO.round))
        {
            Debug.LogWarning("cup is end " + statusVO.round);
            return;
        }

        var myTeam = getMyTeamByCup(statusVO);

        // The result is applied to the cup status before the player's own record is built, the
        // same way as in handleRestTeamsResults.
        new UpdateCupStatusCommand().excute(myMatchResult, statusVO);

        RoundRecords roundRecord = new RoundRecords();

        roundRecord.playerGoals = myMatchResult.playerGoals;
        roundRecord.playerMiss = myMatchResult.playerMiss;
        roundRecord.freeKickGoal = myMatchResult.freeKickGoal;
        roundRecord.freeKickMiss = myMatchResult.freeKickMiss;
        roundRecord.keyGoals = myMatchResult.keyGoal;

        roundRecord.assist = myMatchResult.playerAssist;

        roundRecord.passFail = myMatchResult.passFail;
        roundRecord.passSucess = myMatchResult.passSucess;
        roundRecord.dribbleSuccess = myMatchResult.dribbleSucess;
        roundRecord.dribbleFail = myMatchResult.dribbleFail;

        roundRecord.isStarMan = myMatchResult.isManOfMatch;
        roundRecord.myTeam = myTeam;
        // The player's side is always stored as myTeam. team1 in the result counts as the home
        // side, which sets isHome.
        roundRecord.opponentTeam = myMatchResult.team1 == myTeam ? myMatchResult.team2 : myMatchResult.team1;
        roundRecord.isHome = myMatchResult.team1 == myTeam ? true : false;
        // The record takes the current cup round, so this must run before handleEndOfRound
        // increases it.
        roundRecord.round = statusVO.round;
        // Points are 3 for a win, 1 for a draw and 0 for a loss, taken from the MatchResult
        // helpers for the player's team.
        if (myMatchResult.isWin(myTeam))
        {
            roundRecord.points = 3;
        }
        if (myMatchResult.isLose(myTeam))
        {
            roundRecord.points = 0;
        }
        if (myMatchResult.isDraw(myTeam))
        {
            roundRecord.points = 1;
        }

        roundRecord.myTeamGoals = myMatchResult.team1 == myTeam ? myMatchResult.team1Goals : myMatchResult.team2Goals;
        roundRecord.opponentGoals = myMatchResult.team1 == myTeam ? myMatchResult.team2Goals : myMatchResult.team1Goals;

        // Added to statusVO.records, the player's own match history. This is separate from the
        // per-team simpleRoundRecords.
        statusVO.records.Add(roundRecord);
        // Both kit choices are reset to 0 once the match has been recorded.
        LeagueClothesSession.myKit = LeagueClothesSession.enemeyKit = 0;
    }

    /// <summary>
    /// 获取玩家一场杯赛中所在的球队
    /// </summary>
    /// <param name="cvo"></param>
    public static int getMyTeamByCup(CupStatusVO cvo)
    {
        // National cups are played with the player's national team, all other cups with the club
        // team.
        if (cvo.info.isNationalMatch)
        {
            return CookieForLeague.currentLeagueData.myNationalTeam;
        }
        else
        {
            return CookieForLeague.currentLeagueData.myTeam;
        }
    }

    /// <summary>
    /// 获取玩家一场杯赛中的状态
    /// </summary>
    /// <param name="cupID"></param>
    public static CupStatusVO myCupStatus(int cupID)
    {
        foreach (var cvo in CookieForLeague.currentLeagueData.cupStatus)
        {
            if (cvo.cupID == cupID)
            {
                // Returns the first cup with this id that contains either of the player's teams,
                // or null if none does.
                var myTeamStatus = cvo.teamsStatus.Find(p => p.id == CookieForLeague.currentLeagueData.myTeam || p.id == CookieForLeague.currentLeagueData.myNationalTeam);
                if (myTeamStatus != null)
                {
                    return cvo;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 获取玩家一场杯赛中球队 的状态
    /// </summary>
    /// <param name="cupID"></param>
    public static TeamStatusVO myTeamStatus(int cupID)
    {
        foreach (var cvo in CookieForLeague.currentLeagueData.cupStatus)
        {
            if (cvo.cupID == cupID)
            {
                // List.Find returns whichever of the player's two teams comes first in
                // teamsStatus, not the national team first.
                var myTeamStatus = cvo.teamsStatus.Find(p => p.id == CookieForLeague.currentLeagueData.myNationalTeam || p.id == CookieForLeague.currentLeagueData.myTeam);
                if (myTeamStatus != null)
                {
                    return myTeamStatus;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 获取某场杯赛状态
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static CupStatusVO getCupStatusVO(int id)
    {
        // Returns null when no cup with that id is running this year.
        return CookieForLeague.currentLeagueData.cupStatus.Find(p => p.cupID == id);
    }

    /// <summary>
    /// 处理一场杯赛轮次结束
    /// 
    /// </summary>
    /// <param name="cupVO"></param>
    /// <param name="saveNow"></param>
    public static void handleEndOfRound(CupStatusVO cupVO, bool saveNow = true)
    {
        // An ended cup is not advanced further; the call logs a warning and returns.
        if (cupVO.info.isCupEnd(cupVO.round))
        {
            Debug.LogWarning("cup have been end");
            return;
        }

        //小组赛轮次已完
        //获取小组前两名，进入淘汰赛
        if (cupVO.round == cupVO.info.totalRoundsInGroupStage)
        {
            // After the last group round, the top two of each group are added to the next round's
            // slot list. Every group must have at least two teams.
            var list = getTeamsInRound(cupVO.round + 1, cupVO);

            // Groups are numbered 0 to groupNumInGroupStage - 1, matching teamGroupNames.
            for (int i = 0; i < cupVO.info.groupNumInGroupStage; i++)
            {
                var groupTeams = getGroupStageTeams(i, cupVO, true);
                //取前两名
                for (int j = 0; j < 2; j++)
                {
                    KnokoutTeam knoout = new KnokoutTeam();
                    knoout.team = groupTeams[j].id;

                    //A,B,C,D对阵E,F,G,H
                    if (i < cupVO.info.groupNumInGroupStage / 2)
                    {
                        // Slots pair the first half of the groups with the second half. Example
                        // with 8 groups (half = 4): the A winner (i = 0) gets slot 0 and the A
                        // runner-up gets slot 4, while the E winner (i = 4) gets slot 4 and the E
                        // runner-up gets slot 0. So slot 0 is the A winner against the E
                        // runner-up.
                        knoout.group = j == 0 ? i : i + cupVO.info.groupNumInGroupStage / 2;
                    }
                    else
                    {
                        knoout.group = j == 0 ? i : i - cupVO.info.groupNumInGroupStage / 2;
                    }

                    list.Add(knoout);
                }
            }
        }
        //如果有季军赛，则最后两场是决赛和季军赛
        //否则是决赛
        //将输者添加到季军赛result中
        else if ((cupVO.info.have3rdMatch && cupVO.round == cupVO.info.totalRounds - 2) || (!cupVO.info.have3rdMatch && cupVO.round == cupVO.info.totalRounds - 1))
        {
            // Last round before the final (or before the third-place match): semifinal winners go
            // to knokoutTeams1 and, when there is a third-place match, losers go to knokoutTeams2.
            // Example with 10 total rounds and a third-place match: this runs at round 8, the
            // third-place match is round 9 and the final is round 10.
            var list = getTeamsInRound(cupVO.round, cupVO);

            for (int i = 0; i < list.Count; i++)
            {
                var kt1 = list[i];
                // The opponent is the other team with the same slot value, so every slot must hold
                // exactly two teams.
                var kt2 = list.Find(p => p.group == kt1.group && p.team != kt1.team);
                int res = getKnockoutResultOf2Teams(kt1.team, kt2.team, cupVO.round, cupVO);
                // Every team is visited, so each tie is decided twice. The Find checks stop a team
                // from being added twice, and both entries get slot 0 because the final is a
                // single match.
                if (res == -1 && cupVO.knokoutTeams1.Find(p => p.team == kt1.team) == null)
                {
                    var ktr = new KnokoutTeam();
                    ktr.group = 0;
                    ktr.team = kt1.team;
                    cupVO.knokoutTeams1.Add(ktr);
                }
                if (res != -1 && cupVO.info.have3rdMatch && cupVO.knokoutTeams2.Find(p => p.team == kt1.team) == null)
                {
                    var ktr = new KnokoutTeam();
                    ktr.group = 0;
                    ktr.team = kt1.team;
                    cupVO.knokoutTeams2.Add(ktr);
                }
            }
        }
        //准备进入下一轮
        else if (cupVO.round > cupVO.info.totalRoundsInGroupStage)
        {
            // After the first leg of a two-leg tie, nobody advances yet; the winner is decided
            // after the second leg.
            if (cupVO.info.homeAwayRound && isFirstRoundInKnouts(cupVO.round, cupVO))
            {
                //第一轮不做动作
            }
            else
            {
                // Round totalRounds - 1 is the third-place match when one exists, and its result
                // sends nobody onward.
                if (!(cupVO.info.have3rdMatch && cupVO.round == cupVO.info.totalRounds - 1))
                {
                    var list = getTeamsInRound(cupVO.round, cupVO);
                    var list2 = getTeamsInRound(cupVO.round + 1, cupVO);
                    int totalTeam = cupVO.info.getTeamNumInRound(cupVO.round + 1);

                    for (int i = 0; i < list.Count; i++)
                    {
                        var kt1 = list[i];
                        var kt2 = list.Find(p => p.group == kt1.group && p.team != kt1.team);
                        // With the default forceWin, exactly one team of each pair gets -1, so
                        // only the winner is added. Unlike the semifinal branch there is no
                        // duplicate check, so this must run once per round.
                        int res = getKnockoutResultOf2Teams(kt1.team, kt2.team, cupVO.round, cupVO);
                        if (res == -1)
                        {
                            var kt = new KnokoutTeam();
                            kt.team = kt1.team;
                            // Halving the slot pairs neighbours. Example: the winners from slots 0
                            // and 1 both get slot 0 and meet in the next round; slots 2 and 3 feed
                            // slot 1.
                            kt.group = kt1.group / 2;

                            list2.Add(kt);
                        }
                    }
                }

            }
        }

        // The round counter is increased in every non-ended case, including group rounds that move
        // no teams.
        cupVO.round += 1;
        if (cupVO.cupID == 1)
        {
            Debug.Log("a");
        }
        new HandleMailCommand().excute(false);
        // Saving is asynchronous and can be skipped, for example to save once after several cups
        // have been advanced.
        if (saveNow)
        {
            CookieForLeague.saveCurrentLeague(asyc: true);
        }
    }

    /// <summary>
    /// 或者一个轮次中所有球队
    /// 小组赛时，返回的是小组出线名单
    /// </summary>
    /// <param name="round"></param>
    /// <param name="cupVO"></param>
    /// <returns></returns>
    public static List<KnokoutTeam> getTeamsInRound(int round, CupStatusVO cupVO)
    {
        // An ended round gets a new empty list, so anything added to it is not kept.
        if (cupVO.info.isCupEnd(round))
        {
            return new List<KnokoutTeam>();
        }
        // The list is chosen by how many teams play in the round, not by the round number itself.
        int totalTeam = cupVO.info.getTeamNumInRound(round);

        if (totalTeam == 32)
        {
            return cupVO.knokoutTeams32;
        }
        else if (totalTeam == 16)
        {
            return cupVO.knokoutTeams16;
        }
        else if (totalTeam == 8)
        {
            return cupVO.knokoutTeams8;
        }
        else if (totalTeam == 4)
        {
            return cupVO.knokoutTeams4;
        }
        else if (totalTeam == 2)
        {
            // With two teams left, knokoutTeams1 holds the final. When there is a third-place
            // match, round totalRounds - 1 uses knokoutTeams2 for it.
            if (!cupVO.info.have3rdMatch)
            {
                return cupVO.knokoutTeams1;
            }
            else
            {
                if (round == cupVO.info.totalRounds - 1)
                {
                    return cupVO.knokoutTeams2;
                }
                else
                {
                    return cupVO.knokoutTeams1;
                }
            }
        }
        // Team counts other than 32, 16, 8, 4 or 2 get a new empty list that is not stored on the
        // cup.
        return new List<KnokoutTeam>();
    }

    /// <summary>
    /// 当前轮是否是首轮
    /// 
    /// </summary>
    /// <param name="round"></param>
    /// <param name="cupVO"></param>
    /// <returns></returns>
    public static bool isFirstRoundInKnouts(int round, CupStatusVO cupVO)
    {
        // Group rounds are never knockout legs, and the final (round totalRounds or later) always
        // counts as a first round.
        if (round <= cupVO.info.totalRoundsInGroupStage)
        {
            return false;
        }
        if (round >= cupVO.info.totalRounds)
        {
            return true;
        }
        if (cupVO.info.homeAwayRound)
        {
            // For two-leg cups, odd rounds are first legs. Example with 6 group rounds: round 7 is
            // a first leg and round 8 a second leg. This parity assumes an even number of group
            // rounds.
            return !(round % 2 == 0);
        }
        return true;
    }

    public static bool isSecondRoundInKnouts(int round, CupStatusVO cupVO)
    {
        if (round <= cupVO.info.totalRoundsInGroupStage)
        {
            return false;
        }
        // Outside the group stage, this is the exact opposite of isFirstRoundInKnouts, so
        // single-leg rounds and the final are never second rounds.
        return !isFirstRoundInKnouts(round, cupVO);
    }

    /// <summary>
    /// Example: roundsArr [3, 7, 12] maps league round 7 to cup round 2. A league round not in the
    /// array, such as 5, gives 0, because TryGetValue leaves res at its default.
    /// </summary>
    public static int getCupRoundByLeagueRound(int leagueRound, CupVO cvo)
    {
        var dic = getLeagueToCupRounds(cvo);
        int res = 0;
        dic.TryGetValue(leagueRound, out res);

        return res;
    }


    public static int getLeagueRoundByCupRound(int cupRound, CupVO cvo)
    {
        var dic = getLeagueToCupRounds(cvo);
        // Reverse lookup of the same map: returns the first league round whose cup round matches,
        // or 0.
        foreach (var key in dic.Keys)
        {
            if (dic[key] == cupRound)
            {
                return key;
            }
        }
        return 0;
    }

    private static Dictionary<int, int> getLeagueToCupRounds(CupVO cvo)
    {
        if (_leagueCupRoundDic.ContainsKey(cvo.id))
        {
            return _leagueCupRoundDic[cvo.id];
        }
        Dictionary<int, int> res = new Dictionary<int, int>();
        int index = 1;
        // Cup rounds are numbered 1, 2, 3 in roundsArr order. If a league round appears twice, the
        // later index overwrites the earlier one.
        cvo.roundsArr.ForEach(p =>
        {
            res[p] = index++;
        });
        _leagueCupRoundDic[cvo.id] = res;
        return res;
    }

    public static List<MatchResult> getMatchResults(int round, CupStatusVO cvo)
    {
        var currentVO = CookieForLeague.currentLeagueData;
        // Fixtures come from the round's slot list. Each team's record is read by position: the
        // record at index round - 1 is taken as that round, so one record per round is expected.
        var list = getTeamsInRound(round, cvo);
        List<TeamStatusVO> list1 = new List<TeamStatusVO>();
        list.ForEach(p =>
        {
            list1.Add(cvo.teamsStatus.Find(g => g.id == p.team));
        }
        );

        var res = new List<MatchResult>();
        //总决赛有第三轮时
        if (cvo.info.have3rdMatch && round == cvo.info.totalRounds)
        { round -= 1; }
        // When a third-place match exists and the final round is asked for, the records are read
        // one round earlier.
        for (int i = 0; i < list1.Count; i++)
        {
            // Teams without a record that far are skipped.
            if (round > list1[i].simpleRoundRecords.Count)
            {
                continue;
            }
            var srr = list1[i].simpleRoundRecords[round - 1];

            // Only the home side's record is used, so each match appears once, with the home team
            // as team1.
            if (!srr.isHome)
            {
                continue;
            }
            MatchResult mresult = new MatchResult();
            mresult.team1 = srr.myTeam;
            mresult.team2 = srr.opponentTeam;
            mresult.team1Goals = srr.myTeamGoals;
            mresult.team2Goals = srr.opponentGoals;

            // The result's group is the home team's slot in the round's list.
            var group = list.Find(p => p.team == mresult.team1).group;
            mresult.group = group;

            res.Add(mresult);
        }

        return res;
    }

    public static MatchResult getKnokoutResult(int round, int team1, int team2, CupStatusVO cvo)
    {
        var currentVO = CookieForLeague.currentLeagueData;
        var team1Status = cvo.teamsStatus.Find(p => p.id == team1);
        // Reads the match from team1's own record for that round against team2, so team1 is always
        // the record's own team. Returns null if they did not meet in that round.
        var srr = team1Status.simpleRoundRecords.Find(p => p.round == round && p.opponentTeam == team2);
        if (srr == null)
        {
            return null;
        }
        MatchResult mresult = new MatchResult();
        mresult.team1 = srr.myTeam;
        mresult.team2 = srr.opponentTeam;
        mresult.team1Goals = srr.myTeamGoals;
        mresult.team2Goals = srr.opponentGoals;

        return mresult;
    }

    /// <summary>
    /// 获取进球王
    /// </summary>
    /// <param name="cupID"></param>
    /// <param name="sort"></param>
    /// <returns></returns>
    public static List<PlayerScoreVO> getTopScores(int cupID, bool sort = true)
    {
        // Returns an empty list when the cup is not running.
        var cupVO = CookieForLeague.currentLeagueData.cupStatus.Find(p => p.cupID == cupID);
        if (cupVO == null)
        {
            return new List<PlayerScoreVO>();
        }
        var myTeamID = getMyTeamByCup(cupVO);
        List<PlayerScoreVO> res = new List<PlayerScoreVO>();

        foreach (var tvo in cupVO.teamsStatus)
        {
            for (int i = 0; i < tvo.aiPlayerGoals.Count; i++)
            {
                // aiPlayerGoals[i] belongs to attackPlayers[i] of the team's config. Counts with
                // no matching player are ignored.
                if (i >= TeamsConfigProxy.instance.getTeamVOByID(tvo.id).attackPlayers.Count)
                {
                    continue;
                }
                var name = TeamsConfigProxy.instance.getTeamVOByID(tvo.id).attackPlayers[i];
                var goals = tvo.aiPlayerGoals[i];
                PlayerScoreVO psvo = new PlayerScoreVO();
                psvo.name = name;
                psvo.team = tvo.id;
                psvo.goals = goals;
                // Only players with at least one goal are listed.
                if (psvo.goals > 0)
                {
                    res.Add(psvo);
                }
            }
        }
        // The player is added only when the player's team is in this cup, using the cup's
        // playerGoals total.
        if (cupVO.teamsStatus.Find(p => p.id == myTeamID) != null)
        {
            PlayerScoreVO psvo = new PlayerScoreVO();
            psvo.name = CookieForLeague.currentLeagueData.myPlayerName;
            psvo.team = myTeamID;
            psvo.goals = cupVO.playerGoals;
            psvo.isPlayer = true;
            if (psvo.goals > 0)
            {
                res.Add(psvo);
            }
        }
        if (sort)
        {
            StatisticsUtil.sortPlayerByGoals(res);
        }
        return res;
    }

    public static bool isTopScorer(int cupID)
    {
        var res = getTopScores(cupID);
        if (res.Count <= 0)
        {
            return false;
        }
        // True only when the player is first after sorting. If the player ties with others, the
        // result depends on how StatisticsUtil orders equal scorers.
        return res[0].isPlayer;
    }

    /// <summary>
    /// 获取助攻王
    /// </summary>
    /// <param name="cupID"></param>
    /// <param name="sort"></param>
    /// <returns></returns>
    public static List<PlayerAssitVO> getTopAssisters(int cupID, bool sort = true)
    {
        var cupVO = CookieForLeague.currentLeagueData.cupStatus.Find(p => p.cupID == cupID);
        if (cupVO == null)
        {
            return new List<PlayerAssitVO>();
        }
        var myTeamID = getMyTeamByCup(cupVO);
        List<PlayerAssitVO> res = new List<PlayerAssitVO>();

        foreach (var tvo in cupVO.teamsStatus)
        {
            for (int i = 0; i < tvo.aiPlayerAssits.Count; i++)
            {
                // Same scheme as getTopScores, but aiPlayerAssits[i] is matched to
                // middlePlayers[i].
                if (i >= TeamsConfigProxy.instance.getTeamVOByID(tvo.id).middlePlayers.Count)
                {
                    continue;
                }
                var name = TeamsConfigProxy.instance.getTeamVOByID(tvo.id).middlePlayers[i];
                var assits = tvo.aiPlayerAssits[i];
                PlayerAssitVO psvo = new PlayerAssitVO();
                psvo.name = name;
                psvo.team = tvo.id;
                psvo.assits = assits;
                if (psvo.assits > 0)
                {
                    res.Add(psvo);
                }
            }
        }
        // The player's entry uses the cup's playerAssists total and, as with goals, is listed only
        // if it is above zero.
        if (cupVO.teamsStatus.Find(p => p.id == myTeamID) != null)
        {
            PlayerAssitVO psvo = new PlayerAssitVO();
            psvo.name = CookieForLeague.currentLeagueData.myPlayerName;
            psvo.team = myTeamID;
            psvo.assits = cupVO.playerAssists;
            psvo.isPlayer = true;
            if (psvo.assits > 0)
            {
                res.Add(psvo);
            }
        }
        if (sort)
        {
            StatisticsUtil.sortPlayerByAssits(res);
        }
        return res;
    }

    public static bool isTopAssister(int cupID)
    {
        var res = getTopAssisters(cupID);
        if (res.Count <= 0)
        {
            return false;
        }
        // True only when the player heads the sorted assist list; an empty list gives false.
        return res[0].isPlayer;
    }

    /// <summary>
    /// 查找一支队所参加过的所有杯赛
    /// </summary>
    /// <param name="team"></param>
    /// <returns></returns>
    public static List<CupStatusVO> getCupsOfTeam(int team)
    {
        // Collects every running cup whose teamsStatus contains the team, in cupStatus order.
        List<CupStatusVO> res = new List<CupStatusVO>();
        foreach (var cvo in CookieForLeague.currentLeagueData.cupStatus)
        {
            var team_res = cvo.teamsStatus.Find(p => p.id == team);
            if (team_res != null)
            {
                res.Add(cvo);
            }
        }

        return res;
    }

    /// <summary>
    /// 获取一队参与某个杯赛的cupStatus
    /// </summary>
    /// <param name="team"></param>
    /// <returns></returns>
    public static CupStatusVO getCupOfTeam(int cupID, int team)
    {
        var cvo = getCupStatusVO(cupID);
        // The cup must exist, since its teamsStatus is read without a null check. Returns null
        // when the team is not in it.
        var team_res = cvo.teamsStatus.Find(p => p.id == team);
        if (team_res != null)
        {
            return cvo;
        }
        return null;
    }

    /// <summary>
    /// 球员在某项赛事中的排名
    /// </summary>
    /// <param name="team"></param>
    /// <returns></returns>
    public static int scorerOrder(int cupID, int team)
    {
        // Returns 0 when the team is not in the cup, -1 when the player has no goals listed, and
        // otherwise the player's 1-based rank. The team argument is only used for the membership
        // check; the player's entry is found by isPlayer.
        var cvo = getCupOfTeam(cupID, team);
        if (cvo == null)
        {
            return 0;
        }
        var list = getTopScores(cvo.cupID);
        var player = list.Find(p => p.isPlayer);
        if (player == null)
        {
            return -1;
        }
        return list.IndexOf(player) + 1;
    }

    public static int assistOrder(int cupID, int team)
    {
        var cvo = getCupOfTeam(cupID, team);
        if (cvo == null)
        {
            return 0;
        }
        // Same return values as scorerOrder: 0 when not in the cup, -1 when not listed, otherwise
        // the 1-based rank among assisters.
        var list = getTopAssisters(cvo.cupID);
        int index = list.FindIndex(p => p.isPlayer);
        if (index >= 0)
        {
            return index + 1;
        }
        return -1;
    }

    public static bool isAllCupEnd
    {
        get
        {
            // A cup counts as finished when it has ended, or when the league round has passed its
            // maxLeagueRound. The result is true only if every cup counts as finished.
            var res = CookieForLeague.currentLeagueData.cupStatus.Find(p => (!p.isCupEnd) && !(CookieForLeague.currentLeagueData.round > p.info.maxLeagueRound));
            return res == null;
        }
    }

    /// <summary>
    /// 玩家相关赛事是否结束
    /// </summary>
    public static bool isAllMyCupEnd
    {
        get
        {
            // True when, in every cup, either the cup has ended or the team the player uses in it
            // has no next encounter.
            var res = CookieForLeague.currentLeagueData.cupStatus.Find(p =>
            {
                var team = getMyTeamByCup(p);
                return !(p.isCupEnd) && !(isTeamOutInCup(team, p));
            });
            return res == null;
        }
    }

    /// <summary>
    /// 某只球队是否已参与过某个赛事并且已经淘汰
    /// </summary>
    /// <param name="team"></param>
    /// <param name="cupID"></param>
    /// <returns></returns>
    public static bool isCupEndForTeam(int team, int cupID)
    {
        // The cup must exist; both checks look it up again by id.
        if (getCupStatusVO(cupID).isCupEnd)
        {
            return true;
        }
        return isTeamOutInCup(team, getCupStatusVO(cupID));
    }

    /// <summary>
    /// 获取某只球队参与过的所有赛事
    /// </summary>
    /// <param name="team"></param>
    /// <returns></returns>
    public static List<CupStatusVO> getAllJoinedCups(int team)
    {
        // Same membership test as getCupsOfTeam, through isTeamJoinedCup.
        return CookieForLeague.currentLeagueData.cupStatus.FindAll(p => isTeamJoinedCup(team, p));
    }

    public static int getMyNextCupsLeagueRound()
    {
        var list = CookieForLeague.currentLeagueData.cupStatus;
        for (int i = 0; i < list.Count; i++)
        {
            // Looks at the current and the next cup round of each cup, in cupStatus order. It
            // returns the league round of the first encounter found for the player's team, which
            // is not necessarily the earliest one. Returns 0 when none is found.
            for (int j = 0; j < 2; j++)
            {
                int round = list[i].round + j;
                int team = getMyTeamByCup(list[i]);
                if (CupEncounterUtil.getEncounterVO(team, round, list[i]) != null)
                {
                    var res = getLeagueRoundByCupRound(round, list[i].info);
                    return res;
                }
            }
        }
        return 0;
    }


    /// <summary>
    /// 某只球队是否已被淘汰 前提是参与该杯赛
    /// </summary>
    /// <param name="team"></param>
    /// <param name="vo"></param>
    /// <returns></returns>
    public static bool isTeamOutInCup(int team, CupStatusVO vo)
    {
        // A team with no next encounter counts as out, which also holds once the cup has no
        // matches left.
        return CupEncounterUtil.getNextEncounter(team, vo) == null;
    }

    /// <summary>
    /// 某只球队是否参与某场杯赛
    /// </summary>
    /// <param name="team"></param>
    /// <param name="cvo"></param>
    /// <returns></returns>
    public static bool isTeamJoinedCup(int team, CupStatusVO cvo)
    {
        return !(cvo.teamsStatus.Find(p => p.id == team) == null);
    }

    /// <summary>
    /// 获取某场决赛的冠军
    /// </summary>
    /// <param name="vo"></param>
    /// <returns></returns>
    public static int getCupChampion(CupStatusVO vo)
    {
        // Returns 0 while the cup is running or when no finalists are stored.
        if (!vo.isCupEnd)
        {
            return 0;
        }
        if (vo.knokoutTeams1.Count == 0)
        {
            return 0;
        }
        // The two finalists are compared over the final round. The default forceWin means a tie
        // goes to the lower id, and knokoutTeams1 must hold two teams.
        int res = getKnockoutResultOf2Teams(vo.knokoutTeams1[0].team, vo.knokoutTeams1[1].team, vo.info.totalRounds, vo);
        if (res == -1)
        {
            return vo.knokoutTeams1[0].team;
        }
        else
        {
            return vo.knokoutTeams1[1].team;
        }
    }

    /// <summary>
    /// 获取某只球队在杯赛中的排名
    /// </summary>
    /// <param name="myTeam"></param>
    /// <param name="cvo"></param>
    /// <returns></returns>
    public static int getOrder(int myTeam, CupStatusVO cvo)
    {
        // Returns 0 for a team that never joined the cup.
        if (!isTeamJoinedCup(myTeam, cvo))
        {
            return 0;
        }

        //亚军赛
        var res = cvo.knokoutTeams1.Find(p => p.team == myTeam);
        // The final is checked first because finalists also appear in every earlier slot list.
        // Example: a team in knokoutTeams1 that loses the final gets 2, not 4.
        if (res != null)
        {
            var op = cvo.knokoutTeams1[0].team == myTeam ? cvo.knokoutTeams1[1].team : cvo.knokoutTeams1[0].team;
            int opRes = getKnockoutResultOf2Teams(myTeam, op, cvo.info.totalRounds, cvo);
            if (opRes < 0)
            {
                return 1;
            }
            else
            {
                return 2;
            }
        }

        //季军赛
        res = cvo.knokoutTeams2.Find(p => p.team == myTeam);
        if (res != null)
        {
            var op = cvo.knokoutTeams2[0].team == myTeam ? cvo.knokoutTeams2[1].team : cvo.knokoutTeams2[0].team;
            // Third-place match: the result is read at round totalRounds - 1, giving 3 for the
            // winner and 4 for the loser.
            int opRes = getKnockoutResultOf2Teams(myTeam, op, cvo.info.totalRounds - 1, cvo);
            if (opRes < 0)
            {
                return 3;
            }
            else
            {
                return 4;
            }
        }

        //半决赛
        res = cvo.knokoutTeams4.Find(p => p.team == myTeam);
        if (res != null)
        {
            // A semifinalist who is in neither the final nor the third-place list still ranks 4.
            return 4;
        }

        //四分之一决赛
        res = cvo.knokoutTeams8.Find(p => p.team == myTeam);
        if (res != null)
        {
            return 8;
        }

        //十六强赛
        res = cvo.knokoutTeams16.Find(p => p.team == myTeam);
        if (res != null)
        {
            return 16;
        }

        //三十二强赛 淘汰
        return 32;
    }

    /// <summary>
    /// 获取某个赛事的当前阶段名称
    /// </summary>
    /// <param name="vo"></param>
    /// <param name="round"></param>
    /// <returns></returns>
    public static string getRoundName(CupStatusVO vo, int round, bool ignoreRound = false)
    {
        // Group rounds are labelled with the round number. Later rounds are labelled by how far
        // they are past the group stage.
        if (round <= vo.info.totalRoundsInGroupStage)
        {
            return LM.getText("groupStage") + " " + LM.getText("round_", round);
        }
        // 16-team cups: the first knockout round, then the next, then the cup_half_final key only
        // when there is a third-place match; every later round is the final.
        if (vo.info.maxTeams == 16)
        {
            if (round <= vo.info.totalRoundsInGroupStage + 1)
            {
                return LM.getText("round8_4");
            }
            if (round <= vo.info.totalRoundsInGroupStage + 2)
            {
                return LM.getText("round4_2");
            }
            if (vo.info.have3rdMatch && round <= vo.info.totalRoundsInGroupStage + 3)
            {
                return LM.getText("cup_half_final");
            }
            return LM.getText("cup_final");
        }
        else
        {
            if (vo.info.homeAwayRound)
            {
                // Two-leg 32-team cups get a separate key for each leg of three two-leg rounds.
                // Example with 6 group rounds: round 9 is group + 3, giving "round8_4_1"; with
                // ignoreRound set it is "round8_4".
                if (!ignoreRound)
                {
                    if (round <= vo.info.totalRoundsInGroupStage + 1)
                    {
                        return LM.getText("round16_8_1");
                    }
                    if (round <= vo.info.totalRoundsInGroupStage + 2)
                    {
                        return LM.getText("round16_8_2");
                    }
                    if (round <= vo.info.totalRoundsInGroupStage + 3)
                    {
                        return LM.getText("round8_4_1");
                    }
                    if (round <= vo.info.totalRoundsInGroupStage + 4)
                    {
                        return LM.getText("round8_4_2");
                    }
                    if (round <= vo.info.totalRoundsInGroupStage + 5)
                    {
                        return LM.getText("round4_2_1");
                    }
                    if (round <= vo.info.totalRoundsInGroupStage + 6)
                    {
                        return LM.getText("round4_2_2");
                    }
                }
                else
                {
                    if (round <= vo.info.totalRoundsInGroupStage + 1)
                    {
                        return LM.getText("round16_8");
                    }
                    if (round <= vo.info.totalRoundsInGroupStage + 2)
                    {
                        return LM.getText("round16_8");
                    }
                    if (round <= vo.info.totalRoundsInGroupStage + 3)
                    {
                        return LM.getText("round8_4");
                    }
                    if (round <= vo.info.totalRoundsInGroupStage + 4)
                    {
                        return LM.getText("round8_4");
                    }
                    if (round <= vo.info.totalRoundsInGroupStage + 5)
                    {
                        return LM.getText("round4_2");
                    }
                    if (round <= vo.info.totalRoundsInGroupStage + 6)
                    {
                        return LM.getText("round4_2");
                    }
                }

                // Any two-leg round beyond group + 6 is labelled as the final.
                return LM.getText("cup_final");
            }
            // Single-leg 32-team cups: four knockout stages with their own keys, then the final.
            if (round <= vo.info.totalRoundsInGroupStage + 1)
            {
                return LM.getText("round16_8");
            }
            if (round <= vo.info.totalRoundsInGroupStage + 2)
            {
                return LM.getText("round8_4");
            }
            if (round <= vo.info.totalRoundsInGroupStage + 3)
            {
                return LM.getText("round4_2");
            }
            if (round <= vo.info.totalRoundsInGroupStage + 4)
            {
                return LM.getText("cup_half_final");
            }
            return LM.getText("cup_final");
        }
    }

    /// <summary>
    /// 获取某只球队在一场杯赛中的排名名称
    /// </summary>
    /// <param name="order"></param>
    /// <returns></returns>
    public static string getOrderName(int order)
    {
        if (order == 1)
        {
            return LM.getText("champion");
        }
        if (order == 2)
        {
            return LM.getText("runnerup");
        }
        if (order == 3)
        {
            return LM.getText("third");
        }
        if (order == 4)
        {
            return LM.getText("the4");
        }
        if (order == 8)
        {
            return LM.getText("the8");
        }
        if (order == 16)
        {
            return LM.getText("the16");
        }
        // Any order not listed, including 0 and -1, falls back to "the32".
        return LM.getText("the32");
    }
}
