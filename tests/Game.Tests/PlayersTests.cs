using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The kick scene's players through the host: each kind of kick with its AI, then the rules of the keeper, the ball's
// flight, the dribble, the placements and the offside.
public class PlayersTests : System.IDisposable
{
	// the statics that the levels' random placements read, as a new process starts them: the seed table drawn from the
	// seeded random numbers, the league's camera turn, the academy's count; and the clock's start minute held (the other
	// tests get the real clock back)
	static readonly FieldInfo clockStart = typeof(GMTTimer).GetField("_startLocalSeconds", BindingFlags.NonPublic | BindingFlags.Instance);
	/// <summary>
	/// Read per test instance and restored in Dispose.
	/// </summary>
	readonly object realClockStart = clockStart.GetValue(GMTTimer.instance);

	public void Dispose() => clockStart.SetValue(GMTTimer.instance, realClockStart);

	static void Fresh()
	{
		TestGame.Fresh();
		var flags = BindingFlags.NonPublic | BindingFlags.Static;
		// Nulled so the table is drawn again from the reseeded random numbers.
		typeof(Randomor).GetField("_randomValues", flags).SetValue(null, null);
		typeof(LeagueLevelManager).GetField("_lastCamTypeDex", flags).SetValue(null, 0);
		typeof(AcademyLevelManager).GetField("setDataNum", flags).SetValue(null, 0);
		// The start is held at 0, so clock-based placements repeat.
		clockStart.SetValue(GMTTimer.instance, 0.0);
	}

	// a challenge level (leveldata), as the challenge's page 1 starts it
	static void Challenge(int level)
	{
		Fresh();
		// The seed is set before the host starts, so the level's placements repeat.
		Random.InitState(7);
		Host.Start();
		Host.Run("frames 3");
		Host.Run("call StartChallengeCommand.excute 1");
		// Set after the command, before the frames that load the level.
		GameSession.level = level;
		Host.Run("frames 30");
	}

	// a kick of a league match, as LeagueLevelManager makes it for a chance of that kind: a career, its match on the
	// simulator that stays through the kick scene (stopped at the chance), the level, the kick scene in league mode
	// (shop: lines run on the career before the match, such as a purchase)
	static void League(string kind, int seed = 7, params string[] shop)
	{
		Fresh();
		Host.Start();
		Host.Run("call Random.InitState " + seed);
		// Order matters: the league and its slot first, then shop lines on that career, then the
		// match. keep holds the simulator through the kick scene; forceEnd stops it at the chance.
		foreach (string line in new[] { "frames 2", "call WorldSimulator.initLeague 0 45 10015 Hunter", "call CookieForLeague.setCurrentLeauge 0" }.Concat(shop).Concat(new[] {
			"add MatchEventManager MatchSimulator", "frames 1", "keep MatchSimulator",
			"call MatchSimulator.startMatch 10015 10013 10015 team1=10015,team2=10013,leagueIndex=0", "call MatchSimulator.forceEnd",
			"call LeagueLevelManager.generate kickType=" + kind, "call StartLeagueKickCommand.excute False", "frames 30" }))
			Host.Run(line);
	}

	static GameObject Ball => KickSceneObjects.ball;
	static GameObject Keeper => KickSceneObjects.keeper;
	static GameSession Session => GameSession.instance;

	// the player's drag: pressed on the ball (touch: where on it, in metres right and up the screen), pulled that far the
	// other way from the target, let go
	static void ShootAt(Vector3 target, float pull = 7, float touchX = 0, float touchY = 0)
	{
		Camera cam = InitScene.instance.enableCam.GetComponent<Camera>();
		// Camera forward flattened to the ground, so touchY moves along the pitch, away from the
		// camera.
		Vector3 up = Vector3.ProjectOnPlane(cam.transform.forward, Vector3.up).normalized, ball = Ball.transform.position;
		Vector3 dir = target - ball, press = ball + cam.transform.right * touchX + up * touchY;
		// Flattened so the pull is horizontal whatever the target's height.
		dir.y = 0;
		// The drag runs from the press point, pull metres the opposite way from the target.
		Vector3 from = cam.WorldToScreenPoint(press), to = cam.WorldToScreenPoint(press - dir.normalized * pull);
		// InvariantCulture keeps a point as the decimal mark in the command.
		Host.Run(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2} {3}", from.x, from.y, to.x, to.y));
	}

