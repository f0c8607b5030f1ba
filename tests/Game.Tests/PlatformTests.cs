/*
 * Drives the game through host commands on a new career and checks what PlayServicesRecord,
 * NativeShare and the log captured. Started builds the career and starts the host on its title;
 * Logs starts collecting log messages, so it has to be called before the commands whose output it
 * should see. Achievement values are percentages keyed by id, and scores are pairs of leaderboard
 * and value in submission order.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;
using static TestGame;

// Google Play sign-in, achievements and leaderboards, ads and sharing, run from the host on a career; then the rules:
// achievement progress from counts, the interstitial's cool-down.
public class PlatformTests
{
	/// <summary>
	/// The prefix of the achievement ids the game passes in; the keys built from it are read back
	/// from the recorded progress.
	/// </summary>
	const string Id = "com.bravavel.footballlegend.achievement.";
	static Dictionary<string, double> Achievements => PlayServicesRecord.achievements;

	// host command lines, each one answered without an error; what they printed
	static List<string> Logs()
	{
		var logs = new List<string>();
		// From here on every logged message is appended, whatever its type.
		Application.logMessageReceived += (m, s, t) => logs.Add(m);
		return logs;
	}

	// a career for that team (team 1 plays the Champion Cup in its first season), the game started on its title
	static LeagueStatusVO Started(int team)
	{
		var vo = Career.New(team);
		Host.Start();
		Run("frames 5");
		return vo;
	}

	[Fact]
	public void SignedInFromThePromptACupWonUnlocksItsAchievementCountsTheTitleAndTheListShowsThem()
	{
		Started(1);
		// Accepting the prompt signs in and leaves the hub showing.
		Run("call ConnectGPlayView.create", "frames 2", "call ConnectGPlayView.onOk", "frames 2");
		Assert.True(Social.localUser.authenticated && LeagueMainView.instance != null);
		var cup = CupSimulator.getCupStatusVO(5);
		// Plays rounds until the cup is finished; the assertions below expect it won.
		while (!cup.isCupEnd)
			Career.Play(2, 0);
		Run("call LeagueOrCupEndView.create", "frames 2", "call LeagueOrCupEndView.onClose", "frames 60");
		// Winning the cup unlocks its achievement at 100, while one title of the ten counts as 10.
		Assert.Equal((100, 10), (Achievements[Id + "championcup"], Achievements[Id + "champions10times"]));
		var logs = Logs();
		Run("call MoreView.create", "frames 2", "call MoreView.onAchievement");
		Assert.Contains("play services: achievements: " + Id + "champions10times 10%, " + Id + "championcup 100% unlocked", logs);
		// a season's honor, as a history row opens it
		string intro = Run("call AchievementIntroView.create 6 True", "frames 2", "show");
		Assert.Contains("Panel/icon: image 6_active", intro);
		Assert.Contains("Panel/title: \"Hat-Trick\"", intro);
	}

	[Fact]
	public void TheCareersScoresAreSubmittedOnceSignedInAndTheLeaderboardShown()
	{
		Started(45);
		Career.Play(2, 1, 1);
		var logs = Logs();
		Run("call SubmitScoreView.create", "frames 2", "call SubmitScoreView.showGoals", "frames 2");
		// Before sign-in nothing is submitted, and the sign-in alert opens instead.
		Assert.Empty(PlayServicesRecord.scores);
		Assert.Contains("ConnectGPlayAlert", Run("show"));
		// Once signed in, each show call submits its score: goals to the top scorers board and the
		// market value to the best players board.
		Run("call ConnectGPlayAlert.onOk", "frames 2", "call SubmitScoreView.showGoals", "call SubmitScoreView.showValue");
		long value = StatisticsUtil.getMarketValue();
		Assert.Equal(new[] { ("YOUR_LEADERBOARD_TOP_SCORERS_ID", 1L), ("YOUR_LEADERBOARD_BEST_PLAYERS_ID", value) }, PlayServicesRecord.scores);
		Assert.Contains("play services: leaderboard YOUR_LEADERBOARD_BEST_PLAYERS_ID: YOUR_LEADERBOARD_BEST_PLAYERS_ID " + value, logs);
	}

	[Fact]
	public void ARewardedVideoPaysItsRewardAndTheBannerShowsUnderTheHub()
	{
		var vo = Started(45);
		Run("call SceneManager.LoadScene LeagueScene", "frames 5");
		// The hub scene shows the banner; opening the more view hides it again below.
		Assert.True(ADManager.instance.bannerVisible);
		int coins = vo.coin;
		Run("call ArcadeResultView.create", "frames 2", "call ArcadeResultView.onAd", "frames 2");
		Assert.True(ADLoadingView.instance == null);
		// The reward isn't paid at once; only after 30 more frames do the 100 coins arrive.
		Assert.Equal(coins, vo.coin);
		Run("frames 30");
		Assert.Equal(coins + 100, vo.coin);
		Run("call LeagueMainView.onMore", "frames 70");
		Assert.False(ADManager.instance.bannerVisible);
	}

	[Fact]
	public void ASeasonEndPictureAndAReplayScreenShotAreWrittenAndShared()
	{
		Started(45);
		Career.Play(2, 0);
		Run("call LeagueOrCupEndView.create", "frames 2", "call LeagueOrCupEndView.share", "frames 2",
			"call ScreenShotFrame.create", "frames 1", "call GPlayService.getScreenShot", "call ShareScreenShotView.create _", "frames 2",
			"call ShareScreenShotView.share");
		Assert.Equal(new[] { "My season", "Look at my goal!" }, NativeShare.shared.Select(s => s.subject));
		// Both shares attach the same single file under the temporary cache path.
		string file = NativeShare.shared.SelectMany(s => s.files).Distinct().Single();
		Assert.Equal(Path.Combine(Application.temporaryCachePath, "sharedImg.png"), file);
		// The first four bytes are the PNG signature, so a real image file was written.
		Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(file).Take(4));
	}

	[Fact]
	public void AchievementProgressIsTheCountOverItsTargetOnceSignedInUpToAll()
	{
		Career.New(45);
		AchievementUtil.increase(Id + "20seasons");
		// The increase made before sign-in is not counted: one season of 20 after it gives 5
		// percent.
		Social.localUser.Authenticate(null);
		AchievementUtil.increase(Id + "20seasons");
		AchievementUtil.increase(Id + "500assists", 3);
		// 3 of 500 assists is 0.6 percent; this one and the kit unlock are recorded under other
		// ids than the ones passed in.
		Assert.Equal((5, 0.6), (Achievements[Id + "20seasons"], System.Math.Round(Achievements["YOUR_GPG_ACHIEVEMENT_ID_500_ASSISTS"], 3)));
		// 600 passes the target, so progress stops at 100.
		AchievementUtil.increase(Id + "500assists", 600);
		AchievementUtil.unlock(Id + "nicekit");
		Assert.Equal((100, 100), (Achievements["YOUR_GPG_ACHIEVEMENT_ID_500_ASSISTS"], Achievements["YOUR_GPG_ACHIEVEMENT_ID_NICE_BOOTS"]));
	}

	[Fact]
	public void AnInterstitialWaitsFourMinutesAfterTheLastOneOfACareer()
	{
		Started(45);
		var logs = Logs();
		int Shown() => logs.Count(l => l == "ads: interstitial shown and closed");
		// The second call falls within the cool-down and shows nothing.
		Run("call ADManager.showFullAD", "call ADManager.showFullAD");
		Assert.Equal(1, Shown());
		// Moving the last show back by 241 seconds puts it past the four minutes.
		ADManager.lastShowTime -= 241;
		Run("call ADManager.showFullAD");
		Assert.Equal(2, Shown());
		// without a career the last one is not kept
		CookieForLeague.clearCurrentLeagueData();
		// With no career both calls show, taking the count from 2 to 4.
		ADManager.lastShowTime = 0;
		Run("call ADManager.showFullAD", "call ADManager.showFullAD");
		Assert.Equal(4, Shown());
	}
}
