// The prefab table: the little that a prefab holds and that its code cannot make on demand, such as which row a
// list makes. Everything else of a prefab is made blank when the game asks for it (see README.md).
using System;
using System.Reflection;
using UnityEngine;

public static class Prefabs
{
	public static void Register()
	{
		Resources.SetPrefabContent("ui/StartPageView", p => Resources.PrefabPart(p, "otherBtns").AddComponent<OtherBtns>());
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
		});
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
		// The kick scene's people: a capsule standing on the ground, the body whose frames play, and the trigger round
		// him that tells at which height the ball touched him. The keeper is the scene's own (InitScene wakes him).
		Resources.SetPrefabContent("prefabs/Player", p => Person(p, "player", typeof(BasePlayer)));
		Resources.SetPrefabContent("prefabs/Keeper", p => { Person(p, "keeper", typeof(BaseKeeper), typeof(KeeperAI)); p.SetActive(false); });
		Resources.SetPrefabContent("prefabs/PlayerModel", p => { p.tag = "model"; Capsule(p, 0.3f, 1.8f, false); });
		// the stars of a challenge page's end
		foreach (string view in new[] { "ui/NextLevelView", "ui/TutoFinishedView" })
			Resources.SetPrefabContent(view, p => { for (int i = 1; i <= 3; i++) Resources.PrefabPart(p, "Panel/stars/star" + i).AddComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("ui/star"); });
	}

	static void Person(GameObject p, string tag, params Type[] parts)
	{
		p.tag = tag;
		Capsule(p, 0.3f, 1.8f, false);
		p.AddComponent<Rigidbody>().mass = 70;
		Resources.PrefabPart(p, "body").AddComponent<SimpleAni>();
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
