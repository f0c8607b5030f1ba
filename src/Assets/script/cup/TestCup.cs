/*
 * Debug harness for the cup simulation. Start loads league slot 0, sets up the league, the cups
 * and the random source, then logs each cup's teams. Keys drive the rest. Space plays one round
 * and G plays six, each time logging the results and rebuilding the knockout view of cup 1. S, K,
 * T and A log the schedule, show the bracket, and log the top scorers and top assisters. The
 * user's own tie gets a random score, and every other tie goes through handleRestTeamsResults.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TestCup : MonoBehaviour
{
	private CupGroupStageView _view;
	private KnockoutView _knockoutView;
	void Start()
	{
		CookieForLeague.getLeagueData(CookieForLeague.getNameBySlotIndex(0));
		WorldSimulator.initLeague(0, 6, 0, "Hunter");
		CookieForLeague.setCurrentLeauge(0);
		CupSimulator.initCup();
		QuickSimulateMatchUtil.initRandom();
		debugInitTeams();
		showGroupView();
	}
	//检测所有球队队伍
	private void debugInitTeams()
	{
		// Logs every cup's teams with name, league index and group.
		foreach (CupStatusVO cvo in CookieForLeague.currentLeagueData.cupStatus)
		{
			Debug.Log(cvo.cupID);
			cvo.teamsStatus.ForEach(p => 
			{
				string name = TeamsConfigProxy.instance.getTeamVOByID(p.id).name;
				string league = WorldSimulator.getTeamLeagueIndex(p.id);
				int group = CupSimulator.getTeamGroup(p.id, cvo);
				Debug.Log(name + "  " + league + "  " + group);
			});
		}
	}
	private void debugGroupStageTeams()
	{
		foreach (CupStatusVO cvo in CookieForLeague.currentLeagueData.cupStatus)
		{
			Debug.Log("cupID----------------" + cvo.cupID);
			// Lists each group's teams per cup.
			for (int i = 0; i < cvo.info.groupNumInGroupStage; i++)
			{
				Debug.Log("      ------------------------------------------group " + i);
				List<TeamStatusVO> teamsVO = CupSimulator.getTeamsOfGroup(i, cvo);
				teamsVO.ForEach(p =>
				{
					string name = TeamsConfigProxy.instance.getTeamVOByID(p.id).name;
					string league = WorldSimulator.getTeamLeagueIndex(p.id);
					int group = CupSimulator.getTeamGroup(p.id, cvo);
					Debug.Log("                 " + name + "  " + league);
				});
			}
		}
	}
	private void simGroupStage()
	{
		foreach (CupStatusVO cvo in CookieForLeague.currentLeagueData.cupStatus)
		{
			for (int i = 0; i < cvo.info.totalRoundsInGroupStage; i++)
			{
				int round = i + 1;
				List<EncounterVO> encounters = CupEncounterUtil.getEncounterList(round, cvo);
				Debug.Log("round------------------------------------------------------" + round);
				foreach (EncounterVO e in encounters)
				{
					// Only the first two encounters of each group-stage round are logged.
					if (encounters.IndexOf(e) <= 1)
					{
						Debug.Log("             " + TeamsConfigProxy.instance.getTeamVOByID(e.team1).name + CupSimulator.getTeamGroup(e.team1, cvo) + " : " + TeamsConfigProxy.instance.getTeamVOByID(e.team2).name + CupSimulator.getTeamGroup(e.team2, cvo));
					}
				}
			}
		}
	}
	private void simNextRound()
	{
		int myTeam = CookieForLeague.currentLeagueData.myTeam;
		foreach (CupStatusVO cvo in CookieForLeague.currentLeagueData.cupStatus)
		{	
			// Each cup plays its current round: first the user's tie, if any, then the remaining
			// ties, then end-of-round handling.
			List<EncounterVO> encounters = CupEncounterUtil.getEncounterList(cvo.round, cvo);
			EncounterVO e = encounters.Find(p => p.team1 == myTeam || p.team2 == myTeam);
			if (e != null)
			{
				// Random.Range with int bounds excludes the upper bound, so each side scores 0 to
				// 3.
				CupSimulator.handleMyResult(new MatchResult(){team1 = e.team1, team2 = e.team2, team1Goals = UnityEngine.Random.Range(0, 4), team2Goals = UnityEngine.Random.Range(0, 4)}, cvo);
			}
			CupSimulator.handleRestTeamsResults(cvo.round, cvo.cupID);
			CupSimulator.handleEndOfRound(cvo, true);
		}
	}
	private void showRestult()
	{
		foreach (CupStatusVO cvo in CookieForLeague.currentLeagueData.cupStatus)
		{
			// Reads cvo.round - 1, which is the round just played if handleEndOfRound advanced
			// cvo.round.
			Debug.Log("+++++++++++++++++++++++++++++++++++++++++++Match Result+++++++++++++++++++++++++++++++++++++++++   " + (cvo.round - 1));
			Debug.Log("cupID----------------" + cvo.cupID);
			List<MatchResult> results = CupSimulator.getMatchResults(cvo.round - 1, cvo);
			foreach (MatchResult r in results)
			{
				Debug.Log(TeamsConfigProxy.instance.getTeamVOByID(r.team1).name + "(" + r.team1 + "):" + r.team1Goals + "  :  " + TeamsConfigProxy.instance.getTeamVOByID(r.team2).name + "(" + r.team2 + "):" + r.team2Goals + "     " + r.group);
			}
		}
		showGroupView();
		showKnockView();

	}
	private void showGroupView()
	{
	}
	private void showTable()
	{
		foreach (CupStatusVO cvo in CookieForLeague.currentLeagueData.cupStatus)
		{
			// Only cups no more than one round past the group stage are printed.
			if (cvo.round > cvo.info.totalRoundsInGroupStage + 1)
			{
				continue;
			}
			for (int i = 0; i < cvo.info.groupNumInGroupStage; i++)
			{
				Debug.Log(" --------------- table of gruop " + i);
				List<TeamStatusVO> groupTeams = CupSimulator.getGroupStageTeams(i, cvo, true);
				foreach (TeamStatusVO vo in groupTeams)
				{			
					Debug.Log(TeamsConfigProxy.instance.getTeamVOByID(vo.id).name + "    " + vo.points + "    " + vo.win + "/" + vo.draw + "/" + vo.lose);
				}
			}
		}
	}
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.G))
		{
			// All six rounds run in a single frame, and the bracket is rebuilt after each one.
			for (int i = 0; i < 6; i++)
			{
				simNextRound();
				showRestult();
			}
			
		}
		if (Input.GetKeyDown(KeyCode.Space))
		{
			simNextRound();
			showRestult();
		}
		if (Input.GetKeyDown(KeyCode.S))
		{
			showSchedule();
		}
		if (Input.GetKeyDown(KeyCode.K))
		{
			showKnockView();
		}
		if (Input.GetKeyDown(KeyCode.T))
		{
			showTopScorers();
		}
		if (Input.GetKeyDown(KeyCode.A))
		{
			showTopAssisters();
		}
	}
	private void showTopScorers()
	{
		List<PlayerScoreVO> list = CupSimulator.getTopScores(1, true);
		for (int i = 0; i < list.Count; i++)
		{
			Debug.Log(list[i].team + "    " + list[i].name + "   " + list[i].goals);
		}
	}
	private void showTopAssisters()
	{
		List<PlayerAssitVO> list = CupSimulator.getTopAssisters(1, true);
		for (int i = 0; i < list.Count; i++)
		{
			Debug.Log(list[i].team + "    " + list[i].name + "   " + list[i].assits);
		}
	}
	private void showSchedule()
	{
		List<ScheduleVO> schedule = StatisticsUtil.getLeagueTeamSchedule(CookieForLeague.currentLeagueData.myTeam);
		// Only non-league entries are logged, and a score is added only for finished matches.
		foreach (ScheduleVO vo in schedule)
		{
			string result = vo.team1 + " - " + vo.team2;
			if (vo.isDone)
			{
				result += "     " + vo.team1Goals + ":" + vo.team2Goals;
			}
			if (!vo.isLeague)
			{

				Debug.Log(result);
			}
		}
	}
	private void showKnockView()
	{
		// Destroys the previous bracket first, so only one knockout view exists at a time.
		if (_knockoutView != null)
		{
			Destroy(_knockoutView.gameObject);
		}
		_knockoutView = KnockoutView.create(1);
	}
}
