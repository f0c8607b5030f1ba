/*
 * Records the outcome of one match: the two team ids, regular and penalty-shootout goals for each
 * side, which players scored or assisted for each team, and the tracked player's own stats and
 * rewards. isWin, isLose and isDraw compare regular goals plus penalty goals, so a shootout
 * decides a level match. isManOfMatch scores every listed player at two points per goal and one
 * per assist, and compares each score with the tracked player's score.
 */
using System.Collections.Generic;
using UnityEngine;

public class MatchResult
{
    /// <summary> 上场的两队 </summary>
    public int team1;
    public int team2;

    public int playerGoals;
    public int playerMiss;

    public int freeKickGoal;

    public int freeKickMiss;

    public int playerAssist;

    public int passSucess;
    public int passFail;

    public int dribbleSucess;
    public int dribbleFail;

    public int team1Goals;
    public int team2Goals;
    
    public List<int> team1GoalPlayers = new List<int>();
    public List<int>team2GoalPlayers=new List<int>();


   public List<int> team1AssitsPlayers = new List<int>();
   public List<int> team2AssitsPlayers = new List<int>();

    public int keyGoal;
    public int teamateGoals;
    public int usedGems;
    public int group = -1;//联赛中需要

    //是否全进射门环
    public bool hitBullEye;

    public int team1PenGoals;
    public int team2PenGoals;

    /// <summary>
    /// Any id other than team1 is treated as team2, even an id that played in neither side.
    /// Example: team1 scores 2+4 and team2 scores 2+3, so isWin(team1) is true and isWin(team2) is
    /// false.
    /// </summary>
    public bool isWin(int team)
    {
        if (team == team1)
        {
            if (team1Goals + team1PenGoals > team2Goals + team2PenGoals)
            {
                return true;
            }
        }
        else
        {
            if (team2Goals + team2PenGoals > team1Goals + team1PenGoals)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Mirrors isWin with the comparison reversed; a level total returns false here as well as in
    /// isWin.
    /// </summary>
    public bool isLose(int team)
    {
        if (team == team1)
        {
            if (team1Goals + team1PenGoals < team2Goals + team2PenGoals)
            {
                return true;
            }
        }
        else
        {
            if (team2Goals + team2PenGoals < team1Goals + team1PenGoals)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The team argument is not read, because a draw is the same for both sides.
    /// </summary>
    public bool isDraw(int team)
    {
        return team1Goals + team1PenGoals == team2Goals + team2PenGoals;

    }

    //评选最佳球员，这场比赛进球+助攻的总和不能有比我多的
    public bool isManOfMatch
    {
        get
        {
            // Keys are prefixed "1_" or "2_", so the same player id on both teams keeps separate
            // totals; an id listed twice adds twice.
            Dictionary<string, int> dic = new Dictionary<string, int>();

            team1GoalPlayers.ForEach(p => {
                if (!dic.ContainsKey("1_" + p))
                {
                    dic["1_" + p] = 0;
                }
                dic["1_" + p] +=2;
            });

            team1AssitsPlayers.ForEach(p => {
                if (!dic.ContainsKey("1_" + p))
                {
                    dic["1_" + p] = 0;
                }
                dic["1_" + p]++;
            });

            team2GoalPlayers.ForEach(p => {
                if (!dic.ContainsKey("2_" + p))
                {
                    dic["2_" + p] = 0;
                }
                dic["2_" + p] += 2;
            });
            team2AssitsPlayers.ForEach(p => {
                if (!dic.ContainsKey("2_" + p))
                {
                    dic["2_" + p] = 0;
                }
                dic["2_" + p]++;
            });
            // Example: 1 goal and 1 assist gives 3; if another listed player has 2 goals, that
            // player scores 4 and the result is false. A tie still returns true, and with empty
            // lists the loop finds nothing, so the result is true.
            int myGoalNum = playerGoals * 2 + playerAssist;
            foreach (var num in dic.Values)
            {
                if (num > myGoalNum)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
