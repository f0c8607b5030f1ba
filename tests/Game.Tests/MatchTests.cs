using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static TestGame;

// Match day from the hub, run on the host: the live match, its result, rewards, news and skills; then the rules.
public class MatchTests : IDisposable
{
	// the saves written; a match left running would stay the game's current match (its statics) in the next test
	public void Dispose()
	{
		Career.Saved();
		if (MatchSimulator.instance != null)
			UnityEngine.Object.DestroyImmediate(MatchSimulator.instance.gameObject);
	}

	// the career of that team, continued from the title onto the hub
	static LeagueStatusVO OnTheHub()
	{
		Host.Start();
		Run("frames 5", "call StartPageView.onContinue", "frames 70");
		return CookieForLeague.currentLeagueData;
	}

	// The live match runs on. Each chance of mine goes to the kick scene, where its judge ends it (once its replay records)
	// as a cancelled kick does:
	// a miss, or a goal when asked; everyFrame may hold the score.
	static void PlayUntil(Func<bool> done, Func<bool> scores = null, Action everyFrame = null)
	{
		int inKickScene = 0;
		// Bounded at 6000 frames. If the match never reaches done, the assert after the loop fails
		// instead of the test hanging.
		for (int i = 0; i < 6000 && !done(); i++)
		{
			Player.Frame();
			everyFrame?.Invoke();
			// The count restarts outside the kick scene, so each chance waits its own 6 frames
			// before it is ended.
			if (SceneManager.GetActiveScene().name != "KickScene")
				inKickScene = 0;
			else if (CheckIsGameOver.instance != null && ++inKickScene == 6)
			{
				// scores is asked only on a chance's 6th kick-scene frame, so once per chance.
				// Both flags are set before quickEnd so that the end counts as my goal.
				if (scores != null && scores())
					GameSession.instance.isWin = GameSession.instance.isFirstPlayerGoal = true;
				CheckIsGameOver.instance.quickEnd();
			}
		}
		Assert.True(done());
	}

	/// <summary>
	/// Null is checked first, so a missing object and an inactive one both read as not shown.
	/// </summary>
	static bool Shown(string path) => GameObject.Find(path) != null && GameObject.Find(path).activeInHierarchy;
	// the half is over: its continue button shows and the half's clock has stopped
	static bool Over() => Shown(Continue) && !MatchSimulator.instance.isRunning;
	static string Text(string path) => GameObject.Find(path).GetComponent<TMPro.TextMeshProUGUI>().text;
	const string Continue = "MatchSimulateView(Clone)/Panel/bottom/continue";

