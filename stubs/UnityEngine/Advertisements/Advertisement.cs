// Stand-in for Unity Ads (UnityEngine.Advertisements): an ad is always ready, shows nothing, logs that it was shown
// and reports that it was watched to the end (ShowResult.Finished).
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool isSupported => true;
		public static void Initialize(string gameId) => Debug.Log("ads: unity ads initialized for " + gameId);
		public static bool IsReady() => true;
		public static bool IsReady(string placementId) => true;
		public static void Show() => Show(null, null);
		public static void Show(string placementId, ShowOptions options)
		{
			Debug.Log("ads: unity ad " + (placementId ?? "video") + " shown and watched to the end");
			options?.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
