/*
 * Shows the standings screen after a league or cup match, then moves on to the next screen when
 * closed. Start picks the league table or the cup view from the session's evo data. The league
 * view shows a five-team slice of the table around the player's team. The cup view shows the group
 * table or a knockout bracket animated with DOTween. Both fill in the player's goal and assist
 * totals and ranks. close() plays the hide effects, schedules nextStep after 0.8 seconds and may
 * show an interstitial ad.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using System.Collections.Generic;

public class SimpleLeaderboardView : MonoBehaviour {

    private static SimpleLeaderboardView _instance;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it points at the live view only while one exists.
    /// </summary>
    public static SimpleLeaderboardView instance;
    public SimpleLeaderboardView()
    {

    }

    void Awake() 
    {
        instance = this;
    }

    /// <summary>
    /// Returns null when _instance is set; otherwise instantiates the prefab from Resources and
    /// returns its component.
    /// </summary>
    public static SimpleLeaderboardView create() {
        if (_instance != null) {
            return null;
        }
        GameObject prefab = Resources.Load<GameObject>("ui/league/SimpleLeaderboardView");
        GameObject obj = Instantiate<GameObject>(prefab);
        return obj.GetComponent<SimpleLeaderboardView>();
    }

    private void Start() {
        if (LeagueSession.instance.evo.isLeague) {
            refreshForLeague();
        } else {
            refreshForCup();
        }
    }

    private void refreshForLeague() {
        transform.Find("Panel/knockout").gameObject.SetActive(false);
        List<TeamStatusVO> l = StatisticsUtil.getSortedTeams(LeagueSession.instance.evo.leagueIndex);
        int myTeamIndex = l.FindIndex((TeamStatusVO p) => {
            return p.id == CookieForLeague.currentLeagueData.myTeam;
        });
        List<TeamStatusVO> select = new List<TeamStatusVO>();
        // Takes up to two teams above and two below the player's team, dropping indices past
        // either end.
        for (int i = myTeamIndex - 2; i <= myTeamIndex + 2; i++) {
            if (i >= 0 && i < l.Count) {
                select.Add(l[i]);
            }
        }
        // Near an edge the window holds fewer than five, so it grows downward while possible, else
        // upward. With 10 teams and the player first, rows 0 to 2 are taken, then 3 and 4 are
        // added. With the player last, rows 7 to 9 are taken, then 6 and 5 are inserted at the
        // front.
        while (select.Count < 5) {
            int topIndex = l.IndexOf(select[0]) - 1;
            int downIndex = l.IndexOf(select[select.Count - 1]) + 1;
            if (downIndex < l.Count) {
                select.Add(l[downIndex]);
            } else {
                select.Insert(0, l[topIndex]);
            }
        }

        GetComponentInChildren<SimpleVList>().dataProvider = DataProviderUtil.getDataProvier(select);
        // Header uses the name for round - 1, i.e. the round index before the current counter.
        transform.Find("Panel/top/Text").GetComponent<TextMeshProUGUI>().text = LeagueSession.instance.evo.getName(CookieForLeague.currentLeagueData.round - 1);
        string scorerOrder = "N/A";
        string assistOrder = "N/A";
        int s = StatisticsUtil.scorerOrder;
        // A rank of zero or below is shown as N/A.
        if (s > 0)
        {
            scorerOrder = s.ToString();
        }
        int ss = StatisticsUtil.assistOrder;
        if (ss > 0)
        {
            assistOrder = ss.ToString();
        }
        transform.Find("Panel/bottom/goal/Text").GetComponent<TextMeshProUGUI>().text = LM.getText("goals") + ":" + CookieForLeague.currentLeagueData.playerGoals;
        transform.Find("Panel/bottom/goal/Text2").GetComponent<TextMeshProUGUI>().text = LM.getText("order") + ":" + scorerOrder;
        transform.Find("Panel/bottom/assist/Text").GetComponent<TextMeshProUGUI>().text = LM.getText("assist")+ ":" + CookieForLeague.currentLeagueData.playerAssists;
        transform.Find("Panel/bottom/assist/Text2").GetComponent<TextMeshProUGUI>().text = LM.getText("order") + ":" + assistOrder;
    }

    private void refreshForCup() {
        CupStatusVO cupStatus = CupSimulator.getCupStatusVO((LeagueSession.instance.evo.cupID));

        int my = CupSimulator.getMyTeamByCup(cupStatus);
        int my1 = CupSimulator.getTeamGroup(my, cupStatus);
        transform.Find("Panel/top/Text").GetComponent<TextMeshProUGUI>().text = LeagueSession.instance.evo.getName(cupStatus.round - 1);
        // The group table stays up through the round right after the last group-stage round; later
        // rounds switch to the knockout bracket.
        if (cupStatus.round <= cupStatus.info.totalRoundsInGroupStage + 1) {
            List<TeamStatusVO> l = CupSimulator.getGroupStageTeams((my1), cupStatus, true);
            GetComponentInChildren<SimpleVList>().dataProvider = DataProviderUtil.getDataProvier(l);

            transform.Find("Panel/title").gameObject.SetActive(true);
            transform.Find("Panel/list").gameObject.SetActive(true);
            transform.Find("Panel/knockout").gameObject.SetActive(false);
            transform.Find("Panel/title/info/Text").GetComponent<TextMeshProUGUI>().text = LM.getText("group_", CupSimulator.getTeamGroupName(my, cupStatus));
        } else {
            transform.Find("Panel/title").gameObject.SetActive(false);
            transform.Find("Panel/list").gameObject.SetActive(false);
            transform.Find("Panel/knockout").gameObject.SetActive(true);
            Transform knockoutPanelTr = transform.Find("Panel/knockout/Panel");
            MatchResult mr;
            // Aggregate score of the session's two teams for round - 1, shown beside each name.
            mr = CupSimulator.getAggMatchResult(LeagueSession.instance.evo.team1, LeagueSession.instance.evo.team2, cupStatus.round - 1, cupStatus);
            knockoutPanelTr.Find("t1").GetComponentInChildren<TextMeshProUGUI>().text = TeamsConfigProxy.instance.getTeamVOByID(LeagueSession.instance.evo.team1).name + " ("+ mr.team1Goals + ")";
            knockoutPanelTr.Find("t2").GetComponentInChildren<TextMeshProUGUI>().text = TeamsConfigProxy.instance.getTeamVOByID(LeagueSession.instance.evo.team2).name + " (" + mr.team2Goals + ")";
            // A result of -1 means team1 advances; any other value picks team2.
            int winner = CupSimulator.getKnockoutResultOf2Teams(LeagueSession.instance.evo.team1, LeagueSession.instance.evo.team2, cupStatus.round - 1, cupStatus) == -1 ? LeagueSession.instance.evo.team1 : LeagueSession.instance.evo.team2;
            knockoutPanelTr.Find("t3").GetComponentInChildren<TextMeshProUGUI>().text = TeamsConfigProxy.instance.getTeamVOByID(winner).name;
            Transform matchTr = knockoutPanelTr.Find("third");
            matchTr.gameObject.SetActive(false);
            // Scrolling stays off unless a next encounter below turns it back on.
            transform.Find("Panel/knockout").GetComponent<ScrollRect>().enabled = false;
            EncounterVO next = CupEncounterUtil.getNextEncounter((my1), cupStatus);
            // When this returns false, the winner slot shows ? and both lines stay gray; otherwise
            // the winner's line is lit.
            if (!CupSimulator.isFirstRoundInKnouts(cupStatus.round, cupStatus)) {
                knockoutPanelTr.Find("t3").GetComponentInChildren<TextMeshProUGUI>().text = "?";
                setEnableLine(0);
            } else {
                setEnableLine(winner == LeagueSession.instance.evo.team1 ? 1 : 2);
                // Player's team won and has a next match: the slot shows the next opponent, the
                // team in that encounter other than the player's. After 1 second the bracket
                // scrolls right over 0.8 s and the Text3 label fades in in place of Text2.
                if (next != null && winner == my) {
                    transform.Find("Panel/knockout").GetComponent<ScrollRect>().enabled = true;
                    knockoutPanelTr.Find("t4").GetComponentInChildren<TextMeshProUGUI>().text = TeamsConfigProxy.instance.getTeamVOByID(next.team1 == my ? next.team2 : next.team1).name;
                    ScrollRect S = transform.Find("Panel/knockout").GetComponent<ScrollRect>();
                    S.horizontal = true;
                    S.vertical = false;
                    DOTween.To(() => S.horizontalNormalizedPosition, p => S.horizontalNormalizedPosition = p, 1, 0.8f).SetDelay(1);
                    knockoutPanelTr.Find("Text2").GetComponent<TextMeshProUGUI>().DOFade(0, 0.01f).SetDelay(0);
                    knockoutPanelTr.Find("Text3").GetComponent<TextMeshProUGUI>().DOFade(1, 0.5f).SetDelay(1);
                } else if (next != null && winner != my) {
                    matchTr.gameObject.SetActive(true);
                    transform.Find("Panel/knockout").GetComponent<ScrollRect>().enabled = true;
                    ScrollRect S = transform.Find("Panel/knockout").GetComponent<ScrollRect>();
                    S.horizontal = false;
                    S.vertical = true;
                    DOTween.To(() => S.verticalNormalizedPosition, p => S.verticalNormalizedPosition = p, 0, 0.8f ).SetDelay(1);

                    matchTr.Find("t1").GetComponentInChildren<TextMeshProUGUI>().text = TeamsConfigProxy.instance.getTeamVOByID(next.team1).name;
                    matchTr.Find("t2").GetComponentInChildren<TextMeshProUGUI>().text = TeamsConfigProxy.instance.getTeamVOByID(next.team2).name;
                    matchTr.Find("t3").GetComponentInChildren<TextMeshProUGUI>().text = "?";
                    matchTr.Find("Text1").GetComponent<TextMeshProUGUI>().text = CupSimulator.getRoundName(cupStatus, cupStatus.round, true);
                    matchTr.Find("Text2").GetComponent<TextMeshProUGUI>().text = CupSimulator.getOrderName(3);
                }
            }

            // These labels are set after the tweens are created; the tweens are delayed one
            // second, so the text is already in place when they play.
            knockoutPanelTr.Find("Text1").GetComponent<TextMeshProUGUI>().text = CupSimulator.getRoundName(cupStatus, cupStatus.round - 1, true);
            knockoutPanelTr.Find("Text2").GetComponent<TextMeshProUGUI>().text = CupSimulator.getRoundName(cupStatus, cupStatus.round, true);
            // When both rounds have the same name, Text2 moves on to the name for round + 1.
            if (knockoutPanelTr.Find("Text1").GetComponent<TextMeshProUGUI>().text == knockoutPanelTr.Find("Text2").GetComponent<TextMeshProUGUI>().text) {
                knockoutPanelTr.Find("Text2").GetComponent<TextMeshProUGUI>().text = CupSimulator.getRoundName(cupStatus, cupStatus.round + 1, true);
            }
            // With a third-place match, the round just before the last also labels Text2 with the
            // name for round + 1.
            if (cupStatus.info.have3rdMatch && cupStatus.round == cupStatus.info.totalRounds - 1 ) {
                knockoutPanelTr.Find("Text2").GetComponent<TextMeshProUGUI>().text = CupSimulator.getRoundName(cupStatus, cupStatus.round + 1, true);
            }
            // Text3 copies Text2, so the fade in the winning branch swaps two labels with the same
            // text.
            knockoutPanelTr.Find("Text3").GetComponent<TextMeshProUGUI>().text = knockoutPanelTr.Find("Text2").GetComponent<TextMeshProUGUI>().text;

        }

        string scorerOrder = "N/A";
        string assistOrder = "N/A";

        // Ranks come from cup-wide statistics for the player's team; zero or below shows N/A.
        int s = CupSimulator.scorerOrder(cupStatus.cupID, my);
        if (s > 0) {
            scorerOrder = s.ToString();
        }
        int ss = CupSimulator.assistOrder(cupStatus.cupID, my);
        if (ss > 0) {
            assistOrder = ss.ToString();
        }

        transform.Find("Panel/bottom/goal/Text").GetComponent<TextMeshProUGUI>().text = LM.getText("goals") + ":" + cupStatus.playerGoals;
        transform.Find("Panel/bottom/goal/Text2").GetComponent<TextMeshProUGUI>().text = LM.getText("order") + ":" + scorerOrder;
        transform.Find("Panel/bottom/assist/Text").GetComponent<TextMeshProUGUI>().text = LM.getText("assist")+ ":" + cupStatus.playerAssists;
        transform.Find("Panel/bottom/assist/Text2").GetComponent<TextMeshProUGUI>().text = LM.getText("order") + ":" + assistOrder;

    }

    /// <summary>
    /// 1 lights line1, 2 lights line2, any other value grays both. The lit line becomes the last
    /// child so it draws over the other.
    /// </summary>
    private void setEnableLine(int dex) {
        GameObject line1 = transform.Find("Panel/knockout/Panel/line1").gameObject;
        GameObject line2 = transform.Find("Panel/knockout/Panel/line2").gameObject;
        if (dex == 1) {
            setLineColor(line1, Color.white);
            setLineColor(line2, Color.gray);
            line1.transform.SetSiblingIndex(line1.transform.parent.childCount - 1);
        } else if(dex == 2) {
            setLineColor(line2, Color.white);
            setLineColor(line1, Color.gray);
            line2.transform.SetSiblingIndex(line1.transform.parent.childCount - 1);
        } else {
            setLineColor(line1, Color.gray);
            setLineColor(line2, Color.gray);
        }
    }

    private void setLineColor(GameObject line, Color c) {
        Image[] list = line.GetComponentsInChildren<Image>();
        for (int i = 0; i < list.Length; ++i) {
            list[i].color = c;
        }
    }

    private void nextStep() {
        if (StatisticsUtil.enableSkills > 0) {
            // Opens the skill assignment screen when skills are enabled and either not all are
            // assigned or a level gained has not yet been shown; otherwise returns to the main
            // league screen.
            if (!StatisticsUtil.isSKillFull || CookieForLeague.currentLeagueData.lastLevelShowed < ExpUtil.currentLevel) {
                AssignSkillView.create();
                return;
            }
        }
        LeagueMainView.create();
    }

    void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// Blocks repeat close() calls while the hide animation and delayed step are pending.
    /// </summary>
    private bool _hiding;
    public void close() {
        if (_hiding) {
            return;
        }
        _hiding = true;
        LeagueStatusVO cdata = CookieForLeague.currentLeagueData;
        // Unlocks the achievement only after the first round of the first season.
        if (cdata.season <= 1 && cdata.round == 1) {
            AchievementUtil.unlock("com.bravavel.footballlegend.achievement.firstcontact");
        }
        GetComponentInChildren<UIZoomEffect>().hide(true);
        if (GetComponentInChildren<UISlideEffect>() != null) {
            GetComponentInChildren<UISlideEffect>().hide(false);
        }
        // The next screen opens 0.8 seconds after the hide effects start.
        DelayCall.call(delegate (object p) {
            nextStep();
        }, 0.8f);
        // No interstitial ad when the session offers an award ad or in round 1.
        if (LeagueSession.instance != null && !LeagueSession.instance.showAwardAD && CookieForLeague.currentLeagueData.round != 1)
        {
            MeliorGames.Ad.AdMob.AdMobController.Instance.ShowInterstitial();
        }
        LeagueSession.instance.slidingUI();
    }
}
