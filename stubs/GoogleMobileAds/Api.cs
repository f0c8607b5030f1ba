// Stand-in for Google Mobile Ads (AdMob, GoogleMobileAds.Api): an ad loads at once and shows nothing; it logs what it does.
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Bottom }

	public sealed class AdSize
	{
		readonly string name;
		AdSize(string name) { this.name = name; }
		public static readonly AdSize SmartBanner = new AdSize("smart banner");
		public override string ToString() => name;
	}

	public sealed class AdRequest
	{
		AdRequest() { }
		public sealed class Builder
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public sealed class BannerView
	{
		readonly string adUnitId;
		readonly AdSize size;
		readonly AdPosition position;
		public BannerView(string adUnitId, AdSize size, AdPosition position) { this.adUnitId = adUnitId; this.size = size; this.position = position; }
		public void LoadAd(AdRequest request) => Debug.Log("ads: banner " + adUnitId + " (" + size + ") shown at " + position);
		public void Destroy() => Debug.Log("ads: banner " + adUnitId + " removed");
	}

	public sealed class InterstitialAd
	{
		readonly string adUnitId;
		public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }
		public void LoadAd(AdRequest request) => Debug.Log("ads: interstitial " + adUnitId + " loaded");
	}
}
