/*
 * Plays the cloud replay and event screens through Host.Run lines (call, frames, type, show) and
 * reads the results back from the cloud store's files, the scene and the league data. Start builds
 * a saved career, sets GAME_WEB_DIR to a new folder and empties the static caches that a new
 * process would not have; each test calls it first. Dispose unsets the variable, waits for pending
 * saves and removes any MatchSimulator left behind. SavedReplay, Uploads and WebFile set up the
 * store and the servers before the screens read them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Cloud replays and online events through the host, the cloud store (by default under the fresh data folder) and the game's
// web servers (GAME_WEB_DIR) in folders of the test's own: a replay uploaded, the newest list paged, one downloaded, played
// and liked, the hot list; the events with their badges, one played and paid; then the rules.
public class CloudTests : IDisposable
{
	/// <summary>
	/// The current test's server folder, set by Start and written by WebFile.
	/// </summary>
	static string web;

	/// <summary>
	/// Saves still queued and a match simulator left running would otherwise carry over into the
	/// next test.
	/// </summary>
	public void Dispose()
	{
		Environment.SetEnvironmentVariable("GAME_WEB_DIR", null);
		Career.Saved();
		if (MatchSimulator.instance != null)
			UnityEngine.Object.DestroyImmediate(MatchSimulator.instance.gameObject);
	}

	/// <summary>
	/// Each line goes through Host.Run and the outputs are joined by newlines, so one Contains can
	/// search everything that was shown.
	/// </summary>
	static string Run(params string[] lines) => string.Join("\n", lines.Select(Host.Run));

	// a career of team 45 at level 10 (exp 600) saved, the game started on the title
	static void Start(int gems = 0)
	{
		var vo = Career.New(45);
		(vo.exp, vo.gems) = (600, gems);
		// The edited experience and gems are saved and written before the host starts, so the game
		// loads them from the slot.
		CookieForLeague.saveCurrentLeague();
		Career.Saved();
		// A new GUID folder for each test keeps the server files of other tests out of sight.
		web = Path.Combine(Path.GetTempPath(), "kickgame-tests", Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_WEB_DIR", web);
		// what a new process starts without: the cloud's pages seen, the events loaded, what this device uploaded and liked
		ReplayCloudSession.dic.Clear();
		ReplayCloudSession.dicForHot.Clear();
		// The singletons are reset through their private static fields, so the events and the
		// liked list are loaded again, not kept from an earlier test.
		typeof(EventConfProxy).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		typeof(CookieForReplay).GetField("_crData", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Host.Start();
		Run("frames 5");
	}

	static void WebFile(string path, string text)
	{
		string file = Path.Combine(web, path);
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, text);
	}

	/// <summary>
	/// Each object uploaded is one file here, so counting the files counts the uploads.
	/// </summary>
	static string Bucket => Path.Combine(Application.persistentDataPath, "cloud", "s3", "ts3data");
	/// <summary>
	/// The replay's item as JSON, in a file named after the table's key and the escaped id.
	/// </summary>
	static string Item(string id) => File.ReadAllText(Path.Combine(Application.persistentDataPath, "cloud", "dynamodb", "ts3_replays", "ts3 " + Uri.EscapeDataString(id) + ".json"));
	/// <summary>
	/// Reads the number stored under like: {"like":{"N":"3"}} gives 3.
	/// </summary>
	static int Likes(string id) => int.Parse(Regex.Match(Item(id), "\"like\":\\{\"N\":\"(\\d+)\"").Groups[1].Value);

	// a kick of 120 frames saved into the career's slot (the ball rolls and spins from 40 m to 52 m); its file's bytes
	static byte[] SavedReplay()
	{
		var data = new ReplayData { team1 = 44, team2 = 45, time = 30 };
		for (int i = 0; i < 120; i++)
			data.frames.Add(new FrameData { interval = 16, ball = new ReplayObjectVO { pos = new Vector3(0, 0.11f, 40 + i * 0.1f), rotation = Quaternion.Euler(i * 7.3f, i * 3.1f, 0) } });
		bool? saved = null;
		ReplaySaver.create(data, p => saved = p);
		Career.FramesUntil(() => saved != null);
		// The slot's folder holds just this replay, so its one file is the replay just saved.
		return File.ReadAllBytes(Directory.GetFiles(CookieForReplay.folderPath).Single());
	}

	// other players' uploads of that replay, titled "Goal i", i days old, in that order
	static void Uploads(byte[] file, params int[] days)
	{
		int done = 0;
		foreach (int i in days)
			AWSManager.instance.PostObject("device" + i, "Goal " + i, "Player" + i, "", file, p => done++, DateTime.UtcNow.AddDays(-i));
		Career.FramesUntil(() => done == days.Length);
	}

	/// <summary>
	/// The titles of the rows shown on the cloud list.
	/// </summary>
	static List<string> Titles() => UnityEngine.Object.FindObjectsOfType<ReplayCloudRender>().Select(r => ((ReplayItem)r.data).title).ToList();

	/// <summary>
	/// The way from the title screen to the cloud list, split on '|' into Run lines.
	/// </summary>
	const string OnTheCloud = "call StartPageView.onContinue|frames 70|call LeagueMainView.onReplay|frames 70|call ReplayView.onCloud|frames 70";

	[Fact]
	public void ASavedReplayIsUploadedOnceWithANameAndATitleAndComesFirstInTheNewestList()
	{
		Start();
		byte[] file = SavedReplay();
		// Two and one day old, so the upload made now must come before both in the newest list.
		Uploads(file, 2, 1);
		Run("call StartPageView.onContinue", "frames 70", "call LeagueMainView.onReplay", "frames 70", "call ReplayRender#0.play", "frames 30");
		Assert.Contains("ReplayUI/uploadBtn: [button]", Run("show"));

		// both fields are needed
		const string upload = "UploadReplayView(Clone)/uploadBtn: [button]";
		// With both fields empty the upload button is not shown, and with only the name it still
		// is not.
		Assert.DoesNotContain(upload, Run("call ReplayUI.onUpload", "frames 2", "show"));
		Assert.DoesNotContain(upload, Run("type UploadReplayView(Clone)/nameTxt Hunter", "call UploadReplayView.onTextFiledChange", "show"));
		Assert.Contains(upload, Run("type UploadReplayView(Clone)/descTxt Curler into the top corner", "call UploadReplayView.onTextFiledChange", "show"));
		string shown = Run("call UploadReplayView.upload", "frames 3", "show");
		Assert.Contains("Alert(Clone)/Panel/Text: \"Replay uploaded!\"", shown);
		Assert.Contains("ReplayUI/uploadBtn: [button, not interactable]", shown);
		// Two earlier uploads plus this one make three objects, all with the saved file's bytes.
		Assert.Equal(3, Directory.GetFiles(Bucket).Length);
		Assert.All(Directory.GetFiles(Bucket), f => Assert.Equal(file, File.ReadAllBytes(f)));

		// once: asked again, it says so and posts nothing
		Run("call Alert.onOk", "call ReplayUI.onUpload", "frames 2", "call UploadReplayView.upload", "frames 3");
		// Still three: the second attempt posted nothing.
		Assert.Equal(3, Directory.GetFiles(Bucket).Length);

		Run("call Alert.onOk", "call ReplayUI.onClose", "frames 70", "call ReplayView.onCloud", "frames 70");
		Assert.Equal(new[] { "Curler into the top corner", "Goal 1", "Goal 2" }, Titles());
		Assert.Contains("ReplayCloudRender(Clone)/nameTxt: \"Hunter\"", Run("show"));
	}

	[Fact]
	public void TheNewestListPagesByTenAndAReplayIsDownloadedWholePlayedAndLikedOnce()
	{
		Start();
		byte[] file = SavedReplay();
		// Twelve uploads in mixed order of age; the newest list sorts them by time, so page one
		// holds Goal 1 to Goal 10.
		Uploads(file, 7, 12, 1, 3, 10, 2, 5, 11, 4, 9, 6, 8);
		Run(OnTheCloud.Split('|'));
		Assert.Equal(Enumerable.Range(1, 10).Select(i => "Goal " + i), Titles());
		Assert.Contains("ReplayCloudView(Clone)/nextBtn: [button]", Run("show"));
		// The second page has the last two and no next page.
		string shown = Run("call ReplayCloudView.next", "frames 70", "show");
		Assert.Equal(new[] { "Goal 11", "Goal 12" }, Titles());
		Assert.Contains("ReplayCloudView(Clone)/nextBtn: [button, not interactable]", shown);
		Assert.Contains("ReplayCloudView(Clone)/pageTxt: \"2\"", shown);
		Run("call ReplayCloudView.prev", "frames 70");
		Assert.Equal("Goal 1", Titles()[0]);

		// the second row: downloaded whole (the store's stream gives it a packet a read), played as recorded
		var item = (ReplayItem)UnityEngine.Object.FindObjectsOfType<ReplayCloudRender>()[1].data;
		Run("call ReplayCloudRender#1.onClickRender", "frames 30");
		// The file is large enough that a download in packets takes more than one read.
		Assert.True(file.Length > 3000);
		Assert.Equal(("KickScene", GameMode.REPLAY, 120), (SceneManager.GetActiveScene().name, GameSession.mode, ReplayManager.data.frames.Count));
		// The last frame keeps the ball at 40 + 119 * 0.1 = 51.9 m.
		Assert.Equal(new Vector3(0, 0.11f, 51.9f), ReplayManager.data.frames[119].ball.pos);
		Assert.Contains("replay frame", Run("show"));

		shown = Run("call ReplayUI.likeReplay", "frames 2", "show");
		Assert.Equal(1, Likes(item.id));
		Assert.Contains("ReplayUI/likeBtn: [button, not interactable]", shown);

		// back on the list (not the hub); played again it cannot be liked again
		Run("call ReplayUI.onClose", "frames 70");
		// Closing a cloud replay goes back to the list in LeagueScene, with no league hub.
		Assert.Equal(("LeagueScene", 10), (SceneManager.GetActiveScene().name, Titles().Count));
		Assert.Null(LeagueMainView.instance);
		// The like is remembered, so playing the replay again keeps the button off.
		Assert.Contains("ReplayUI/likeBtn: [button, not interactable]", Run("call ReplayCloudRender#1.onClickRender", "frames 30", "show"));
	}

	// a day's seconds: the hot list's order counts whole days since 1970
	static readonly long today = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400 * 86400;

	[Fact]
	public void TheHotListIsTheServersFileOrderedByLikesPlusAHundredADay()
	{
		Start();
		// (name, days old, likes): the score is likes + 100 a day since 1970, the highest first
		var replays = new[] { ("h5", 10, 920), ("h0", 0, 0), ("h8", 2, 50), ("h3", 3, 250), ("h10", 7, 400), ("h1", 1, 99),
			("h6", 5, 400), ("h4", 2, 130), ("h9", 6, 420), ("h2", 1, 60), ("h7", 4, 290) };
		// Against h0 (today, 0 likes), h5 scores 920 - 1000 = -80, h1 scores -1 and h10 scores 400
		// - 700 = -300, which gives the order h0 to h10.
		WebFile("s3.us-east-1.amazonaws.com/ts3data/good_replays.xml", "<Replays>" + string.Concat(replays.Select(r =>
			$"<replay><mainKey>ts3</mainKey><id>{r.Item1}</id><owner>{r.Item1}</owner><ownerIcon></ownerIcon><title>{r.Item1}</title><url>{r.Item1}</url>" +
			$"<like>{r.Item3}</like><time>{today - r.Item2 * 86400 + 3600}</time></replay>")) + "</Replays>");
		Run(OnTheCloud.Split('|'));
		Run("call ReplayCloudView.onHotReplay", "frames 70");
		// Ten rows a page: the eleventh, h10, is on the next page.
		Assert.Equal(Enumerable.Range(0, 10).Select(i => "h" + i), Titles());
		Assert.Contains("ReplayCloudView(Clone)/nextBtn: [button]", Run("show"));
		Run("call ReplayCloudView.next", "frames 70");
		Assert.Equal(new[] { "h10" }, Titles());
	}

	// the events file on the game's server: two events for a week, one that ended yesterday
	static void Events()
	{
		// The server's date format, year.month.day with no leading zeros.
		string Date(int days) => DateTime.UtcNow.AddDays(days).ToString("yyyy.M.d");
		WebFile("eventdata.example/events.xml", "<Events>" +
			$"<event><name>Derby Day</name><id>derby</id><endDate>{Date(7)}</endDate><team1>1</team1><team2>2</team2><award>1500</award><cost>2</cost><haveET>1</haveET><exp>200</exp></event>" +
			$"<event><name>Giant Killers</name><id>giants</id><endDate>{Date(7)}</endDate><team1>1</team1><team2>48</team2><award>2000</award><cost>3</cost><exp>300</exp></event>" +
			$"<event><name>Last Week's Cup</name><id>old</id><endDate>{Date(-1)}</endDate><team1>1</team1><team2>2</team2><award>1000</award><cost>1</cost><exp>100</exp></event></Events>");
	}

	[Fact]
	public void WithNoEventsFileTheRetryShowsThenTheEventsAreListedWithTheirBadges()
	{
		Start();
		// With no events file there are no events, so no badge is shown anywhere.
		Run("call StartPageView.onContinue", "frames 200");
		Assert.DoesNotContain("badge", Run("show"));
		string shown = Run("call LeagueMainView.onCoinKick", "frames 70", "call ActivityView.onEvent", "frames 70", "show");
		Assert.Contains("EventView(Clone)/Panel/retry/Text: \"There are no events right now.\"", shown);
		Assert.Contains("EventView(Clone)/Panel/retry/Button: [button]", shown);

		Events();
		// Once the file exists, retry loads it and the message goes away.
		shown = Run("call EventView.onRetry", "frames 5", "show");
		Assert.DoesNotContain("retry", shown);
		// The event that ended yesterday is not listed.
		Assert.Equal(new[] { "Derby Day", "Giant Killers" }, UnityEngine.Object.FindObjectsOfType<EventRender>().Select(r => ((EventVO)r.data).name));
		Assert.Contains("EventRender(Clone)/Panel/team2/Text: \"Elmstead United\"", shown);
		Assert.Contains("EventRender(Clone)/Panel/award/coin/Text: \"2000\"", shown);
		Assert.Contains("EventRender(Clone)/Panel/lv/Text: \"15\"", shown);
		// Seven days ahead ends at the end of that day, so 6 or 7 whole days are left depending on
		// the hour.
		Assert.Matches("EventRender\\(Clone\\)/Panel/timeTxt: \"[67]d \\d\\d:\\d\\d:\\d\\d left\"", shown);

		// Open events put badges on the activity screen and on the hub's coin-kick button.
		Assert.Contains("ActivityView(Clone)/Panel/event/badge: badge", Run("call EventView.onClose", "frames 70", "show"));
		Assert.Contains("LeagueMainView(Clone)/Panel/btns/coinKick/badge: badge", Run("call ActivityView.onClose", "frames 200", "show"));
	}

	[Fact]
	public void AnEventMatchIsPlayedForItsGemsAndAWinPaysItsCoinsAndExp()
	{
		Start(10);
		Events();
		Run("call StartPageView.onContinue", "frames 200", "call EventView.create", "frames 70");
		var vo = CookieForLeague.currentLeagueData;
		// Row 1 is Giant Killers, which costs 3 gems.
		string shown = Run("call EventRender#1.play 1", "frames 70", "show");
		Assert.Contains("ConfirmNextMatchView(Clone)/Panel/roundTxt: \"Giant Killers\"", shown);
		Assert.Contains("ConfirmNextMatchView(Clone)/Panel/cost/gems/Text: \"-3\"", shown);
		int coins = vo.coin;
		Run("call ConfirmNextMatchView.onOk", "frames 60");
		// 10 - 3 = 7 gems, and the match took one energy.
		Assert.Equal((7, 5), (vo.gems, vo.energy));
		Assert.Contains("TopMainView(Clone)/Panel/gem/gemTxt: \"7\"", Run("show"));

		// every chance of mine (Kingsbridge United's) scores
		var sim = MatchSimulator.instance;
		Assert.Equal(1, sim.myTeam);
		// Frames run until the result view shows, at most 60000; the simulation is continued each
		// time it pauses.
		for (int i = 0, inKick = 0; i < 60000 && EventMatchResultView.instance == null; i++)
		{
			Player.Frame();
			// Counts the frames spent in a running kick scene and starts again at 0 outside it, so
			// each kick is ended once, at its 30th frame.
			inKick = SceneManager.GetActiveScene().name == "KickScene" && CheckIsGameOver.instance != null ? inKick + 1 : 0;
			if (inKick == 30)
			{
				// The kick is won and scored by my player, then ended at once.
				GameSession.instance.isWin = GameSession.instance.isFirstPlayerGoal = true;
				CheckIsGameOver.instance.quickEnd();
			}
			if (MatchSimulator.instance != null && !sim.isRunning)
				Host.Run("call MatchSimulateView.onContinue");
		}
		Player.Frames(5);
		MatchResult result = sim.result;
		Assert.True(result.team1Goals > result.team2Goals);
		shown = Run("show");
		Assert.Contains("EventMatchResultView(Clone)/Panel/scoreTxt: \"" + result.team1Goals + " - " + result.team2Goals + "\"", shown);
		Assert.Contains("EventMatchResultView(Clone)/Panel/award/coin/Text: \"2000\"", shown);
		// A win pays the 2000 coins, and exp 600 + 300 = 900.
		Assert.Equal((coins + 2000, 900), (vo.coin, vo.exp));

		// done: its row shows the score and cannot be played again
		Run("call EventMatchResultView.onOk", "frames 100", "call EventView.create", "frames 70");
		shown = Run("show");
		Assert.Contains("EventRender(Clone)/Panel/result/Text: \"" + result.team1Goals + " - " + result.team2Goals + "\"", shown);
		// Exactly one row's play button is off: the event just played.
		Assert.Single(Regex.Matches(shown, "team1: \\[button, not interactable\\]"));
	}

	// the rules

	[Fact]
	public void TheLikesOfSeveralPlayersAddUp()
	{
		Start();
		Uploads(SavedReplay(), 1);
		// The object's file name is its escaped id.
		string id = new DirectoryInfo(Bucket).GetFiles().Single().Name;
		id = Uri.UnescapeDataString(id);
		for (int i = 0; i < 3; i++)
		{
			AWSManager.instance.like(id);
			Run("frames 3");
		}
		// Three likes from the same device add up to 3; like does not mark the replay as liked
		// here.
		Assert.Equal(3, Likes(id));
		Assert.False(CookieForReplay.isReplayLiked(id));
	}

	[Fact]
	public void TheEventsOfferedAreTheWholeOnesNotEndedNotPlayedFromLevelTen()
	{
		var vo = Career.New(45);
		string Event(string id, string team2 = "2", string award = "<award>1000</award>", string end = "2099.1.1") =>
			$"<event><name>{id}</name><id>{id}</id><endDate>{end}</endDate><team1>1</team1><team2>{team2}</team2>{award}<exp>100</exp></event>";
		// Kept: ok, big and ended; dropped: the empty id, the unknown team 999 and the event
		// without award and exp.
		EventConfProxy.instance.initData("<Events>" + Event("ok") + Event("", "2") + Event("unknownTeam", "999") + Event("noAward", award: "").Replace("<exp>100</exp>", "")
			+ Event("big", award: "<award>9000</award>").Replace("<exp>100</exp>", "<exp>900</exp>") + Event("ended", end: "2020.1.1") + "</Events>");
		Assert.Equal(new[] { "ok", "big", "ended" }, EventConfProxy.instance.getEventList().Select(e => e.id));
		// big's 9000 coins and 900 exp come back as 3000 and 500.
		Assert.Equal((3000, 500), (EventConfProxy.instance.getEventVO("big").awardCoins, EventConfProxy.instance.getEventVO("big").exp));
		// an event ends at the end of its day (GMT)
		Assert.Equal(new DateTimeOffset(2020, 1, 2, 0, 0, 0, TimeSpan.Zero).ToUnixTimeSeconds(), EventConfProxy.instance.getEventVO("ended").endSeconds);

		// One point under level 10 offers no events.
		vo.exp = ExpUtil.getExp(10) - 1;
		Assert.Equal(0, EventUtil.eventNum);
		vo.exp = ExpUtil.getExp(10);
		// At level 10 two are offered: ok and big, not the one that ended.
		Assert.Equal(2, EventUtil.eventNum);
		vo.finishedEvents.Add(new EventMatchResultVO { id = "ok" });
		// A finished event is no longer offered.
		Assert.Equal(1, EventUtil.eventNum);
		Assert.True(EventUtil.haveEvent);
	}
}
