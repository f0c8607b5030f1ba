/*
 * builds the ordered list of attacking moments for one match and stamps each with a minute.
 * setTeamChances turns the two teams' abilities into my team's chance count, always even, and the
 * opponent's count; getExtraChance may add one more. getEvents lays out my team's events, about
 * half of them shot chances placed to break up runs, then slots the opponent's events in, and
 * assignTime hands ascending minutes out by list position, so list order is match order.
 */
using System.Collections.Generic;
using UnityEngine;

public class AssignEvents
{
    public static List<TSEvent> getEvents(int myChanceNum, int oppChanceNum)
    {
        List<TSEvent> res = new List<TSEvent>();
        // half the chances are plain events and half shot chances; an odd count such as 7 gives 3
        // plain, 3 placed shots and one extra shot appended at the end by the odd check below.
        int halfNum = Mathf.FloorToInt(myChanceNum / 2f);
        for (int i = 0; i < halfNum; i++)
        {
            TSEvent tsevent = new TSEvent();
            tsevent.isMyTeamEvent = true;
            tsevent.isShootChance = false;
            res.Add(tsevent);
        }
        for (int i = 0; i < halfNum; i++)
        {
            int mustIndex = 0;
            // a run of two or more plain events forces the shot in just after it: for [plain,
            // plain, plain] the candidates are 2 and 3. Only when no such run exists, as with a
            // single plain event, is the pool that avoids three shots in a row used.
            List<int> mustIndexes = getMustShootIndex(res);
            if (mustIndexes.Count > 0)
            {
                mustIndex = mustIndexes[Random.Range(0, mustIndexes.Count)];
            }
            else
            {
                List<int> pool = getNoContinus3Dex(res);
                mustIndex = pool[Random.Range(0, pool.Count)];
            }
            TSEvent tsevent = new TSEvent();
            tsevent.isMyTeamEvent = true;
            tsevent.isShootChance = true;

            res.Insert(mustIndex, tsevent);
        }
        if (myChanceNum % 2 != 0)
        {
            TSEvent tsevent = new TSEvent();
            tsevent.isMyTeamEvent = true;
            tsevent.isShootChance = true;
            res.Add(tsevent);
        }

        // opponent events keep isShootChance false; the pool is recomputed each pass because every
        // insert shifts later positions.
        for (int i = 0; i < oppChanceNum; i++)
        {
            List<int> pool = getNoContinus3DexForOppo(res, i);
            int index = pool[Random.Range(0, pool.Count)];
            TSEvent tsevent = new TSEvent();
            tsevent.isMyTeamEvent = false;
            res.Insert(index, tsevent);
        }

        // must come after the last insert, since minutes are given out by list position.
        assignTime(res);
        return res;
    }

    static List<int> getMustShootIndex(List<TSEvent> list)
    {
        List<int> res = new List<int>();
        int count = 0;
        for (int i = 0; i < list.Count; i++)
        {
            if (!list[i].isShootChance)
            {
                count++;
            }
            else
            {
                count = 0;
            }
            if (count >= 2)
            {
                res.Add(i + 1);
            }
        }
        return res;
    }

    /// <summary>
    /// tries every gap from 0 to list.Count and drops any where a new shot would make three shot
    /// chances in a row; out-of-range neighbours count as not shots, and 0 is the fallback when all
    /// gaps are dropped.
    /// </summary>
    static List<int> getNoContinus3Dex(List<TSEvent> list)
    {
        List<int> res = new List<int>();
        for (int i = 0; i <= list.Count; i++)
        {
            int i1 = i - 1;
            int i2 = i - 2;
            int i3 = i + 1;
            int i4 = i + 2;
            if (isShootChance(list, i) && isShootChance(list, i1))
            {
                continue;
            }
            if (isShootChance(list, i) && isShootChance(list, i3))
            {
                continue;
            }
            if (isShootChance(list, i1) && isShootChance(list, i2))
            {
                continue;
            }
            if (isShootChance(list, i3) && isShootChance(list, i4))
            {
                continue;
            }
            res.Add(i);
        }
        if (res.Count == 0)
        {
            res.Add(0);
        }
        return res;
    }

    static bool isShootChance(List<TSEvent> list, int dex)
    {
        if (dex < 0 || dex >= list.Count)
        {
            return false;
        }
        return list[dex].isShootChance;
    }

    /// <summary>
    /// same three-in-a-row rule for opponent events, but an opponent event is never appended last,
    /// and the first one (oppDex 0) is kept out of the list's first half: with 6 events
    /// RoundToInt(3f) is 3, so only positions 4 and 5 qualify.
    /// </summary>
    static List<int> getNoContinus3DexForOppo(List<TSEvent> list, int oppDex)
    {
        List<int> res = new List<int>();
        for (int i = 0; i < list.Count; i++)
        {
            if (i <= Mathf.RoundToInt(list.Count / 2f) && oppDex == 0)
            {
                continue;
            }
            int i1 = i - 1;
            int i2 = i - 2;
            int i3 = i + 1;
            int i4 = i + 2;
            if (isOppotChance(list, i) && isOppotChance(list, i1))
            {
                continue;
            }
            if (isOppotChance(list, i) && isOppotChance(list, i3))
            {
                continue;
            }
            if (isOppotChance(list, i1) && isOppotChance(list, i2))
            {
                continue;
            }
            if (isOppotChance(list, i3) && isOppotChance(list, i4))
            {
                continue;
            }
            res.Add(i);
        }
        if (res.Count == 0)
        {
            res.Add(0);
        }
        return res;
    }