	[Fact]
	public void ALeagueMatchIsPlayedToItsEndPaysTheRewardsAndLeadsThroughTheNewsAndTheSkillsToTheNextRound()
	{
		Career.New(45);
		var vo = OnTheHub();
		// This is the starting point of the exp sum asserted after the match (18 + 3 + 10 + ...),
		// which also brings the level-up to 2 checked further down.
		vo.exp = 18;
		Run("call LeagueMainView.onNextMatch", "frames 70");
		Assert.Contains("roundTxt: \"Round 1 - Third Division\"", Run("show"));
		Run("call ConfirmNextMatchView.onOk", "frames 60");
		var sim = MatchSimulator.instance;
		// The energy as the match starts, and the simulator's first speed. onAcc lowers the time
		// scale to 0.1 below.
		Assert.Equal((5, 0.5f), (vo.energy, sim.timeScale));
		Run("call MatchSimulateView.onAcc");
		Assert.Equal(0.1f, sim.timeScale);

		// my first shot is a goal, the rest are missed
		bool scored = false;
		// The assignment returns true, so only the first non-pass chance across both halves
		// scores. This matches playerGoals being 1. A pass chance is always cancelled, which
		// counts as a miss.
		Func<bool> firstShot = () => !scored && !sim.currentMatchEvent.isPass && (scored = true);
		PlayUntil(Over, firstShot);
		Assert.Equal("Second half", Text(Continue + "/continueBtn/Text"));
		Assert.Contains("descTxt: \"Half time.\"", Run("show"));
		Run("call MatchSimulateView.onContinue");
		PlayUntil(Over, firstShot);
		string feed = Run("frames 60", "show");
		Assert.Contains("descTxt: \"Full time.\"", feed);
		Assert.Contains("team1Icon/scoreTxt: \"" + sim.result.team1Goals + "\"", feed);
		Assert.Contains("team2Icon/scoreTxt: \"" + sim.result.team2Goals + "\"", feed);
		Assert.Equal(1, sim.result.playerGoals);

		// the highlights: my kicks at their minutes, the goal among them
		var goal = sim.replays.Single(r => r.status == 1);
		string highlights = Run("call MatchSimulateView.onHighLights", "frames 30", "show");
		// One highlight row per replay, goal or miss.
		Assert.Equal(sim.replays.Count, highlights.Split('\n').Count(l => l.Contains("HighLightRender(Clone)/statusTxt")));
		Assert.Contains("timeTxt: \"" + goal.replay.time + "'\"", highlights);
		Assert.Contains("   Hunter   1 goals\"", highlights);
		// The result is kept before continuing, because the simulator is destroyed on the way to
		// the result view.
		var result = sim.result;
		Run("call HighLightsView.close", "call MatchSimulateView.onContinue");
		Career.FramesUntil(() => MyMatchResultView.instance != null && MatchSimulator.instance == null);

		// the rewards into the save: salary and goal fee, match and goal exp (a third division: ratio 1)
		int coins = vo.coin;
		Run("frames 120", "call MyMatchResultView.onOk", "frames 60");
		Career.Saved();
		// One goal scored, so one goalAward.
		Assert.Equal(coins + vo.myContract.salary + vo.myContract.goalAward, vo.coin);
		// The exp set above, then the match's 3 + 10, 2 per successful pass, and 3 for man of the
		// match. Ratio 1 adds nothing.
		Assert.Equal(18 + 3 + 10 + 2 * result.passSucess + (result.isManOfMatch ? 3 : 0), vo.exp);
		// The save of slot 0 holds the same coins as the live career.
		Assert.Equal(vo.coin, CookieForLeague.getLeagueData(CookieForLeague.getNameBySlotIndex(0)).coin);

		// the round's results, mine first; the news; the skill point of level 2; the hub at round 2
		string results = Run("show");
		// Four score rows: the round's four matches.
		Assert.Equal(4, results.Split('\n').Count(l => l.Contains("scoreTxt: \"")));
		// The first vsTxt row is mine: both nicks joined with " - ".
		Assert.Contains("vsTxt: \"" + string.Join(" - ", new[] { result.team1, result.team2 }.Select(t => TeamsConfigProxy.instance.getTeamVOByID(t).nick)) + "\"",
			results.Split('\n').First(l => l.Contains("vsTxt")));
		Assert.Contains("LeagueNewsView(Clone)/Panel/Text: \"", Run("call AllMatchResultView.onContinue", "frames 70", "show"));
		Run("call LeagueNewsView.close", "frames 70");
		Assert.Contains("levelUp/icon/Text: \"2\"", Run("show"));
		int power = vo.skill.power;
		// Skill 0 is power: one point adds 5.
		Run("call AssignSkillView.addSkill 0", "frames 150");
		Assert.Equal(power + 5, vo.skill.power);
		Assert.Contains("timeTxt: \"Third Division Round 2\"", Run("show"));
	}

