using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static TestGame;

// Kicks inside a match, the academy and the coin kick, and rewinding a failed kick, run on the host; then the rules.
public class MatchKickTests : IDisposable
{
	/// <summary>
	/// The simulator can still be alive when a test ends; destroying it at once keeps the next test
	/// from finding this instance.
	/// </summary>
	public void Dispose()
	{
		Career.Saved();
		if (MatchSimulator.instance != null)
			UnityEngine.Object.DestroyImmediate(MatchSimulator.instance.gameObject);
	}

	/// <summary>
	/// A whole simulated match takes many frames, hence the much larger cap than the kick tests
	/// use.
	/// </summary>
	static void FramesUntil(Func<bool> done, int max = 20000)
	{
		for (int i = 0; i < max && !done(); i++)
			Player.Frame();
		Assert.True(done());
	}

	/// <summary>
	/// The scene name alone changes before the kick is built, so the judge's instance must also be
	/// there.
	/// </summary>
	static bool InKick => SceneManager.GetActiveScene().name == "KickScene" && CheckIsGameOver.instance != null;
	static GameObject Ball => KickSceneObjects.ball;

	// the player's drag: pressed on the ball, pulled that far the other way from the target, let go
	static void ShootAt(Vector3 target, float pull = 4)
	{
		Camera cam = InitScene.instance.enableCam.GetComponent<Camera>();
		Vector3 dir = target - Ball.transform.position;
		dir.y = 0;
		Vector3 from = cam.WorldToScreenPoint(Ball.transform.position), to = cam.WorldToScreenPoint(Ball.transform.position - dir.normalized * pull);
		Run(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2} {3}", from.x, from.y, to.x, to.y));
	}

	// the live match of a new career's first round, its chances of mine made penalties
	static MatchSimulator Match()
	{
		Career.New(45);
		Host.Start();
		Run("frames 5", "call StartPageView.onContinue", "frames 70", "call LeagueMainView.onNextMatch", "frames 70", "call ConfirmNextMatchView.onOk", "frames 60");
		var sim = MatchSimulator.instance;
		sim.timeScale = 0.1f; // the fastest speed, not kept as the view's choice for the next match
		foreach (var e in sim.GetComponent<MatchEventManager>().eventList.Where(e => e.playerTrigger))
			e.action = KickType.PENALTY;
		return sim;
	}

	// the next chance of mine, shot: in the corner (a goal) or wide; no ad ready if so asked
	static void Shoot(bool goal, bool noAd = false)
	{
		FramesUntil(() => InKick && !GameSession.instance.isEnd);
		Run("frames 30");
		if (noAd)
			UAManager.instance = null;
		// 2.5 m from the middle scores; 6 m goes wide.
		ShootAt(GameConfig.doorPos + Vector3.right * (goal ? 2.5f : 6));
	}

	static bool Shown(string path) => GameObject.Find(path) != null && GameObject.Find(path).activeInHierarchy;
	static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
	const string Continue = "MatchSimulateView(Clone)/Panel/bottom/continue";

