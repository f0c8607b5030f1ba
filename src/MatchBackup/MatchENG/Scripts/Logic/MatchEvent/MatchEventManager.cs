/*
 * turns the generated chance list into the match's timeline of MatchEventVO entries and keeps
 * adding to it while the match plays. initEvents must run first: it stores the four team ids that
 * every later builder copies, gets the chance counts and layout from AssignEvents, converts
 * overall minutes into half and minute, and appends the start and end markers of both halves.
 * Later calls append player chances, extra-time and goal-attempt events to the same list, and the
 * lookups find events by minute, half and extra-time flag.
 */
using System.Collections.Generic;
using UnityEngine;

class MatchEventManager : MonoBehaviour
{
    /// <summary>
    /// every event of the match, generated or added later; eventList returns this same list, so
    /// callers see later additions.
    /// </summary>
    private List<MatchEventVO> _eventList = new List<MatchEventVO>();
    private int _myTeam;
    private int _enemeyTeam;
    private int _homeTeam;
    private int _awayTeam;

    public int orgPlayerTriggerNum;
    public int extraPlayerTriggerNum;
    public int totalPlayerTriggerNum;

    public List<MatchEventVO> eventList
    {
        get { return _eventList; }
    }

    public void initEvents(int myTeam, int enemeyTeam, int homeTeam, int awayTeam)
    {
        _myTeam = myTeam;
        _enemeyTeam = enemeyTeam;
        _homeTeam = homeTeam;
        _awayTeam = awayTeam;

        int myChance = 0;
        int oppChance = 0;
        AssignEvents.setTeamChances(myTeam, enemeyTeam, homeTeam, awayTeam, out myChance, out oppChance);
        // orgPlayerTriggerNum is the doubled count before the ShoesBuff extra;
        // totalPlayerTriggerNum includes it and may be odd, which makes getEvents append one more
        // shot chance.
        orgPlayerTriggerNum = myChance;
        myChance += AssignEvents.getExtraChance();
        totalPlayerTriggerNum = myChance;

        List<TSEvent> res = AssignEvents.getEvents(myChance, oppChance);
        for (int i = 0; i < res.Count; i++)
        {
            MatchEventVO vo = new MatchEventVO();
            vo.myTeam = myTeam;
            vo.homeTeam = _homeTeam;
            vo.awayTeam = _awayTeam;

            // overall minutes above 45 go to the second half, so 46 to 95 become 1 to 50 of that
            // half.
            if (res[i].time > 45)
            {
                vo.isFirstHalf = false;
                vo.time = res[i].time - 45;
            }
            else
            {
                vo.isFirstHalf = true;
                vo.time = res[i].time;
            }
            vo.attackTeam = res[i].isMyTeamEvent ? myTeam : enemeyTeam;
            if (res[i].isMyTeamEvent)
            {
                vo.playerTrigger = true;
                if (res[i].isShootChance)
                {
                    // shot chances keep the action a fresh MatchEventVO starts with; plain chances
                    // get NORMAL with probability 0.4 and SHOOT otherwise, forced to PASS in the
                    // first round of season 1. Opponent events leave playerTrigger and action at
                    // their defaults.
                    vo.action = new MatchEventVO().action;
                }
                else
                {
                    vo.action = Random.Range(0f, 1f) <= 0.4f ? KickType.NORMAL : KickType.SHOOT;

                    if (CookieForLeague.currentLeagueData.season == 1 && CookieForLeague.currentLeagueData.round <= 1)
                    {
                        vo.action = KickType.PASS;
                    }
                }
            }
            _eventList.Add(vo);
        }
        // runs after the generated events are in the list, since the second-half end time is
        // derived from them.
        addSpecialEvents();

        if (Application.isEditor)
        {
            // in the editor only, the list is sorted in place by fullTime and each non-marker
            // event is logged with its time, action and whether my team attacks.
            _eventList.Sort((p1, p2) => { return p1.fullTime >= p2.fullTime ? 1 : -1; });
            foreach (MatchEventVO p in _eventList)
            {
                string action = p.isStartEvent || p.isEndEvent ? "Special" : p.action.ToString();
                if (!p.isStartEvent && !p.isEndEvent)
                {
                    Debug.LogWarning(p.fullTime + "  " + action + "   " + (p.attackTeam == myTeam));
                }
            }
        }
    }