	[Fact]
	public void ACupMatchGoesToExtraTimeAfterTheGoalAttemptOfferedForGems()
	{
		// team 1's league and cup rounds won until its cup's quarter-final is next
		var career = Career.New(1);
		var cup = CupSimulator.getCupStatusVO(5);
		// No bound: this loops until the cup's next round is the one after the group stage and the
		// career's next encounter is that cup match.
		while (!(cup.round == cup.info.totalRoundsInGroupStage + 1 && AllEncounterUtil.getEncounterVO(1, career.round, career.myLeagueIndex, true).isCup))
			Career.Play(2, 0);
		Career.Saved();
		var vo = OnTheHub();
		// unread mail is offered first; the match goes on without it
		Assert.Contains("MailHintView(Clone)/Panel/Text: \"You have unread mail", Run("call LeagueMainView.onNextMatch", "frames 2", "show"));
		Run("call MailHintView.onContinue", "frames 70", "call ConfirmNextMatchView.onOk", "frames 60", "call MatchSimulateView.onAcc");
		var sim = MatchSimulator.instance;
		Assert.True(sim.evo.isCup);

		// on to the last minutes (the game's debug skip to them), the score held level (a test's hand) to full time, where the goal
		// attempt is offered
		Action level = () => { if (!sim.isExtraMatchTime) sim.result.team1Goals = sim.result.team2Goals = 0; };
		sim.DebugToEndOfMatch();
		// The offer's view appearing ends the wait. Normal time is not played to the end by the
		// loop.
		PlayUntil(() => UnityEngine.Object.FindObjectOfType<UseGTCDView>() != null, null, level);
		// The attempt costs 5 gems.
		Assert.Contains("gtTxt: \"-5\"", Run("show"));
		// too few gems: nothing spent, the shop opens on its gems (the match waits under it) and closes back onto the offer
		Run("call UseGTCDView.onUse", "frames 2");
		// A new career has 0 gems. The shop opens gems first, limited to coins or gems, and the
		// match is paused under it.
		Assert.Equal((0, true, true, true), (vo.gems, ItemView.instance.gemFirst, ItemView.instance.canOnlyBuyCoinOrGem, sim.paused));
		Run("call ItemView.close", "frames 60");
		Assert.True(ItemView.instance == null && !sim.paused && UnityEngine.Object.FindObjectOfType<UseGTCDView>() != null);
		// 8 gems, with 5 spent, leaves the 3 asserted.
		vo.gems = 8;
		Run("call UseGTCDView.onUse");
		Assert.Equal(3, vo.gems);
		PlayUntil(Over, null, level);
		Assert.Contains(sim.passedEventList, e => e.isGoalAttempt);
		Assert.Equal("Extra time", Text(Continue + "/continueBtn/Text"));

		// extra time is sudden death: my two chances missed, the opponent's first chance scores and ends it
		Run("call MatchSimulateView.onContinue");
		PlayUntil(Over);
		// Only extra time's chances: its start and end markers are left out.
		var extra = sim.passedEventList.Where(e => e.isExtraTime && !e.isEndEvent && !e.isStartEvent).ToList();
		// playerTrigger marks my chances: two of mine, then the opponent's.
		Assert.Equal(new[] { true, true, false }, extra.Select(e => e.playerTrigger));
		Assert.Equal((0, 1), (sim.myTeamGoals, sim.opponentTeamGoals));
		// my chances' highlights at 90 + the minute of extra time
		Assert.Equal(extra.Take(2).Select(e => 90 + e.time), sim.replays.Skip(sim.replays.Count - 2).Select(r => r.replay.time));
		Assert.Contains("timeInfo/timeTxt: \"" + (90 + sim.currentTime) + "'\"", Run("show"));
		// the round ends: the result, the round's results, the knockout table with my opponent through
		Run("call MatchSimulateView.onContinue");
		Career.FramesUntil(() => MyMatchResultView.instance != null && MatchSimulator.instance == null);
		Run("frames 120", "call MyMatchResultView.onOk", "frames 60", "call AllMatchResultView.onContinue", "frames 70");
		// t3 of the knockout table holds the opponent's full name, not its nick.
		Assert.Contains("SimpleLeaderboardView(Clone)/Panel/knockout/Panel/t3: \"" + TeamsConfigProxy.instance.getTeamVOByID(sim.enemeyTeam).name + "\"", Run("show"));
	}

	[Fact]
	public void WithNoEnergyLeftTheMatchDoesNotStartAndTheEnergyViewOpens()
	{
		Career.New(45);
		var vo = OnTheHub();
		// Zero energy: the match is refused and the energy is not taken below zero.
		vo.energy = 0;
		Run("call LeagueMainView.onNextMatch", "frames 70", "call ConfirmNextMatchView.onOk", "frames 60");
		Assert.Null(MatchSimulator.instance);
		Assert.Equal(0, vo.energy);
		// the energy view opens with its free fill of the first season; filled, the match starts
		Assert.True(Shown("AddEnergyView(Clone)/Panel/content/free"));
		Run("call AddEnergyView.onAddFree", "frames 60", "call ConfirmNextMatchView.onOk", "frames 60");
		// The free fill gives 5, enough for the match to start.
		Assert.Equal(5, vo.energy);
		Assert.NotNull(MatchSimulator.instance);
	}