	static void FramesUntil(System.Func<bool> done, int max = 600)
	{
		// Bounded; the assert fails if done is never reached.
		for (int i = 0; i < max && !done(); i++)
			Player.Frame();
		Assert.True(done());
	}

	static bool Ended => Session.isWin || Session.isLose;
	// a player's state (GetComponents: a prefab-made object would make a missing component asked for by GetComponent)
	static T AI<T>(GameObject player) where T : BaseAI => player.GetComponents<BaseAI>().OfType<T>().FirstOrDefault();
	static bool Has<T>(GameObject player) where T : BaseAI => AI<T>(player) != null;

	// a shot with a keeper

	[Fact]
	public void APenaltyAtTheKeeperIsHeldAndOneInTheCornerBeatsHisDiveAndIsCelebrated()
	{
		League("PENALTY");
		// The penalty spot is 11 m in front of the goal.
		Assert.Equal(GameConfig.doorPos.z - 11, Ball.transform.position.z, 1);
		Assert.True(Has<KeeperWaitAI>(Keeper));
		GameObject kicker = Session.teamMates[0];
		ShootAt(GameConfig.doorPos, 4);
		FramesUntil(() => Ended);
		// Low power straight at him: he holds it, and it is a loss.
		Assert.True(Session.isLose && Session.holded);
		Assert.True(Has<KeeperHoldBallAI>(Keeper));
		// A few frames for the kicker to turn sad.
		Player.Frames(5);
		Assert.True(Has<FriendPlayerSadAI>(kicker));

		League("PENALTY");
		kicker = Session.teamMates[0];
		// 2.5 m aside is far enough that he dives.
		ShootAt(GameConfig.doorPos + Vector3.right * 2.5f, 4);
		FramesUntil(() => Has<KeeperFlyAI>(Keeper) || Ended);
		Assert.True(Has<KeeperFlyAI>(Keeper));
		FramesUntil(() => Ended);
		Assert.True(Session.isWin);
		FramesUntil(() => Has<KeeperSadAI>(Keeper));
		Assert.True(Has<CelebrateAI>(kicker));

		// full power straight at him: he drops low, his upright body off, and the ball meets him lying there
		League("PENALTY");
		ShootAt(GameConfig.doorPos, 7);
		FramesUntil(() => Has<KeeperSaveLowAI>(Keeper));
		FramesUntil(() => Session.hitKeeper || Ended);
		Assert.True(Session.hitKeeper);
		// Given time, the ball that met him still never counts as a goal.
		Player.Frames(120);
		Assert.False(Session.isWin);
	}

	// the kinds of kick

	[Fact]
	public void AFreeKickLowIntoTheWallIsBlockedAndOneLiftedOverItScores()
	{
		Challenge(4);
		GameObject[] wall = Session.enemeys.ToArray();
		Assert.Equal(3, wall.Length);
		Assert.All(wall, p => Assert.True(Has<PlayerWallAI>(p)));
		// The wall stands 9.15 m from the ball, checked to whole metres.
		Assert.All(wall, p => Assert.Equal(9.15f, Vector3.Distance(p.transform.position, Ball.transform.position), 0));
		Assert.True(Has<FreeKickAI>(Session.teamMates[0]));
		ShootAt(GameConfig.doorPos, 5);
		FramesUntil(() => Session.hitPlayer || Ended);
		Assert.True(Session.hitPlayer);
		Assert.Contains(Session.lastHitBallPlayer, wall);

		Challenge(4);
		float wallZ = Session.enemeys[0].transform.position.z, overWall = 0;
		// Pressed below the ball's middle: lift.
		ShootAt(GameConfig.doorPos + Vector3.right, 5, 0, -0.2f);
		// 0 until the ball reaches the wall's z, then its height at that frame, kept.
		FramesUntil(() => (overWall = Ball.transform.position.z < wallZ ? 0 : overWall > 0 ? overWall : Ball.transform.position.y) > 0);
		// Over the wall: between 1.8 and 3 m up.
		Assert.InRange(overWall, 1.8f, 3);
		FramesUntil(() => Ended);
		Assert.True(Session.isWin);
	}