    private void addSpecialEvents()
    {
        MatchEventVO vo = new MatchEventVO();
        vo.isFirstHalf = true;
        vo.isStartEvent = true;
        vo.time = 1;
        vo.homeTeam = _homeTeam;
        vo.awayTeam = _awayTeam;
        vo.myTeam = _myTeam;
        _eventList.Add(vo);

        vo = new MatchEventVO();
        vo.isFirstHalf = true;
        vo.isEndEvent = true;
        vo.time = 45;
        vo.homeTeam = _homeTeam;
        vo.awayTeam = _awayTeam;
        vo.myTeam = _myTeam;
        _eventList.Add(vo);

        vo = new MatchEventVO();
        vo.isFirstHalf = false;
        vo.isStartEvent = true;
        vo.time = 1;
        vo.homeTeam = _homeTeam;
        vo.awayTeam = _awayTeam;
        vo.myTeam = _myTeam;
        _eventList.Add(vo);

        vo = new MatchEventVO();
        vo.isFirstHalf = false;
        vo.isEndEvent = true;
        // the first-half end at 45 is already listed when getLastEventTime scans, so this marker
        // lands at 47 or later; a last chance at second-half minute 50 puts it at 52.
        vo.time = Mathf.Max(45, getLastEventTime() + 2);
        vo.homeTeam = _homeTeam;
        vo.awayTeam = _awayTeam;
        vo.myTeam = _myTeam;
        _eventList.Add(vo);
    }

    /// <summary>
    /// builds an end marker for either half or extra time without adding it to the list.
    /// </summary>
    public MatchEventVO getEndEvent(int time, bool isFirstHalf, bool isET = false)
    {
        return new MatchEventVO()
        {
            isFirstHalf = isFirstHalf,
            isStartEvent = false,
            isEndEvent = true,
            time = time,
            homeTeam = _homeTeam,
            awayTeam = _awayTeam,
            myTeam = _myTeam,
            isExtraTime = isET
        };
    }

    /// <summary>
    /// extra-time kickoff marker at minute 0, flagged second half, also not added to the list.
    /// </summary>
    public MatchEventVO getETStartEvent()
    {
        return new MatchEventVO()
        {
            isFirstHalf = false,
            isStartEvent = true,
            isEndEvent = false,
            time = 0,
            homeTeam = _homeTeam,
            awayTeam = _awayTeam,
            myTeam = _myTeam,
            isExtraTime = true
        };
    }

    /// <summary>
    /// adds my team's player-triggered chance, then overwrites its action; the other overload
    /// leaves the default action.
    /// </summary>
    public MatchEventVO addPlayerChance(int currentTime, bool firstHalf, KickType action)
    {
        MatchEventVO vo = addPlayerChance(currentTime, firstHalf);
        vo.action = action;
        return vo;
    }

    public MatchEventVO addPlayerChance(int currentTime, bool firstHalf)
    {
        MatchEventVO vo = new MatchEventVO();
        vo.playerTrigger = true;

        vo.time = currentTime;
        vo.isFirstHalf = firstHalf;
        vo.attackTeam = _myTeam;
        vo.homeTeam = _homeTeam;
        vo.awayTeam = _awayTeam;
        vo.myTeam = _myTeam;
        _eventList.Add(vo);
        return vo;
    }

    /// <summary>
    /// extra-time chance for either side, always flagged second half; only my side's counts in
    /// getPlayerChanceNum.
    /// </summary>
    public void addETEvent(bool myChance, int currentTime)
    {
        MatchEventVO vo = new MatchEventVO();
        if (myChance)
        {
            vo.playerTrigger = true;
            vo.attackTeam = _myTeam;
        }
        else
        {
            vo.playerTrigger = false;
            vo.attackTeam = _enemeyTeam;
        }
        vo.time = currentTime;
        vo.isFirstHalf = false;
        vo.homeTeam = _homeTeam;
        vo.awayTeam = _awayTeam;
        vo.myTeam = _myTeam;
        vo.attackTeam = myChance ? _myTeam : _enemeyTeam;
        vo.isExtraTime = true;
        _eventList.Add(vo);
    }

