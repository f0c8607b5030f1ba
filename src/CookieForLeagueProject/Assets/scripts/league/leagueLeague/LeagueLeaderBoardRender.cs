/*
 * Fills one row of the league table from a TeamStatusVO and opens the team's info view when the
 * row is clicked. Besides the stats, it shows promotion, relegation and cup qualification markers,
 * all hidden in round 1.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LeagueLeaderBoardRender : ARender
{
	public Sprite unionCupIcon;
	public Sprite championCupIcon;
	public Sprite libCupIcon;
	protected override void refreshView ()
	{

		base.refreshView ();
		LeagueStatusVO lvo = CookieForLeague.currentLeagueData;
		
		TeamStatusVO tSVO = data as TeamStatusVO;
		// renderOrder is zero-based, so the first row shows 1.
		transform.Find("Panel/info/orderTxt").GetComponent<TMPro.TextMeshProUGUI>().text = (renderOrder + 1).ToString();
		transform.Find("Panel/info/nameTxt").GetComponent<TMPro.TextMeshProUGUI>().text = TeamsConfigProxy.instance.getTeamVOByID(tSVO.id).nick;

		int maxRounds =  LeagueConfProxy.instance.getLeagueVOByIndex(tSVO.leagueIndex).totalRounds;
		// Played games are the rounds already finished, capped at the league's total: round 5 of
		// 38 shows 4, and round 40 shows 38.
		transform.Find("Panel/Layout/pTxt").GetComponent<TMPro.TextMeshProUGUI>().text = Mathf.Min(maxRounds, lvo.round - 1).ToString();
		transform.Find("Panel/Layout/wTxt").GetComponent<TMPro.TextMeshProUGUI>().text = tSVO.win.ToString();
		transform.Find("Panel/Layout/dTxt").GetComponent<TMPro.TextMeshProUGUI>().text = tSVO.draw.ToString();
		transform.Find("Panel/Layout/lTxt").GetComponent<TMPro.TextMeshProUGUI>().text = tSVO.lose.ToString();
		transform.Find("Panel/Layout/gfTxt").GetComponent<TMPro.TextMeshProUGUI>().text = tSVO.goals.ToString();
		transform.Find("Panel/Layout/gaTxt").GetComponent<TMPro.TextMeshProUGUI>().text = tSVO.beGoals.ToString();
		// Goal difference can be negative; for example, 10 scored and 12 conceded gives -2.
		transform.Find("Panel/Layout/gdTxt").GetComponent<TMPro.TextMeshProUGUI>().text =  (tSVO.goals-tSVO.beGoals).ToString();
		transform.Find("Panel/Layout/ptsTxt").GetComponent<TMPro.TextMeshProUGUI>().text = tSVO.points.ToString();

		transform.Find("Panel/info/up").gameObject.SetActive(StatisticsUtil.isInUpgrade(tSVO.id)&&lvo.round>1);
		transform.Find("Panel/info/down").gameObject.SetActive(StatisticsUtil.isInDegrade(tSVO.id)&&lvo.round>1);

        //qualify for tours           
        int cupID = 0;
        List<CupVO> cuplist = CupConfProxy.instance.cupList;
        int order = StatisticsUtil.getTeamOrder(tSVO.id);
        // Picks the first non-national cup, in cupList order, that accepts this league and table
        // position. 0 means none and hides the marker.
        for (int i = 0; i < cuplist.Count; i++)
        {
            if (cuplist[i].isNationalMatch) continue;
            if (cuplist[i].canJoin(tSVO.leagueIndex, order))
            {
                cupID = cuplist[i].id;
                break;
            }
        }
        transform.Find("Panel/info/cup").gameObject.SetActive(cupID != 0 && lvo.round > 1);
        // IDs 5, 6 and 7 select the three icon fields; any other qualifying cup keeps
        // championCupIcon.
        Sprite cupIcon = championCupIcon;
        if (cupID == 5) cupIcon = championCupIcon;
        if (cupID == 6) cupIcon = unionCupIcon;
        if (cupID == 7) cupIcon = libCupIcon;
        transform.Find("Panel/info/cup").GetComponent<Image>().sprite = cupIcon;
	}
    public override void onClickRender()
    {
        base.onClickRender ();

        TeamStatusVO tSVO = data as TeamStatusVO;
            // Passes the league index found by WorldSimulator rather than the one stored in the
            // row.
            TeamInfoView.create(tSVO.id, WorldSimulator.getTeamLeagueIndex(tSVO.id), 0);

    }
}