	[Fact]
	public void ACornerCrossedToATeamMateIsHeadedOnAndShotAgain()
	{
		League("CORNOR");
		LevelData level = LeagueLevelManager.getLevelData();
		Assert.True(level.isCornorCam && level.bullEye);
		// A corner: the ball at |x| 33.5, either side.
		Assert.True(Mathf.Abs(Mathf.Abs(Ball.transform.position.x) - 33.5f) < 0.1f, "" + Ball.transform.position);
		GameObject[] mates = Session.teamMates.Skip(1).ToArray();
		Assert.All(mates, p => Assert.True(Has<FriendPlayerWaitAI>(p)));
		Assert.Contains(Session.enemeys, p => Has<PlayerStandNearPostAI>(p));
		// A short pull, pressed low: a lifted cross.
		ShootAt(mates[0].transform.position, 3, 0, -0.3f);
		FramesUntil(() => mates.Any(p => Has<ShootAI>(p)) || Ended);
		GameObject header = mates.First(p => Has<ShootAI>(p));
		// The header has not shot. He holds the ball, touched at the top, 2 to 3 m up.
		Assert.False(Session.shooted);
		Assert.Equal(header, Session.HoldingBallTeamMate);
		Assert.Equal(TouchPoint.TOP, AI<ShootAI>(header).touchPoint);
		Assert.InRange(Ball.transform.position.y, 2, 3);
		ShootAt(GameConfig.doorPos, 5);
		FramesUntil(() => Ball.GetComponent<Rigidbody>().velocity.x < -5);
		FramesUntil(() => Ended);

		// a low cross that he stops with the ball on his far side from the goal: the shot leaves him toward the goal
		League("CORNOR");
		mates = Session.teamMates.Skip(1).ToArray();
		// A low cross: no lift.
		ShootAt(mates[0].transform.position, 2.5f);
		FramesUntil(() => Has<ShootAI>(mates[0]));
		Player.Frames(10);
		Vector3 toGoal = GameConfig.doorPos - Ball.transform.position;
		toGoal.y = 0;
		// The ball is on his side away from the goal.
		Assert.True(Vector3.Dot(Ball.transform.position - mates[0].transform.position, toGoal) < 0);
		ShootAt(GameConfig.doorPos, 5);
		FramesUntil(() => Ball.GetComponent<Rigidbody>().velocity.magnitude > 5);
		Player.Frames(5);
		// Within about 25 degrees of the goal (cos > 0.9).
		Assert.True(Vector3.Dot(Ball.GetComponent<Rigidbody>().velocity.normalized, toGoal.normalized) > 0.9f);
	}

	// the dragTeammate shoes: a drag from a team-mate sends him to a spot and kicks nothing; the drag from the ball then
	// kicks it, and he runs to his spot
	[Fact]
	public void WithTheDragTeammateShoesATeamMateIsSentToASpotAndTheCornerIsKickedByTheNextDrag()
	{
		// The shop lines: coins, the shop opened, item render 17 bought, shop closed.
		League("CORNOR", 7, "call CoinUtil.changeCoin 2000 False", "call ItemView.create 0 False True", "frames 5", "call ItemRender#17.onClickBuy", "call ItemView.close");
		Assert.True(ShoesBuff.dragTeammate);
		GameObject mate = Session.teamMates[1];
		Vector3 ball = Ball.transform.position, at = InitScene.instance.enableCam.GetComponent<Camera>().WorldToScreenPoint(mate.transform.position);
		// From the team-mate, 90 px right at the same height.
		Host.Run(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2} {1}", at.x, at.y, at.x + 90));
		Player.Frames(30);
		Assert.False(Session.shooted);
		// The ball has not moved: the drag kicked nothing.
		Assert.Equal(ball, Ball.transform.position);
		Vector3 toGoal = GameConfig.doorPos - ball;
		toGoal.y = 0;
		ShootAt(GameConfig.doorPos, 3);
		FramesUntil(() => Ball.GetComponent<Rigidbody>().velocity.magnitude > 5);
		Assert.True(Vector3.Dot(Ball.GetComponent<Rigidbody>().velocity.normalized, toGoal.normalized) > 0.9f);
		FramesUntil(() => Has<FriendRunDestinationAI>(mate));
	}

