/*
 * Drives the game's debug tools through the test host. Each test starts the host and sends named
 * commands through Run, then checks the effects on CookieForLeague.currentLeagueData or on
 * captured log messages. The log-watching tests hook Application.logMessageReceived before
 * Host.Start, so messages from startup are also collected.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

// The game's debug tools, driven from the host: the hub's debug buttons and the auto-career.
public class DebugTests
{
	[Fact]
	public void TheHubsDebugButtonsAddAndSkip()
	{
		var vo = Career.New(5);
		Host.Start();
		Run("frames 5", "call StartPageView.onContinue", "frames 70");
		// The career is read again after continuing, so the assertions watch the object that the
		// debug buttons change.
		vo = CookieForLeague.currentLeagueData;
		// The values are taken before any button is pressed. For example, 50 coins and 3 energy
		// before the buttons lead to an expected 150 coins and 2 energy after them.
		var before = (vo.coin, vo.gems, vo.exp, vo.energy);
		Run("call DebugLeague.debugAddCoin", "call DebugLeague.onAddGem", "call DebugLeague.onAddExp", "call DebugLeague.onAddEnergy");
		// the energy button spends one (the game's line calls costOneEnergy)
		Assert.Equal((before.coin + 100, before.gems + 100, before.exp + 500, before.energy - 1), (vo.coin, vo.gems, vo.exp, vo.energy));

		Run("call DebugLeague.debugSkipMarch");
		// The loading view must also be gone, so the skipped match's result is in place before the
		// win is read.
		Career.FramesUntil(() => vo.round == 2 && Object.FindObjectOfType<AsynLoadingView>() == null);
		Assert.Equal(1, vo.myTeamStatus.win);

		// skip all: every round to my league's last, whose end screen shows
		Run("call DebugLeague.debugSkipAllMarch");
		Career.FramesUntil(() => Object.FindObjectOfType<LeagueOrCupEndView>() != null, 4000);
		// Every skipped round counts as a win, so the win count equals the league's round total.
		Assert.Equal(LeagueConfProxy.instance.getLeagueVOByIndex(vo.myLeagueIndex).totalRounds, vo.myTeamStatus.win);
	}

	[Fact]
	public void AutoPlayPlaysSeasonsWithTransfersAndCups()
	{
		TestGame.Fresh();
		var logs = new List<string>();
		Application.logMessageReceived += (m, s, t) => logs.Add(m);
		try
		{
			Host.Start();
			Run("frames 5", "add AutoPlay SkipMatchComp");
			// The ?. covers frames before auto-play has made a career. Reaching season 3 means two
			// seasons have finished.
			Career.FramesUntil(() => CookieForLeague.currentLeagueData?.season == 3, 1000);
			// Auto-play's progress lines begin with ">>>>". Trimming the arrows and spaces turns
			// ">>>> League: ..." into "League: ...".
			string[] figures = logs.Where(l => l.StartsWith(">>>>")).Select(l => l.TrimStart('>', ' ')).ToArray();
			Assert.Equal(2, figures.Count(l => l.StartsWith("League:") && l.Contains("teamOrder:1")));
			Assert.Equal(2, figures.Count(l => l.StartsWith("joined club")));
			Assert.Contains(figures, l => l.StartsWith("Cup:"));
			Assert.Equal(new[] { "<color=green>season end 1</color>", "<color=green>season end 2</color>" }, figures.Where(l => l.Contains("season end")));
			Assert.Equal(2, CookieForHistory.getHistory(0).Count);
		}
		finally
		{
			// Both flags are cleared even on failure, so later tests do not start in auto-play or
			// debug mode.
			GameConfig.AUTO_PLAY = GameConfig.IS_DEBUG = false;
		}
	}

	[Fact]
	public void TestLeagueAndCupStartsItsCareerAndPlaysMyNextMatch()
	{
		TestGame.Fresh();
		var logs = new List<string>();
		// Exceptions are given a prefix so the final assertion can find them among ordinary
		// messages.
		LogCallback log = (m, s, t) => logs.Add(t == LogType.Exception ? "exception: " + m : m);
		Application.logMessageReceived += log;
		try
		{
			Host.Start();
			Run("frames 5", "add TestLeagueAndCup SkipMatchComp", "frames 5");
			var vo = CookieForLeague.currentLeagueData;
			Assert.NotNull(vo);
			Assert.Equal((908, 10042, 1), (vo.myTeam, vo.myNation, vo.round));

			// key N: my next match, a win, on the round's thread (its end logs the round it leads to)
			Run("key N");
			Career.FramesUntil(() => logs.Contains("league round end 2"));
			Assert.Equal((2, 1), (vo.round, vo.myTeamStatus.win));
			Assert.DoesNotContain(logs, l => l.StartsWith("exception"));
		}
		finally
		{
			Application.logMessageReceived -= log;
		}
	}
}
