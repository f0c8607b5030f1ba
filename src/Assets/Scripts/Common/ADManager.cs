/*
 * Keeps one ad manager alive across scenes. On Start it asks the AdMob controller singleton to
 * preload an interstitial and a rewarded video. showFullAD attaches close and click handlers and
 * shows the interstitial. The close handler detaches both handlers and records the show time,
 * which throttles later calls to one every 240 seconds outside debug builds. bannerVisible creates
 * or destroys a banner on demand.
 */
using UnityEngine;
using System;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class ADManager : MonoBehaviour
{
    private static string BannerUnityID = "YOUR_ADMOB_BANNER_UNIT_ID";
    private static string InterstitialUnityId = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";

    public static ADManager instance;
    /// <summary>
    /// Epoch reference for nowSeconds. Since DateTime.Now is local time, the result is local
    /// seconds since 1970-1-1.
    /// </summary>
    System.DateTime _initDate = System.DateTime.Parse("1970-1-1");

    private BannerView banner;
    /// <summary>
    /// Static, so the values outlive the instance. lastShowTime starts at 0, so the first
    /// showFullAD call is never throttled.
    /// </summary>
    public static int lastShowRound = -10;
    public static double lastShowTime;

    private GoogleMobileAds.Api.BannerView bannerView;
    private GoogleMobileAds.Api.InterstitialAd interstitial;

    void Start()
    {
        // A second copy, for example from reloading the scene, removes itself so the first
        // instance stays the only one.
        if (instance != null)
        {
            this.enabled = false;
            Destroy(this.gameObject);
            return;
        }
        
        instance = this;
        DontDestroyOnLoad(this.gameObject);
        init();
    }

    private void init()
    {
        MeliorGames.Core.MonoSingleton<MeliorGames.Ad.AdMob.AdMobController>.Instance.LoadInterstitial();
        MeliorGames.Core.MonoSingleton<MeliorGames.Ad.AdMob.AdMobController>.Instance.LoadRewardedVideo();
    }

    /// <summary>
        /// 显示全屏广告
        /// </summary>
    public
    void showFullAD()
    {
        // Returns early if fewer than 240 seconds have passed since the last recorded close.
        // Example: a close at 1000 s and a call at 1200 s means 200 ≤ 240, so nothing is shown.
        if(nowSeconds - lastShowTime <= 240 && !GameConfig.IS_DEBUG)
        {
            return;
        }

        // The handlers are added on each show and removed in OnInterstitialClosed, so each shown
        // ad has one pair of them.
        MeliorGames.Core.MonoSingleton<MeliorGames.Ad.AdMob.AdMobController>.Instance.InterstitialAdClosed += OnInterstitialClosed;
        MeliorGames.Core.MonoSingleton<MeliorGames.Ad.AdMob.AdMobController>.Instance.InterstitialAdClicked += OnInterstitialOpend;

        MeliorGames.Core.MonoSingleton<MeliorGames.Ad.AdMob.AdMobController>.Instance.ShowInterstitial();
    }

    void initBanner()
    {
        banner = MeliorGames.Core.MonoSingleton<MeliorGames.Ad.AdMob.AdMobController>.Instance.RequestBanner();
    }

    public bool bannerVisible
    {
        get
        {
            return banner != null;
        }
        set
        {
            // Setting the same state again does nothing; setting false destroys the banner and
            // clears the reference, so the getter reports false.
            if (value && banner == null) initBanner();
            if (!value && banner != null) { banner.Destroy(); banner = null; }
        }
    }

    public double nowSeconds
    {
        get
        {
            TimeSpan ts = System.DateTime.Now - _initDate;
            double r = ts.TotalSeconds;

            return r;
        }
    }

#region Advertising
    private AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder()
            .Build();
    }

    private void RequestBanner()
    {
        // Destroys any earlier view before replacing it, so that view does not stay on screen.
        if (bannerView != null)
        {
            bannerView.Destroy();
        }
        string adUnitId = GameConfig.Ads.AdMobAndroidBannerAdUnitId;

        bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
        // Load a banner ad.
        bannerView.LoadAd(CreateAdRequest());
    }

    private void RequestInterstitial()
    {
        // Initialize an InterstitialAd.
        this.interstitial = new InterstitialAd(InterstitialUnityId);
        // Load an interstitial ad.
        this.interstitial.LoadAd(CreateAdRequest());
    }


    private void OnInterstitialOpend()
    {
        AM.instance.logEvent("AdMob_Full_ad_open", "no_set_action", null);
    }

    private void OnInterstitialClosed()
    {
        MeliorGames.Core.MonoSingleton<MeliorGames.Ad.AdMob.AdMobController>.Instance.InterstitialAdClosed -= OnInterstitialClosed;
        MeliorGames.Core.MonoSingleton<MeliorGames.Ad.AdMob.AdMobController>.Instance.InterstitialAdClicked -= OnInterstitialOpend;

        // The show time and league week are stored only while league data exists, so the
        // 240-second throttle starts only after ads closed in that state.
        if (CookieForLeague.currentLeagueData != null)
        {
            lastShowRound = CookieForLeague.currentLeagueData.totalWeeks;
            lastShowTime = nowSeconds;
        }
    }

#endregion

}