	[Fact]
	public void APassReachesTheTeamMateWhoRunsToIt()
	{
		League("PASS");
		Assert.Null(Keeper);
		GameObject[] mates = Session.teamMates.Skip(1).ToArray();
		// The pass's target carries exactly one TargetPlayerFlag.
		GameObject target = mates.Single(p => p.GetComponents<TargetPlayerFlag>().Length == 1);
		ShootAt(target.transform.position, 3);
		// Every team-mate runs for the pass.
		FramesUntil(() => mates.All(p => Has<GetPassBallAI>(p)));
		Vector3 start = target.transform.position;
		FramesUntil(() => Ended);
		Assert.True(Session.isWin);
		// Within 1.5 m of the target, who moved more than 1 m to meet it.
		Assert.InRange(Vector3.Distance(Ball.transform.position, target.transform.position), 0, 1.5f);
		Assert.True(Vector3.Distance(start, target.transform.position) > 1);
		FramesUntil(() => Session.teamMates.All(p => Has<PlayerRestAI>(p)));

		// the other team-mate stops it and holds it for the next drag: no win
		League("PASS");
		mates = Session.teamMates.Skip(1).ToArray();
		GameObject other = mates.Single(p => p.GetComponents<TargetPlayerFlag>().Length == 0);
		ShootAt(other.transform.position, 3);
		FramesUntil(() => Has<ShootAI>(other) || Ended);
		Player.Frames(60);
		Assert.True(Has<ShootAI>(other));
		Assert.Equal(other, Session.HoldingBallTeamMate);
		Assert.False(Session.isWin);
	}

	// the dribble: a timing bar at each defender; a tap at its middle passes him, a tap at its start loses the ball
	static void Tap(float at)
	{
		// Waits until the bar reaches at, then taps anywhere.
		FramesUntil(() => Object.FindObjectOfType<DSlider>() != null && Object.FindObjectOfType<DSlider>().GetComponentInChildren<UnityEngine.UI.Slider>().value >= at);
		Host.Run("drag 10 10 10 10");
	}

	[Fact]
	public void ADribblePassesEachDefenderOnATimelyTapAndLosesTheBallOnAnEarlyOne()
	{
		League("DRIBBLE");
		GameObject dribbler = Session.teamMates[0];
		Assert.True(Has<DribblingAI>(dribbler));
		int defenders = Object.FindObjectsOfType<DefendDribblingAI>().Length;
		Assert.Equal(LeagueLevelManager.getLevelData().enemeys.Count, defenders);
		// One timely tap per defender.
		for (int i = 0; i < defenders; i++)
			Tap(0.48f);
		FramesUntil(() => Ended);
		Assert.True(Session.isWin);
		Assert.True(Has<PlayerRestAI>(dribbler));

		League("DRIBBLE");
		dribbler = Session.teamMates[0];
		Tap(0.1f);
		FramesUntil(() => Ended);
		Assert.True(Session.isLose);
		Assert.True(Has<PlayerStagger>(dribbler));
	}

