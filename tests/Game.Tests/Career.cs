using System;
using UnityEngine;

// Drives the career through the game's own classes on the stand-in's frame loop.
static class Career
{
	// a fresh game with a new career for that team in slot 0, the random numbers seeded
	public static LeagueStatusVO New(int team, int seed = 7)
	{
		TestGame.Fresh();
		UnityEngine.Random.InitState(seed);
		QuickSimulateMatchUtil.initRandom();
		WorldSimulator.initLeague(0, team, 10015, "Hunter");
		CookieForLeague.setCurrentLeauge(0);
		return CookieForLeague.currentLeagueData;
	}

	public static void FramesUntil(Func<bool> done, int max = 2000)
	{
		// the career's saves and round ends run on threads: frames wait for them in real time too
		for (int i = 0; i < max && !done(); i++)
		{
			Player.Frame();
			System.Threading.Thread.Sleep(1);
		}
		if (!done())
			throw new TimeoutException();
	}

	// the saves queued so far are written (the writing thread is given real time)
	public static void Saved() => FramesUntil(() =>
	{
		if (SaveLeagueThread.instance == null) return true;
		System.Threading.Thread.Sleep(1);
		return false;
	});

	// my next match, as the league hub starts it, with that score for my team; the round ends on its thread
	public static EncounterVO Play(int myGoals, int theirGoals, int playerGoals = 0)
	{
		var vo = CookieForLeague.currentLeagueData;
		var evo = AllEncounterUtil.getEncounterVO(vo.myTeam, vo.round, vo.myTeamStatus.leagueIndex, true);
		LeagueSession.instance.evo = evo;
		var r = new MatchResult { team1 = evo.team1, team2 = evo.team2, playerGoals = playerGoals };
		bool home = evo.team1 == evo.myTeam;
		r.team1Goals = home ? myGoals : theirGoals;
		r.team2Goals = home ? theirGoals : myGoals;
		bool done = false;
		if (evo.isLeague)
			HandleEndOfLeagueRoundThread.run(r, vo.round, () => done = true, false);
		else
			HandleEndOfCupRoundThread.run(r, evo.cupID, CupSimulator.getCupStatusVO(evo.cupID).round, () => done = true, false);
		FramesUntil(() => done);
		return evo;
	}

	// the rest of the season and its cups with SkipMatchComp, as the debug auto-career plays them
	public static void SkipSeason() => SkipUntil(() => CookieForLeague.currentLeagueData.isAllSeasonEnd && CupSimulator.isAllCupEnd);

	public static void SkipUntil(Func<bool> end)
	{
		var skip = new GameObject("skip").AddComponent<SkipMatchComp>();
		while (!end())
		{
			bool done = false;
			if (!skip.simNextMatch(() => done = true))
				throw new InvalidOperationException("busy");
			FramesUntil(() => done);
			Player.Frames(2);
			// the end screen of my league or cup, closed
			foreach (var view in UnityEngine.Object.FindObjectsOfType<LeagueOrCupEndView>())
				UnityEngine.Object.DestroyImmediate(view.gameObject);
		}
		Saved();
	}
}
