/*
 * Covers the career hub in the league scene. It makes and loads careers from the title, reads the
 * hub's text fields, quits and restarts, checks that a second hub is refused, and opens views from
 * the hub's buttons. It also checks kit choice and the clash rules against the next opponent,
 * offers of first contracts, and asking before a save slot is overwritten. Most tests reach the
 * hub through OnTheHub: a slot-0 career for team 45, continued from the title. Steps are run by
 * calling view methods by name and letting frames pass, so each call's animation finishes first.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static TestGame;

public class HubTests
{
	/// <summary>
	/// Single throws unless the object holds exactly one text component, TextMeshPro or legacy
	/// Text. This catches a path that resolves to the wrong object.
	/// </summary>
	static string Text(string path)
	{
		GameObject go = GameObject.Find(path);
		return go.GetComponents<TextMeshProUGUI>().Select(t => t.text).Concat(go.GetComponents<Text>().Select(t => t.text)).Single();
	}

	// a career in slot 0 for team 45, and the game started on it from the title
	static LeagueStatusVO OnTheHub()
	{
		Career.New(45);
		Host.Start();
		Run("frames 5", "call StartPageView.onContinue", "frames 70");
		return CookieForLeague.currentLeagueData;
	}

	[Fact]
	public void ANewCareerFromTheTitleIsSavedAndShownOnTheHub()
	{
		TestGame.Fresh();
		Host.Start();
		// The new-career path goes through nation, then contract, then the contract details. Its
		// first onOk stops at the name field, which defaults to "Hunter".
		Run("frames 5", "call StartPageView.onNew", "frames 70",
			// the tutorial skipped, as PauseView.onSkipTuto does it
			"call CookieForLeague.clearCurrentLeagueData", "call SceneManager.LoadScene LeagueScene", "frames 5",
			"call LeagueTutoView.close", "frames 60", "call NationRender.onClickRender", "frames 70",
			"call ContractRender.onClickRender", "frames 70", "call ContractDetailView.onOk");
		var name = Object.FindObjectOfType<ContractDetailView>().transform.Find("Panel/Scaler/sign/InputField").GetComponent<InputField>();
		Assert.Equal("Hunter", name.text);
		// The second onOk, after typing the name, goes on to slot choice. The slot's render saves
		// the career, and the cloud-save prompt is dismissed.
		Run("type ContractDetailView(Clone)/Panel/Scaler/sign/InputField Ronaldo", "call ContractDetailView.onOk", "frames 70",
			"call DataSlotRender.onClickRender", "frames 70", "call ConnectGPlayView.onCancel", "frames 5");
		Career.Saved();

		var vo = CookieForLeague.getLeagueData(CookieForLeague.getNameBySlotIndex(0));
		// A new career starts in nation 10000, at season 1, round 1, with the team picked on the
		// contract screen.
		Assert.Equal(("Ronaldo", InitLeagueSession.teamID, 10000, 1, 1), (vo.myPlayerName, vo.myTeam, vo.myNation, vo.season, vo.round));
		Assert.True(LeagueMainView.instance != null);
		var team = TeamsConfigProxy.instance.getTeamVOByID(vo.myTeam);
		var next = AllEncounterUtil.getEncounterVO(vo.myTeam, 1, vo.myLeagueIndex, true);
		string hub = "LeagueMainView(Clone)/Panel/";
		Assert.Equal("Name: Ronaldo", Text(hub + "top/Panel/Name"));
		// The team line is made of the team name, the division name and the career's year.
		Assert.Equal(team.name + " Third Division " + vo.year, Text(hub + "top/Panel/team/teamTxt"));
		Assert.Equal("Third Division Round 1", Text(hub + "nextMatch/info/Panel/timeTxt"));
		Assert.Equal(TeamsConfigProxy.instance.getTeamVOByID(next.team1).name, Text(hub + "nextMatch/info/t1/team1Txt"));
		Assert.Equal(TeamsConfigProxy.instance.getTeamVOByID(next.team2).name, Text(hub + "nextMatch/info/t2/team2Txt"));
		Assert.Equal(vo.coin.ToString(), Text("TopMainView(Clone)/Panel/coin/coinTxt"));
	}

	[Fact]
	public void TheHubQuitsToTheTitleAndTheCareerContinuesOrLoadsAfterARestart()
	{
		OnTheHub();
		Assert.True(LeagueMainView.instance != null);
		Run("call LeagueMainView.onQuit", "frames 2", "call QuitAlert.onOk", "frames 70");
		Assert.Equal("StartScene", SceneManager.GetActiveScene().name);
		// Quitting to the title drops the current career and all the hub's singletons.
		Assert.True(CookieForLeague.currentLeagueData == null && !LeagueSession.hasInstance && EnergyControler.instance == null && TopMainView.instance == null);
		Run("call StartPageView.onContinue", "frames 70");
		Assert.True(LeagueMainView.instance != null && CookieForLeague.currentLeagueData.myTeam == 45);

		// The current career is cleared before the restart, so the career that follows can only
		// come from slot 0's save.
		CookieForLeague.clearCurrentLeagueData();
		TestGame.Restart();
		Run("frames 5", "call StartPageView.onLoad", "frames 70", "call DataSlotRender.onClickRender", "frames 70");
		Assert.True(LeagueMainView.instance != null);
		Assert.Equal(("Hunter", 45), (CookieForLeague.currentLeagueData.myPlayerName, CookieForLeague.currentLeagueData.myTeam));
	}

	[Fact]
	public void AHubOpenedOverTheHubIsDroppedAndTheFirstOneStays()
	{
		OnTheHub();
		LeagueMainView hub = LeagueMainView.instance;
		Run("call LeagueMainView.create", "frames 2", "call LeagueMainView.create", "frames 2");
		// Both extra create calls are refused, so the hub made at startup stays the instance and
		// is the only one.
		Assert.Same(hub, LeagueMainView.instance);
		Assert.Single(Object.FindObjectsOfType<LeagueMainView>());
	}

	[Fact]
	public void TheHubsButtonsOpenTheirViews()
	{
		OnTheHub();
		Run("call LeagueMainView.onTeamInfo True", "frames 5");
		Assert.True(Object.FindObjectOfType<TeamInfoView>() != null);
		Run("call LeagueKitsView.onChangeKit", "frames 5");
		Assert.True(Object.FindObjectOfType<ChooseKitView>() != null);
		Run("call LeagueMainView.onQuit", "frames 5");
		Assert.True(Object.FindObjectOfType<QuitAlert>() != null);
		Run("call LeagueMainView.onMore", "frames 70", "call MoreView.onBack", "frames 70");
		Assert.True(LeagueMainView.instance != null && Object.FindObjectOfType<MoreView>() == null);

		Run("call LeagueMainView.onSchedule", "frames 70");
		// The schedule replaces the hub: the hub instance is gone and MailView is shown.
		Assert.True(LeagueMainView.instance == null && Object.FindObjectOfType<MailView>() != null);
	}

	[Fact]
	public void TheNextMatchsKitsFollowTheClashRulesAndThePlayerChangesHis()
	{
		var vo = OnTheHub();
		var next = AllEncounterUtil.getEncounterVO(vo.myTeam, 1, vo.myLeagueIndex);
		int mine = TeamsConfigProxy.instance.getTeamVOByID(45).kit, theirs = LeagueClothesSession.enemeyKit;
		Assert.Equal(mine, LeagueClothesSession.myKit);
		// Team 45 wears 11, and the opponent's 15 is in the same clash group, so the opponent is
		// given 8.
		Assert.Equal((11, 8), (mine, theirs)); // 11 against 15: both in clash group B, the opponent wears 8
		string k = "LeagueMainView(Clone)/Panel/nextMatch/kits/" + (next.team1 == 45 ? "k1" : "k2");
		Assert.Equal("11", GameObject.Find(k).GetComponent<Image>().sprite.name);

		Run("call LeagueKitsView.onChangeKit", "frames 5");
		var kits = Object.FindObjectOfType<ChooseKitView>().GetComponentsInChildren<KitRender>().Select(r => (int)r.data).ToList();
		// The choice holds 19 but not the opponent's 8, and has club kits only (under 100, where
		// national kits start at 101).
		Assert.True(kits.Contains(19) && !kits.Contains(8) && kits.All(x => x < 100));
		Run("call ChooseKitView.onChooseKit 19", "frames 40");
		Assert.Equal("19", GameObject.Find(k).GetComponent<Image>().sprite.name);
		Career.Saved();
		Assert.Equal(19, CookieForLeague.getLeagueData(CookieForLeague.getNameBySlotIndex(0)).customTeamVO.kit);

		// one of the opponent's colour group (29 against his 8): he changes his at once, on the hub and for the match
		Run("call LeagueKitsView.onChangeKit", "frames 5", "call ChooseKitView.onChooseKit 29", "frames 40");
		// Kit 29 is in the same colour group as the opponent's 8, so his kit changes to 1 at once.
		Assert.Equal((29, 1), (LeagueClothesSession.myKit, LeagueClothesSession.enemeyKit));
		Assert.Equal("1", GameObject.Find("LeagueMainView(Clone)/Panel/nextMatch/kits/" + (next.team1 == 45 ? "k2" : "k1")).GetComponent<Image>().sprite.name);
	}

	[Fact]
	public void KitClashRules()
	{
		Career.New(45);
		var kits = Object.Instantiate(Resources.Load<GameObject>("ui/league/LeagueKitsView")).GetComponent<LeagueKitsView>();
		// Sets up a league encounter with team1 as the player's side, gives both kits, runs
		// setKit, and returns the kit the opponent ends up with.
		int Enemy(int team1, int team2, int mine, int theirs)
		{
			LeagueSession.instance.evo = new EncounterVO { team1 = team1, team2 = team2, eventVO = new EventVO(), myEventTeam = team1 };
			(LeagueClothesSession.myKit, LeagueClothesSession.enemeyKit) = (mine, theirs);
			kits.setKit();
			return LeagueClothesSession.enemeyKit;
		}
		// clubs: the same kit, then the colour groups; national teams: the same kit, then red, blue, white, black, green
		var club = new[] { (11, 11, 8), (8, 8, 14), (4, 18, 14), (15, 11, 8), (2, 13, 14), (9, 2, 10), (16, 7, 8), (12, 19, 14), (29, 32, 1), (1, 2, 2) };
		Assert.All(club, c => Assert.Equal(c.Item3, Enemy(45, 44, c.Item1, c.Item2)));
		var national = new[] { (101, 101, 108), (108, 108, 114), (101, 106, 108), (102, 113, 114), (104, 110, 114), (105, 116, 114), (112, 119, 114), (101, 102, 102) };
		// Teams 10015 and 10018 are national sides, whose kits are above 100 and follow the
		// national rules.
		Assert.All(national, c => Assert.Equal(c.Item3, Enemy(10015, 10018, c.Item1, c.Item2)));
		// kits not chosen yet come from the teams, a club's kit chosen in the career first
		CookieForLeague.currentLeagueData.customTeamVO.kit = 3;
		// With both kits at 0, the opponent takes team 44's configured kit and mine takes the
		// career's custom kit 3.
		Assert.Equal((TeamsConfigProxy.instance.getTeamVOByID(44).kit, 3), (Enemy(45, 44, 0, 0), LeagueClothesSession.myKit));
	}

	[Fact]
	public void TheFirstContractsComeFromTheWeakerHalfOfEachEntryDivisionMyNationFirst()
	{
		TestGame.Fresh();
		Host.Start();
		InitLeagueSession.myNation = 10018;
		var offered = new HashSet<int>();
		// Offers are drawn at random, so twenty views are collected to cover the pool before the
		// rule is checked.
		for (int i = 0; i < 20; i++)
		{
			var view = ChooseFirstContractView.create();
			Player.Frame();
			offered.UnionWith(view.res.Select(t => t.id));
			Object.Destroy(view.gameObject);
		}
		var league = LeagueConfProxy.instance.getLeagueVOByIndex("10015_3");
		Assert.Equal(1, league.difficulty);
		// The weaker half means abilityOrder at least teamNum / 2. In a ten-team division, that is
		// order 5 to 9.
		Assert.All(offered, id => Assert.True(TeamsConfigProxy.instance.getTeamVOByID(id).initLeagueIndex == "10015_3" && TeamsConfigProxy.instance.getTeamVOByID(id).abilityOrder >= league.teamNum / 2));
		Assert.True(offered.Count > 1);

		// a club of my nation comes before the others
		var teams = TeamsConfigProxy.instance.getInitTeamsInLeague("10015_3");
		var first = ChooseFirstContractView.create();
		// The list is filled before the first frame, so the renders are built from exactly these
		// two teams.
		first.res.AddRange(new[] { teams[0], teams[1] });
		// The team config object is shared across tests, so the nation is put back in finally.
		teams[1].nationID = 10018;
		try
		{
			Player.Frame();
			Assert.Equal(new[] { teams[1].id, teams[0].id }, first.GetComponentsInChildren<ContractRender>().Select(r => ((PendingContractVO)r.data).team));
		}
		finally { teams[1].nationID = 10015; }
	}

	[Fact]
	public void SavingIntoASlotAsksBeforeOverwritingACareer()
	{
		Career.New(45);
		Host.Start();
		Player.Frames(5);
		(InitLeagueSession.teamID, InitLeagueSession.myNation, InitLeagueSession.playerName) = (44, 10015, "Kane");
		var slots = ChooseDataSlotView.create(false).GetComponentsInChildren<DataSlotRender>();
		Player.Frame();
		Image Icon(DataSlotRender s) => s.transform.Find("icon").GetComponent<Image>();
		// Slot 0 shows its icon because it holds the Hunter career, and slot 1 is empty.
		Assert.True(Icon(slots[0]).enabled && !Icon(slots[1]).enabled);
		slots[1].onClickRender();
		// An empty slot is written at once, with no alert.
		Assert.True(Alert.instance == null && Icon(slots[1]).enabled);
		Assert.Equal("Kane", CookieForLeague.getLeagueData(CookieForLeague.getNameBySlotIndex(1)).myPlayerName);

		Career.Saved();
		Player.Frames(60);
		slots = ChooseDataSlotView.create(false).GetComponentsInChildren<DataSlotRender>();
		Player.Frame();
		slots[0].onClickRender();
		Player.Frame();
		Alert.instance.onCancel();
		// Cancelling the alert leaves slot 0's career untouched.
		Assert.Equal("Hunter", CookieForLeague.getLeagueData(CookieForLeague.getNameBySlotIndex(0)).myPlayerName);
		slots[0].onClickRender();
		Player.Frame();
		Alert.instance.onOk();
		Career.Saved();
		Assert.Equal(("Kane", 44), (CookieForLeague.getLeagueData(CookieForLeague.getNameBySlotIndex(0)).myPlayerName, CookieForLeague.currentLeagueData.myTeam));
	}
}
