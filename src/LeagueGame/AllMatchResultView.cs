/*
 * Builds one ScheduleVO per match of the last played round from each team's stored round records,
 * then lists them. For a league, the round used is the league's round minus one, over the teams of
 * the player's league. For a cup, it is the cup's round minus one, and a league round is derived
 * from it. Taking only home records gives each match once, and the player's match is moved to the
 * top. onContinue zooms out and opens the next view after 0.8 s.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

//after my match's rewards: every result of the round just played in my league (or my cup), my match first; a league round goes
//on to its news, a cup round to the cup's table
public class AllMatchResultView : ALeagueLeaderBoard
{
    public static AllMatchResultView instance;

    private bool _hiding;

    public static AllMatchResultView create()
    {
        GameObject obj = Resources.Load<GameObject>("ui/league/AllMatchResultView");
        GameObject clone = Instantiate(obj);
        return clone.GetComponent<AllMatchResultView>();
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        EncounterVO evo = LeagueSession.instance.evo;
        selectedTeam = evo.myTeam;
        List<ScheduleVO> list = new List<ScheduleVO>();
        if (evo.isLeague)
        {
            LeagueStatusVO vo = CookieForLeague.currentLeagueData;
            // The played round is taken as one less than the stored round: a stored round of 8
            // reads the records of round 7.
            int round = vo.round - 1;
            vo.teamsStatus[evo.leagueIndex].ForEach(p => addResult(list, p, round, evo.leagueIndex, 0, round));
            transform.Find("Panel/top/Text").GetComponent<TextMeshProUGUI>().text = evo.getName(round);
        }
        else
        {
            CupStatusVO cvo = CupSimulator.getCupStatusVO(evo.cupID);
            int cupRound = cvo.round - 1;
            // cupRound picks the records; the league round computed from it only goes into the
            // row's round field.
            cvo.teamsStatus.ForEach(p => addResult(list, p, CupSimulator.getLeagueRoundByCupRound(cupRound, cvo.info), null, evo.cupID, cupRound));
            transform.Find("Panel/top/Text").GetComponent<TextMeshProUGUI>().text = evo.getName(cupRound);
        }
        // FindIndex gives -1 when the player has no match in the list and 0 when it is already
        // first; only a later position is moved.
        int mine = list.FindIndex(p => p.team1 == evo.myTeam || p.team2 == evo.myTeam);
        if (mine > 0)
        {
            ScheduleVO my = list[mine];
            list.RemoveAt(mine);
            list.Insert(0, my);
        }
        GetComponentInChildren<SimpleVList>().dataProvider = DataProviderUtil.getDataProvier(list);
    }

    //a team's home match of that round (its away match is the other team's home match)
    void addResult(List<ScheduleVO> list, TeamStatusVO team, int round, string leagueIndex, int cupID, int recordRound)
    {
        // Only home records are taken, so a match between two listed teams is added once, from the
        // home team's side.
        SimpleRoundRecords r = team.simpleRoundRecords.Find(p => p.round == recordRound && p.isHome);
        // A team without a home record for that round adds nothing.
        if (r == null)
        {
            return;
        }
        ScheduleVO vo = new ScheduleVO();
        vo.round = round;
        vo.cupRound = recordRound;
        vo.leagueIndex = leagueIndex;
        vo.cupID = cupID;
        vo.team1 = r.myTeam;
        vo.team2 = r.opponentTeam;
        vo.team1Goals = r.myTeamGoals;
        vo.team2Goals = r.opponentGoals;
        vo.isDone = true;
        list.Add(vo);
    }

    public void onContinue()
    {
        if (_hiding)
        {
            return;
        }
        _hiding = true;
        SoundManager.playSound(SoundManager.instance.btnClickSound);
        bool isLeague = LeagueSession.instance.evo.isLeague;
        GetComponentInChildren<UIZoomEffect>().hide(true);
        // The view chosen here depends on isLeague, read when closing began.
        DelayCall.call(p =>
        {
            if (isLeague)
            {
                LeagueNewsView.create();
            }
            else
            {
                SimpleLeaderboardView.create();
            }
        }, 0.8f);
        LeagueSession.instance.slidingUI();
    }

    void OnDestroy()
    {
        instance = null;
    }
}