	[Fact]
	public void AChanceOfTheLiveMatchIsShotByADragAndCountedAndSoIsTheGoalAttemptAtFullTime()
	{
		var sim = Match();
		var vo = CookieForLeague.currentLeagueData;
		// a goal: the match's score, my goals, the highlight
		int mine = sim.myTeamGoals;
		Shoot(true);
		FramesUntil(() => sim.result.playerGoals == 1);
		Assert.Equal((mine + 1, 1), (sim.myTeamGoals, sim.replays.Single().status));
		// a miss: the free rewind of the first rounds is offered, its time runs out, the miss is counted
		Shoot(false);
		FramesUntil(() => Find<RewindView>() != null);
		// Cost 0: a rewind in season 1 within the first rounds is free, as the rules test shows.
		Assert.Contains("RewindView(Clone)/costTxt: \"0\"", Run("show"));
		FramesUntil(() => sim.result.playerMiss == 1);
		Assert.Equal(0, sim.replays.Last().status);

		// the other chances cancelled, the score held level at full time (a test's hand): the goal attempt, shot and scored
		int inKick = 0;
		for (int i = 0; i < 60000 && Find<UseGTCDView>() == null; i++)
		{
			Player.Frame();
			if (!sim.isFirstHalf && sim.currentTime > 40)
				sim.result.team1Goals = sim.result.team2Goals;
			inKick = InKick ? inKick + 1 : 0;
			// Any other chance that comes up is ended 30 frames into its kick, so only the goal
			// attempt is shot.
			if (inKick == 30)
				CheckIsGameOver.instance.quickEnd();
			// Only the half-time stop is continued here; the full-time one is left for the goal
			// attempt.
			if (Shown(Continue) && !sim.isRunning && sim.isFirstHalf)
				Run("call MatchSimulateView.onContinue");
		}
		// Enough gems to pay for the goal attempt.
		vo.gems = 3;
		UnityEngine.Random.InitState(7); // the attempt's defenders placed the same whatever the frames of the saves' threads
		Run("call UseGTCDView.onUse");
		FramesUntil(() => InKick);
		Assert.True(LeagueLevelManager.getLevelData().isGT);
		GameObject kicker = GameSession.instance.teamMates[0];
		FramesUntil(() => kicker.GetComponent<BaseAI>() is ShootAI && GameSession.instance.isFirstBallReady);
		ShootAt(GameConfig.doorPos + Vector3.right * 2.5f);
		FramesUntil(() => sim.result.playerGoals == 2);
		Assert.Equal(sim.opponentTeamGoals + 1, sim.myTeamGoals);
		// full time, the match's end
		FramesUntil(() => Shown(Continue) && !sim.isRunning);
		Run("call MatchSimulateView.onContinue");
		Career.FramesUntil(() => MyMatchResultView.instance != null && MatchSimulator.instance == null);
	}

	[Fact]
	public void AMissedChanceIsRewoundForGemsAtTheirCostOrForAnAdAndCancellingEndsIt()
	{
		var sim = Match();
		var vo = CookieForLeague.currentLeagueData;
		// Season 2 takes away the free rewinds, so the first one costs 1 gem.
		vo.season = 2;
		// (the kits not chosen on the hub: the kick takes the teams' own)
		LeagueClothesSession.myKit = LeagueClothesSession.enemeyKit = 0;
		// no gems and no ad ready: the first rewind costs a gem; rewinding opens the shop; a gem bought, it rewinds
		Shoot(false, true);
		Assert.Equal((TeamsConfigProxy.instance.getTeamVOByID(vo.myTeam).kit, TeamsConfigProxy.instance.getTeamVOByID(sim.enemeyTeam).kit),
			(LeagueClothesSession.myKit, LeagueClothesSession.enemeyKit));
		FramesUntil(() => Find<RewindView>() != null);
		string offer = Run("show");
		Assert.Contains("RewindView(Clone)/costTxt: \"1\"", offer);
		Assert.Contains("RewindView(Clone)/leftTxt: \"0\"", offer);
		Run("call RewindView.onRewind", "frames 2");
		Assert.NotNull(ItemView.instance);
		// Setting gems while the shop is open stands for a purchase, so the offer shows 5 once the
		// shop is closed.
		vo.gems = 5;
		Run("call ItemView.close", "frames 90");
		Assert.Contains("RewindView(Clone)/leftTxt: \"5\"", Run("show"));
		Run("call RewindView.onRewind");
		Career.Saved();
		// 5 gems minus the one paid = 4 saved.
		Assert.Equal(4, CookieForLeague.getLeagueData(CookieForLeague.getNameBySlotIndex(0)).gems);
		// the same chance again, missed: the next rewind costs 2; let run out, it ends the kick as a miss
		Shoot(false);
		FramesUntil(() => Find<RewindView>() != null);
		Assert.Contains("RewindView(Clone)/costTxt: \"2\"", Run("show"));
		FramesUntil(() => sim.result.playerMiss == 1);
		// Letting the offer run out charges nothing, so the gems stay at 4.
		Assert.Equal((4, 1), (vo.gems, sim.replays.Count));
		// the next chance missed with gems short of the cost: an ad rewinds it, and it is scored
		vo.gems = 1;
		Shoot(false);
		FramesUntil(() => Find<RewindByAdsView>() != null);
		Run("call RewindByAdsView.onRewind");
		Shoot(true);
		FramesUntil(() => sim.result.playerGoals == 1);
		// The ad rewind leaves the single gem in place.
		Assert.Equal((1, 2, 2), (vo.gems, GameSession.retryTime, sim.replays.Count));
	}

