// The scene table: for each scene the game loads, the root objects with the components that the game expects there.
// This short table is the only scene content; no Unity scene files are written.
using UnityEngine;

public static class Scenes
{
	public const string First = "Init";

	public static void Register()
	{
		Player.RegisterScene(First, () => { new GameObject("InitApplication").AddComponent<InitApplication>(); Keep("Purchaser"); });
		Player.RegisterScene("StartScene", () => { });
		Player.RegisterScene("LeagueScene", () => { });
		Player.RegisterScene("KickScene", () => { });
	}

	// A singleton that the game keeps across scenes (DontDestroyOnLoad in its Awake), by its class's name: until its file
	// compiles (it may wait for other files) the scene goes without it.
	static void Keep(string name)
	{
		if (typeof(InitApplication).Assembly.GetType(name) is System.Type t) new GameObject(name).AddComponent(t);
	}
}
