/*
 * Drives the replay feature end to end through the host's command lines and frame stepping, then
 * checks the file layer directly. Most tests start from one of three builders:
 * ChallengeGoalWatchedAgain reuses the kick tests' shot and the replay key, LeagueGoal plays a
 * live match chance to get a highlight from the simulator, and SavedReplaysListedAfterARestart
 * writes that highlight three times before restarting onto the replay list. Save waits frame by
 * frame on ReplaySaver's callback, and Files reads back what landed in the replay folder, sorted
 * by name. Static state such as GameSession, ReplayManager.data and the current league data
 * carries results between these steps.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Replays through the host: a kick watched again and its screen, saved into the career's slots, listed after a restart,
// played one by one or all in a row, deleted; then the rules of the replay files.
public class ReplayTests
{
	/// <summary>
	/// Runs each line through the host in order and joins the outputs with newlines, so a "show" at
	/// the end returns the screen text that Contains checks search.
	/// </summary>
	static string Run(params string[] lines) => string.Join("\n", lines.Select(Host.Run));

	/// <summary>
	/// True only for a root object of exactly that name that is active in the hierarchy; a
	/// deactivated one counts as not shown.
	/// </summary>
	static bool Shown(string name) => Player.RootObjects().Any(g => g.name == name && g.activeInHierarchy);

	// a goal in the challenge's first level, watched again at once (the replay key, before the next level comes)
	static ReplayManager ChallengeGoalWatchedAgain()
	{
		KickTests.Kick();
		KickTests.ShootAt(GameConfig.doorPos + Vector3.right * 2);
		Career.FramesUntil(() => GameSession.instance.isWin);
		// The R key is pressed once isWin is set, before the next level loads; two frames then let
		// the replay manager enable.
		Run("key R", "frames 2");
		Assert.True(GameSession.isReplay && ReplayManager.instance.enabled);
		return ReplayManager.instance;
	}

	// my team's chance in a live match, made a plain shot (as the editor's restart key makes one) and scored; back on the
	// league scene the match (paused here) holds it as a highlight
	static ReplayData LeagueGoal()
	{
		var vo = Career.New(45);
		Host.Start();
		Player.Frames(2);
		var evo = AllEncounterUtil.getEncounterVO(vo.myTeam, vo.round, vo.myTeamStatus.leagueIndex, true);
		var match = new GameObject("match");
		match.AddComponent<MatchEventManager>();
		var sim = match.AddComponent<MatchSimulator>();
		// Kept over scene loads so the simulator survives the trip into the kick scene and back;
		// it gets one frame before startMatch.
		Object.DontDestroyOnLoad(match);
		Player.Frame();
		sim.startMatch(evo.team1, evo.team2, vo.myTeam, evo);
		// The simulator plays on until my team's chance loads the kick scene, allowing up to 5000
		// frames.
		Career.FramesUntil(() => InitScene.instance != null, 5000);
		LeagueLevelManager.generate(new LevelDataCondition { kickType = KickType.NORMAL, isEasyShoot = true });
		new StartLeagueKickCommand().excute(false);
		Player.Frames(30);
		KickTests.ShootAt(GameConfig.doorPos + Vector3.right * 2);
		Career.FramesUntil(() => SceneManager.GetActiveScene().name == "LeagueScene");
		// The first highlight must carry status 1 before its replay is returned.
		sim.paused = true;
		Assert.Equal(1, sim.replays[0].status);
		return sim.replays[0].replay;
	}

	// as a row of the match's highlights plays one
	static void WatchHighlight(ReplayData replay)
	{
		// The static data and the replay flag are set before the load, so the kick scene finds
		// them when it starts.
		ReplayManager.data = replay;
		GameSession.isReplay = true;
		SceneManager.LoadScene("KickScene");
		Player.Frames(2);
	}

	static bool Save(ReplayData data)
	{
		// Stays null until ReplaySaver reports, so the wait ends on either answer and a refusal
		// returns false.
		bool? saved = null;
		ReplaySaver.create(data, p => saved = p);
		Career.FramesUntil(() => saved != null);
		return saved.Value;
	}

	/// <summary>
	/// A missing folder gives an empty list instead of throwing; sorting makes Single and index
	/// checks stable.
	/// </summary>
	static string[] Files() => !Directory.Exists(CookieForReplay.folderPath) ? new string[0] : Directory.GetFiles(CookieForReplay.folderPath).Select(Path.GetFileName).OrderBy(n => n).ToArray();

	// the league goal saved as the highlights of three minutes, the career on the hub after a restart, its replays listed
	static List<ReplayRender> SavedReplaysListedAfterARestart()
	{
		ReplayData data = LeagueGoal();
		foreach (int minute in new[] { 25, 60, 80 })
		{
			// The same data object is saved each time, with only its minute changed, so the three
			// files differ by time.
			data.time = minute;
			Assert.True(Save(data));
		}
		MatchSession.destroy();
		// With the match session gone and the game restarted, the replay list that the host then
		// opens is built from what is on disk.
		TestGame.Restart();
		Run("frames 5", "call StartPageView.onContinue", "frames 70", "call LeagueMainView.onReplay", "frames 70");
		return Object.FindObjectsOfType<ReplayRender>().ToList();
	}

	[Fact]
	public void AKickWatchedAgainPlaysItsRecordedFramesAndEvents()
	{
		ReplayManager manager = ChallengeGoalWatchedAgain();
		ReplayData data = ReplayManager.data;
		Assert.Contains(data.events, e => e.type == 1);
		ReplayEventData kick = data.events.First(e => e.type == 5), sound = data.events.First(e => e.type == 3);
		Assert.Equal(data.frames[0].friends.Count, manager.friendsForReplay.Count);
		Transform ball = KickSceneObjects.ball.transform;
		// Compared as sets: every shown position must be a recorded one, and at most two recorded
		// positions may go unshown.
		var recorded = new HashSet<Vector3>(data.frames.Select(f => f.ball.pos));
		var shown = new HashSet<Vector3>();
		bool kickShown = false;
		Career.FramesUntil(() =>
		{
			shown.Add(ball.position);
			// The kick effect only counts once playback is past the kick event's frame.
			kickShown |= manager.currentFrame > kick.frame && Shown("ShootEffect(Clone)");
			return manager.paused; // at the last frame
		});
		Assert.Subset(recorded, shown);
		Assert.True(kickShown);
		Assert.InRange(shown.Count, recorded.Count - 2, recorded.Count);
		Assert.Equal(data.frames.Last().ball.pos, ball.position);

		// again from the start (the kick's own sounds are over by then), its sound at its frame
		AudioClip clip = (AudioClip)typeof(SoundManager).GetField(sound.sound).GetValue(SoundManager.instance);
		bool Sounding() => SoundManager.instance.GetComponents<AudioSource>().Any(a => a.clip == clip);
		// Playback starts over after the last frame; waiting for a frame below the sound's frame
		// catches that restart, then no source plays the clip three frames before it and one does
		// just after.
		Career.FramesUntil(() => manager.currentFrame < sound.frame);
		Career.FramesUntil(() => manager.currentFrame >= sound.frame - 3);
		Assert.False(Sounding());
		Career.FramesUntil(() => manager.currentFrame > sound.frame);
		Assert.True(Sounding());
	}

	[Fact]
	public void TheReplayScreenScrubsPausesSwitchesCameraTakesAPictureAndCloses()
	{
		ReplayManager manager = ChallengeGoalWatchedAgain();
		FrameData frame = ReplayManager.data.frames[40];
		// Setting the slider to 40 and firing onDrag jumps to frame 40 and pauses there; onEndDrag
		// lets playback run again.
		Run("call Slider#1.set_value 40", "call ReplayUI.onDrag", "frames 10");
		Assert.True(manager.currentFrame == 40 && manager.paused);
		Assert.Equal(frame.ball.pos, KickSceneObjects.ball.transform.position);
		Assert.Equal(frame.friends[0].pos, manager.friendsForReplay[0].position);
		Run("call ReplayUI.onEndDrag", "frames 10");
		Assert.True(manager.currentFrame > 40);

		Run("call ReplayUI.onClickPause", "frames 1");
		int at = manager.currentFrame;
		// While paused the play button shows its play image and ten frames pass without the frame
		// moving.
		Assert.Contains("playBtn: [button] image play", Run("frames 10", "show"));
		Assert.Equal(at, manager.currentFrame);
		Run("call ReplayUI.onClickPause", "frames 10");
		Assert.True(manager.currentFrame > at);

		// a tap on the pitch switches to the next camera and the hint goes; a tap on a button does not switch
		Camera Cam() => Object.FindObjectsOfType<Camera>().Single(c => c.name.StartsWith("Replay"));
		Assert.Equal("ReplayForwardCam", Cam().name);
		// A tap at the screen's middle lands on the pitch and moves from the forward to the back
		// camera; the tap near the bottom lands on a button and leaves the camera.
		Run("drag 360 640 360 640");
		Assert.Equal("ReplayBackCam", Cam().name);
		Assert.DoesNotContain("SwithReplayCamHint", Run("show"));
		Run("drag 660 140 660 140");
		Assert.Equal("ReplayBackCam", Cam().name);

		Run("call ReplayUI.onScreenShot", "frames 3", "call ShareScreenShotView.share");
		Assert.Single(NativeShare.shared);

		// closed, the kick's result goes on: the goal leads to the next level
		Run("call ReplayUI.onClose", "frames 5");
		Assert.False(GameSession.isReplay);
		// The goal was in level 1, so closing lands on level 2 of the same scene.
		Assert.Equal(("KickScene", 2), (SceneManager.GetActiveScene().name, GameSession.level));
		Assert.True(InitScene.instance != null && !Shown("ReplayUI"));
	}

	[Fact]
	public void AHighlightIsSavedIntoTheCareersSlotButNotWhenTheSlotsAreFull()
	{
		ReplayData data = LeagueGoal();
		WatchHighlight(data);
		// With zero slots the save is refused, the add-slots view opens and no file is written.
		CookieForLeague.currentLeagueData.maxReplays = 0;
		Assert.Contains("\"All replay slots are full.\"", Run("call ReplayUI.onSave", "frames 2", "show"));
		Assert.True(Shown("AddReplaySlotsView(Clone)") && Files().Length == 0);
		Run("call AddReplaySlotsView.close", "frames 1");

		CookieForLeague.currentLeagueData.maxReplays = 5;
		string shown = Run("call ReplayUI.onSave", "frames 5", "show");
		Assert.Contains("\"Saved.\"", shown);
		Assert.Contains("saveBtn: [button, not interactable]", shown);
		// The file name alone is parsed back into minute, teams and slot.
		var saved = new ReplaySimpleData(Files().Single());
		Assert.Equal((25, 44, 45, 0), (saved.time, saved.team1, saved.team2, saved.slot));
		Assert.True(data.saved);
	}

	[Fact]
	public void AfterARestartTheSavedReplaysAreListedWithDatesAndTeamsAndOnePlays()
	{
		List<ReplayRender> rows = SavedReplaysListedAfterARestart();
		string shown = Run("show");
		Assert.Contains("Panel/top: \"Replays(3/5)\"", shown);
		Assert.Equal(3, rows.Count);
		var first = (ReplaySimpleData)rows[0].data;
		Assert.Contains("ReplayRender(Clone)/Panel/leagueInfo/Text: \"Pinehurst Athletic - Dunmore Rovers\"", shown);
		Assert.Contains("ReplayRender(Clone)/Panel/timeTxt: \"" + first.date + "\"", shown);

		Run("call ReplayRender#0.play", "frames 20");
		Assert.Equal((GameMode.REPLAY, first.name), (GameSession.mode, ReplayManager.replayName));
		Assert.True(ReplayManager.instance.currentFrame > 10);
		// currentFrame is one past the frame last applied, so the ball sits at frames[currentFrame
		// - 1].
		Assert.Equal(ReplayManager.data.frames[ReplayManager.instance.currentFrame - 1].ball.pos, KickSceneObjects.ball.transform.position);
		// A replay played from the list has no save button.
		Assert.DoesNotContain("saveBtn", Run("show"));
		Run("call ReplayUI.onClose", "frames 5");
		Assert.Equal("LeagueScene", SceneManager.GetActiveScene().name);
		Assert.Contains("Panel/top: \"Replays(3/5)\"", Run("show"));
	}

	[Fact]
	public void PlayAllPlaysTheListInARow()
	{
		SavedReplaysListedAfterARestart();
		Run("call ReplayView.playAll False", "frames 20");
		var names = new List<string>();
		Career.FramesUntil(() =>
		{
			// Only a change of replayName adds an entry, so four names mean the three files played
			// and then the first came round again.
			if (ReplayManager.replayName != names.LastOrDefault()) names.Add(ReplayManager.replayName);
			return names.Count == 4;
		});
		string[] files = CookieForReplay.getReplayList(0).Select(p => p.name).ToArray();
		Assert.Equal(files.Concat(files.Take(1)), names);
	}

	[Fact]
	public void AReplayIsDeletedAfterConfirmingAndOneOfAnOldVersionIsRefused()
	{
		List<ReplayRender> rows = SavedReplaysListedAfterARestart();
		// The middle row's name is kept to check that only its file goes.
		string gone = ((ReplaySimpleData)rows[1].data).name;
		Assert.Contains("\"Delete this replay?\"", Run("call ReplayRender#1.delete", "frames 2", "show"));
		Run("call Alert.onOk", "frames 70");
		Assert.Equal(2, Files().Length);
		Assert.DoesNotContain(gone, Files());
		Assert.Contains("Panel/top: \"Replays(2/5)\"", Run("show"));

		// a file of version 0 is greyed and playing it offers to delete it
		string old = "R_0_" + Files()[0].Substring(4);
		File.Move(CookieForReplay.folderPath + Files()[0], CookieForReplay.folderPath + old);
		Run("call ReplayView.onClose", "frames 70", "call LeagueMainView.onReplay", "frames 70");
		int row = Object.FindObjectsOfType<ReplayRender>().ToList().FindIndex(r => ((ReplaySimpleData)r.data).name == old);
		// An active Panel/bg marks the greyed row.
		Assert.True(Object.FindObjectsOfType<ReplayRender>()[row].transform.Find("Panel/bg").gameObject.activeSelf);
		Assert.Contains("older version", Run("call ReplayRender#" + row + ".play", "frames 2", "show"));
		Assert.Equal("LeagueScene", SceneManager.GetActiveScene().name);
		// Two OKs are given before the file is checked as gone.
		Run("call Alert.onOk", "frames 2", "call Alert.onOk", "frames 70");
		Assert.DoesNotContain(old, Files());
	}

	// the rules

	[Fact]
	public void AReplaysFileNameIsParsedBack()
	{
		TestGame.Fresh();
		// Parsing a built name yields the same values, with the current REPLAY_VER read back as 1
		// and avialiable true.
		var vo = new ReplaySimpleData(CookieForReplay.getName(CookieForReplay.REPLAY_VER, 88, 44, 45, 2));
		Assert.Equal((1, 88, 44, 45, 2, true), (vo.ver, vo.time, vo.team1, vo.team2, vo.slot, vo.avialiable));
		// sec counts seconds from the fixed start built here; the result must fall within five
		// seconds before now, and date formats it as month/year/day.
		System.DateTime made = new System.DateTime(2015, 1, 1).AddSeconds(vo.sec);
		Assert.InRange((System.DateTime.Now - made).TotalSeconds, 0, 5);
		Assert.Equal(made.ToString("MM/yyyy/dd HH:mm:ss"), vo.date);
		// A version-0 name still parses but is not avialiable.
		Assert.False(new ReplaySimpleData("R_0_1_2_3_4_5.rp0").avialiable);
	}

	/// <summary>
	/// The ball moves 0.1 m along z per frame from z 40, the one friend cycles aniFrame 0 to 4, and
	/// a single sound event sits at frame 12.
	/// </summary>
	static ReplayData Recording(int frames, int slot = 0)
	{
		var data = new ReplayData { team1 = 44, team2 = 45, slot = slot, camType = CamType.LEFT_SIDE, windVel = new Vector3(1, 0, 2), bullEyePos = new Vector3(2, 1, 52.6f) };
		for (int i = 0; i < frames; i++)
		{
			var f = new FrameData { interval = 16, ball = new ReplayObjectVO { pos = new Vector3(0, 0.11f, 40 + i * 0.1f), rotation = Quaternion.Euler(i, 0, 0) } };
			f.friends.Add(new ReplayObjectVO { pos = new Vector3(1, 0, 38), aniDex = 3, aniFrame = i % 5, scaleX = -1 });
			data.frames.Add(f);
		}
		data.events.Add(new ReplayEventData(3, 12, "netHitBallSound", 0.5f));
		return data;
	}

	[Fact]
	public void ARecordingOfFewerThan30FramesIsNotSaved()
	{
		TestGame.Fresh();
		// 29 frames is refused and writes nothing; 30 is the smallest count saved.
		Assert.False(Save(Recording(29)));
		Assert.Empty(Files());
		Assert.True(Save(Recording(30)));
		Assert.Single(Files());
	}

	[Fact]
	public void ASavedReplayComesBackThroughGZipAndXml()
	{
		TestGame.Fresh();
		ReplayData data = Recording(40);
		Save(data);
		byte[] raw;
		CompleteReplayData back = CookieForReplay.loadReplay(Files().Single(), out raw);
		// The first two bytes are the gzip magic number, and the decompressed text is XML.
		Assert.Equal(new byte[] { 0x1f, 0x8b }, raw.Take(2));
		Assert.StartsWith("<?xml", System.Text.Encoding.UTF8.GetString(GZip.Decompress(raw)));
		Assert.Equal(Files().Single(), back.name);
		Assert.Equal((CamType.LEFT_SIDE, data.windVel, data.bullEyePos), (back.data.camType, back.data.windVel, back.data.bullEyePos));
		// Per-frame fields are compared as ordered sequences, so the load keeps both frame order
		// and values.
		Assert.Equal(data.frames.Select(f => (f.ball.pos, f.ball.rotation, f.friends[0].aniFrame, f.friends[0].scaleX)), back.data.frames.Select(f => (f.ball.pos, f.ball.rotation, f.friends[0].aniFrame, f.friends[0].scaleX)));
		Assert.Equal(("netHitBallSound", 0.5f, 12), (back.data.events[0].sound, back.data.events[0].soundVol, back.data.events[0].frame));
	}

	[Fact]
	public void TheSlotsAreFullAtTheCareersCountAndADeletedCareerTakesItsReplays()
	{
		var vo = Career.New(45);
		vo.maxReplays = 2;
		// Slot 0 gets two saves and slot 1 one; with maxReplays 2 only slot 0 reaches full.
		foreach (var (slot, minute) in new[] { (0, 1), (1, 2), (0, 3) })
		{
			ReplayData data = Recording(30, slot);
			data.time = minute;
			Save(data);
		}
		Assert.True(CookieForReplay.isFull(0));
		Assert.False(CookieForReplay.isFull(1));
		// Deleting career 0 removes its files and leaves slot 1's.
		CookieForLeague.delete("none", 0);
		Assert.Equal(new[] { 1 }, Files().Select(n => new ReplaySimpleData(n).slot));
	}
}