	[Fact]
	public void TheCoinKickPlaysTheAcademysLevelsOneAfterAnotherAndPaysCoinsPerGoalIntoTheSaveOnceADay()
	{
		var vo = Career.New(45);
		Host.Start();
		Run("frames 5", "call SceneManager.LoadScene LeagueScene", "frames 70", "call ActivityView.create", "frames 5", "call ActivityView.onCoinKick", "frames 30");
		int coins = vo.coin;
		// level 1 scored: level 2, generated, the goal counted
		ShootAt(GameConfig.doorPos, 6);
		FramesUntil(() => GameSession.level == 2 && InKick);
		Assert.Equal(2, LevelManager.instance.getDataByLevel(2).level);
		Assert.Contains("KickCanvas/ArcadeTxt: \"1\"", Run("frames 30", "show"));
		// the last life lost: the rewind offered runs out; the result: 10 coins a goal into the save, the best goals
		GameSession.instance.life = 1;
		ShootAt(GameConfig.doorPos + Vector3.right * 9, 6);
		FramesUntil(() => Find<ArcadeResultView>() != null);
		string result = Run("frames 100", "show");
		Assert.Contains("Panel/coin/coinTxt: \"10\"", result);
		Assert.Contains("Panel/top/scoreTxt: \"1\"", result);
		Career.Saved();
		var saved = CookieForLeague.getLeagueData(CookieForLeague.getNameBySlotIndex(0));
		// One goal pays 10 coins and sets the best to 1.
		Assert.Equal((coins + 10, 1), (saved.coin, saved.bestTrainGoals));
		// again the same day: a practice, which pays nothing
		Run("call ArcadeResultView.onMenu", "frames 70", "call ActivityView.create", "frames 5", "call ActivityView.onCoinKick", "frames 30");
		GameSession.instance.life = 1;
		ShootAt(GameConfig.doorPos + Vector3.right * 9, 6);
		FramesUntil(() => Find<ArcadeResultView>() != null);
		Run("frames 100");
		Assert.True(Shown("ArcadeResultView(Clone)/Panel/practiceHint") && !Shown("ArcadeResultView(Clone)/Panel/coin"));
		// The second run on the same day leaves the coins unchanged.
		Assert.Equal(coins + 10, vo.coin);
	}

	// the rules

	[Fact]
	public void TheRewindCostsGemsByModeSeasonRoundAndRetriesLessWithTheFreeRewindShoe()
	{
		var vo = Career.New(45);
		// The cost for retries 0 to 3 in that mode, season and round.
		int[] Costs(GameMode mode, int season, int round) => Enumerable.Range(0, 4).Select(retry =>
		{
			GameSession.mode = mode; vo.season = season; vo.round = round; GameSession.retryTime = retry;
			return RewindView.needUseNum;
		}).ToArray();
		// the academy: one gem more each time
		Assert.Equal(new[] { 1, 2, 3, 4 }, Costs(GameMode.ACADEMY, 1, 1));
		// a match of the first season: free to round 3, every other one free to round 10, then one gem more each time
		Assert.Equal(new[] { 0, 0, 0, 0 }, Costs(GameMode.LEAGUE, 1, 3));
		Assert.Equal(new[] { 0, 1, 0, 2 }, Costs(GameMode.LEAGUE, 1, 10));
		Assert.Equal(new[] { 1, 2, 3, 4 }, Costs(GameMode.LEAGUE, 1, 11));
		Assert.Equal(new[] { 1, 2, 3, 4 }, Costs(GameMode.LEAGUE, 2, 1));
		// an event's match: as the academy
		LeagueSession.instance.evo = new EncounterVO { eventVO = new EventVO() };
		Assert.Equal(new[] { 1, 2, 3, 4 }, Costs(GameMode.LEAGUE, 1, 1));
		LeagueSession.instance.evo = null;
		// the free-rewind shoe: the first rewind of a match free, the next ones a rewind behind
		vo.addFreeItem(19, 10);
		vo.addUsingItem(19);
		// The shoe shifts each cost back by one rewind: 1, 2, 3, 4 become 0, 1, 2, 3.
		Assert.Equal(new[] { 0, 1, 2, 3 }, Costs(GameMode.LEAGUE, 2, 1));
		Assert.Equal(new[] { 0, 0, 1, 0 }, Costs(GameMode.LEAGUE, 1, 10));
	}