    /// <summary>
    /// draws a fresh minute for each listed event from 2 to 44 and 46 to a random end of 90 to 95.
    /// The first player-triggered event is drawn from first-half minutes while any remain. Each
    /// pick also removes its two neighbours, so picking 20 takes out 19, 20 and 21 and no two
    /// events touch.
    /// </summary>
    private void assginEventsTime()
    {
        List<int> avaiableTimes = new List<int>();
        for (int i = 2; i <= 44; i++)
        {
            avaiableTimes.Add(i);
        }
        int endTime = Random.Range(90, 96);
        for (int i = 46; i <= endTime; i++)
        {
            avaiableTimes.Add(i);
        }
        bool hasAddPlayerChance = true;
        for (int i = 0; i < _eventList.Count; i++)
        {
            int index = avaiableTimes[Random.Range(0, avaiableTimes.Count)];
            if (hasAddPlayerChance && _eventList[i].playerTrigger)
            {
                hasAddPlayerChance = false;
                List<int> firstAvaiableTimes = avaiableTimes.FindAll((p) => { return p <= 45; });
                if (firstAvaiableTimes.Count > 0)
                {
                    index = firstAvaiableTimes[Random.Range(0, firstAvaiableTimes.Count)];
                }
            }
            if (index <= 45)
            {
                _eventList[i].time = index;
                _eventList[i].isFirstHalf = true;
            }
            else
            {
                _eventList[i].time = index - 45;
                _eventList[i].isFirstHalf = false;
            }
            avaiableTimes.Remove(index);
            if (avaiableTimes.IndexOf(index - 1) != -1)
            {
                avaiableTimes.Remove(index - 1);
            }
            if (avaiableTimes.IndexOf(index + 1) != -1)
            {
                avaiableTimes.Remove(index + 1);
            }
        }
    }

    /// <summary>
    /// largest time field across all events, ignoring half and extra-time flags.
    /// </summary>
    public int getLastEventTime()
    {
        int time = 0;
        for (int i = 0; i < _eventList.Count; i++)
        {
            if (_eventList[i].time > time)
            {
                time = _eventList[i].time;
            }
        }
        return time;
    }

    public MatchEventVO getMatchEventByTime(int time, bool _firstHalf, bool isExtraTime = false)
    {
        // returns only the first match, or null when none fits.
        return _eventList.Find((p) => { return p.time == time && p.isFirstHalf == _firstHalf && p.isExtraTime == isExtraTime; });
    }

    public int getPlayerChanceNum()
    {
        // counts every player-triggered event in the list, including ones appended after
        // initEvents, unlike the two stored counters.
        return _eventList.FindAll((p) => { bool val = true; return p.playerTrigger == val; }).Count;
    }

    public int getPlayerOrgChanceNum()
    {
        return orgPlayerTriggerNum;
    }

    public int getPlayerExtraChanceNum()
    {
        return extraPlayerTriggerNum;
    }

    public List<int> getETEventTimes()
    {
        List<int> etTimes = new List<int>();
        List<int> avaiableTimes = new List<int>();
        // candidates run from a random start of 4 to 10 up to 30 in steps of 4, e.g. 6, 10, 14,
        // 18, 22, 26, 30; four are drawn without repeats, in draw order. The exclusive bound Count
        // - 1 means the last candidate is never drawn.
        int countNum = Random.Range(4, 11);
        for (; countNum <= 30; countNum += 4)
        {
            avaiableTimes.Add(countNum);
        }
        for (int i = 0; i < 4; i++)
        {
            int index = avaiableTimes[Random.Range(0, avaiableTimes.Count - 1)];
            avaiableTimes.Remove(index);
            etTimes.Add(index);
        }
        return etTimes;
    }

    public void addGoalAttempEvent(int currentTime, bool firstHalf)
    {
        MatchEventVO vo = new MatchEventVO();
        vo.isGoalAttempt = true;
        vo.playerTrigger = true;
        vo.time = currentTime;
        vo.isFirstHalf = firstHalf;
        vo.attackTeam = _myTeam;
        vo.homeTeam = _homeTeam;
        vo.awayTeam = _awayTeam;
        vo.action = KickType.NORMAL;
        // the first event already at that minute and half is moved one minute later before the
        // attempt is appended.
        MatchEventVO other = _eventList.Find(p => { return p.time == vo.time && p.isFirstHalf == vo.isFirstHalf; });
        if (other != null)
        {
            other.time++;
        }
        _eventList.Add(vo);
    }
}
