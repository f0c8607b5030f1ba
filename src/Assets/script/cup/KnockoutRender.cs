/*
 * Shows one knockout tie: both team names and up to two leg scores, read from CupSimulator for
 * round and round+1. KnockoutView sets zone, stage, cupID and round, and assigns data. Start hides
 * slots the cup does not use, then draws the tie.
 */
using UnityEngine;
using UnityEngine.UI;
/**
 *cup 淘汰阶段 view
 **/
public class KnockoutRender : ARender
{
	public Text teamTxt;
	public Text resTxt1;
	public Text resTxt2;
	public int zone;
	public int stage;
	public int cupID;
	public int round;
	public KnockoutRender()
	{
	}
	void Start()
	{	
		CupStatusVO cupvo = CupSimulator.getCupStatusVO(cupID);
		// Stage 2 is the third-place slot, hidden when the cup has no third-place match.
		if (stage == 2 && !cupvo.info.have3rdMatch)
		{
			gameObject.SetActive(false);
		}
		// The second-leg box is hidden for single-leg cups and in the cup's last round.
		if (!cupvo.info.homeAwayRound || round == cupvo.info.totalRounds)
		{
			resTxt2.transform.parent.gameObject.SetActive(false);
		}
		refreshView();
	}
	protected override void refreshView()
	{
		base.refreshView();
		CupStatusVO cupvo = CupSimulator.getCupStatusVO(cupID);
		EncounterVO data = base.data as EncounterVO;
		if (data == null)
		{
			teamTxt.text = string.Empty;
			resTxt1.text = string.Empty;
			resTxt2.text = string.Empty;
			return;
		}
		resTxt2.gameObject.SetActive(cupvo.info.homeAwayRound);
		
		teamTxt.text = TeamsConfigProxy.instance.getTeamVOByID(data.team1).name + " - " + TeamsConfigProxy.instance.getTeamVOByID(data.team2).name;
		MatchResult result1 = CupSimulator.getKnokoutResult(round, data.team1, data.team2, cupvo);
		// The second leg is read from the next round number. A null result leaves its text empty.
		MatchResult result2 = CupSimulator.getKnokoutResult(round + 1, data.team1, data.team2, cupvo);
	
		if (result1 != null)
		{
			resTxt1.text = result1.team1Goals + "   :   " + result1.team2Goals;
		}
		else
		{
			resTxt1.text = string.Empty;
		}
		if (result2 != null)
		{
			resTxt2.text = result2.team1Goals + "   :   " + result2.team2Goals;
		}
		else
		{
			resTxt2.text = string.Empty;
		}
		int myTeam = CupSimulator.getMyTeamByCup(cupvo);
		// Tints the panel green when the user's team plays in this tie.
		if (data.team1 == myTeam || data.team2 == myTeam)
		{	
			transform.Find("Panel").GetComponent<Image>().color = new Color(125f / 255f, 1, 141f / 255f);
		}
	}
}
