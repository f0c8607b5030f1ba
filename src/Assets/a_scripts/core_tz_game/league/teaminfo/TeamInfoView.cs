/*
 * Builds a statistics panel for one team in either a league or a cup, depending on whether create
 * received a non-empty leagueIndex. create stores the team, league and cup identifiers before
 * Start runs. Start reads them to fill the flag, star bar, rounds played, position, points,
 * win/draw/loss counts, goal totals and the team's top scorer and assister. Both paths use the
 * same text fields. The league path reads from StatisticsUtil and the league status, and the cup
 * path reads from CupSimulator and the cup status. All match counts come from the team's
 * simpleRoundRecords.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class TeamInfoView : MonoBehaviour
{
    /// <summary>
    /// A non-empty value selects the league path in Start; otherwise cupID is used.
    /// </summary>
    private string leagueIndex;
    private int cupID;
    private int teamID;
    public TextMeshProUGUI nameTxt;

    /// <summary>
    /// Panel rows: r1x hold rounds, position and points; r2x hold wins, draws and losses; r3 and r4
    /// hold the top scorer and assister; r5x hold goals for, goals against and difference.
    /// </summary>
    public TextMeshProUGUI r11, r12, r13;
    public TextMeshProUGUI r21, r22, r23;
    public TextMeshProUGUI r3, r31, r32, r33;
    public TextMeshProUGUI r4, r41, r42, r43;
    public TextMeshProUGUI r51, r52, r53;

    public static TeamInfoView create(int teamID, string leagueIndex, int cupID)
    {
        GameObject prefab = Resources.Load<GameObject>("ui/league/TeamInfoView");
        GameObject go = Instantiate(prefab);
        TeamInfoView script = go.GetComponent<TeamInfoView>();
        script.leagueIndex = leagueIndex;
        script.cupID = cupID;
        script.teamID = teamID;
        return script;
    }
    // Use this for initialization
    void Start()
    {
        LeagueStatusVO lvo = CookieForLeague.currentLeagueData;
        TeamVO tvo = TeamsConfigProxy.instance.getTeamVOByID(teamID);
        int star = TeamsConfigProxy.instance.getTeamVOByID(teamID).star;
        GetComponentInChildren<TeamStarBar>().star = star;
        int nationID = TeamsConfigProxy.instance.getTeamVOByID(teamID).nationID;
        string iconPath = NationConfProxy.instance.getNationByID(nationID).icon;
        // The flag sprite is loaded from the nation's icon path under Resources.
        transform.Find("Panel/top/flag").GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>(iconPath);
        if (!string.IsNullOrEmpty(leagueIndex))
        {
            transform.Find("Panel/cup").gameObject.SetActive(false);
            nameTxt.text = tvo.name + " - " + LeagueConfProxy.instance.getLeagueVOByIndex(leagueIndex).name;
            TeamStatusVO t1 = lvo.teamsStatus[leagueIndex].Find(p => p.id == teamID);
            // Shows round - 1, capped at the league's total rounds. Round 5 gives 4, and round 40
            // of a 38-round league gives 38.
            r11.text = LM.getText("rounds_", Mathf.Min(LeagueConfProxy.instance.getLeagueVOByIndex(leagueIndex).totalRounds, lvo.round - 1));
            r12.text = LM.getText("teamPos_", StatisticsUtil.getTeamOrder(teamID, null));
            r13.text = LM.getText("points_", t1.points);


            r21.text = LM.getText("win_", getWin(t1));
            r22.text = LM.getText("draw_", getDraw(t1));
            r23.text = LM.getText("lose_", getLose(t1));


            setTopScorer(leagueIndex);
            setTopAssister(leagueIndex);
            setBall(t1);

        }
        else
        {
            transform.Find("Panel/cup").gameObject.SetActive(true);
            transform.Find("Panel/cup").GetComponentInChildren<Text>().text = CupConfProxy.instance.getCupVO(cupID).name;
            nameTxt.text = tvo.name;

            CupStatusVO cvo = CupSimulator.getCupStatusVO(cupID);
            TeamStatusVO t1 = cvo.teamsStatus.Find(p => p.id == teamID);
            // The rounds row is hidden once the cup is past its group stage. With 3 group rounds
            // it shows up to round 3 and is hidden from round 4.
            r11.transform.parent.gameObject.SetActive(cvo.round <= cvo.info.totalRoundsInGroupStage);
            r11.text = LM.getText("rounds_", Mathf.Min(cvo.info.totalRounds, cvo.round - 1));
            // Position is the team's order within its cup group.
            r12.text = LM.getText("teamPos_", CupSimulator.getTeamOrderInGroupStage(teamID, cvo));
            r13.text = LM.getText("points_", t1.points);


            r21.text = LM.getText("win_", getWin(t1));
            r22.text = LM.getText("draw_", getDraw(t1));
            r23.text = LM.getText("lose_", getLose(t1));


            setTopScorer(cupID);
            setTopAssister(cupID);
            setBall(t1);
        }
    }

    /// <summary>
    /// Sums goals scored and conceded over every round record. The difference can be negative: 12
    /// for and 15 against shows -3.
    /// </summary>
    void setBall(TeamStatusVO tvo)
    {
        int goals = 0;
        int beGoals = 0;
        tvo.simpleRoundRecords.ForEach(p =>
        {
            goals += p.myTeamGoals;
            beGoals += p.opponentGoals;
        });
        r51.text = LM.getText("gf_", goals);
        r52.text = LM.getText("ga_", beGoals);
        r53.text = LM.getText("gd_", goals - beGoals);
    }

    /// <summary>
    /// Takes the first scorer in the returned list who belongs to this team and shows that scorer's
    /// 1-based position, so index 2 shows order 3. If no scorer belongs to the team, N/A and zero
    /// goals are shown instead.
    /// </summary>
    void setTopScorer(string leagueIndex)
    {
        var goalScorerList = StatisticsUtil.getTopScores(leagueIndex, true);
        int idx = goalScorerList.FindIndex(p => p.team == teamID);
        if (idx < 0)
        {
            r3.text = LM.getText("topScorerForTeam");
            r31.text = "N/A";
            r32.text = LM.getText("goals_", "0");
            r33.text = LM.getText("order_", "N/A");
            return;
        }
        var t2 = goalScorerList[idx];
        r3.text = LM.getText("topScorerForTeam");
        r31.text = t2.name;
        r32.text = LM.getText("goals_", t2.goals);
        r33.text = LM.getText("order_", idx + 1);
    }

    /// <summary>
    /// Same as the league overload, but reads the cup's scorer list from CupSimulator.
    /// </summary>
    void setTopScorer(int cupID)
    {
        var goalScorerList = CupSimulator.getTopScores(cupID, true);
        int idx = goalScorerList.FindIndex(p => p.team == teamID);
        if (idx < 0)
        {
            r3.text = LM.getText("topScorerForTeam");
            r31.text = "N/A";
            r32.text = LM.getText("goals_", "0");
            r33.text = LM.getText("order_", "N/A");
            return;
        }
        var t2 = goalScorerList[idx];
        r3.text = LM.getText("topScorerForTeam");
        r31.text = t2.name;
        r32.text = LM.getText("goals_", t2.goals);
        r33.text = LM.getText("order_", idx + 1);
    }
    /// <summary>
    /// Mirrors setTopScorer for assists: it takes this team's first entry, ranks it as index + 1,
    /// and shows N/A when there is none.
    /// </summary>
    void setTopAssister(string leagueIndex)
    {
        var assiterList = StatisticsUtil.getTopAssister(leagueIndex, true);
        int idx = assiterList.FindIndex(p => p.team == teamID);
        if (idx < 0)
        {
            r4.text = LM.getText("topAssistForTeam");
            r41.text = "N/A";
            r42.text = LM.getText("assists_", "0");
            r43.text = LM.getText("order_", "N/A");
            return;
        }

        var t2 = assiterList[idx];
        r4.text = LM.getText("topAssistForTeam");
        r41.text = t2.name;
        r42.text = LM.getText("assists_", t2.assits);
        r43.text = LM.getText("order_", idx + 1);
    }

    /// <summary>
    /// Cup version of setTopAssister that reads CupSimulator's assister list.
    /// </summary>
    void setTopAssister(int cupID)
    {
        var assiterList = CupSimulator.getTopAssisters(cupID, true);
        int idx = assiterList.FindIndex(p => p.team == teamID);
        if (idx < 0)
        {
            r4.text = LM.getText("topAssistForTeam");
            r41.text = "N/A";
            r42.text = LM.getText("assists_", "0");
            r43.text = LM.getText("order_", "N/A");
            return;
        }

        var t2 = assiterList[idx];
        r4.text = LM.getText("topAssistForTeam");
        r41.text = t2.name;
        r42.text = LM.getText("assists_", t2.assits);
        r43.text = LM.getText("order_", idx + 1);
    }

    /// <summary>
    /// Puts each round record into exactly one of win, loss or draw and joins the counts as
    /// win/draw/lose. Five wins, two draws and one loss give 5/2/1.
    /// </summary>
    string getWinDrawLose(TeamStatusVO tvo)
    {
        int win = 0; int lose = 0; int draw = 0;
        tvo.simpleRoundRecords.ForEach(p =>
        {
            if (p.myTeamGoals > p.opponentGoals)
            {
                win++;
            }
            else if (p.myTeamGoals < p.opponentGoals)
            {
                lose++;
            }
            else
            {
                draw++;
            }
        });
        return win + "/" + draw + "/" + lose;
    }
    /// <summary>
    /// getWin, getLose and getDraw each rescan the records with a single comparison, so their three
    /// results always add up to the record count.
    /// </summary>
    int getWin(TeamStatusVO tvo)
    {
        int res = 0;
        tvo.simpleRoundRecords.ForEach(p =>
        {
            if (p.myTeamGoals > p.opponentGoals)
            {
                res++;
            }
        });
        return res;
    }
    int getLose(TeamStatusVO tvo)
    {
        int res = 0;
        tvo.simpleRoundRecords.ForEach(p =>
        {
            if (p.myTeamGoals < p.opponentGoals)
            {
                res++;
            }
        });
        return res;
    }
    int getDraw(TeamStatusVO tvo)
    {
        int res = 0;
        tvo.simpleRoundRecords.ForEach(p =>
        {
            if (p.myTeamGoals == p.opponentGoals)
            {
                res++;
            }
        });
        return res;
    }

    /// <summary>
    /// The sound plays before Destroy, which only takes effect at the end of the frame anyway.
    /// </summary>
    public void close()
    {
        SoundManager.playSound(SoundManager.instance.btnClickSound);
        Destroy(gameObject);
    }
}
