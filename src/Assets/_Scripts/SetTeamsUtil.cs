/*
 * Static helpers over lists of team ids. getRemovedTeams and getAddedTeams compute one-way
 * differences between an old and a new list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
internal class SetTeamsUtil
{
    public static List<int> getFirstSeasonTeams(int myTeam)
    {
        return null;
    }

    public static List<int> getNextSeasonTeams(LeagueStatusVO statsuVO , int oldTeam)
    {
        return null;
    }

    public static void resetTeamStatus(LeagueStatusVO vo)
    {
    }

    public static List<int> getRemovedTeams(List<int> oldTeams, List<int> newTeams)
    {
        // Keeps the order of oldTeams, including any duplicates in it. Each IndexOf is a linear
        // scan. Example: old [1,2,3] and new [2,3,4] give [1].
        List<int> res = new List<int>();
        oldTeams.ForEach((p) =>
        {
            if (newTeams.IndexOf(p) < 0)
            {
                res.Add(p);
            }
        });
        return res;
    }

    public static List<int> getAddedTeams(List<int> oldTeams, List<int> newTeams)
    {
        // The same scan in the other direction: old [1,2,3] and new [2,3,4] give [4].
        List<int> res = new List<int>();
        newTeams.ForEach((p) =>
        {
            if (oldTeams.IndexOf(p) < 0)
            {
                res.Add(p);
            }
        });
        return res;
    }
}
