// The prefab table: the little that a prefab holds and that its code cannot make on demand, such as which row a
// list makes. Everything else of a prefab is made blank when the game asks for it (see README.md).
using System;
using System.Collections.Generic;
using TMPro;
using System.Reflection;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Prefabs
{
	public static void Register()
	{
		Resources.SetPrefabContent("ui/StartPageView", p => Resources.PrefabPart(p, "otherBtns").AddComponent<OtherBtns>());
		// the title's Google Play button (OtherBtns.onGPlay), which goes once signed in
		Resources.SetPrefabContent("ui/StartPageView", p => { var b = Resources.PrefabPart(p, "otherBtns/gplayBtn"); b.AddComponent<UnityEngine.UI.Button>(); b.AddComponent<HideWhenGPlayReady>(); });
		List("ui/league/ChooseLangView", "list", typeof(LangRender));
		List("ui/league/ChooseNationView", "Panel/list", typeof(NationRender));
		List("ui/league/ChooseFirstContractView", "Panel/list", typeof(ContractRender), row => Stars(row, "stars"));
		List("ui/league/ChooseKitView", "Panel/list", typeof(KitRender));
		Resources.SetPrefabContent("ui/league/ChooseDataSlotView", p => { for (int i = 0; i < 3; i++) Resources.PrefabPart(p, "Panel/slots/slot" + i).AddComponent<DataSlotRender>(); });
		Resources.SetPrefabContent("ui/league/ContractDetailView", p => Stars(p, "Panel/Scaler/stars"));
		Resources.SetPrefabContent("ui/league/TeamInfoView", p => Stars(p, "Panel/top/stars"));
		Resources.SetPrefabContent("ui/league/LeagueMainView", p =>
		{
			Stars(p, "Panel/top/Panel/stars");
			var kits = p.GetComponent<LeagueMainView>().kitView = Resources.PrefabPart(p, "Panel/nextMatch/kits").AddComponent<LeagueKitsView>();
			kits.useLeagueSessionVO = false;
			p.AddComponent<ADBanner>(); // the banner shows under the hub (a match hides it)
			// the transfer and the next season's buttons are hidden until refreshView shows them (a season's end, a retired career)
			foreach (string button in new[] { "transferBtn", "startBtnBig" }) Resources.PrefabPart(p, button).SetActive(false);
		});
		List("ui/league/ContractListView", "Panel/mask/list", typeof(ContractRenderWithOrder), row => Stars(row, "stars"));
		List("ui/league/ChooseLeagueAndTeamView", "Panel/leagues", typeof(TextRender));
		List("ui/league/ChooseLeagueAndTeamView", "Panel/teams", typeof(TeamRenderWithStar), row => Stars(row, "Panel/stars"));
		List("ui/league/MailView", "Panel/list", typeof(MailRender));
		List("ui/league/ItemView", "Panel/shoes", Row("ItemRender"));
		List("ui/league/ItemView", "Panel/boosts", Row("ItemRender"));
		List("ui/league/ItemView", "Panel/money", Row("MoneyItemRender"));
		List("ui/league/ItemView", "Panel/others", Row("OtherItemRender"));
		Renders("ui/league/BoostDetailView", "Panel/info", 5);
		Renders("ui/league/PackView", "Panel/content", 8);
		// match day: the live match (its simulator, event timeline and feed, whose rows are MatchEventRender), the goal attempt's
		// score of both legs two levels down, the highlights and their players, the round's results, the mini table, the skills
		Resources.SetPrefabContent("ui/league/MatchSimulateView", p =>
		{
			p.AddComponent<MatchSimulator>(); p.AddComponent(typeof(MatchSimulator).Assembly.GetType("MatchEventManager")); p.AddComponent<SKipMatch>();
			p.AddComponent<RefreshMatchViewManager>().listView = ListPart(p, "Panel/mask/list", typeof(MatchEventRender));
		});
		Resources.SetPrefabContent("ui/league/UseGTCDView", p => p.GetComponent<UseGTCDView>().aggText = Resources.PrefabPart(p, "Panel/agg/bg/aggText").AddComponent<TMPro.TextMeshProUGUI>());
		List("ui/league/HighLightsView", "Panel/mask/list", typeof(HighLightRender));
		Resources.SetPrefabContent("ui/league/HighLightsView", p => typeof(HighLightsView).GetField("_topVList", BindingFlags.NonPublic | BindingFlags.Instance)
			.SetValue(p.GetComponent<HighLightsView>(), ListPart(p, "Panel/top/list", typeof(PlayerHighLightsRender))));
		List("ui/league/AllMatchResultView", "Panel/list", typeof(LeagueScheduleRender));
		List("ui/league/SimpleLeaderboardView", "Panel/list", typeof(SimpleLeaderBoardRender));
		foreach (string view in new[] { "ui/league/AssignSkillView", "ui/league/SKillView" })
			Resources.SetPrefabContent(view, p => { for (int i = 0; i < 5; i++) Resources.PrefabPart(p, "Panel/ItemBuffUI/" + i); });
		// The kick scene's people: a capsule standing on the ground, the body whose frames play, the steering (PlayerMove)
		// and the trigger round him that tells at which height the ball touched him. The keeper is the scene's own (InitScene wakes him).
		// A player also has a round body round his chest, off but in a wall (PlayerWallAI), where it closes the gaps. The keeper's
		// low save is solid on the ground where he stood (the code turns his upright body off).
		Resources.SetPrefabContent("prefabs/Player", p =>
		{
			Person(p, "player", typeof(BasePlayer), typeof(PlayerMove));
			SphereCollider body = p.AddComponent<SphereCollider>();
			body.center = new Vector3(0, 1.2f, 0); body.radius = 0.45f; body.enabled = false;
		});
		Resources.SetPrefabContent("prefabs/Keeper", p =>
		{
			Person(p, "keeper", typeof(BaseKeeper), typeof(PlayerMove), typeof(KeeperAI));
			BoxCollider lying = Resources.PrefabPart(p, "body/save_low").AddComponent<BoxCollider>();
			lying.center = new Vector3(0, 0.3f, 0); lying.size = new Vector3(0.6f, 0.5f, 0.4f);
			p.SetActive(false);
		});
		// the dragTeammate shoes' indicator on a team-mate: its line is a child (hiding it leaves the indicator running)
		Resources.SetPrefabContent("prefabs/DragPlayerDestination", p => Resources.PrefabPart(p, "line").AddComponent<LineRenderer>());
		Resources.SetPrefabContent("prefabs/PlayerModel", p => { p.tag = "model"; Capsule(p, 0.3f, 1.8f, false); });
		// the stars of a challenge page's end
		foreach (string view in new[] { "ui/NextLevelView", "ui/TutoFinishedView" })
			Resources.SetPrefabContent(view, p => { for (int i = 1; i <= 3; i++) Resources.PrefabPart(p, "Panel/stars/star" + i).AddComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("ui/star"); });
		// the career's tables, cups and history (LeagueAndCupInfoView's tabs, the hub's debug skips)
		Resources.SetPrefabContent("ui/league/LeagueMainView", p => p.AddComponent<DebugLeague>());
		Resources.SetPrefabContent("ui/league/LeagueAndCupInfoView", p =>
		{
			var view = p.GetComponent<LeagueAndCupInfoView>();
			(view.tabBtns, view.tabLabels) = (new List<Button>(), new List<TextMeshProUGUI>());
			foreach (string tab in new[] { "table", "knockout", "fixtures", "scorers", "assists" })
			{
				view.tabBtns.Add(Resources.PrefabPart(p, "Panel/top/btns/" + tab).AddComponent<Button>());
				view.tabLabels.Add(Resources.PrefabPart(p, "Panel/top/btns/" + tab + "/Text").AddComponent<TextMeshProUGUI>());
			}
			Resources.PrefabPart(p, "Panel/top/league/hint").AddComponent<CupHint>();
		});
		Resources.SetPrefabContent("ui/league/LeagueLeaderboardView", p => p.GetComponent<LeagueLeaderboardView>().leagueList = LeagueRows(p));
		List("ui/league/LeagueLeaderboardView", "mask/list", typeof(LeagueLeaderBoardRender), row =>
		{
			Resources.PrefabPart(row, "Panel").AddComponent<RenderStyle>();
			foreach (string mark in new[] { "up", "down" }) Resources.PrefabPart(row, "Panel/info/" + mark).AddComponent<Image>().sprite = Resources.Load<Sprite>("ui/" + mark);
		});
		Resources.SetPrefabContent("ui/league/LeagueLeaderboardView", p => Resources.PrefabPart(p, "hint").AddComponent<CanSeeTeamInfoHint>());
		Resources.SetPrefabContent("ui/league/ScorerAndAssisterLeaderBoardView", p => p.GetComponent<ScorerAndAssisterLeaderBoardView>().leagueList = LeagueRows(p));
		List("ui/league/ScorerAndAssisterLeaderBoardView", "mask/list", typeof(LeagueScorerRender));
		List("ui/league/LeagueScheduleView", "mask/list", typeof(LeagueScheduleRender));
		List("ui/cup/CupScheduleView", "mask/list", typeof(LeagueScheduleRender));
		List("ui/cup/CupGroupStageView", "Panel/list", typeof(CupGroupRender), row => { for (int i = 0; i < 4; i++) Resources.PrefabPart(row, "Panel/t" + i).AddComponent<CupGroupSubRender>(); });
		Resources.SetPrefabContent("ui/cup/KnockoutView", Bracket);
		List("ui/league/ChooseCupOrLeagueView", "Panel/list", typeof(CupOrLeagueRender));
		List("ui/league/ChooseTeamView", "Panel/list", typeof(TextRender));
		Resources.SetPrefabContent("ui/league/TeamInfoView", p =>
		{
			var view = p.GetComponent<TeamInfoView>();
			view.r11 = Resources.PrefabPart(p, "Panel/r1/r11").AddComponent<TextMeshProUGUI>();
			view.r12 = Resources.PrefabPart(p, "Panel/r1/r12").AddComponent<TextMeshProUGUI>();
			view.r13 = Resources.PrefabPart(p, "Panel/r1/r13").AddComponent<TextMeshProUGUI>();
		});
		Resources.SetPrefabContent("ui/league/LeagueHistoryView", p =>
		{
			GameObject row = Resources.NewPrefab("LeagueHistoryRender", typeof(LeagueHistoryRender));
			Resources.PrefabPart(row, "Panel").AddComponent<HistroyRenderEffect>();
			for (int i = 0; i < 13; i++) Resources.PrefabPart(row, "Panel/infoList/" + i).AddComponent<ARender>();
			Resources.PrefabPart(row, "Panel/cups").AddComponent<SimpleVList>().renderPrefab = CupHistoryRow();
			GameObject list = Resources.PrefabPart(p, "mask/list");
			list.AddComponent<SimpleVList>().renderPrefab = row;
			var pages = Resources.PrefabPart(p, "mask");
			pages.AddComponent<ScrollRect>().content = list.AddComponent<RectTransform>();
			pages.AddComponent<ViewFlipper>();
			Resources.PrefabPart(p, "totalInfo/submit/hint").AddComponent<SumbitScoreHint>();
		});
		// the saved replays, a row each
		List("ui/replay/ReplayView", "Panel/mask/list", typeof(ReplayRender));
		// the cloud's replays, a row each (the view holds its list); the events, a row each; the badges of the hub's
		// activities button and of the activities' events button
		Resources.SetPrefabContent("ui/replay/ReplayCloudView", p => p.GetComponent<ReplayCloudView>().list = ListPart(p, "Panel/mask/list", typeof(ReplayCloudRender)));
		List("ui/league/EventView", "Panel/mask/list", typeof(EventRender));
		Resources.SetPrefabContent("ui/league/EventView", p =>
		{
			var view = p.GetComponent<EventView>();
			view.retryObj = Resources.PrefabPart(p, "Panel/retry");
			view.loadingTxt = Resources.PrefabPart(p, "Panel/retry/Text").AddComponent<Text>();
			Resources.PrefabPart(p, "Panel/retry/Button").AddComponent<Button>();
		});
		Resources.SetPrefabContent("ui/league/LeagueMainView", p => Resources.PrefabPart(p, "Panel/btns/coinKick/badge").AddComponent<ShowWhenHaveActivity>());
		Resources.SetPrefabContent("ui/league/ActivityView", p => Resources.PrefabPart(p, "Panel/event/badge").AddComponent<ShowWhenHaveEvent>());
	}

	// A season's cup (its list is filled while hidden, where no link of a row would be made on demand).
	static GameObject CupHistoryRow()
	{
		GameObject row = Resources.NewPrefab("CupHistoryRender", typeof(CupHistoryRender));
		var r = row.GetComponent<CupHistoryRender>();
		Text T(string name) => Resources.PrefabPart(row, name).AddComponent<Text>();
		(r.nameTxt, r.orderTxt, r.goalTxt, r.assistTxt, r.goalOrderTxt, r.assistOrderTxt) = (T("nameTxt"), T("orderTxt"), T("goalTxt"), T("assistTxt"), T("goalOrderTxt"), T("assistOrderTxt"));
		r.icon = Resources.PrefabPart(row, "icon").AddComponent<Image>();
		return row;
	}

	// The league choice of a table's view (a list of league indexes, hidden at first).
	static SimpleVList LeagueRows(GameObject view)
	{
		var list = Resources.PrefabPart(view, "leagues/list").AddComponent<SimpleVList>();
		list.renderPrefab = Resources.NewPrefab("LeagueRender", typeof(LeagueRender));
		return list;
	}

	// A cup's knockout bracket: placeholders under g16 (round of 16), g8, g4 on each side (zone), the 3rd-place match (g2)
	// and the final (g1) in the middle; KnockoutView puts a KnockoutRender where each placeholder stands.
	static void Bracket(GameObject p)
	{
		var view = p.GetComponent<KnockoutView>();
		view.renderPrefab = Resources.NewPrefab("KnockoutRender", typeof(KnockoutRender));
		var render = view.renderPrefab.GetComponent<KnockoutRender>();
		render.teamTxt = Resources.PrefabPart(view.renderPrefab, "Panel/teamTxt").AddComponent<Text>();
		render.resTxt1 = Resources.PrefabPart(view.renderPrefab, "Panel/leg1/resTxt").AddComponent<Text>();
		render.resTxt2 = Resources.PrefabPart(view.renderPrefab, "Panel/leg2/resTxt").AddComponent<Text>();
		foreach (var (zone, x) in new[] { (1, -300f), (2, 300f), (0, 0f) })
		{
			GameObject side = Resources.PrefabPart(p, zone == 0 ? "Panel/center" : "Panel/zone" + zone);
			side.AddComponent<KnockOutViewZone>().zone = zone;
			side.transform.localPosition = new Vector3(x, 0, 0);
			foreach (var (stage, n) in zone == 0 ? new[] { (2, 1), (1, 1) } : new[] { (16, 4), (8, 2), (4, 1) })
			{
				GameObject g = Resources.PrefabPart(side, "g" + stage);
				g.transform.localPosition = new Vector3(zone == 0 ? 0 : (x < 0 ? -1 : 1) * (16 - stage) * 10f, stage == 2 ? -200 : 0, 0);
				for (int i = 0; i < n; i++)
				{
					GameObject at = Resources.PrefabPart(g, "r" + i);
					at.AddComponent<KnockoutRenderDelegate>();
					at.transform.localPosition = new Vector3(0, (n - 1 - 2 * i) * 800f / (2 * n), 0);
				}
			}
		}
	}

	// The players' clips, as the game plays them by name: the prefab's SimpleAni lists each clip's frames (drawings); here a
	// clip is one blank object shown for its frames of 0.1 s each, as many as named after it (5 when none is named), so that
	// the states that wait for a clip's end go on as in the game.
	const string Clips = "stand stand1 stand2 stand3 stand4 stand_relaxy alert run slow_run walk jump:6 land:3 goal laydown:8 getup:8 " +
		"freekick_stand shoot_low:4 shoot_free:4 shoot_middle:4 shoot_tall:4 shoot_top:4 shoot_heel:4 shoot_daogua:8 turnBackKick:6 kickout:4 " +
		"stopBall_low:3 stopBall_middle:3 stopBall_tall:3 stopBall_top:3 dribble:3 dribble_run dribbleJump:6 askBall:8 avoidBall:6 " +
		"wall1:6 wall2:6 stagger:8 pain:15 slideTacle:8 flyTacle:6 flyTacleDrop:8 tacleBall:6 tacleBallTall:6 tacleBallMiddle:6 " +
		"tacleBallResume:8 taclePlayer:6 taclePlayer2:6 tacle_player_reset:8 tacle_player_reset2:8 suddenRotate:3 invisible:1 " +
		"happy:10 sad:10 kneeSlide:10 selfgoal:10 nogoal:10 applause:10 celebrate:15 cele1:12 cele1_drop:8 beatPost:10 " +
		"disapoint1:10 disapoint2:10 disapoint3:10 disapoint4:10 disapoint5:10 disapoint6:10 late:6 " +
		"fly_low:8 fly_low_far:8 fly_middle:8 fly_high:8 save_low:6 saveBack:8 jumpBack:8 hold:6 hold_low:6 hold_top:6";

	static void Person(GameObject p, string tag, params Type[] parts)
	{
		p.tag = tag;
		Capsule(p, 0.3f, 1.8f, false);
		p.AddComponent<Rigidbody>().mass = 70;
		SimpleAni ani = Resources.PrefabPart(p, "body").AddComponent<SimpleAni>();
		foreach (string clip in Clips.Split(' '))
		{
			string[] c = clip.Split(':');
			GameObject frame = Resources.PrefabPart(p, "body/" + c[0]);
			ani.aniList.Add(new AniSnap { name = c[0], list = Enumerable.Repeat(frame, c.Length > 1 ? int.Parse(c[1]) : 5).ToList(), interval = 0.1f });
		}
		GameObject triggers = Resources.PrefabPart(p, "triggers");
		Capsule(triggers, 0.6f, 2.2f, true);
		BallTrigger t = triggers.AddComponent<BallTrigger>();
		t.lowPoint = Point(triggers, "low", 0.35f);
		t.middlePoint = Point(triggers, "middle", 0.75f);
		t.highPoint = Point(triggers, "high", 1.3f);
		t.topPoint = Point(triggers, "top", 1.7f);
		foreach (Type part in parts) p.AddComponent(part);
	}

	static void Capsule(GameObject go, float radius, float height, bool trigger)
	{
		var c = go.AddComponent<CapsuleCollider>();
		c.radius = radius; c.height = height; c.center = new Vector3(0, height / 2, 0); c.isTrigger = trigger;
	}

	static Transform Point(GameObject parent, string name, float height)
	{
		Transform t = Resources.PrefabPart(parent, name).transform;
		t.localPosition = new Vector3(0, height, 0);
		return t;
	}

	// The list at that path of the prefab makes rows carrying that row component (and what the row holds).
	static void List(string prefab, string listPath, Type row, Action<GameObject> rowContent = null) =>
		Resources.SetPrefabContent(prefab, p => ListPart(p, listPath, row, rowContent));

	static SimpleVList ListPart(GameObject prefab, string listPath, Type row, Action<GameObject> rowContent = null)
	{
		GameObject r = Resources.NewPrefab(row.Name, row);
		rowContent?.Invoke(r);
		SimpleVList list = Resources.PrefabPart(prefab, listPath).AddComponent<SimpleVList>();
		list.renderPrefab = r;
		return list;
	}

	// A row by its class's name: until a row's file compiles (it may wait for other files), its list makes blank rows.
	static Type Row(string name) => typeof(InitApplication).Assembly.GetType(name) ?? typeof(ARender);

	// n blank rows at that path of the prefab, for code that fills the rows it finds with GetComponentsInChildren<ARender>().
	static void Renders(string prefab, string path, int n) =>
		Resources.SetPrefabContent(prefab, p => { for (int i = 0; i < n; i++) Resources.PrefabPart(p, path + "/" + i).AddComponent<ARender>(); });

	// A team's stars: five images under a TeamStarBar.
	static void Stars(GameObject prefab, string path)
	{
		Resources.PrefabPart(prefab, path).AddComponent<TeamStarBar>();
		for (int i = 0; i < 5; i++) Resources.PrefabPart(prefab, path + "/star" + i);
	}
}
