/*
 * Plays the free-kick challenge through the host. Kick resets the game, seeds Random, starts
 * challenge page 1 at a chosen level, and lets the scene build. ShootAt turns a world target into
 * a screen drag command, and FramesUntil steps frames until GameSession reports a state. The later
 * tests call Shoot and GameSession directly, to pin down force, spin, goal detection, the judge's
 * loss conditions and the stars awarded per life.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The kick scene through the host: the challenge's levels, the player's drag, the judge and the views around them.
public class KickTests
{
	// a new game's challenge page 1 (as the title's "new" starts it), at that level of the page
	internal static void Kick(int level = 1)
	{
		TestGame.Fresh();
		// A fixed seed keeps the level's random placements the same on every run.
		UnityEngine.Random.InitState(7);
		Host.Start();
		Host.Run("frames 3");
		Host.Run("call StartChallengeCommand.excute 1");
		// The level is set after the command but before any frame, so the scene is built for this
		// level.
		GameSession.level = level;
		Host.Run("frames 30");
	}

	static GameObject Ball => KickSceneObjects.ball;
	static Camera Cam => InitScene.instance.enableCam.GetComponent<Camera>();

	// the player's shot at that point: pressed on the ball, pulled 7 m the other way (full power), let go
	internal static void ShootAt(Vector3 target)
	{
		Vector3 ball = Ball.transform.position, dir = target - ball;
		dir.y = 0;
		// A pull of 7 m gives full power. The release point lies behind the ball, opposite the
		// target, in screen space.
		Vector3 from = Cam.WorldToScreenPoint(ball), to = Cam.WorldToScreenPoint(ball - dir.normalized * 7);
		// InvariantCulture keeps a decimal point in the numbers, whatever the current culture.
		Host.Run(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2} {3}", from.x, from.y, to.x, to.y));
	}

	static void FramesUntil(System.Func<bool> done)
	{
		// The wait is capped at 900 frames. The assertion afterwards fails the test if the state
		// never came.
		for (int i = 0; i < 900 && !done(); i++)
			Player.Frame();
		Assert.True(done());
	}

	[Fact]
	public void ANewGameStartsPageOneWithTheLevelsBallAndPlayersAndAGoalGoesToTheNextLevel()
	{
		Kick();
		Assert.Equal("KickScene", SceneManager.GetActiveScene().name);
		LevelData data = LevelManager.instance.getDataByLevel(1);
		Assert.Equal(InitScene.instance.enableCam.ratioToPos(data.ballPos).z, Ball.transform.position.z, 2);
		// The ball is set back 0.3 of 36.8 (48.8 - 12) from the goal, that is 11.04 m before
		// doorPos.z, to whole-metre precision.
		Assert.Equal(GameConfig.doorPos.z - 0.3f * (48.8f - 12), Ball.transform.position.z, 0);
		GameObject kicker = GameSession.instance.teamMates[0];
		Assert.NotNull(kicker.GetComponent<FreeKickAI>());
		Assert.InRange(Vector3.Distance(kicker.transform.position, Ball.transform.position), 3.5f, 4.5f);
		// Level 1 has no keeper, and the next level adds one.
		Assert.Null(KickSceneObjects.keeper);
		Assert.Contains("levelTxt: \"1\"", Host.Show());

		ShootAt(GameConfig.doorPos + Vector3.right * 2);
		FramesUntil(() => GameSession.instance.isEnd);
		Assert.True(GameSession.instance.isWin);
		Assert.Equal(new[] { true }, GameSession.challengeResult);
		FramesUntil(() => GameSession.level == 2 && InitScene.instance != null && KickSceneObjects.keeper != null);
		Assert.True(KickSceneObjects.keeper.activeSelf);
		Assert.Equal(5, GameSession.instance.life);
	}

	[Fact]
	public void OnADeviceThatWritesACommaForTheDecimalPointTheLevelStillPlacesTheBall()
	{
		Kick();
		// With a comma as the decimal separator, the level data must still parse to the same ball
		// place.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			// The reset makes the level data load again, this time under the comma culture.
			LevelManager.instance.reset();
			Host.Run("call StartChallengeCommand.excute 1");
			Host.Run("frames 30");
			Assert.Equal(GameConfig.doorPos.z - 0.3f * (48.8f - 12), Ball.transform.position.z, 0);
		}
		finally
		{
			// The culture is put back and the levels reset, so later tests parse under en-US
			// again.
			CultureInfo.CurrentCulture = new CultureInfo("en-US");
			LevelManager.instance.reset();
		}
	}

	[Fact]
	public void AShotAwayFromTheGoalLosesALifeButNotInTheTutorial()
	{
		Kick(1);
		ShootAt(Ball.transform.position + Vector3.back * 10);
		FramesUntil(() => GameSession.instance.isEnd);
		Assert.True(GameSession.instance.isLose);
		FramesUntil(() => InitScene.instance != null && !GameSession.instance.isEnd);
		Assert.Equal(1, GameSession.level);
		// Level 1 is the tutorial, so the miss keeps all 5 lives and replays the level.
		Assert.Equal(5, GameSession.instance.life);

		Kick(5);
		Player.Frames(60);
		ShootAt(Ball.transform.position + Vector3.back * 10);
		FramesUntil(() => GameSession.instance.isEnd);
		// At level 5, a miss costs a life: 5 becomes 4, and the level is replayed.
		Assert.Equal(4, GameSession.instance.life);
		FramesUntil(() => InitScene.instance != null && !GameSession.instance.isEnd);
		Assert.Equal(5, GameSession.level);
	}

	[Fact]
	public void AGoalAtThePagesLastLevelShowsItsStarsSavesThemAndOpensTheNextPage()
	{
		Kick(5);
		// Three lives left gives two stars, as in the lives-to-stars table of
		// ThePagesStarsComeFromTheLivesLeft.
		GameSession.instance.life = 3;
		Player.Frames(60);
		Assert.False(Cookie.unlocked((int)SubPageType.LEAGUE));
		// x = 3.55 is far to one side but still scores.
		ShootAt(new Vector3(3.55f, 0, GameConfig.doorPos.z));
		FramesUntil(() => Object.FindObjectOfType<TutoFinishedView>() != null);
		Player.Frames(60);
		string shown = Host.Show();
		Assert.Contains("Panel/Text: \"Challenge 1 complete!\"", shown);
		Assert.Contains("stars/star2: image star", shown);
		Assert.DoesNotContain("stars/star3", shown);
		Assert.Equal(2, Cookie.getPageStar(1));
		Assert.True(Cookie.unlocked((int)SubPageType.LEAGUE));
		Assert.StartsWith("called", Host.Run("call TutoFinishedView.onContinue"));
		Host.Run("frames 2");
		Assert.Equal("LeagueScene", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void ChooseMissionViewShowsThePagesAndStartsAnOpenOne()
	{
		TestGame.Fresh();
		Host.Start();
		Host.Run("frames 3");
		Cookie.setPageStar(1, 2);
		Host.Run("add StartView");
		Host.Run("call StartView.goChallenge");
		Host.Run("frames 2");
		Assert.Contains("pages/page1/starTxt: \"2/3\"", Host.Show());
		// Page 2 is not open yet, so the choice does nothing and the title scene stays.
		Host.Run("call ChooseMissionView.onChoosePage 2");
		Host.Run("frames 2");
		Assert.Equal("StartScene", SceneManager.GetActiveScene().name);
		Host.Run("call ChooseMissionView.onChoosePage 1");
		Host.Run("frames 2");
		Assert.Equal("KickScene", SceneManager.GetActiveScene().name);
		Assert.Equal(GameMode.CHALLENGE, GameSession.mode);
		Assert.Equal(1, GameSession.level);
	}

	[Fact]
	public void PauseResumesGoesBackToTheMenuOrSkipsTheTutorialIntoANewCareer()
	{
		Kick();
		Host.Run("call PauseBtn.onClick");
		// Pausing stops scaled time, and resuming sets it back to 1.
		Assert.Equal(0, Time.timeScale);
		Assert.NotNull(Object.FindObjectOfType<PauseView>());
		Host.Run("call PauseView.onResume");
		Host.Run("frames 1");
		Assert.Equal(1, Time.timeScale);
		Assert.Null(Object.FindObjectOfType<PauseView>());

		Host.Run("call PauseBtn.onClick");
		Host.Run("call PauseView.onMainMenu");
		Host.Run("frames 15");
		Assert.Equal("StartScene", SceneManager.GetActiveScene().name);

		Career.New(6);
		Career.Saved();
		Host.Start();
		Host.Run("frames 3");
		Host.Run("call StartChallengeCommand.excute 1");
		Host.Run("frames 3");
		Host.Run("call PauseBtn.onClick");
		Host.Run("call PauseView.onSkipTuto");
		Host.Run("frames 3");
		Assert.Equal("LeagueScene", SceneManager.GetActiveScene().name);
		// Skipping the tutorial goes to the league scene with no current career, even though slot
		// 0 holds one, so a new career is started.
		Assert.Null(CookieForLeague.currentLeagueData);
	}

	// the rules

	[Fact]
	public void TheShotsForceAndSpinComeFromItsPowerAndTheTouchPointOnTheBall()
	{
		Kick();
		Rigidbody rig = Ball.GetComponent<Rigidbody>();
		// This is the expected forward speed at full power: the power ratio times 0.335, divided
		// by the ball's mass.
		float ratio = SKillDataUtil.powerRatio * 0.335f / rig.mass;
		GameSession.instance.lastHitBallPlayer = null;
		// full power on the middle of the ball: a low drive, top spin only
		Ball.GetComponent<Shoot>().shoot(Vector3.forward, 1, Vector2.zero);
		Assert.True(GameSession.instance.shooted);
		// A hit in the middle gives spin on x only: 8 rad/s of top spin.
		Assert.Equal(new Vector3(8, 0, 0), rig.angularVelocity);
		Player.Frames(2);
		Assert.Equal(ratio, rig.velocity.z, 1);
		// The ball heads slightly down, about -0.25 of the forward speed. The extra 0.5 allows for
		// two frames of gravity.
		Assert.InRange(rig.velocity.y, -0.25f * ratio - 0.5f, -0.25f * ratio);

		// half power (0.65 of the most) below and right of the middle: lifted, curling left
		Kick();
		rig = Ball.GetComponent<Rigidbody>();
		GameSession.instance.lastHitBallPlayer = null;
		Ball.GetComponent<Shoot>().shoot(Vector3.forward, 0.5f, new Vector2(0.5f, -0.5f));
		// side = 0.875 × 1.325 = 1.159375, so the y spin is 36 × 1.159375 × -0.25 ≈ -10.43. lift
		// is the rise per unit of forward speed, between 1.25 and the power-based value.
		float side = 0.875f * (1 + 0.65f * 0.5f), lift = Mathf.Lerp(1.25f, Mathf.Lerp(2.5f, 2, SKillDataUtil.powerRatio), 0.5f) * 0.5f;
		Assert.Equal(new Vector3(7.5f, 36 * side * -0.25f, 0), rig.angularVelocity);
		Player.Frames(2);
		// The speed along the lifted direction (0, lift, 1) is 0.65 of the full-power speed.
		Assert.Equal(0.65f * ratio, rig.velocity.magnitude / new Vector3(0, lift, 1).magnitude, 0);
		Assert.Equal(lift, rig.velocity.y / rig.velocity.z, 1);
	}

	// the ball rolled over the goal line from just in front of it, at x
	static void RollOverTheLine(float x)
	{
		Kick();
		GameSession.instance.shooted = true;
		// Marking the ball as shot, with control time elapsed, lets the judge treat this as a live
		// kick without a drag.
		GameSession.instance.playerControlTime = 1;
		Rigidbody rig = Ball.GetComponent<Rigidbody>();
		rig.isKinematic = false;
		// The ball starts 1 m before the goal line, at ball height, rolling at 8 m/s toward it.
		Ball.transform.position = new Vector3(x, 0.11f, GameConfig.doorPos.z - 1);
		rig.velocity = Vector3.forward * 8;
		FramesUntil(() => GameSession.instance.isEnd);
	}

	[Fact]
	public void AGoalIsOnlyABallThroughTheGoalsTrigger()
	{
		RollOverTheLine(0);
		Assert.True(GameSession.instance.isWin);
		// At x = 5 the ball crosses the line outside the goal's trigger, so it counts as out over
		// the base line.
		RollOverTheLine(5);
		Assert.False(GameSession.instance.isWin);
		Assert.True(GameSession.instance.isLose && GameSession.instance.isOutBaseLine);
	}

	[Theory]
	[InlineData("behind")]
	[InlineData("stopped")]
	[InlineData("outOfCamera")]
	public void TheJudgeLosesAKick(string how)
	{
		Kick();
		GameSession.instance.shooted = true;
		Vector3 start = Ball.transform.position;
		// The ball is placed behind its start, pushed forward but left to stop, or set beside the
		// camera's edge.
		if (how == "behind")
			Ball.transform.position = start + Vector3.back * 2;
		else if (how == "stopped")
		{
			Ball.transform.position = start + Vector3.forward * 2;
			Ball.GetComponent<Rigidbody>().isKinematic = false;
		}
		else
			Ball.transform.position = new Vector3(InitScene.instance.enableCam.getMaxX(start.z) + 1, start.y, start.z + 2);
		float shot = Time.time;
		FramesUntil(() => GameSession.instance.isEnd);
		Assert.True(GameSession.instance.isLose && !GameSession.instance.isWin);
		// A stopped ball is judged after 2 to 3 s, and the other two cases after 0.5 to 1 s.
		Assert.InRange(Time.time - shot, how == "stopped" ? 2 : 0.5f, how == "stopped" ? 3 : 1);
	}

	[Fact]
	public void ThePagesStarsComeFromTheLivesLeft()
	{
		TestGame.Fresh();
		Host.Start();
		Player.Frames(3);
		GameSession.mode = GameMode.CHALLENGE;
		GameSession.level = 5;
		// Lives left give the stars: 5 gives 3, 4 or 3 give 2, 2 or 1 give 1, and 0 gives none.
		foreach (var (life, stars) in new[] { (5, 3), (4, 2), (3, 2), (2, 1), (1, 1), (0, 0) })
		{
			GameSession.instance.life = life;
			NextLevelView view = NextLevelView.create();
			Player.Frames(60);
			// Each star is an Image, so the count of Images is the number of stars shown.
			Assert.Equal(stars, view.GetComponentsInChildren<UnityEngine.UI.Image>().Length);
			Assert.Equal(life > 0 ? "Challenge 1 complete!" : "Challenge 1 failed", view.GetTText("Panel/Text").text);
			Object.Destroy(view.gameObject);
		}
		// The failed final run, with 0 stars, leaves page 1 with the 3 stars from the first pass.
		Assert.Equal(3, Cookie.getPageStar(1));
	}
}