	[Fact]
	public void AVolleyMeetsTheIncomingBallWhereItArrives()
	{
		League("NORMAL", 5);
		GameObject kicker = Session.teamMates[0];
		Assert.True(Has<DirectShootAI>(kicker));
		Assert.NotNull(Object.FindObjectOfType<FakeMovingBall>());
		// The arriving ball turns the volley into a shot; the fake ball is gone.
		FramesUntil(() => Has<ShootAI>(kicker));
		Assert.Null(Object.FindObjectOfType<FakeMovingBall>());
		Assert.True(Session.isFirstBallReady && !Session.shooted);
		Assert.Equal(kicker, Session.lastHitBallPlayer);
		ShootAt(GameConfig.doorPos + Vector3.left * 2, 6);
		FramesUntil(() => Ended);
		Assert.True(Session.isWin);
		FramesUntil(() => Has<CelebrateAI>(kicker));
		FramesUntil(() => Session.enemeys.All(p => Has<EnemeyPlayerSadAI>(p)));
	}

	[Fact]
	public void DefendersChaseTheBallAndOneClearsIt()
	{
		Challenge(5);
		Player.Frames(60);
		Vector3 ball = Ball.transform.position;
		float[] before = Session.enemeys.Select(p => Vector3.Distance(p.transform.position, ball)).ToArray();
		ShootAt(GameConfig.doorPos + Vector3.left * 2, 2);
		FramesUntil(() => Session.shooted);
		FramesUntil(() => Session.enemeys.Any(p => Has<KickBallOutAI>(p)));
		Assert.Contains(Session.lastHitBallPlayer, Session.enemeys);
		FramesUntil(() => Ended);
		Assert.True(Session.isLose);
	}

	[Fact]
	public void APassToATeamMateBeyondTheLastDefenderIsOffside()
	{
		Challenge(5);
		Player.Frames(60);
		GameObject mate = Session.teamMates[1];
		float lastDefender = Session.enemeys.Max(p => p.transform.position.z);
		// Put 2 m beyond the last defender's z.
		mate.transform.position = new Vector3(mate.transform.position.x, 0, lastDefender + 2);
		ShootAt(mate.transform.position, 3);
		FramesUntil(() => Session.shooted);
		// Only he is offside.
		Assert.Equal(new[] { mate }, Session.offsidePlayers);
		FramesUntil(() => Ended);
		Assert.True(Session.isLose);
		Assert.NotNull(Object.FindObjectOfType<OffsideHint>());
		// He never takes the ball.
		Assert.False(Has<ShootAI>(mate));
	}

	[Fact]
	public void TheAcademysBullsEyeIsHitAndCounted()
	{
		Fresh();
		Random.InitState(7);
		Host.Start();
		Host.Run("frames 3");
		Host.Run("call StartAcademyCommand.excute");
		Host.Run("frames 30");
		GameObject eye = BullEyes.instance.visibleBullEye;
		int hits = GameSession.hitBullEyeNum;
		// One bull's eye shows at a time.
		Assert.Single(Object.FindObjectsOfType<BullEye>());
		ShootAt(eye.transform.position, 6, 0, -0.05f);
		FramesUntil(() => Ended);
		Assert.True(Session.isWin && Session.hitBullEye);
		FramesUntil(() => GameSession.goalNum == 2);
		Assert.Equal(hits + 1, GameSession.hitBullEyeNum);
		// Unity's == null: the hit eye is destroyed.
		Assert.True(eye == null);
		Assert.True(Object.FindObjectOfType<BullEyeProgress>().barTrans.localScale.x > 0.2f);
	}

	// the rules

