// The host's commands: run frames, press the game's buttons (call), type into fields, press keys, add components, show the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
	// Registers the scene table and loads the host's own first scene, which holds InitApplication.
	public static void Start()
	{
		// the game is played upright, on a phone's screen
		Screen.width = 720;
		Screen.height = 1280;
		Scenes.Register();
		Prefabs.Register();
		SceneManager.LoadScene(Scenes.First);
		Player.Frame();
	}

	public static string Run(string line)
	{
		string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (words[0])
			{
				case "frames":
					int n = int.Parse(words[1]);
					Player.Frames(n);
					return "ran " + n + " frames; scene " + SceneManager.GetActiveScene().name;
				case "call": return Call(words[1], words.Skip(2).ToArray());
				case "drag": return Drag(words.Skip(1).Take(4).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray());
				case "add": return Add(words.Skip(1).ToArray());
				case "keep":
					Component kept = (Component)UnityEngine.Object.FindObjectOfType(GameType(words[1]));
					if (kept == null) return "no active " + words[1];
					UnityEngine.Object.DontDestroyOnLoad(kept.gameObject);
					return "kept " + kept.name;
				case "type": return TypeInto(words[1], line.Trim().Split(new[] { ' ' }, 3).ElementAtOrDefault(2) ?? "");
				case "key":
					KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
					Input.PressKey(key);
					Player.Frame();
					return "pressed " + key;
				case "show": return Show();
				case "quit": Application.Quit(); return "quit";
				default: return "unknown command: " + words[0];
			}
		}
		catch (Exception e)
		{
			if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
			return "error: " + e.GetType().Name + ": " + e.Message;
		}
	}

	static Type GameType(string name) =>
		typeof(InitApplication).Assembly.GetType(name) ?? typeof(UnityEngine.Object).Assembly.GetTypes().FirstOrDefault(t => t.Name == name)
		?? throw new ArgumentException("no type " + name);

	// As a button wired in the editor does: a public method on the active component of that type; a static method (a
	// view's create) needs no component, and a method of a class that is no component (a command) runs on a new one.
	static object last;

	// Type#N is the N-th (from 0) active component of that type in the order show prints them, e.g. a list's rows.
	static string Call(string target, string[] args)
	{
		int dot = target.LastIndexOf('.');
		string[] typeAndIndex = target.Substring(0, dot).Split('#');
		Type type = GameType(typeAndIndex[0]);
		string method = target.Substring(dot + 1);
		MethodInfo m = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
			.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length)
			?? throw new ArgumentException("no public " + type.Name + "." + method + " with " + args.Length + " arguments");
		object component = m.IsStatic ? null : !typeof(Component).IsAssignableFrom(type) ? Activator.CreateInstance(type)
			: typeAndIndex.Length == 1 ? UnityEngine.Object.FindObjectOfType(type)
			: Player.RootObjects().SelectMany(g => g.GetComponentsInChildren<Component>()).Where(type.IsInstanceOfType).ElementAtOrDefault(int.Parse(typeAndIndex[1]));
		if (!m.IsStatic && component == null) return "no active " + type.Name;
		object[] values = m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
		object result = m.Invoke(component, values);
		if (m.ReturnType != typeof(void)) last = result;
		return "called " + type.Name + "." + method + (m.ReturnType == typeof(void) ? "" : " -> " + result);
	}

	// A finger on the screen: pressed at the first point, moved to the second over some frames, lifted there.
	static string Drag(float[] p)
	{
		const int steps = 12;
		Vector3 from = new Vector3(p[0], p[1], 0), to = new Vector3(p[2], p[3], 0);
		Input.SetMouse(from);
		Input.SetMouseButton(0, true);
		Player.Frame();
		for (int i = 1; i <= steps; i++)
		{
			Input.SetMouse(Vector3.Lerp(from, to, i / (float)steps));
			Player.Frame();
		}
		Input.SetMouseButton(0, false);
		Player.Frame();
		return string.Format(CultureInfo.InvariantCulture, "dragged from {0},{1} to {2},{3}", p[0], p[1], p[2], p[3]);
	}

	static object Convert(string value, Type type)
	{
		if (value == "null" && !type.IsValueType) return null;
		if (type == typeof(string)) return value;
		if (value == "null" && !type.IsValueType) return null; // e.g. no callback
		if (value == "_") return last; // what the last call returned
		if (type.IsEnum) return Enum.Parse(type, value);
		// an object of the game's (e.g. a command's condition): its fields from "name=value,name=value"
		if (type.IsClass && type.Assembly == typeof(InitApplication).Assembly)
		{
			object o = Activator.CreateInstance(type);
			foreach (string[] pair in value.Split(',').Select(p => p.Split('=')))
			{
				FieldInfo f = type.GetField(pair[0]) ?? throw new ArgumentException("no field " + type.Name + "." + pair[0]);
				f.SetValue(o, Convert(pair[1], f.FieldType));
			}
			return o;
		}
		return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
	}

	// Game components on one new object, as a scene or a prefab would hold them together.
	static string Add(string[] typeNames)
	{
		var go = new GameObject(typeNames[0]);
		foreach (string name in typeNames) go.AddComponent(GameType(name));
		return "added " + string.Join(" ", typeNames);
	}

	// As a user's typing: the text of the InputField at a path from a root object (its change raised), then the end of the edit.
	static string TypeInto(string path, string text)
	{
		string[] parts = path.Split(new[] { '/' }, 2);
		GameObject root = Player.RootObjects().FirstOrDefault(g => g.name == parts[0] && g.activeInHierarchy);
		Transform t = root == null ? null : parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
		InputField field = t != null && t.gameObject.activeInHierarchy ? t.GetComponent<InputField>() : null;
		if (field == null) return "no active InputField at " + path;
		if (!field.interactable) return "the InputField at " + path + " is not interactable";
		field.text = text;
		field.onEndEdit.Invoke(field.text);
		return "typed \"" + text + "\" into " + path;
	}

	// What the screen would show: the active objects, with what they display.
	public static string Show()
	{
		var sb = new StringBuilder("scene " + SceneManager.GetActiveScene().name);
		foreach (GameObject root in Player.RootObjects())
			if (root.activeInHierarchy) ShowObject(root.transform, 1, sb);
		return sb.ToString();
	}

	static void ShowObject(Transform t, int depth, StringBuilder sb)
	{
		string shown = string.Join(" ", t.gameObject.GetComponents<Component>().Select(Describe).Where(s => s != null));
		if (depth == 1 || shown.Length > 0) sb.Append('\n').Append(new string(' ', depth * 2)).Append(Path(t)).Append(shown.Length > 0 ? ": " + shown : "");
		foreach (Transform child in t)
			if (child.gameObject.activeSelf) ShowObject(child, depth + 1, sb);
	}

	static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

	// Each kind of component that shows something on screen says what it shows.
	public static string Describe(Component c)
	{
		if (c is Behaviour b && !b.enabled) return null;
		switch (c)
		{
			case Text t: return Quote(t.text);
			case TextMeshProUGUI t: return Quote(t.text);
			case Image i: return i.sprite != null ? "image " + i.sprite.name : null;
			case Slider s: return string.Format(CultureInfo.InvariantCulture, "slider {0:0.##} in {1:0.##}..{2:0.##}", s.value, s.minValue, s.maxValue);
			case InputField f: return "input \"" + f.text + "\"";
			case Button btn: return btn.interactable ? "[button]" : "[button, not interactable]";
			case Ball _: case BullEye _: return At(c.transform.position);
			case APlayer _: return At(c.transform.position) + string.Concat(c.GetComponents<BaseAI>().Select(ai => ", " + ai.GetType().Name));
			case ShowWhenHaveEvent _: case ShowWhenHaveActivity _: return c.GetComponent<CanvasGroup>().alpha > 0 ? "badge" : null;
			case ReplayManager r when GameSession.isReplay: return "replay frame " + r.currentFrame + " of " + ReplayManager.data.frames.Count + ", ball " + At(KickSceneObjects.ball.transform.position);
			default: return null;
		}
	}

	// Where a thing of the kick scene stands on the pitch, and where the scene's camera shows it (screen pixels).
	static string At(Vector3 p)
	{
		string s = string.Format(CultureInfo.InvariantCulture, "at {0:0.##},{1:0.##},{2:0.##}", p.x, p.y, p.z);
		Camera cam = InitScene.instance != null ? InitScene.instance.enableCam.GetComponent<Camera>() : null;
		if (cam == null) return s;
		Vector3 screen = cam.WorldToScreenPoint(p);
		return s + string.Format(CultureInfo.InvariantCulture, ", on screen {0:0},{1:0}", screen.x, screen.y);
	}

	static string Quote(string text) => text.Length == 0 ? null : "\"" + text.Replace("\n", "\\n") + "\"";
}
