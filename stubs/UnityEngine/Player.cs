// Stand-in for UnityEngine (the engine is absent): the frame loop that the engine runs, with simulated time.
// The host (and the tests) drive it: Player.Frame() runs one frame; scenes are built by registered builders.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Player
	{
		static readonly List<GameObject> live = new List<GameObject>();
		static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static string pendingScene;
		internal static Scene activeScene;
		internal static bool inFixedStep;

		class InvokeEntry { public MonoBehaviour owner; public string method; public float at; public float repeat; }

		public static bool quitRequested { get; internal set; }

		public static void RegisterScene(string name, Action builder) => builders[name] = builder;
		public static bool HasScene(string name) => builders.ContainsKey(name);

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

		public static void Frame()
		{
			Time.frameCount++;
			// Every frame lasts exactly 1/60 s of unscaled time here, while Unity measures the
			// real time that passed.
			Time.unscaledDeltaTime = 1f / 60f;
			Time.deltaTimeValue = Time.unscaledDeltaTime * Time.timeScale;
			Time.scaledClock += Time.timeScale / 60.0;
			// Fixed steps catch up with scaled time with no limit per frame, unlike Unity, which
			// stops at Time.maximumDeltaTime.
			while (Time.fixedClock + Time.fixedDeltaTime <= Time.scaledClock + 1e-5)
			{
				Time.fixedClock += Time.fixedDeltaTime;
				inFixedStep = true;
				try
				{
					// A behaviour whose Start is still pending gets no FixedUpdate here, because
					// starts run only after the fixed steps; Unity calls Start before a
					// behaviour's first FixedUpdate.
					ForEachBehaviour(b => Messages.Call(b, "FixedUpdate"));
					Physics.Step(Time.fixedDeltaTime);
					Coroutines.Resume(1);
				}
				finally { inFixedStep = false; }
			}
			RunStarts();
			ForEachBehaviour(b => Messages.Call(b, "Update"));
			RunInvokes();
			Coroutines.Resume(0);
			RunStarts();
			ForEachBehaviour(b => Messages.Call(b, "LateUpdate"));
			Coroutines.Resume(2);
			foreach (var d in destroyQueue.ToArray())
				if (Time.timeValue >= d.at - 1e-6f) { destroyQueue.Remove(d); if (Object.Alive(d.obj)) DestroyNow(d.obj); }
			if (pendingScene != null) LoadPendingScene();
			Input.EndFrame();
		}

		static void ForEachBehaviour(Action<MonoBehaviour> act)
		{
			foreach (GameObject go in live.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour b && !b.destroyed && b.started && b.enabled && go.activeInHierarchy) act(b);
			}
		}

		static void RunStarts()
		{
			while (pendingStart.Count > 0)
			{
				var ready = pendingStart.Where(b => !b.destroyed && b.isActiveAndEnabled).ToList();
				if (ready.Count == 0) return;
				foreach (MonoBehaviour b in ready)
				{
					pendingStart.Remove(b);
					if (b.started || b.destroyed || !b.isActiveAndEnabled) continue;
					b.started = true;
					Messages.Call(b, "Start");
				}
			}
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.ToArray())
			{
				if (!invokes.Contains(e)) continue;
				if (!Object.Alive(e.owner)) { invokes.Remove(e); continue; }
				if (Time.timeValue + 1e-6f < e.at) continue;
				if (e.repeat >= 0f) e.at += Mathf.Max(e.repeat, 1e-4f); else invokes.Remove(e);
				if (!Messages.Call(e.owner, e.method)) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat) =>
			invokes.Add(new InvokeEntry { owner = owner, method = method, at = Time.timeValue + delay, repeat = repeat });
		internal static void CancelInvoke(MonoBehaviour owner, string method) => invokes.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));
		internal static bool IsInvoking(MonoBehaviour owner, string method) => invokes.Any(e => e.owner == (object)owner && (method == null || e.method == method));

		internal static void Register(GameObject go) => live.Add(go);
		internal static IEnumerable<GameObject> LiveObjects() => live.Where(g => !g.destroyed);
		public static IEnumerable<GameObject> RootObjects() => LiveObjects().Where(g => g.transform.parent == null).ToList();

		// Awake (after the placeholder fields of a prefab-made object are filled), then OnEnable; Start waits for the next phase.
		internal static void Wake(Component c)
		{
			if (!(c is MonoBehaviour b) || b.destroyed) return;
			if (!b.awoken)
			{
				b.awoken = true;
				Cloner.FillPlaceholders(b);
				Messages.Call(b, "Awake");
				if (b.destroyed || !b.gameObject.activeInHierarchy) return;
			}
			if (b.enabled && !b.onEnabled)
			{
				b.onEnabled = true;
				Messages.Call(b, "OnEnable");
			}
			if (!b.started && !pendingStart.Contains(b)) pendingStart.Add(b);
		}

		internal static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
			{
				if (!go.activeInHierarchy) return;
				Wake(c);
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b)
				{
					Coroutines.StopAll(b);
					if (b.onEnabled) { b.onEnabled = false; Messages.Call(b, "OnDisable"); }
				}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Deactivate(child.gameObject);
		}

		internal static void EnabledChanged(Behaviour beh)
		{
			if (!(beh is MonoBehaviour b)) return;
			if (b.enabled) Wake(b);
			else if (b.onEnabled) { b.onEnabled = false; Messages.Call(b, "OnDisable"); }
		}

		internal static void QueueDestroy(Object obj, float at) => destroyQueue.Add((obj, at));

		internal static void DestroyNow(Object obj)
		{
			switch (obj)
			{
				case GameObject go:
					bool wasActive = go.activeInHierarchy;
					foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
					foreach (Component c in go.components.ToArray()) DestroyComponent(c, wasActive);
					go.transform.DetachFromParent();
					go.destroyed = true;
					live.Remove(go);
					break;
				case Transform _:
					Debug.LogError("Destroying the transform component is not permitted.");
					break;
				case Component c:
					DestroyComponent(c, c.gameObject.activeInHierarchy);
					c.gameObject.components.Remove(c);
					break;
				default:
					obj.destroyed = true;
					break;
			}
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour b)
			{
				Coroutines.StopAll(b);
				invokes.RemoveAll(e => e.owner == (object)b);
				if (active && b.onEnabled) { b.onEnabled = false; Messages.Call(b, "OnDisable"); }
				if (b.awoken) Messages.Call(b, "OnDestroy");
				pendingStart.Remove(b);
			}
			c.destroyed = true;
		}

		internal static void RequestScene(string name)
		{
			if (!builders.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			pendingScene = name;
		}

		static void LoadPendingScene()
		{
			string name = pendingScene;
			pendingScene = null;
			foreach (GameObject go in RootObjects())
				if (!go.keptOnLoad && !go.destroyed) DestroyNow(go);
			destroyQueue.RemoveAll(d => !Object.Alive(d.obj));
			activeScene = new Scene(name);
			// Unity logs nothing when a scene loads; this stub does.
			Debug.Log("Scene loaded: " + name);
			builders[name]();
			SceneManager.RaiseSceneLoaded(activeScene);
		}

		// For the tests: everything goes, time starts again, saved preferences are read back from their file.
		public static void Reset()
		{
			foreach (GameObject go in live) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			live.Clear(); pendingStart.Clear(); destroyQueue.Clear(); invokes.Clear(); Coroutines.running.Clear();
			pendingScene = null; activeScene = default; quitRequested = false;
			Time.ResetClock();
			Input.Clear();
			PlayerPrefs.Reload();
			Resources.ClearCache();
			SceneManager.ClearHandlers();
		}
	}
}
