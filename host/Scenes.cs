// The scene table: for each scene the game loads, the root objects with the components that the game expects there.
// This short table is the only scene content; no Unity scene files are written.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	public const string First = "Init";

	public static void Register()
	{
		// the start, and the store, which lives on from it
		Player.RegisterScene(First, () => { new GameObject("InitApplication").AddComponent<InitApplication>(); new GameObject("Purchaser").AddComponent<Purchaser>(); });
		// the title, and the singletons that live on from it (each one keeps the first of its kind)
		Player.RegisterScene("StartScene", () =>
		{
			UnityEngine.Object.Instantiate(Resources.Load<GameObject>("prefabs/SoundManager")).name = "SoundManager"; // with its clips
			new GameObject("GPlayService").AddComponent<GPlayService>();
			new GameObject("ADManager").AddComponent<ADManager>();
			new GameObject("UAManager").AddComponent<UAManager>();
			new GameObject("AWSManager").AddComponent<AWSManager>(); // the cloud replays
			var uiBg = new GameObject("UIBg").AddComponent<UIBg>();
			uiBg.cam = uiBg.gameObject.AddComponent<Camera>();
			uiBg.bg = new GameObject("bg").AddComponent<Image>();
			uiBg.bg.transform.SetParent(uiBg.transform);
			UnityEngine.Object.Instantiate(Resources.Load<GameObject>("ui/StartPageView")).name = "StartPageView";
		});
		// the career's session: it shows the hub, the career's start, or nothing over a match being played or a replays list
		Player.RegisterScene("LeagueScene", () =>
		{
			new GameObject("LeagueSession").AddComponent<LeagueSession>();
			new GameObject("EventLoader").AddComponent<EventLoader>(); // the career's events, from the game's server; it lives on
		});
		Player.RegisterScene("KickScene", KickScene);
	}

	// Built inactive, filled, then woken root by root: the world first, then InitScene (it sets the level up in its
	// Awake), then what reads the level's players, then the screen.
	static readonly List<GameObject> roots = new List<GameObject>();

	static void KickScene()
	{
		// the game's sounds, kept across scenes by the first that wakes (it drops its duplicates)
		UnityEngine.Object.Instantiate(Resources.Load<GameObject>("prefabs/SoundManager")).name = "SoundManager";
		Root("UAManager", Vector3.zero).AddComponent<UAManager>();
		Vector3 door = GameConfig.doorPos;
		GameObject ground = Root("ground", Vector3.zero, layer: "ground");
		Box(ground, new Vector3(0, -0.5f, 0), new Vector3(120, 1, 160));

		// the goal: 7.32 x 2.44 between the posts, the net 2 m deep, the trigger that is a goal inside it, the danger
		// zone in front of its mouth; the pitch's edges round it
		GameObject goal = Root("door", door);
		goal.AddComponent<Door>();
		Post(goal, "leftPost", -3.72f);
		Post(goal, "rightPost", 3.72f);
		Part(goal, "crossbar", new Vector3(0, 2.5f, 0), "door").AddComponent<CapsuleCollider>().Set(c => { c.radius = 0.06f; c.height = 7.56f; c.direction = 0; });
		Box(Part(goal, "goalTrigger", Vector3.zero, "goal"), new Vector3(0, 1.2f, 1.1f), new Vector3(7.3f, 2.4f, 1.8f), true);
		Box(Part(goal, "netBack", Vector3.zero, "net"), new Vector3(0, 1.3f, 2.1f), new Vector3(7.6f, 2.6f, 0.1f));
		Box(Part(goal, "netTop", Vector3.zero, "net"), new Vector3(0, 2.6f, 1.05f), new Vector3(7.6f, 0.1f, 2.1f));
		Box(Part(goal, "netLeft", Vector3.zero, "net"), new Vector3(-3.8f, 1.3f, 1.05f), new Vector3(0.1f, 2.6f, 2.1f));
		Box(Part(goal, "netRight", Vector3.zero, "net"), new Vector3(3.8f, 1.3f, 1.05f), new Vector3(0.1f, 2.6f, 2.1f));
		Box(Part(goal, "doorDangerTrigger", Vector3.zero, layer: "doorDangerTrigger"), new Vector3(0, 1.4f, -0.2f), new Vector3(9, 2.8f, 0.4f), true);
		Box(Part(goal, "goalZone", Vector3.zero, layer: "goalZone"), new Vector3(0, 5, 0.05f), new Vector3(68, 10, 0.1f), true);
		GameObject bullEyes = Part(goal, "BullEyes", Vector3.zero);
		// six targets in the goal's top and bottom corners, three high on each side; each target's ring is the trigger
		for (int i = 1; i <= 6; i++)
		{
			GameObject eye = Part(Part(bullEyes, i.ToString(), new Vector3(i <= 3 ? -2.9f : 2.9f, 0.6f + (i - 1) % 3 * 0.65f, 0.1f)), "eye", Vector3.zero);
			eye.AddComponent<SphereCollider>().Set(c => { c.isTrigger = true; c.radius = 0.5f; });
			eye.AddComponent<BullEye>().Set(b => { b.height = (i - 1) % 3 + 1; b.hitEffect = Resources.Load<GameObject>("prefabs/BullEyeHitEffect"); b.lifeAddEffectPrefab = Resources.Load<GameObject>("prefabs/LifeAddEffect"); });
		}
		bullEyes.AddComponent<BullEyes>();
		GameObject boundary = Root("boundary", Vector3.zero, "boundary", "boundary");
		Box(boundary, new Vector3(-35, 5, 0), new Vector3(2, 10, 110), true);
		Box(boundary, new Vector3(35, 5, 0), new Vector3(2, 10, 110), true);
		Box(boundary, new Vector3(-19.3f, 5, door.z + 1.25f), new Vector3(31, 10, 2), true);
		Box(boundary, new Vector3(19.3f, 5, door.z + 1.25f), new Vector3(31, 10, 2), true);
		Box(boundary, new Vector3(0, 5, door.z + 4), new Vector3(8, 10, 2), true);
		Box(boundary, new Vector3(0, 5, -door.z - 1), new Vector3(72, 10, 2), true);

		// the ball: 0.22 across, kinematic until the shot, its own gravity and bounce (Ball, MovePredict)
		GameObject ball = Root("ball", door, "ball", "ball");
		ball.transform.localScale = Vector3.one * 0.22f;
		ball.AddComponent<SphereCollider>().material.bounciness = 0.75f;
		ball.AddComponent<Rigidbody>().Set(r => { r.mass = 0.01f; r.drag = 0.02f; r.useGravity = false; r.isKinematic = true; });
		ball.AddComponent<MeshRenderer>();
		Part(ball, "tail", Vector3.zero).SetActive(false);
		ball.AddComponent<MovePredict>();
		ball.AddComponent<Shoot>();
		ball.AddComponent<Ball>().door = goal;

		GameObject keeper = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("prefabs/Keeper"));
		keeper.name = "keeper";

		// the cameras: behind the ball (ForwardCam, the main one), from the sides and from the corners, each with
		// its light; the top-down rig; the effects' cameras. A corner camera sees the pitch across, from the goal's far
		// post to the touchline: the levels' side spots (ratio x 0.72) lie just inside the line.
		ACam forward = Cam<ForwardCam>("ForwardCam", new Vector3(0, 30, -2.76f), 0, goal, ball);
		forward.tag = "MainCamera";
		SideCam leftSide = Cam<SideCam>("LeftSideCam", new Vector3(-20.8f, 30, -4.7f), 20, goal, ball);
		SideCam rightSide = Cam<SideCam>("RightSideCam", new Vector3(20.8f, 30, -4.7f), -20, goal, ball);
		rightSide.isLeftCam = false;
		CornorCam leftCornor = Cam<CornorCam>("LeftCornorCam", new Vector3(-58.7f, 30, 45), 90, goal, ball);
		CornorCam rightCornor = Cam<CornorCam>("RightCornorCam", new Vector3(58.7f, 30, 45), -90, goal, ball);
		rightCornor.isLeftCam = false;
		GameObject rig = Root("CameraControl", new Vector3(0, 30, 20));
		Part(rig, "Camera", Vector3.zero).AddComponent<Camera>().orthographic = true;
		rig.AddComponent<CameraControl>().Set(c =>
		{
			c.door = goal; c.ball = ball;
			c.leftConnorCam = Part(rig, "LeftConnorCam", Vector3.zero).AddComponent<Camera>();
			c.rightConnorCam = Part(rig, "RightConnorCam", Vector3.zero).AddComponent<Camera>();
		});
		Root("ParticleCamera", Vector3.zero, "ParticleCamera").AddComponent<Camera>().enabled = false;
		Camera effectCam = Root("EffectCamera", Vector3.zero, "EffectCamera").AddComponent<Camera>().Set(c => { c.enabled = false; c.orthographic = true; });

		GameObject playerPrefab = Resources.Load<GameObject>("prefabs/Player");
		PutPlayer putPlayer = Root("PutPlayer", Vector3.zero).AddComponent<PutPlayer>().Set(p =>
		{
			p.ball = ball.transform; p.door = goal.transform; p.playerPrefab = playerPrefab; p.playerModelPrefab = Resources.Load<GameObject>("prefabs/PlayerModel");
		});
		Root("InitScene", Vector3.zero).AddComponent<InitScene>().Set(s =>
		{
			s.ball = ball; s.door = goal; s.keeper = keeper; s.putPlayer = putPlayer;
			s.forwardCam = forward; s.leftSideCam = leftSide; s.rightSideCam = rightSide; s.leftCornorCam = leftCornor; s.rightCornorCam = rightCornor;
		});

		// the judge, the players' shared view of the play, the recorder, the wind
		Root("GameStatus", Vector3.zero).AddComponent<GameStatus>();
		Root("CheckIsGameOver", Vector3.zero).AddComponent<CheckIsGameOver>().Set(c => { c.ball = ball; c.door = goal; });
		ReplayManager replayManager = Root("ReplayManager", Vector3.zero).AddComponent<ReplayManager>();
		replayManager.playerPrefab = playerPrefab;
		Root("WindAffectBall", Vector3.zero).AddComponent<WindAffectBall>().ball = ball;

		// the player's input: the drag that aims and shoots, the tutorial's finger
		GameObject drag = Root("DragBallDirection", Vector3.zero);
		drag.AddComponent<LineRenderer>();
		drag.AddComponent<DragBallDirtection>().Set(d => { d.ball = ball; d.arrow = Part(drag, "arrow", Vector3.zero); });
		drag.AddComponent<ShootDirection>();
		GameObject tuto = Root("DragBallTuto", Vector3.zero);
		Part(tuto, "TutoFinger", Vector3.zero).Set(f => { f.AddComponent<Animator>(); f.AddComponent<TutoFinger>(); });
		tuto.AddComponent<DragBallTuto>();

		// the screen
		GameObject canvas = Root("KickCanvas", Vector3.zero);
		canvas.AddComponent<Canvas>();
		canvas.AddComponent<GraphicRaycaster>();
		GameObject pause = Part(canvas, "PauseBtn", Vector3.zero);
		pause.AddComponent<Image>();
		pause.AddComponent<Button>();
		pause.AddComponent<PauseBtn>();
		GameObject progress = Part(canvas, "ChallengeProgress", Vector3.zero);
		for (int i = 1; i <= 5; i++) Part(progress, "dot" + i, new Vector3(i * 30, 0, 0)).AddComponent<Image>();
		Part(progress, "DotEffect", Vector3.zero).AddComponent<Image>();
		Part(progress, "frameEffect", Vector3.zero);
		Part(progress, "levelTxt", Vector3.zero).AddComponent<Text>();
		progress.AddComponent<ChallengeProgress>().Set(c => { c.winColor = Color.green; c.loseColor = Color.red; });
		GameObject arcade = Part(canvas, "ArcadeTxt", Vector3.zero);
		arcade.AddComponent<ArcadeTxt>().Set(a => { a.txt = arcade.AddComponent<Text>(); a._ani = arcade.AddComponent<Animator>(); });
		Part(canvas, "WindTuto", Vector3.zero).AddComponent<WindTuto>();
		Part(canvas, "ReviewPop", Vector3.zero).AddComponent<ReviewPop>();
		GameObject bullEyeBar = Part(canvas, "BullEyeProgress", Vector3.zero);
		bullEyeBar.AddComponent<BullEyeProgress>().barTrans = Part(bullEyeBar, "bar", Vector3.zero).transform;
		GameObject wind = Part(canvas, "WindPanel", Vector3.zero);
		wind.AddComponent<WindPanel>().Set(w => { w.arrow = Part(wind, "arrow", Vector3.zero); w.fan = Part(wind, "fan", Vector3.zero); });
		GameObject dis = Part(canvas, "DisTxt", Vector3.zero);
		Part(dis, "Text", Vector3.zero).AddComponent<Text>();
		dis.AddComponent<DisTxt>().Set(d => { d.ball = ball; d.door = goal; });
		GameObject cheer = Part(canvas, "CheerWhenGoal", Vector3.zero);
		cheer.AddComponent<CanvasGroup>();
		cheer.AddComponent<Animator>();
		cheer.AddComponent<CheerWhenGoal>();
		GameObject dragTuto = Part(canvas, "DragTutoUI", Vector3.zero);
		dragTuto.AddComponent<Image>();
		foreach (int i in new[] { 1, 3, 4 }) Part(dragTuto, "Text" + i, Vector3.zero).Set(t => { t.AddComponent<Text>(); t.SetActive(false); });
		dragTuto.AddComponent<DragTutoUI>();
		GameObject winParticle = Root("WinParticle", Vector3.zero);
		Part(winParticle, "particle", Vector3.zero).AddComponent<ParticleSystem>();
		winParticle.AddComponent<WinParticle>().effectCam = effectCam;

		ReplayScreen(replayManager, ball);

		foreach (GameObject root in roots) root.SetActive(true);
		roots.Clear();
	}

	// A replay's cameras (behind the ball, behind the goal, above), which wake only in a replay, and its screen: the slider
	// that scrubs over the one that shows the frame, pause, save, upload, like, the hint to tap for another camera; the
	// UI's camera, which tells a tap on a control from a tap on the pitch.
	static void ReplayScreen(ReplayManager manager, GameObject ball)
	{
		ReplayCamForward forward = ReplayCam<ReplayCamForward>("ReplayForwardCam", new Vector3(0, 20, 0), 30, 0);
		forward.targetTrans = ball.transform;
		ReplayCamBack back = ReplayCam<ReplayCamBack>("ReplayBackCam", new Vector3(0, 20, 80), 30, 180);
		back.targetTrans = ball.transform;
		ReplayCamTop top = ReplayCam<ReplayCamTop>("ReplayTopCam", new Vector3(0, 30, 30), 90, 0);
		top.targetTrans = ball.transform;
		Root("UICamera", Vector3.zero).AddComponent<Camera>().gameObject.AddComponent<UICamera>();
		GameObject screen = Root("ReplayUI", Vector3.zero);
		screen.AddComponent<Canvas>();
		screen.AddComponent<ReplayUI>().Set(u =>
		{
			u.manager = manager;
			u.camList = new List<Camera> { forward.GetComponent<Camera>(), back.GetComponent<Camera>(), top.GetComponent<Camera>() };
			u.showSlider = Control<Slider>(screen, "showSlider", 360, 60, 600);
			u.controlSlider = Control<Slider>(screen, "controlSlider", 360, 60, 600);
			u.playBtn = Control<Button>(screen, "playBtn", 60, 140, 90);
			u.playBtn.gameObject.AddComponent<Image>().sprite = u.pauseSprite = Resources.Load<Sprite>("ui/replay/pause");
			u.playSprite = Resources.Load<Sprite>("ui/replay/play");
			u.saveBtn = Control<Button>(screen, "saveBtn", 660, 140, 90);
			u.uploadBtn = Control<Button>(screen, "uploadBtn", 560, 140, 90);
			u.likeBtn = Control<Button>(screen, "likeBtn", 460, 140, 90);
		});
		Part(screen, "SwithReplayCamHint", new Vector3(360, 900, 0)).Set(h => { h.AddComponent<Text>().text = "Tap to switch the camera"; h.AddComponent<SwithReplayCamHint>(); });
	}

	static T ReplayCam<T>(string name, Vector3 pos, float pitch, float yaw) where T : ABaseCam
	{
		GameObject go = Root(name, pos);
		go.transform.rotation = Quaternion.Euler(pitch, yaw, 0);
		go.AddComponent<Camera>().Set(c => { c.orthographic = true; c.orthographicSize = 14; c.enabled = false; });
		go.AddComponent<ScreenScanLine>().enabled = false;
		return go.AddComponent<T>().Set(cam => cam.light = go.AddComponent<Light>());
	}

	// A control of a screen at x,y (pixels from the lower left corner), width pixels wide.
	static T Control<T>(GameObject screen, string name, float x, float y, float width) where T : Selectable
	{
		GameObject go = Part(screen, name, Vector3.zero);
		RectTransform rt = go.AddComponent<RectTransform>();
		rt.localPosition = new Vector3(x, y, 0);
		rt.sizeDelta = new Vector2(width, 90);
		return go.AddComponent<T>();
	}

	static GameObject Root(string name, Vector3 pos, string tag = null, string layer = null)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		go.transform.position = pos;
		if (tag != null) go.tag = tag;
		if (layer != null) go.layer = LayerMask.NameToLayer(layer);
		roots.Add(go);
		return go;
	}

	static GameObject Part(GameObject parent, string name, Vector3 localPos, string tag = null, string layer = null)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = localPos;
		if (tag != null) go.tag = tag;
		go.layer = layer != null ? LayerMask.NameToLayer(layer) : parent.layer;
		return go;
	}

	static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger = false) =>
		go.AddComponent<BoxCollider>().Set(b => { b.center = center; b.size = size; b.isTrigger = trigger; });

	// A post: the object the keeper runs to (tagged leftPost/rightPost) holding the bar the ball hits (tagged door).
	static void Post(GameObject goal, string name, float x) =>
		Part(Part(goal, name, new Vector3(x, 0, 0), name), "post", new Vector3(0, 1.25f, 0), "door").AddComponent<CapsuleCollider>().Set(c => { c.radius = 0.06f; c.height = 2.5f; });

	// An orthographic camera looking down 35 degrees, turned by yaw, with its light.
	static T Cam<T>(string name, Vector3 pos, float yaw, GameObject door, GameObject ball) where T : ACam
	{
		GameObject go = Root(name, pos);
		go.transform.rotation = Quaternion.Euler(35, yaw, 0);
		go.AddComponent<Camera>().Set(c => { c.orthographic = true; c.orthographicSize = 14; });
		return go.AddComponent<T>().Set(cam => { cam.door = door; cam.ball = ball; cam.light = go.AddComponent<Light>(); });
	}

	static T Set<T>(this T o, Action<T> set) { set(o); return o; }
}
