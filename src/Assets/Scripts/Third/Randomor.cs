/*
 * Repeatable pseudo-random source that walks a shared table of 500 values filled once from
 * UnityEngine.Random. Each instance starts at its seed, advances one entry per draw and wraps at
 * 500, so equal seeds give equal sequences within one run. The float constructor adds randomSeed,
 * which is derived from league, match and mode state.
 */
using UnityEngine;
using System.Collections.Generic;

public class Randomor
{
    int _seed=0;
    static List<float> _randomValues=null;
    static List<float> randomValues
    {
        get
        {
            if(_randomValues==null)
            {
                _randomValues=new List<float>();
                for(var i=0;i<500;i++)
                {
                    _randomValues.Add(UnityEngine.Random.Range(0,1f));
                }
            }
            return _randomValues;
        }
    }

    float random{get{
            int total=randomValues.Count;
            // The modulo and clamp keep the index inside the table for any seed.
            var seed=Mathf.Clamp(_seed%total,0,total-1);
            float evoRandom=randomValues[seed];
            _seed++;
            if(_seed>=total)
            {
                _seed=0;
            }
            return evoRandom;
        }}

    public static int startValue=0;

    public static int randomSeed
    {
        get
        {
            int total=randomValues.Count;
            LeagueStatusVO currentLeagueData=CookieForLeague.currentLeagueData;
            if(currentLeagueData==null)
            {
                // Without league data the seed is simply a random table index.
                return UnityEngine.Random.Range(0,total);
            }
            // The seed sums league progress, start-time minutes and any session and match
            // counters; a total of 1234 gives index 1234 % 500 = 234.
            var basicSeed=currentLeagueData.round+currentLeagueData.totalWeeks+(currentLeagueData.playerGoals+currentLeagueData.playerAssists)+GMTTimer.instance.localStartTimeMinutes();
            if(LeagueSession.instance.evo!=null)
            {
                basicSeed+=LeagueSession.instance.evo.myTeam;
                basicSeed+=LeagueSession.instance.randomValue;
            }
            if(MatchSimulator.instance != null)
            {
                basicSeed +=  MatchSimulator.instance.currentFullTime;
                basicSeed += MatchSimulator.instance.passedEventList.Count;
            }
            if(GameSession.mode==GameMode.ACADEMY)
            {
                basicSeed+=GameSession.level;
            }
            // startValue is a public offset that shifts every derived seed.
            basicSeed += startValue;
            return Mathf.Clamp(basicSeed%total,0,total-1);
        }
    }

    public Randomor(int seed)
    {
        _seed=seed;
        // Negative seeds are made positive so the modulo stays non-negative.
        if(_seed<0)
        {
            _seed*=-1;
        }
    }

    public Randomor(float seed)
    {
        _seed=Mathf.RoundToInt(seed)+randomSeed;
        if(_seed<0)
        {
            _seed*=-1;
        }
    }

    public float Range(float min,float max)
    {
        return min+random*(max-min);
    }

    /// <summary>
    /// Like the integer UnityEngine.Random.Range, the maximum is excluded: Range(0, 2) with a draw
    /// of 0.7 gives 1. The clamp covers a table value of exactly 1.
    /// </summary>
    public int Range(int min,int max)
    {
        var result=min+(int)(random*(max-min));
        if(result>=max)
        {
            result=max-1;
        }
        return result;
    }
}