	[Fact]
	public void ChancesFollowTheAbilityRatio()
	{
		var vo = Career.New(45);
		// Season 2, so the early-first-season rule checked at the end does not apply.
		vo.season = 2;
		var teams = TeamsConfigProxy.instance.getTeamList().Where(t => !t.isNationalTeam).OrderBy(t => t.ability).ToList();
		TeamVO weak = teams.First(), strong = teams.Last();
		// An ability ratio of at least 2 is the precondition for the values asserted below.
		Assert.True(strong.ability / weak.ability >= 1.2f / 0.6f);
		// Chances are drawn at random (4 or 6, 8 or 10), so several draws are checked.
		for (int i = 0; i < 20; i++)
		{
			AssignEvents.setTeamChances(weak.id, strong.id, weak.id, strong.id, out int mine, out int theirs);
			Assert.Contains(mine, new[] { 4, 6 });
			// The weaker side gets twice the opponent's: mine 6 gives theirs 3.
			Assert.Equal(mine / 2, theirs);
			AssignEvents.setTeamChances(strong.id, weak.id, strong.id, weak.id, out mine, out theirs);
			Assert.Contains(mine, new[] { 8, 10 });
			// The stronger side's opponent gets half of mine scaled by the ability ratio, clamped
			// to [1, mine/2 - 1]. For example, mine 8 at ratio 0.5: 4 * 0.5 = 2, within [1, 3].
			Assert.Equal(Mathf.Clamp(Mathf.RoundToInt(mine / 2 * weak.ability / strong.ability), 1, mine / 2 - 1), theirs);
		}
		// early in the first season a strong opponent still leaves me three chances (doubled)
		vo.season = 1;
		AssignEvents.setTeamChances(weak.id, strong.id, weak.id, strong.id, out int early, out _);
		Assert.Equal(6, early);
	}

	[Fact]
	public void TheGoalAttemptIsOfferedWhenALeagueMatchEndsLevelOrOneGoalShortOnce()
	{
		var vo = Career.New(45);
		// A bare simulator with no match started. The fields needGT reads are set by reflection.
		var sim = new GameObject("match").AddComponent<MatchSimulator>();
		var flags = BindingFlags.NonPublic | BindingFlags.Instance;
		// The names must match the private fields; a rename fails only at run time, on a null
		// FieldInfo.
		void Set(string field, object value) => typeof(MatchSimulator).GetField(field, flags).SetValue(sim, value);
		bool Offered(int home, int away)
		{
			sim.result = new MatchResult { team1Goals = home, team2Goals = away };
			return (bool)typeof(MatchSimulator).GetProperty("needGT", flags).GetValue(sim);
		}
		var evo = AllEncounterUtil.getEncounterVO(vo.myTeam, 1, vo.myLeagueIndex, true);
		Set("_evo", evo); Set("_team1", evo.team1); Set("_team2", evo.team2); Set("_myTeam", vo.myTeam);
		// Home decides which side's goals are mine.
		bool home = evo.team1 == vo.myTeam;
		Assert.True(Offered(1, 1));
		// One goal short is offered; two short (next line) and a win (the line after) are not.
		Assert.True(home ? Offered(1, 2) : Offered(2, 1));
		Assert.False(home ? Offered(1, 3) : Offered(3, 1));
		Assert.False(home ? Offered(2, 1) : Offered(1, 2));
		// Once used, the offer is not made again even when level.
		Set("_gtUsed", true);
		Assert.False(Offered(1, 1));
		Set("_gtUsed", false);
		// With a bare EventVO the offer is not made even for a draw.
		Set("_evo", new EncounterVO { team1 = evo.team1, team2 = evo.team2, eventVO = new EventVO() });
		Assert.False(Offered(1, 1));
	}