	// the keeper's first save for a shot of that power, lift (the touch point below the middle) and aim beside the middle
	// of the goal, from 10 m out: he catches a slow low ball, dives for one aside, jumps for a dropping ball over him, flies
	// at mid height aside, drops low to a fast one near him, and is too late for a fast one in the corner
	[Theory]
	[InlineData(0.3f, 0, 1, "KeeperHoldBallAI")]
	[InlineData(0.3f, 0, 3, "KeeperFlyLowAI")]
	[InlineData(0.3f, -0.3f, 0, "KeeperJumpUpAI")]
	[InlineData(0.3f, -0.3f, 2, "KeeperFlyMiddleAI")]
	[InlineData(0.8f, 0, 1, "KeeperSaveLowAI")]
	[InlineData(1, 0, 3, "KeeperLateAI")]
	public void TheKeeperChoosesHisSaveByWhereTheBallWillReachHim(float power, float lift, float aside, string save)
	{
		Challenge(2);
		Player.Frames(60);
		// Cleared so the shot comes from no player; the Shoot component kicks directly.
		Session.lastHitBallPlayer = null;
		Vector3 dir = GameConfig.doorPos + Vector3.right * aside - Ball.transform.position;
		dir.y = 0;
		// A negative y is the touch below the middle: lift.
		Ball.GetComponent<Shoot>().shoot(dir.normalized, power, new Vector2(0, lift));
		// Waits for his first state past waiting.
		FramesUntil(() => !Has<KeeperWaitAI>(Keeper) && !Has<KeeperAI>(Keeper));
		// The one BaseAI left names the save.
		Assert.Equal(save, Keeper.GetComponent<BaseAI>().GetType().Name);
	}

	[Fact]
	public void TheDropPointIsWhereTheBallFallsToAHeightUnderGravityAndItBouncesOnFromThere()
	{
		MovePredict predict = new GameObject().AddComponent<MovePredict>();
		var dp = new BallDropPoint();
		// from 1 m up at 5 m/s up and 10 m/s on: it lands after (5 + sqrt(25 + 22)) / 11 s, slowed a little by the drag
		predict.getDropPoint(0, new Vector3(0, 1, 0), new Vector3(0, 5, 10), -11, dp);
		// From 1 + 5t - 5.5t² = 0: t = (5 + √47) / 11 ≈ 1.078 s.
		float t = (5 + Mathf.Sqrt(47)) / 11;
		Assert.Equal(t, dp.reachTime, 4);
		// z ≈ 10.77: 10 m/s less a drag term of 0.01t².
		Assert.Equal(new Vector3(0, 0, 10 * t - 0.01f * t * t), dp.pos);
		// Landing at 11t - 5 ≈ 6.86 m/s down, it bounces up at 0.75 of that, ≈ 5.14; z speed is
		// kept.
		Assert.Equal(new Vector3(0, (11 * t - 5) * 0.75f, 10), dp.reachVel);
		// 1.5 m is passed twice: rising first, falling last
		predict.getDropPoint(1.5f, new Vector3(0, 1, 0), new Vector3(0, 5, 10), -11, dp, false);
		// 1 + 5t - 5.5t² = 1.5 gives (5 ± √14) / 11; false picks the rising crossing, ≈ 0.115 s,
		// and the default the falling one, ≈ 0.795 s.
		Assert.Equal((5 - Mathf.Sqrt(14)) / 11, dp.reachTime, 4);
		predict.getDropPoint(1.5f, new Vector3(0, 1, 0), new Vector3(0, 5, 10), -11, dp);
		Assert.Equal((5 + Mathf.Sqrt(14)) / 11, dp.reachTime, 4);
		// a head's height that the ball never reaches
		predict.getDropPoint(2.45f, new Vector3(0, 1, 0), new Vector3(0, 5, 10), -11, dp);
		Assert.Equal(0, dp.reachTime);
	}

	[Fact]
	public void TheDribbleGoesTowardTheGoalAwayFromADefenderAheadAndStaysInTheCamera()
	{
		Challenge(1);
		var me = new GameObject().transform;
		me.position = Ball.transform.position;
		var finder = new DribbleDirFinder();
		// Best first; with no defenders it is within 180/25 = 7.2 degrees of the goal.
		Vector3 best = finder.find(me, GameConfig.doorPos, new System.Collections.Generic.List<GameObject>(), 5, 90)[0];
		Assert.InRange(Vector3.Angle(best, GameConfig.doorPos - me.position), 0, 180f / 25);
		var defender = new GameObject();
		// 3 m straight ahead: every way is at least 60 degrees off him, the best 60 to 70.
		defender.transform.position = me.position + Vector3.forward * 3;
		var dirs = finder.find(me, GameConfig.doorPos, new System.Collections.Generic.List<GameObject> { defender }, 5, 90);
		Assert.All(dirs, d => Assert.True(Vector3.Angle(d, Vector3.forward) >= 60));
		Assert.InRange(Vector3.Angle(dirs[0], Vector3.forward), 60, 70);
		// by the touchline every way but back into the pitch leaves the camera
		me.position = new Vector3(InitScene.instance.enableCam.getMaxX(me.position.z) - 1, 0, me.position.z);
		Assert.All(finder.find(me, GameConfig.doorPos, new System.Collections.Generic.List<GameObject>(), 5, 90), d => Assert.True(d.x < 0.2f));
	}

