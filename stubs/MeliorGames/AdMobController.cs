// Stand-in for the MeliorGames ad wrapper around AdMob (MeliorGames.Core, MeliorGames.Ad.AdMob): an ad is always loaded,
// shows nothing, logs that it was shown and reports that it was watched to the end.
using System;
using GoogleMobileAds.Api;
using UnityEngine;

namespace MeliorGames.Core
{
	public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T instance;
		public static T Instance
		{
			get
			{
				if (instance == null) instance = FindObjectOfType<T>();
				if (instance == null)
				{
					instance = new GameObject(typeof(T).Name).AddComponent<T>();
					DontDestroyOnLoad(instance.gameObject);
				}
				return instance;
			}
		}
	}
}

namespace MeliorGames.Ad.AdMob
{
	public class AdMobController : Core.MonoSingleton<AdMobController>
	{
		public event Action InterstitialAdClosed, InterstitialAdClicked, RewardVideoAdRewarded;

		public void LoadInterstitial() => Debug.Log("ads: interstitial loaded");
		public void LoadRewardedVideo() => Debug.Log("ads: rewarded video loaded");
		public bool IsInterstitialAdLoaded() => true;

		public BannerView RequestBanner()
		{
			var banner = new BannerView("admob-banner", AdSize.SmartBanner, AdPosition.Bottom);
			banner.LoadAd(new AdRequest.Builder().Build());
			return banner;
		}

		public void ShowInterstitial()
		{
			Debug.Log("ads: interstitial shown and closed");
			InterstitialAdClosed?.Invoke();
		}
	}
}
