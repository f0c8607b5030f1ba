using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh: an empty data folder, the engine stand-in reset, an English system.
static class TestGame
{
	public static string Fresh()
	{
		// a save still being written by the last test's thread would land in this test's folder
		if (SaveLeagueThread.instance != null)
			((System.Threading.Thread)typeof(SaveLeagueThread).GetField("pThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(SaveLeagueThread.instance))?.Join();
		// A new folder for each test, never reused.
		string dir = Path.Combine(Path.GetTempPath(), "kickgame-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
		// English culture, so numbers and texts match the English strings asserted.
		CultureInfo.CurrentUICulture = CultureInfo.CurrentCulture = new CultureInfo("en-US");
		Player.Reset();
		// the game's statics that a new process starts without: the save folder it found, a save still queued, another
		// language, a player signed in to Google Play (and what the play services, the share sheet and the ads recorded),
		// the random numbers cached by the kicks, the live match's speed and session, a replay still on, the team-mates'
		// drag markers of a kick (the stand-in's reset runs no OnDestroy)
		typeof(CookieForLeague).GetField("_folderPath", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		CookieForLeague.clearCurrentLeagueData();
		SaveLeagueThread.instance = null;
		MatchSession.instance = null;
		LM.CURRENT_LANG = 1;
		UnityEngine.SocialPlatforms.PlayServicesRecord.signedIn = false;
		UnityEngine.SocialPlatforms.PlayServicesRecord.achievements.Clear();
		UnityEngine.SocialPlatforms.PlayServicesRecord.scores.Clear();
		NativeShare.shared.Clear();
		AchievementIDS.ProgressDictionary.Clear();
		ADManager.lastShowTime = 0;
		typeof(Randomor).GetField("_randomValues", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		GameSession.isReplay = false;
		((System.Collections.IList)typeof(DragPlayerDestination).GetField("list", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		ReplayManager.rawData = null;
		// The match speed starts at 0.5.
		typeof(MatchSimulateView).GetField("_lastTimeScale", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0.5f);
		return dir;
	}

	// Host command lines, each one answered without an error; what they printed.
	public static string Run(params string[] lines)
	{
		string all = "";
		foreach (string line in lines)
		{
			string output = Host.Run(line);
			// An answer starting with "error" or "no active" fails the test with the line and its
			// output.
			Assert.False(output.StartsWith("error") || output.StartsWith("no active"), line + ": " + output);
			all += output + "\n";
		}
		return all;
	}

	// A restart of the game on the same data folder.
	public static void Restart()
	{
		// Keeps the data folder and GAME_DATA_DIR that Fresh set, so the saves survive the
		// restart.
		Player.Reset();
		Host.Start();
	}
}
