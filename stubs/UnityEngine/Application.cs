// Stand-in for UnityEngine (the engine is absent): Application, Time, Screen, Debug, Input, SystemInfo and their enums.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
	public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Korean = 23, Polish = 27, Portuguese = 28, Russian = 30, Spanish = 34, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }
	public enum LogType { Error, Assert, Warning, Log, Exception }
	public delegate void LogCallback(string condition, string stackTrace, LogType type);

	public static class Application
	{
		/// <summary>
		/// Fixed here on any machine; Unity reports the real platform, bundle identifier and
		/// version.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static bool isEditor => false;
		public static bool isMobilePlatform => false;
		public static string identifier => "com.example.kickgame";
		public static string version => "1.0.0";
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		public static event LogCallback logMessageReceived;

		public static SystemLanguage systemLanguage
		{
			get
			{
				CultureInfo c = CultureInfo.CurrentUICulture;
				switch (c.TwoLetterISOLanguageName)
				{
					case "zh": return c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
					case "es": return SystemLanguage.Spanish;
					case "pt": return SystemLanguage.Portuguese;
					case "it": return SystemLanguage.Italian;
					case "fr": return SystemLanguage.French;
					case "de": return SystemLanguage.German;
					case "pl": return SystemLanguage.Polish;
					case "ja": return SystemLanguage.Japanese;
					case "ko": return SystemLanguage.Korean;
					case "ru": return SystemLanguage.Russian;
					// Any other culture counts as English here; Unity reports the system's own
					// language, or Unknown.
					default: return SystemLanguage.English;
				}
			}
		}

		// The folder named by GAME_DATA_DIR (default: a folder under the user's home).
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".kickgame");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		public static string temporaryCachePath
		{
			get { string dir = Path.Combine(persistentDataPath, "cache"); Directory.CreateDirectory(dir); return dir; }
		}

		/// <summary>
		/// Only logs and sets a flag for the frame loop; Unity's Quit closes the player.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); Player.quitRequested = true; }
		/// <summary>
		/// Only logged: no browser opens, unlike Unity.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL " + url);

		internal static void RaiseLog(string message, string stack, LogType type) => logMessageReceived?.Invoke(message, stack, type);
	}

	public static class Time
	{
		internal static float deltaTimeValue;
		// the clocks come from the frames (the scaled ones summed in double): a long run does not drift
		internal static double scaledClock, fixedClock;
		internal static float timeValue => (float)scaledClock;
		public static float time => Player.inFixedStep ? fixedTime : timeValue;
		public static float deltaTime => Player.inFixedStep ? fixedDeltaTime : deltaTimeValue;
		public static float unscaledDeltaTime { get; internal set; }
		/// <summary>
		/// Both count frames at 60 per second, not the wall clock that Unity reads.
		/// </summary>
		public static float unscaledTime => frameCount / 60f;
		public static float realtimeSinceStartup => frameCount / 60f;
		public static float fixedTime => (float)fixedClock;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }

		internal static void ResetClock()
		{
			deltaTimeValue = unscaledDeltaTime = 0f;
			scaledClock = fixedClock = 0;
			frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f;
		}
	}

	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class Screen
	{
		/// <summary>
		/// Settable and fixed at 1280 by 720 here; Unity's Screen.width and height are read-only
		/// and report the real window.
		/// </summary>
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				uint h = 2166136261;
				foreach (char ch in Environment.MachineName + "/" + Environment.UserName) h = (h ^ ch) * 16777619;
				return h.ToString("x8") + "00000000000000000000000000000000".Substring(8);
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Write(LogType.Log, message);
		/// <summary>
		/// The context object is ignored here; Unity uses it to point at that object in the editor.
		/// </summary>
		public static void Log(object message, Object context) => Write(LogType.Log, message);
		public static void LogWarning(object message) => Write(LogType.Warning, message);
		public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
		public static void LogError(object message) => Write(LogType.Error, message);
		public static void LogError(object message, Object context) => Write(LogType.Error, message);
		public static void LogException(Exception exception) => Write(LogType.Exception, exception);
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

		static void Write(LogType type, object message)
		{
			string text = message is Exception e ? e.GetType().Name + ": " + e.Message : message?.ToString() ?? "Null";
			string stack = message is Exception ex ? ex.StackTrace ?? "" : "";
			string prefix = type == LogType.Log ? "log: " : type == LogType.Warning ? "warning: " : type == LogType.Exception ? "exception: " : "error: ";
			Console.WriteLine(prefix + text + (stack.Length > 0 ? "\n" + stack : ""));
			Application.RaiseLog(text, stack, type);
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		Mouse0 = 323, Mouse1, Mouse2
	}

	// Fed by the host (its key, drag and click commands): what the player does with the mouse and the keys.
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly bool[] buttons = new bool[3], buttonsDown = new bool[3], buttonsUp = new bool[3];

		public static Vector3 mousePosition { get; private set; }
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetMouseButton(int button) => buttons[button];
		public static bool GetMouseButtonDown(int button) => buttonsDown[button];
		public static bool GetMouseButtonUp(int button) => buttonsUp[button];
		public static bool anyKeyDown => down.Count > 0 || Array.IndexOf(buttonsDown, true) >= 0;

		// The host's side: a key pressed for the next frame; the mouse moved, pressed or released.
		public static void PressKey(KeyCode key) { held.Add(key); down.Add(key); }
		public static void ReleaseKey(KeyCode key) { if (held.Remove(key)) up.Add(key); }
		public static void SetMouse(Vector3 position) => mousePosition = position;
		public static void SetMouseButton(int button, bool pressed)
		{
			if (buttons[button] == pressed) return;
			buttons[button] = pressed;
			if (pressed) buttonsDown[button] = true; else buttonsUp[button] = true;
		}

		internal static void EndFrame()
		{
			// A key the host presses counts as held only in the frame it went down, while Unity's
			// GetKey stays true until release.
			foreach (KeyCode k in down) held.Remove(k);
			down.Clear(); up.Clear();
			Array.Clear(buttonsDown, 0, 3); Array.Clear(buttonsUp, 0, 3);
		}
		internal static void Clear() { EndFrame(); held.Clear(); Array.Clear(buttons, 0, 3); mousePosition = Vector3.zero; }
	}
}