    static bool isOppotChance(List<TSEvent> list, int dex)
    {
        if (dex < 0 || dex >= list.Count)
        {
            return false;
        }
        return !list[dex].isMyTeamEvent;
    }

    static void assignTime(List<TSEvent> res)
    {
        // int Random.Range excludes its upper bound, so the split moves by -1 or 0: 8 events give
        // 3 or 4 first-half minutes; the clamp keeps at least one event in each half.
        int halfNum = res.Count / 2 + Random.Range(-1, 1);
        halfNum = Mathf.Clamp(halfNum, 1, res.Count - 1);
        int secondNum = res.Count - halfNum;

        List<int> times = new List<int>();
        times.AddRange(getTimeList(3, 44, halfNum));
        times.AddRange(getTimeList(46, 95, secondNum));
        for (int i = 0; i < times.Count; i++)
        {
            res[i].time = times[i];
        }
    }

    static List<int> getTimeList(int min, int max, int num)
    {
        List<int> res = new List<int>();
        List<int> pool = new List<int>();
        // the step is redrawn each pass as 2 or 3, giving spaced minutes such as 3, 5, 8, 10; if
        // that pool is shorter than num, the lowest missing minutes are added one at a time.
        for (int i = min; i <= max; i += Random.Range(2, 4))
        {
            pool.Add(i);
        }

        while (pool.Count < num)
        {
            for (int i = min; i <= max; i++)
            {
                if (pool.IndexOf(i) == -1)
                {
                    pool.Add(i);
                    break;
                }
            }
        }
        for (int i = 0; i < num; i++)
        {
            int time = pool[Random.Range(0, pool.Count)];
            res.Add(time);
            // removing each drawn minute keeps the result free of duplicates before it is sorted
            // ascending.
            pool.Remove(time);
        }
        res.Sort((p1, p2) => { if (p1 < p2) { return -1; } if (p1 > p2) { return 1; } return 0; });
        return res;
    }

    /// <summary>
    /// the ratio oppAbility / myAbility sets the base count: 1.2 or more gives 2 or 3, 0.6 or less
    /// gives 4 or 5, 0.8 or less gives 3 or 4, anything else 3.
    /// </summary>
    public static void setTeamChances(int myTeam, int enemeyTeam, int homeTeam, int awayTeam, out int myChance, out int oppChance)
    {
        TeamVO myVO = TeamsConfigProxy.instance.getTeamVOByID(myTeam);
        TeamVO enemeyVO = TeamsConfigProxy.instance.getTeamVOByID(enemeyTeam);
        float myAbility = myVO.ability;
        float oppAbility = enemeyVO.ability;
        if (CookieForLeague.currentLeagueData.season == 1)
        {
            // in season 1 both abilities grow by a fifth of their sum, pulling the ratio toward 1:
            // 60 against 90 becomes 90 against 120, a ratio of 1.33 instead of 1.5.
            float aveage = (myAbility + oppAbility) / 5f;
            myAbility += aveage;
            oppAbility += aveage;
        }
        float oppPercent = oppAbility / myAbility;
        myChance = 3;
        if (oppPercent >= 1.2f)
        {
            myChance = Random.Range(2, 4);
        }
        else if (oppPercent <= 0.6f)
        {
            myChance = Random.Range(4, 6);
        }
        else if (oppPercent <= 0.8)
        {
            myChance = Random.Range(3, 5);
        }
        if(CookieForLeague.currentLeagueData.season == 1 && CookieForLeague.currentLeagueData.round <=3 && myChance < 3)
        {
            myChance = 3;
        }
        int chanceNum = myChance;
        // doubling gives getEvents equal plain and shot halves. The opponent gets the base times
        // the ratio, clamped to 1 up to the base, or the base minus one if my team is stronger:
        // base 3 at ratio 1.33 rounds to 4 and clamps to 3.
        myChance = chanceNum * 2;
        oppChance = Mathf.RoundToInt(chanceNum * oppPercent);
        int halfValue = myAbility > oppAbility ? chanceNum - 1 : chanceNum;
        oppChance = Mathf.Clamp(oppChance, 1, halfValue);
    }

    public static int getExtraChance()
    {
        int extraChance = 0;
        LeagueStatusVO vo = CookieForLeague.currentLeagueData;
        // one extra chance while the ShoesBuff attack boost is on, otherwise none.
        if (ShoesBuff.attackBoost)
        {
            extraChance++;
        }
        return extraChance;
    }
}

/// <summary>
/// one scheduled attack; time is an overall minute from 3 to 95, split into halves at 45.
/// </summary>
public class TSEvent
{
    public int time;
    public bool isMyTeamEvent;
    public bool isShootChance;
}