	[Fact]
	public void ThePlacementsPutTheBallAndThePlayersInTheirZones()
	{
		Random.InitState(7);
		var shot = new LevelData();
		new PlayerPosForShoot(2, 3, shot, PlayerPosForShoot.BALL_DIS_NEAR, 1);
		Assert.True(shot.ballPos.z > 0.25f && shot.ballPos.z <= 0.4f && Mathf.Abs(shot.ballPos.x) <= 0.5f);
		Assert.Equal(2, shot.friends.Count);
		Assert.All(shot.friends, f => Assert.True(f.z > 0.2f && f.z <= 0.55f && Mathf.Abs(f.x) <= 0.7f));
		Assert.Equal(3, shot.enemeys.Count);

		// a pass: the ball far out, the receivers nearer the goal in the difficulty's zone, the first on the ball's other side
		var pass = new LevelData();
		new PlayerPosForPass(2, 2, pass, 1);
		Assert.InRange(pass.ballPos.z, 0.6f, 0.75f);
		Assert.Equal(2, pass.friends.Count);
		Assert.All(pass.friends, f => Assert.True(f.z < pass.ballPos.z));
		Assert.Contains(pass.friends, f => f.x * pass.ballPos.x < 0);
		Assert.Equal(2, pass.enemeys.Count);

		// a corner from the left: its camera, the ball at the corner, the team-mates apart from it and short of the far side
		var corner = new LevelData();
		new PlayerPosForCornor(corner, 2, 3, true, PlayerPosForCornor.CORNOR_LEFT, 1);
		Assert.Equal(CamType.LEFT_CORNOR, corner.camType);
		Assert.Equal(new Vector3(-0.7f, 0, 0.1f), corner.ballPos);
		Assert.Equal(2, corner.friends.Count);
		// At least 0.5 right of the ball, and short of 0.45.
		Assert.All(corner.friends, f => Assert.True(f.x - corner.ballPos.x >= 0.5f && f.x < 0.45f));
		Assert.Equal(3, corner.enemeys.Count);
	}

	[Fact]
	public void ATeamMateBeyondTheLastDefenderAtTheKickIsOffsideButNotTheBallsHolderNorOneBehindTheBall()
	{
		Challenge(1);
		GameObject At(float z) { var go = new GameObject(); go.transform.position = new Vector3(0, 0, z); return go; }
		// Replaced with bare objects, so only z counts.
		Session.enemeys.Clear();
		Session.enemeys.AddRange(new[] { At(40), At(35) });
		Session.teamMates.Clear();
		// Last defender at 40. ahead (41) is offside. level (40.1) is not counted, nor is the
		// holder, nor is behind.
		GameObject holder = At(45), ahead = At(41), level = At(40.1f), behind = At(38);
		Session.teamMates.AddRange(new[] { holder, ahead, level, behind });
		Session.HoldingBallTeamMate = holder;
		GameObject ball = At(30);
		new CheckOffsideCommand().excute(ball);
		Assert.Equal(new[] { ahead }, Session.offsidePlayers);
		// from a ball beyond the last defender nobody is offside
		ball.transform.position = new Vector3(0, 0, 42);
		new CheckOffsideCommand().excute(ball);
		Assert.Empty(Session.offsidePlayers);
	}
}
