// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms (Google Play Games is the active platform on the
// device): a local player signs in at once; achievements' progress and scores are recorded in memory and "shown" by logging.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		public static LocalUser localUser { get; } = new LocalUser();

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback?.Invoke(PlayServicesRecord.Progress(achievementID, progress));
		public static void ReportScore(long score, string board, Action<bool> callback) => callback?.Invoke(PlayServicesRecord.Score(board, score));
		public static void ShowAchievementsUI() => PlayServicesRecord.ShowAchievements();
		public static void ShowLeaderboardUI() => PlayServicesRecord.ShowLeaderboard(null);
	}
}

namespace UnityEngine.SocialPlatforms
{
	public sealed class LocalUser
	{
		public bool authenticated => PlayServicesRecord.signedIn;
		public string userName => authenticated ? "Local Player" : "";
		public string id => authenticated ? "local-player" : "0";

		public void Authenticate(Action<bool> callback)
		{
			PlayServicesRecord.signedIn = true;
			Debug.Log("play services: signed in as " + userName);
			callback?.Invoke(true);
		}
	}

	// Stand-in only, visible to the tests: who is signed in, the achievements' progress (percent) and the scores sent.
	internal static class PlayServicesRecord
	{
		internal static bool signedIn;
		internal static readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
		internal static readonly List<(string board, long score)> scores = new List<(string, long)>();

		// Progress never goes back; reports need a signed-in player, as the service needs one.
		internal static bool Progress(string id, double percent)
		{
			if (!signedIn || string.IsNullOrEmpty(id)) return false;
			achievements[id] = Math.Max(Math.Min(percent, 100), achievements.TryGetValue(id, out double old) ? old : 0);
			Debug.Log("play services: achievement " + id + " at " + achievements[id] + "%");
			return true;
		}

		internal static bool Score(string board, long score)
		{
			if (!signedIn || string.IsNullOrEmpty(board)) return false;
			scores.Add((board, score));
			Debug.Log("play services: score " + score + " on " + board);
			return true;
		}

		internal static void ShowAchievements() =>
			Debug.Log("play services: achievements: " + (achievements.Count == 0 ? "none" : string.Join(", ", achievements.Select(a => a.Key + " " + a.Value + "%" + (a.Value >= 100 ? " unlocked" : "")))));

		internal static void ShowLeaderboard(string board)
		{
			var shown = scores.Where(s => board == null || s.board == board).OrderByDescending(s => s.score);
			Debug.Log("play services: leaderboard " + (board ?? "all") + ": " + (shown.Any() ? string.Join(", ", shown.Select(s => s.board + " " + s.score)) : "no scores"));
		}
	}
}
