/*
 * Builds careers in code, opens the hub through the host and checks the league tables, cup groups
 * and bracket, season-end screens and history pages against the simulation's own data. OnTheHub
 * plays until a condition holds, saves, restarts the host and continues from the start page. It
 * returns the career the host loaded, and the tests read that object. Text, Shown, View and Rows
 * read the scene: a path's text, whether a path is active, one view, and the active rows of a
 * render type. Most expected values are recomputed from StatisticsUtil, CupSimulator or the career
 * data.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static TestGame;

// The career's tables, cups, season end and history on screen, driven from the host.
public class TablesTests
{
	// the text shown at that path under a component (no component is made on the way)
	static string Text(Component c, string path = null)
	{
		// Find is relative to the component, and Single throws unless exactly one TextMeshPro or
		// legacy Text sits on that transform. A path must therefore end at the text object itself.
		Transform t = path == null ? c.transform : c.transform.Find(path);
		return t.GetComponents<TextMeshProUGUI>().Select(x => x.text).Concat(t.GetComponents<Text>().Select(x => x.text)).Single();
	}

	static bool Shown(Component c, string path) => c.transform.Find(path).gameObject.activeInHierarchy;

	static T View<T>() where T : Component => Object.FindObjectOfType<T>();

	/// <summary>
	/// Only rows active in the hierarchy count, so hidden renders don't add to the lengths
	/// asserted.
	/// </summary>
	static T[] Rows<T>() where T : Component => Object.FindObjectsOfType<T>().Where(r => r.gameObject.activeInHierarchy).ToArray();

	static string Team(int id) => TeamsConfigProxy.instance.getTeamVOByID(id).name;

	// a career for that team with my next matches played, on the hub
	static LeagueStatusVO OnTheHub(int team, System.Func<LeagueStatusVO, bool> playUntil)
	{
		var vo = Career.New(team);
		// The condition is checked first, so a career already past it plays nothing more.
		while (!playUntil(vo))
			Career.Play(3, 1, 1);
		Career.Saved();
		Host.Start();
		Run("frames 5", "call StartPageView.onContinue", "frames 70");
		// The host loaded the career from the save, so the screens work on this object and not on
		// vo.
		return CookieForLeague.currentLeagueData;
	}

	[Fact]
	public void TheLeagueTableAnotherLeagueTheScorersATeamsInfoAndFixtures()
	{
		// Team 5 after five rounds, so its P column reads 5.
		var vo = OnTheHub(5, v => v.round > 5);
		Run("call LeagueMainView.onLeaderBoard", "frames 70");
		Assert.Equal("First Division", Text(View<LeagueAndCupInfoView>(), "Panel/top/league/Text"));
		var rows = Rows<LeagueLeaderBoardRender>();
		// Eight teams, numbered 1 to 8 in the order shown.
		Assert.Equal(new[] { "1", "2", "3", "4", "5", "6", "7", "8" }, rows.Select(r => Text(r, "Panel/info/orderTxt")));
		var mine = rows.Single(r => Text(r, "Panel/info/nameTxt") == "Northgate");
		var me = vo.myTeamStatus;
		// The shown goal difference is goals minus goals against.
		Assert.Equal(new[] { "5", me.win.ToString(), (me.goals - me.beGoals).ToString(), me.points.ToString() },
			new[] { "pTxt", "wTxt", "gdTxt", "ptsTxt" }.Select(p => Text(mine, "Panel/Layout/" + p)));
		// the First Division sends two down and none up
		Assert.Equal(new[] { false, false, false, false, false, false, true, true }, rows.Select(r => Shown(r, "Panel/info/down")));
		Assert.All(rows, r => Assert.False(Shown(r, "Panel/info/up")));

		// a team's info from its row
		Run("call LeagueLeaderBoardRender.onClickRender", "frames 5");
		// The row the host clicks belongs to the top team of 10015_1, shown with 5 played and
		// position 1.
		var info = View<TeamInfoView>();
		Assert.Equal(Team(StatisticsUtil.getSortedTeams("10015_1")[0].id) + " - First Division", Text(info, "nameTxt"));
		Assert.Equal(("Played: 5", "Position: 1"), (Text(info, "Panel/r1/r11"), Text(info, "Panel/r1/r12")));
		Run("call TeamInfoView.close");

		// the scorers: my player among them, most goals first
		Run("call LeagueAndCupInfoView.onSwitchTable 3", "frames 70");
		var scorers = Rows<LeagueScorerRender>();
		Assert.Equal("Top Scorers", Text(View<ScorerAndAssisterLeaderBoardView>(), "top/info/Text"));
		// The scores equal their own descending sort, which proves the list runs from most goals
		// down.
		Assert.Equal(scorers.Select(r => int.Parse(Text(r, "Panel/scoreTxt"))).OrderByDescending(g => g), scorers.Select(r => int.Parse(Text(r, "Panel/scoreTxt"))));
		// My player's shown total equals the sum of playerGoals over this season's records.
		Assert.Equal(vo.records.Sum(r => r.playerGoals).ToString(), Text(scorers.Single(r => Text(r, "Panel/nameTxt") == "Hunter"), "Panel/scoreTxt"));
		Run("call LeagueAndCupInfoView.onSwitchTable 4", "frames 70");
		Assert.Equal("Top Assists", Text(View<ScorerAndAssisterLeaderBoardView>(), "top/info/Text"));

		// another league: the Second Division sends two up and two down
		Run("call LeagueAndCupInfoView.onSwitchTable 0", "frames 70", "call LeagueAndCupInfoView.onSwichLeague", "frames 30",
			"call ChooseCupOrLeagueView.onSelectLeague 10015_2", "frames 70");
		// Table 0 is the league table, and the chooser switches it to 10015_2.
		Assert.Equal("Second Division", Text(View<LeagueAndCupInfoView>(), "Panel/top/league/Text"));
		rows = Rows<LeagueLeaderBoardRender>();
		Assert.Equal(new[] { true, true, false, false, false, false, false, false }, rows.Select(r => Shown(r, "Panel/info/up")));
		Assert.Equal(new[] { false, false, false, false, false, false, true, true }, rows.Select(r => Shown(r, "Panel/info/down")));

		// a team's fixtures, and another team picked from the list
		Run("call LeagueAndCupInfoView.onSwitchTable 2", "frames 70");
		var teams = StatisticsUtil.getTeamList("10015_2");
		Assert.Equal("Fixtures - " + teams[0].name, Text(View<LeagueScheduleView>(), "top/Image/Text"));
		var fixtures = Rows<LeagueScheduleRender>();
		// Seven opponents met twice make 14 fixtures, and after five rounds five of them carry a
		// score.
		Assert.Equal(14, fixtures.Length);
		Assert.Equal(5, fixtures.Count(r => Text(r, "Panel/scoreInfo/scoreTxt") != ""));
		Run("call LeagueScheduleView.toggleTeamList", "frames 5");
		var choices = Rows<TextRender>();
		// The team list shows the league's teams in order. Picking the third switches the fixtures
		// to teams[2] and closes the chooser.
		Assert.Equal(teams.Select(t => t.name), choices.Select(r => Text(r)));
		choices[2].onClickRender();
		Player.Frames(120);
		Assert.Equal("Fixtures - " + teams[2].name, Text(View<LeagueScheduleView>(), "top/Image/Text"));
		Assert.Null(View<ChooseTeamView>());
	}

	[Fact]
	public void ACupsGroupsKnockoutBracketAndFixtures()
	{
		// Past cup round 4, the three group rounds and the quarter-finals have been played.
		var vo = OnTheHub(5, v => CupSimulator.getCupStatusVO(5).round > 4);
		var cup = CupSimulator.getCupStatusVO(5);
		Run("call LeagueMainView.onLeaderBoard", "frames 70", "call LeagueAndCupInfoView.onSwichLeague", "frames 30",
			"call ChooseCupOrLeagueView.onSwitchTab 1", "call ChooseCupOrLeagueView.onSelectCup 5", "frames 70", "call LeagueAndCupInfoView.onSwitchTable 0", "frames 70");
		var info = View<LeagueAndCupInfoView>();
		Assert.Equal(("Champion Cup", "Groups"), (Text(info, "Panel/top/league/Text"), Text(info, "Panel/top/btns/table/Text")));

		// four groups of four, my team's row marked
		var groups = Rows<CupGroupRender>();
		Assert.Equal(new[] { "Group A", "Group B", "Group C", "Group D" }, groups.Select(g => Text(g, "Panel/title/Text")));
		var myRow = groups.SelectMany(g => g.GetComponentsInChildren<CupGroupSubRender>()).Single(r => ((TeamVO)r.data).id == 5);
		// My group row shows 3 played and a background other than white.
		Assert.Equal("3", Text(myRow, "pTxt"));
		Assert.NotEqual(Color.white, myRow.GetComponent<Image>().color);
		myRow.onClickRender();
		Player.Frames(5);
		var teamInfo = View<TeamInfoView>();
		Assert.Equal(("Champion Cup", "Northgate Albion"), (Text(teamInfo, "Panel/cup"), Text(teamInfo, "nameTxt")));
		// For a cup team, the info view hides r1, the Played and Position panel.
		Assert.False(Shown(teamInfo, "Panel/r1"));
		Run("call TeamInfoView.close");

		// the bracket: the quarter-finals played, the semi-finals drawn, no third-place match
		Run("call LeagueAndCupInfoView.onSwitchTable 1", "frames 70");
		var bracket = View<KnockoutView>();
		// A sixteen-team cup shows no round of 16. dic[8] holds the quarter-final ties, matched to
		// round 4's encounters by home team.
		Assert.False(Shown(bracket, "Panel/zone1/g16"));
		var renders = bracket.dic[8];
		Assert.Equal(CupEncounterUtil.getEncounterList(4, cup).Select(e => e.team1).OrderBy(t => t), renders.Select(r => ((EncounterVO)r.data).team1).OrderBy(t => t));
		foreach (var r in renders)
		{
			var e = (EncounterVO)r.data;
			var leg = CupSimulator.getKnokoutResult(4, e.team1, e.team2, cup);
			// Each tie shows its two teams and the one leg's score, and the second result's box
			// stays hidden.
			Assert.Equal((Team(e.team1) + " - " + Team(e.team2), leg.team1Goals + "   :   " + leg.team2Goals), (r.teamTxt.text, r.resTxt1.text));
			Assert.False(r.resTxt2.transform.parent.gameObject.activeSelf);
		}
		// Two semi-finals have their teams, the dic[2] slot is hidden and the final has no teams
		// yet.
		Assert.Equal(2, bracket.dic[4].Count(r => r.teamTxt.text != ""));
		Assert.False(bracket.dic[2][0].gameObject.activeSelf);
		Assert.Equal("", bracket.dic[1][0].teamTxt.text);

		// my fixtures in the cup
		Run("call LeagueAndCupInfoView.onSwitchTable 2", "frames 70");
		Assert.Equal("Fixtures - Northgate Albion", Text(View<CupScheduleView>(), "top/Image/Text"));
		// One row per scheduled cup match, four of them played: three group games and the
		// quarter-final.
		Assert.Equal(StatisticsUtil.getCupTeamSchedule(5, 5).Count, Rows<LeagueScheduleRender>().Length);
		Assert.Equal(4, Rows<LeagueScheduleRender>().Count(r => Text(r, "Panel/scoreInfo/scoreTxt") != ""));
		Run("call LeagueAndCupInfoView.close", "frames 70");
		Assert.NotNull(LeagueMainView.instance);
	}

	[Fact]
	public void TheSeasonEndsOnScreenTheNextStartsAtTheNewClubAndThePlayerRetires()
	{
		var vo = Career.New(45);
		// The career is skipped to round 14 in code. The last round is then run on screen with
		// debugSkipMarch until the end view appears.
		Career.SkipUntil(() => vo.round == 14);
		Host.Start();
		Run("frames 5", "call StartPageView.onContinue", "frames 70", "call DebugLeague.debugSkipMarch");
		Career.FramesUntil(() => View<LeagueOrCupEndView>() != null);
		Player.Frames(2);
		// vo is read again from CookieForLeague, the career the host works on.
		vo = CookieForLeague.currentLeagueData;
		var end = View<LeagueOrCupEndView>();
		Assert.Equal(("Third Division", "Rank: " + StatisticsUtil.teamOrder, "Goal: " + vo.playerGoals), (Text(end, "nameTxt"), Text(end, "orderTxt"), Text(end, "goalTxt")));
		// The champion object shows only for first place.
		Assert.Equal(StatisticsUtil.teamOrder == 1, end.championObj.activeSelf);
		Run("call LeagueOrCupEndView.onClose", "frames 60");
		// the cup's final goes by without my match
		Career.FramesUntil(() => CupSimulator.isAllCupEnd && SkipNoMeRound.instance == null && LeagueMainView.instance != null);
		Player.Frames(2);
		var hub = LeagueMainView.instance;
		// Between seasons the hub shows the transfer button instead of the big start button.
		Assert.True(hub.transferBtn.gameObject.activeSelf && !hub.startBtnBig.gameObject.activeSelf);

		// a new club's offer signed (from the season's transfer offers), the mail read: the next season from the hub
		var top2 = StatisticsUtil.getSortedTeams("10015_3").Take(2).Select(t => t.id).ToList();
		// The top two of 10015_3 were taken before the rollover, to check below that they moved up
		// to 10015_2. The offer accepted is the first from a team other than 45.
		new AddTeamInvitationCommand().exucte();
		var offer = vo.pendingContracts.First(p => p.team != 45);
		new AcceptNewContractCommand().excute(offer);
		vo.mails.ForEach(m => m.readed = true);
		// With each mail marked read, onNextMatch's alert is accepted and the next season starts.
		Run("call LeagueMainView.refreshView", "call LeagueMainView.onNextMatch", "frames 2", "call Alert.onOk", "frames 120");
		string league = LeagueConfProxy.instance.getLeagueVOByIndex(vo.myLeagueIndex).name;
		Assert.Equal(Team(offer.team) + " " + league + " 2018", Text(LeagueMainView.instance, "Panel/top/Panel/team/teamTxt"));
		// Season 2 starts at round 1 with the new team, in the league its config names, in 2018.
		Assert.Equal((2, 1, offer.team), (vo.season, vo.round, vo.myTeam));
		Assert.All(top2, id => Assert.Contains(vo.teamsStatus["10015_2"], t => t.id == id));

		vo.retired = true;
		Run("call LeagueMainView.refreshView", "call LeagueMainView.onNextMatch", "frames 5");
		// Once retired, the big button reads Retired, and the retire view states the totals from
		// getTotalRecordInfo.
		Assert.Equal("Retired", Text(LeagueMainView.instance.startBtnBig.GetComponentInChildren<TextMeshProUGUI>()));
		var total = StatisticsUtil.getTotalRecordInfo();
		Assert.Equal($"You retired with {total.champions} titles, {total.goals} goals, {total.assists} assists and {total.topScorers} top scorer awards.",
			Text(View<RetireView>(), "Panel/Text"));
	}

	[Fact]
	public void TheHistoryPagesShowAFinishedSeasonAndTheScoresAreSubmitted()
	{
		var vo = Career.New(5);
		Career.SkipSeason();
		new AddTeamInvitationCommand().exucte();
		new AcceptNewContractCommand().excute(vo.pendingContracts.Single(p => p.team == 5));
		WorldSimulator.handleEndOfSeason();
		// The whole season, a renewed contract with the same team 5 and the season end all run in
		// code, then the career is saved, so history 0 holds one finished season.
		Career.Saved();
		var season1 = CookieForHistory.getHistory(0).Single();
		// Cleared so that only this test's submissions are counted.
		UnityEngine.SocialPlatforms.PlayServicesRecord.scores.Clear();
		Host.Start();
		Run("frames 5", "call StartPageView.onContinue", "frames 70", "call LeagueMainView.onMore", "frames 70", "call MoreView.onHistory", "frames 200");
		vo = CookieForLeague.currentLeagueData;

		var pages = Rows<LeagueHistoryRender>();
		Assert.Equal(2, pages.Length);
		// Two pages, the finished season and the current one, with the flipper open on the current
		// page at index 1.
		Assert.Equal(1, View<ViewFlipper>().currentRenderDex);
		Assert.Equal("First Division - Northgate Albion    2017", Text(pages[0], "Panel/infoList/title/Text"));
		// The finished season shows all 14 of its 14 rounds played.
		Assert.Equal($"Position: {season1.teamOrder}   Points: {season1.points}   Played: 14/14", Text(pages[0], "Panel/infoList/0"));
		Assert.Equal(LeagueConfProxy.instance.getLeagueVOByIndex(vo.myLeagueIndex).name + " - Northgate Albion    2018", Text(pages[1], "Panel/infoList/title/Text"));
		var total = StatisticsUtil.getTotalRecordInfo();
		Assert.Equal("x" + total.champions, Text(View<LeagueHistoryView>(), "totalInfo/downInfo/cupInfo/text"));
		pages[0].switchTab(1);
		Player.Frames(5);
		var cupRow = pages[0].GetComponentInChildren<CupHistoryRender>();
		Assert.Equal("Champion Cup - Northgate Albion", cupRow.nameTxt.text);
		// Tab 1 of a page lists the cups, and the Champion Cup's rank name comes from its recorded
		// order.
		Assert.Equal("Rank: " + CupSimulator.getOrderName(season1.cupRecords.Single().order), cupRow.orderTxt.text);

		// the scores go to the leaderboards once the player is signed in
		Run("call LeagueHistoryView.submitScore", "frames 5", "call SubmitScoreView.showGoals", "frames 5");
		Assert.Equal(total.goals.ToString(), View<SubmitScoreView>().goalTxt.text);
		// Before sign-in, nothing is submitted.
		Assert.Empty(UnityEngine.SocialPlatforms.PlayServicesRecord.scores);
		Run("call ConnectGPlayAlert.onOk", "frames 5", "call SubmitScoreView.showGoals", "call SubmitScoreView.showAssists", "frames 5");
		// Once the Play Games alert is accepted, goals and assists go to their two leaderboards,
		// one score each.
		Assert.Equal(new[] { ("YOUR_LEADERBOARD_TOP_SCORERS_ID", (long)total.goals), ("YOUR_LEADERBOARD_BEST_ASSISTS_ID", (long)total.assists) },
			UnityEngine.SocialPlatforms.PlayServicesRecord.scores);
	}

	// points (as wins and draws), goals for, goals against
	static void Set(TeamStatusVO t, int[] f) => (t.win, t.draw, t.goals, t.beGoals) = (f[0] / 3, f[0] % 3, f[1], f[2]);

	[Fact]
	public void TablesGoByPointsThenGoalDifferenceMineFirstOnATieAndGroupsThenByGoals()
	{
		var vo = Career.New(5);
		Host.Start();
		Player.Frames(5);
		var others = vo.teamsStatus["10015_1"].Where(t => t.id != 5).ToList();
		// Set turns points into wins and draws: 9 is 3 wins, 1 is one draw. Mine, 9 points at 5-1,
		// ties on 9 points and goal difference 4 with 4-0 and 6-2. It still comes third, first of
		// that tie, above 6-2's extra goals. 9 points at 8-1 is second, and 12 points at -2 tops
		// the table.
		int[][] figures = { new[] { 9, 4, 0 }, new[] { 9, 8, 1 }, new[] { 12, 2, 4 }, new[] { 3, 1, 1 }, new[] { 0, 0, 6 }, new[] { 9, 6, 2 }, new[] { 1, 1, 1 } };
		for (int i = 0; i < others.Count; i++)
			Set(others[i], figures[i]);
		Set(vo.myTeamStatus, new[] { 9, 5, 1 });
		var view = LeagueLeaderboardView.create("10015_1");
		Player.Frames(2);
		var shown = Rows<LeagueLeaderBoardRender>().Select(r => (TeamStatusVO)r.data).ToList();
		Assert.Equal(new[] { 12, 9, 9, 9, 9, 3, 1, 0 }, shown.Select(t => t.points));
		Assert.Equal(new[] { -2, 7, 4, 4, 4, 0, 0, -6 }, shown.Select(t => t.goals - t.beGoals));
		Assert.Equal(5, shown[2].id);
		Object.DestroyImmediate(view.gameObject);

		// a cup's groups after their three rounds: points, then goal difference, then goals
		while (CupSimulator.getCupStatusVO(5).round <= 3)
			Career.Play(1, 1);
		CupGroupStageView.create(5);
		Player.Frames(2);
		foreach (var group in Rows<CupGroupRender>())
		{
			// Each group's rows are read as (points, goal difference, goals) tuples. Matching
			// their own descending sort means the rows are ordered by each key in turn.
			var table = Enumerable.Range(0, 4).Select(i => "Panel/t" + i + "/").Select(t => (int.Parse(Text(group, t + "ptsTxt")), int.Parse(Text(group, t + "gfTxt")) - int.Parse(Text(group, t + "gaTxt")), int.Parse(Text(group, t + "gfTxt")))).ToList();
			Assert.Equal(table.OrderByDescending(t => t), table);
		}
	}

	[Fact]
	public void TheBracketsRoundsFollowTheCupsTeamsAndLegs()
	{
		var vo = Career.New(5);
		Host.Start();
		Player.Frames(5);
		var bracket = KnockoutView.create(5);
		Player.Frames(2);
		// sixteen teams: quarter-finals in round 4, semi-finals in 5, the final in 6; no round of 16 shown
		Assert.Equal(new[] { (16, 4, 8), (8, 4, 4), (4, 5, 2), (2, 5, 1), (1, 6, 1) }, bracket.dic.Select(p => (p.Key, p.Value[0].round, p.Value.Count)));
		// The single-leg cup draws lines2 and hides lines and the round-of-16 zone.
		Assert.False(Shown(bracket, "Panel/lines") || Shown(bracket, "Panel/zone1/g16"));
		Assert.True(Shown(bracket, "Panel/lines2"));
		// each render stands where its placeholder stood
		foreach (var g in bracket.GetComponentsInChildren<KnockoutRenderDelegate>(true).Select(d => d.transform.parent).Distinct())
			Assert.Equal(g.GetComponentsInChildren<KnockoutRenderDelegate>(true).Select(d => d.transform.localPosition), g.GetComponentsInChildren<KnockoutRender>(true).Select(r => r.transform.localPosition));
		Object.DestroyImmediate(bracket.gameObject);

		// a World Cup of 32 played home and away: eight ties of the last 16 over two legs, one final
		var wc = CupConfProxy.instance.getCupVO(1);
		vo.startYear = 2018;
		(wc.homeAwayRound, wc.have3rdMatch) = (true, false);
		try
		{
			// The cup is added to this career, its national teams are put into groups, and each
			// round through 8 is simulated without a match of mine.
			vo.cupStatus.Add(new CupStatusVO { cupID = 1 });
			InitTeamsForCup.setTeamGroupForGroupStage(InitTeamsForCup.setTeamsForNational(1), true);
			var cup = CupSimulator.getCupStatusVO(1);
			while (cup.round <= 8)
			{
				CupSimulator.handleRestTeamsResults(cup.round, 1);
				CupSimulator.handleEndOfRound(cup, false);
			}
			bracket = KnockoutView.create(1);
			Player.Frames(2);
			// With two-leg ties, the last 16 starts in round 7, the quarter-finals in 9, the
			// semi-finals in 11 and the single-leg final in 13. Key 2 is left out of the check.
			Assert.Equal(new[] { (16, 7, 8), (8, 9, 4), (4, 11, 2), (1, 13, 1) }, bracket.dic.Where(p => p.Key != 2).Select(p => (p.Key, p.Value[0].round, p.Value.Count)));
			Assert.True(Shown(bracket, "Panel/zone1/g16") && Shown(bracket, "Panel/lines"));
			foreach (var r in bracket.dic[16])
			{
				var e = (EncounterVO)r.data;
				var legs = new[] { 7, 8 }.Select(round => CupSimulator.getKnokoutResult(round, e.team1, e.team2, cup)).Select(m => m.team1Goals + "   :   " + m.team2Goals);
				// Each last-16 tie shows round 7's leg in resTxt1 and round 8's in resTxt2.
				Assert.Equal(legs, new[] { r.resTxt1.text, r.resTxt2.text });
				Assert.True(r.resTxt2.gameObject.activeInHierarchy);
			}
			// The final has one leg, so its second result box stays hidden.
			Assert.False(bracket.dic[1][0].resTxt2.transform.parent.gameObject.activeSelf);
		}
		finally
		{
			(wc.homeAwayRound, wc.have3rdMatch) = (false, true);
		}
	}

	[Fact]
	public void HistoryTotalsAddEverySeasonAndCupAndLeaveTheCurrentSeasonOutOnceRetired()
	{
		var vo = Career.New(45);
		Career.Play(3, 0, 2);
		// Every one of the 14 rounds in these set seasons carries the same goals and assists.
		List<RoundRecords> Rounds(int goals, int assists) => Enumerable.Range(1, 14).Select(i => new RoundRecords { round = i, playerGoals = goals, assist = assists, points = 3 }).ToList();
		// Titles: season 1's league and its cup, both order 1, make 2. Top scorer awards:
		// scorerOrder 1 and cup goalOrder 1 make 2.
		CookieForHistory.setHistory(0, new List<HistroyVO>
		{
			new HistroyVO { season = 1, year = 2015, team = 45, leagueIndex = "10015_3", teamOrder = 1, scorerOrder = 1, roundRecords = Rounds(1, 0),
				cupRecords = { new CupHistoryVO { cupID = 6, team = 45, order = 1, goalOrder = 1, playerGoals = 3, playerAssists = 2 } } },
			new HistroyVO { season = 2, year = 2016, team = 45, leagueIndex = "10015_2", teamOrder = 3, scorerOrder = 2, roundRecords = Rounds(0, 1) },
		});
		Host.Start();
		Player.Frames(5);
		LeagueHistoryView.create();
		Player.Frames(60);
		var history = View<LeagueHistoryView>();
		// Three pages: the two set seasons and the current one.
		Assert.Equal(3, Rows<LeagueHistoryRender>().Length);
		Assert.Equal(("x2", "x2"), (Text(history, "totalInfo/downInfo/cupInfo/text"), Text(history, "totalInfo/downInfo/scorerInfo/text")));

		vo.retired = true;
		RetireView.create();
		Player.Frames(2);
		// Once retired, the current season is left out: 14 × 1 + 3 = 17 goals and 2 + 14 × 1 = 16
		// assists, all from history.
		Assert.Equal("You retired with 2 titles, 17 goals, 16 assists and 2 top scorer awards.", Text(View<RetireView>(), "Panel/Text"));
	}
}