	[Fact]
	public void TheRewardsAreTheContractsFeesAndExpByTheLeaguesDifficultyWithTheBoosts()
	{
		// a career at a second-division club
		var vo = Career.New(Career.New(45).teamsStatus["10015_2"][0].id);
		Assert.Equal("10015_2", vo.myLeagueIndex);
		Host.Start();
		Run("frames 2");
		int coins = vo.coin, exp = vo.exp;
		// Flat boosts: 10 on salary, 5 per goal, 3 per assist.
		LeagueSession.instance.coinBoost = new BoostVO { addSalary = 10, addGoalAward = 5, addAssistAward = 3 };
		LeagueSession.instance.expBoost = new BoostVO { expBoost = 0.5f };
		var result = new MatchResult { team1 = vo.myTeam, team2 = 1, team1Goals = 2, playerGoals = 2, playerAssist = 1, passSucess = 1, dribbleSucess = 1, hitBullEye = true };
		MyMatchResultView.create(result);
		Run("frames 200", "call MyMatchResultView.onOk", "frames 2");
		Career.Saved();
		var c = vo.myContract;
		// Salary, two goal fees and an assist fee, 200, then the boosts: 10 + 2 * 5 + 3 = 23.
		Assert.Equal(coins + c.salary + 2 * c.goalAward + c.assitAward + 200 + 10 + 2 * 5 + 3, vo.coin);
		// a second division: ratio 1.5, and the man of the match (his two goals and an assist beat everyone's)
		int earned = 5 + 30 + 6 + 3 + 3 + 5;
		// The exp boost of 0.5 adds half, rounded: 52 earned gives 26 more.
		Assert.Equal(exp + earned + Mathf.RoundToInt(earned * 0.5f), vo.exp);
	}

	[Fact]
	public void AWinInTheShoesThatPayForWinsOffersARewardedAdThatPaysAsMuchAgain()
	{
		var vo = Career.New(45);
		// Item 3 is both owned and worn.
		vo.addItem(3);
		vo.addUsingItem(3);
		Host.Start();
		Run("frames 5");
		int coins = vo.coin;
		MyMatchResultView.create(new MatchResult { team1 = vo.myTeam, team2 = 1, team1Goals = 1 });
		// The ad button shows only after a win in these shoes.
		Assert.Contains("coin/adBtn: [button]", Run("frames 2", "show"));
		// the ad stand-in reports it watched
		Run("call MyMatchResultView.watchAD", "frames 30");
		Assert.DoesNotContain("coin/adBtn", Run("show"));
		Run("call MyMatchResultView.onOk", "frames 2");
		Career.Saved();
		// Salary, then 100 for the win and 100 again from the ad.
		Assert.Equal(coins + vo.myContract.salary + 100 + 100, vo.coin);
	}

	[Fact]
	public void ASkillPointAddsFiveUpToAHundred()
	{
		var vo = Career.New(45);
		Host.Start();
		// Level 22.
		vo.exp = ExpUtil.getExp(22);
		vo.skill.power = 97; // 19 points spent, 2 left at level 22
		Assert.Equal(2, StatisticsUtil.enableSkills);
		Run("frames 2", "call AssignSkillView.create", "frames 60", "call AssignSkillView.addSkill 0");
		// 97 + 5 is capped at 100, and the point is still spent.
		Assert.Equal((100, 1, 1), (vo.skill.power, vo.lastAddSKillDex, StatisticsUtil.enableSkills));
		Run("call AssignSkillView.addSkill 0");
		// At 100 a further point on power is refused, and it stays available.
		Assert.Equal((100, 1), (vo.skill.power, StatisticsUtil.enableSkills));
		Run("call AssignSkillView.addSkill 1");
		Assert.Equal((5, 0), (vo.skill.spin, StatisticsUtil.enableSkills));
		Career.Saved();
		// The spent point is in the save, not only the live career.
		Assert.Equal(5, CookieForLeague.getLeagueData(CookieForLeague.getNameBySlotIndex(0)).skill.spin);
	}
}
