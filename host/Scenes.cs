// The scene table: for each scene the game loads, the root objects with the components that the game expects there.
// This short table is the only scene content; no Unity scene files are written.
using UnityEngine;

public static class Scenes
{
	public const string First = "Init";

	public static void Register()
	{
		Player.RegisterScene(First, () => new GameObject("InitApplication").AddComponent<InitApplication>());
		Player.RegisterScene("StartScene", () => { });
		Player.RegisterScene("LeagueScene", () => { });
		Player.RegisterScene("KickScene", () => { });
	}
}
