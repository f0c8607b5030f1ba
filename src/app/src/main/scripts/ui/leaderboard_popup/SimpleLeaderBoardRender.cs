/*
 * Fills one leaderboard row from a TeamStatusVO held in data. refreshView picks the league layout
 * when the team has a leagueIndex and the cup layout otherwise. Both layouts write position,
 * nickname, played, won, drawn, lost and points into fixed child paths under Panel, and tint the
 * Panel green for the player's own team.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SimpleLeaderBoardRender:ARender {

    protected override void refreshView() {
        base.refreshView();
        TeamStatusVO t = (data as TeamStatusVO);
        if (!string.IsNullOrEmpty(t.leagueIndex))
        {
            refreshViewForLeague();
        }
        else
        {
            refreshViewForCup();
        }
    }

    void refreshViewForCup() {
        base.refreshView();
        TeamStatusVO t = (data as TeamStatusVO);
        var cup = CupSimulator.getCupStatusVO(t.cupID);

        int currentTeam = CupSimulator.getMyTeamByCup(cup);

        // Cup rows take their position from renderOrder, which is zero-based, so the first row
        // shows 1.
        transform.Find("Panel/info/orderTxt").GetComponent<TextMeshProUGUI>().text = (renderOrder + 1).ToString();
        transform.Find("Panel/info/nameTxt").GetComponent<TextMeshProUGUI>().text = TeamsConfigProxy.instance.getTeamVOByID(t.id).nick;
        
        var totalRounds = cup.info.totalRounds;
        // Played counts the rounds before the current one, capped at the total: round 5 of 10
        // shows 4, and round 11 of 10 shows 10.
        transform.Find(string.Format("Panel/pTxt")).GetComponent<TextMeshProUGUI>().text = Mathf.Min(totalRounds, cup.round - 1).ToString();
        transform.Find("Panel/wTxt").GetComponent<TextMeshProUGUI>().text = t.win.ToString();
        transform.Find("Panel/dTxt").GetComponent<TextMeshProUGUI>().text = t.draw.ToString();
        transform.Find("Panel/lTxt").GetComponent<TextMeshProUGUI>().text = t.lose.ToString();
        transform.Find("Panel/ptsTxt").GetComponent<TextMeshProUGUI>().text = t.points.ToString();

        // The player's team gets the brighter green (9,114,14); every other row gets the dark
        // green (3,51,37).
        transform.Find("Panel").GetComponent<Image>().color = (t.id == currentTeam) ? new Color(9f / 255, 114f / 255, 14f / 255) : new Color(3f / 255, 51f / 255, 37f / 255);
    }

    protected void refreshViewForLeague() {
        base.refreshView();

        LeagueStatusVO leagueData = CookieForLeague.currentLeagueData;

        TeamStatusVO t = (data as TeamStatusVO);
        // League rows show the team's ranking from StatisticsUtil rather than their row position.
        transform.Find("Panel/info/orderTxt").GetComponent<TextMeshProUGUI>().text = StatisticsUtil.getTeamOrder(t.id, null).ToString();
        transform.Find("Panel/info/nameTxt").GetComponent<TextMeshProUGUI>().text = TeamsConfigProxy.instance.getTeamVOByID(t.id).nick;
        
        var totalRounds = LeagueConfProxy.instance.getLeagueVOByIndex(t.leagueIndex).totalRounds;
        // Uses the league's totalRounds and the current league round, with the same cap as the cup
        // case.
        transform.Find(string.Format("Panel/pTxt")).GetComponent<TextMeshProUGUI>().text = Mathf.Min(totalRounds,leagueData.round - 1).ToString();
        transform.Find("Panel/wTxt").GetComponent<TextMeshProUGUI>().text = t.win.ToString();
        transform.Find("Panel/dTxt").GetComponent<TextMeshProUGUI>().text = t.draw.ToString();
        transform.Find("Panel/lTxt").GetComponent<TextMeshProUGUI>().text = t.lose.ToString();
        transform.Find("Panel/ptsTxt").GetComponent<TextMeshProUGUI>().text = t.points.ToString();

        // The highlighted team here is the league data's myTeam rather than the cup lookup.
        transform.Find("Panel").GetComponent<Image>().color = (t.id == leagueData.myTeam)?new Color(9f / 255,114f / 255,14f / 255):new Color(3f / 255, 51f / 255, 37f / 255);

    }
}
