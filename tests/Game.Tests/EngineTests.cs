/*
 * Checks the engine rules the game's scripts depend on, using the test player's frame stepping.
 * These rules are the order of MonoBehaviour messages, deferred Destroy, WaitForSeconds under
 * Time.timeScale, scene loads with DontDestroyOnLoad, and prefab instantiation. It also checks
 * that PlayerPrefs survive Player.Reset and how XMLParser's indexed paths work.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using XmlParser;
using Xunit;

// The engine stand-in's rules that the game's scripts rest on.
public class EngineTests
{
	/// <summary>
	/// This list is static, so every Probe writes to the same list. Each test clears it after
	/// Fresh, before adding a Probe.
	/// </summary>
	public static List<string> log = new List<string>();

	class Probe : MonoBehaviour
	{
		void Awake() => log.Add("Awake");
		void OnEnable() => log.Add("OnEnable");
		void Start() => log.Add("Start");
		void Update() => log.Add("Update");
		void LateUpdate() => log.Add("LateUpdate");
		void OnDisable() => log.Add("OnDisable");
		void OnDestroy() => log.Add("OnDestroy");
		public IEnumerator Wait(float seconds) { yield return new WaitForSeconds(seconds); log.Add("waited"); }
	}

	[Fact]
	public void MessagesComeInUnityOrderAndDestroyWaitsForTheEndOfTheFrame()
	{
		TestGame.Fresh(); log.Clear();
		var go = new GameObject("probe");
		go.AddComponent<Probe>();
		// Awake and OnEnable have already run inside AddComponent, before any frame.
		Assert.Equal(new[] { "Awake", "OnEnable" }, log);
		Player.Frame();
		Assert.Equal(new[] { "Awake", "OnEnable", "Start", "Update", "LateUpdate" }, log);
		Object.Destroy(go);
		// Destroy only marks the object. It still compares as non-null until the frame ends, when
		// OnDisable and OnDestroy run.
		Assert.True(go != null);
		Player.Frame();
		Assert.True(go == null);
		Assert.Equal(new[] { "OnDisable", "OnDestroy" }, log.GetRange(log.Count - 2, 2));
	}

	[Fact]
	public void WaitForSecondsFollowsScaledTime()
	{
		TestGame.Fresh(); log.Clear();
		var probe = new GameObject("probe").AddComponent<Probe>();
		probe.StartCoroutine(probe.Wait(0.5f));
		// 29 frames stay short of the 0.5 s wait. With timeScale 0, sixty more frames add no
		// scaled time, and two frames at scale 1 complete it.
		Player.Frames(29);
		Assert.DoesNotContain("waited", log);
		Time.timeScale = 0f;
		Player.Frames(60);
		Assert.DoesNotContain("waited", log);
		Time.timeScale = 1f;
		Player.Frames(2);
		Assert.Contains("waited", log);
	}

	[Fact]
	public void ASceneLoadKeepsOnlyDontDestroyOnLoadObjects()
	{
		TestGame.Fresh();
		Player.RegisterScene("Empty", () => new GameObject("built"));
		var kept = new GameObject("kept");
		Object.DontDestroyOnLoad(kept);
		var gone = new GameObject("gone");
		SceneManager.LoadScene("Empty");
		Player.Frame();
		Assert.Equal("Empty", SceneManager.GetActiveScene().name);
		Assert.True(kept != null);
		Assert.True(gone == null);
		Assert.NotNull(GameObject.Find("built"));
	}

	[Fact]
	public void PrefabInstancesMakeTheChildrenAndComponentsThatTheirPrefabHeld()
	{
		TestGame.Fresh();
		var view = Object.Instantiate(Resources.Load<GameObject>("ui/Alert2"));
		Assert.NotNull(view.GetComponent<Alert2>());
		Assert.NotNull(view.transform.Find("Panel/Text").GetComponent<TMPro.TextMeshProUGUI>());
		var plain = new GameObject("plain");
		Assert.Null(plain.transform.Find("Panel"));
		Assert.Null(plain.GetComponent<Alert2>());
	}

	[Fact]
	public void PlayerPrefsSurviveARestart()
	{
		TestGame.Fresh();
		PlayerPrefs.SetString("name", "a\tb");
		PlayerPrefs.SetFloat("vol", 0.25f);
		// Reset stands for a restart: stored strings keep tab characters, floats are exact, and a
		// missing key returns the default given.
		Player.Reset();
		Assert.Equal("a\tb", PlayerPrefs.GetString("name"));
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("vol"));
		Assert.Equal(7, PlayerPrefs.GetInt("missing", 7));
	}

	[Fact]
	public void XmlParserFollowsIndexedPaths()
	{
		XMLNode root = new XMLParser().Parse("<Items><item><id>1</id></item><item><id>2</id><name>b</name></item></Items>");
		// Paths alternate a node name and an index, and "_text" gives a node's text.
		// "Items>0>item" lists both item nodes, and a missing name node gives null.
		XMLNodeList items = root.GetNodeList("Items>0>item");
		Assert.Equal(2, items.Count);
		Assert.Equal("2", ((XMLNode)items[1]).GetValue("id>0>_text"));
		Assert.Equal("b", root.GetValue("Items>0>item>1>name>0>_text"));
		Assert.Null(((XMLNode)items[0]).GetValue("name>0>_text"));
	}
}
