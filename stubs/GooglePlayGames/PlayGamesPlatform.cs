// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi): the platform records what it is given
// in the same store as UnityEngine.Social (the local player of stubs/UnityEngine/SocialPlatforms).
using System;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public sealed class PlayGamesPlatform
	{
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

		public void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback?.Invoke(PlayServicesRecord.Progress(achievementID, progress));
		public void ShowLeaderboardUI(string leaderboardId) => PlayServicesRecord.ShowLeaderboard(leaderboardId);
	}
}

namespace GooglePlayGames.BasicApi
{
	// The game imports this namespace but uses none of its types.
	static class Imported { }
}