	[Fact]
	public void TheCoinKickPaysTenCoinsAGoalAndHalfAsManyBeyondThirty()
	{
		// Past 30 goals it pays 10 coins for every two goals, rounded up: 33 goals = 300 + 2 × 10
		// = 320; 100 goals = 300 + 35 × 10 = 650.
		Assert.Equal(new[] { 0, 10, 300, 310, 320, 650 }, new[] { 0, 1, 30, 31, 33, 100 }.Select(CalCoinKickUtil.getCoinByGoals));
	}

	[Fact]
	public void TheLeaguesKickLevelIsShapedByItsTypeAndTheRound()
	{
		var vo = Career.New(5); // a First Division club: difficulty 3 after the easy first rounds
		MatchSession.init();
		LeagueSession.instance.evo = null;
		LevelData Make(KickType kind, bool gt = false)
		{
			LeagueLevelManager.generate(new LevelDataCondition { kickType = kind, isGT = gt });
			return LeagueLevelManager.getLevelData();
		}
		// the first rounds: a penalty from the front, a still ball to pass, two to dribble past, a close free kick, no team-mate
		vo.round = 1;
		LevelData level = Make(KickType.PENALTY);
		Assert.Equal((CamType.FORWARD, ForwardCamType.MIDDLE, true, 2), (level.camType, level.forwardCamType, level.haveKeeper, level.groundID));
		level = Make(KickType.PASS);
		Assert.True(level.ballNoDribble && !level.haveKeeper);
		Assert.Equal(2, Make(KickType.DRIBBLE).enemeys.Count);
		level = Make(KickType.FREEKICK);
		Assert.Equal(6, level.playerWallNum);
		// ballPos is a ratio of the pitch, not metres; the first rounds keep the free kick close
		// and central.
		Assert.True(Mathf.Abs(level.ballPos.x) <= 0.35f && level.ballPos.z >= 0.28f && level.ballPos.z <= 0.35f);
		Assert.Empty(Make(KickType.NORMAL).friends);
		// later in the season: the league's difficulty
		vo.round = 13;
		level = Make(KickType.DRIBBLE);
		Assert.Equal((4, 2), (level.enemeys.Count, level.groundID));
		level = Make(KickType.PASS);
		Assert.Equal((false, 1f), (level.ballNoDribble, level.ballComeTime));
		level = Make(KickType.CORNOR);
		Assert.True(level.bullEye && level.haveKeeper && level.friends.Count > 0);
		level = Make(KickType.FREEKICK);
		Assert.True(Mathf.Abs(level.ballPos.x) <= 0.5f && level.ballPos.z >= 0.3f && level.ballPos.z <= 0.45f);
		// the goal attempt: from the front, the keeper near his line
		level = Make(KickType.NORMAL, true);
		Assert.Equal((CamType.FORWARD, ForwardCamType.MIDDLE), (level.camType, level.forwardCamType));
		// The keeper starts between 1.25 and 3.125 from his line.
		Assert.InRange(level.keeperDis, 1.25f, 3.125f);
		// the shots' cameras take turns: front, left side, front, right side
		CamType[] cams = Enumerable.Range(0, 4).Select(i => Make(KickType.NORMAL).camType).ToArray();
		Assert.Equal(2, cams.Count(c => c == CamType.FORWARD));
		Assert.Contains(CamType.LEFT_SIDE, cams);
		Assert.Contains(CamType.RIGHT_SIDE, cams);
	}
}
