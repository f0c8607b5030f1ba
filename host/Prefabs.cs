// The prefab table: the little that a prefab holds and that its code cannot make on demand, such as which row a
// list makes. Everything else of a prefab is made blank when the game asks for it (see README.md).
using System;
using System.Linq;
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
		// The kick scene's people: a capsule standing on the ground, the body whose frames play, the steering (PlayerMove)
		// and the trigger round him that tells at which height the ball touched him. The keeper is the scene's own (InitScene wakes him).
		// A player also has a round body round his chest, off but in a wall (PlayerWallAI), where it closes the gaps.
		Resources.SetPrefabContent("prefabs/Player", p =>
		{
			Person(p, "player", typeof(BasePlayer), typeof(PlayerMove));
			SphereCollider body = p.AddComponent<SphereCollider>();
			body.center = new Vector3(0, 1.2f, 0); body.radius = 0.45f; body.enabled = false;
		});
		Resources.SetPrefabContent("prefabs/Keeper", p => { Person(p, "keeper", typeof(BaseKeeper), typeof(PlayerMove), typeof(KeeperAI)); p.SetActive(false); });
		Resources.SetPrefabContent("prefabs/PlayerModel", p => { p.tag = "model"; Capsule(p, 0.3f, 1.8f, false); });
		// the stars of a challenge page's end
		foreach (string view in new[] { "ui/NextLevelView", "ui/TutoFinishedView" })
			Resources.SetPrefabContent(view, p => { for (int i = 1; i <= 3; i++) Resources.PrefabPart(p, "Panel/stars/star" + i).AddComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("ui/star"); });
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
		Resources.SetPrefabContent(prefab, p =>
		{
			GameObject r = Resources.NewPrefab(row.Name, row);
			rowContent?.Invoke(r);
			Resources.PrefabPart(p, listPath).AddComponent<SimpleVList>().renderPrefab = r;
		});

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
