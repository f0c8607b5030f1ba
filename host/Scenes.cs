// The scene table: for each scene the game loads, the root objects with the components that the game expects there.
// This short table is the only scene content; no Unity scene files are written.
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
			new GameObject("SoundManager").AddComponent<AudioSource>().gameObject.AddComponent<SoundManager>();
			new GameObject("GPlayService").AddComponent<GPlayService>();
			new GameObject("ADManager").AddComponent<ADManager>();
			new GameObject("UAManager").AddComponent<UAManager>();
			var uiBg = new GameObject("UIBg").AddComponent<UIBg>();
			uiBg.cam = uiBg.gameObject.AddComponent<Camera>();
			uiBg.bg = new GameObject("bg").AddComponent<Image>();
			uiBg.bg.transform.SetParent(uiBg.transform);
			Object.Instantiate(Resources.Load<GameObject>("ui/StartPageView")).name = "StartPageView";
		});
		// the career's session: it shows the hub, the career's start, or nothing over a match being played
		Player.RegisterScene("LeagueScene", () => new GameObject("LeagueSession").AddComponent<LeagueSession>());
		Player.RegisterScene("KickScene", () => { });
	}
}
