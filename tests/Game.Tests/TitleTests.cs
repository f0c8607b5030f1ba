/*
 * Tests the title screen by starting or restarting the host, stepping frames and then reading the
 * views. The first test checks that continue and load are enabled only once a career is saved. It
 * also checks the quit prompt on Escape, the move into LeagueScene and that clearing the cache
 * forgets the career. The second test checks that a chosen language changes the texts and is still
 * set after a restart on the same data folder.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TitleTests
{
	/// <summary>
	/// The info line is the saved player's name, two spaces, then season and round, as in "Hunter
	/// Season 1, round 1".
	/// </summary>
	static string Info(StartPageView title) => title.continueBtn.transform.Find("Panel/infoTxt").GetComponent<TextMeshProUGUI>().text;

	[Fact]
	public void TheTitleContinuesOrLoadsOnlyASavedCareer()
	{
		TestGame.Fresh();
		Host.Start();
		Player.Frames(5);
		var title = StartPageView.instance;
		Assert.Equal("v 1.0.0", title.transform.Find("Panel/verTxt").GetComponent<Text>().text);
		Assert.False(title.continueBtn.interactable || title.loadBtn.interactable);
		Host.Run("call StartPageView.onContinue");
		Player.Frames(70);
		// The same title instance is still shown after 70 frames, so continuing without a save
		// opened nothing.
		Assert.True(StartPageView.instance == title);

		WorldSimulator.initLeague(0, 45, 10015, "Hunter");
		CookieForLeague.clearCurrentLeagueData();
		Career.Saved();
		TestGame.Restart();
		Player.Frames(5);
		title = StartPageView.instance;
		Assert.True(title.continueBtn.interactable && title.loadBtn.interactable);
		Assert.Equal("Hunter  Season 1, round 1", Info(title));
		// The first Escape opens the quit prompt and the second closes it without quitting.
		Host.Run("key Escape");
		Player.Frame();
		Assert.Equal("Do you want to quit the game?", Object.FindObjectOfType<QuitAlert>().transform.Find("Panel/Text").GetComponent<TextMeshProUGUI>().text);
		Host.Run("key Escape");
		Player.Frame();
		Assert.True(Object.FindObjectOfType<QuitAlert>() == null && !Player.quitRequested);

		Host.Run("call StartPageView.onContinue");
		Player.Frames(70);
		Assert.Equal("LeagueScene", SceneManager.GetActiveScene().name);
		Assert.Equal("Hunter", CookieForLeague.currentLeagueData.myPlayerName);
		Assert.True(LeagueMainView.instance != null);

		// clearing the cache forgets the last career: the next start offers none
		StartPageView.create().clearCache();
		// The in-memory career is dropped too, so the restart sees only what is on disk.
		CookieForLeague.clearCurrentLeagueData();
		TestGame.Restart();
		Player.Frames(5);
		Assert.False(StartPageView.instance.continueBtn.interactable);
	}

	[Fact]
	public void ASwitchedLanguageChangesTheTextsAndOutlivesARestart()
	{
		TestGame.Fresh();
		WorldSimulator.initLeague(0, 45, 10015, "Hunter");
		CookieForLeague.clearCurrentLeagueData();
		Career.Saved();
		Host.Start();
		Player.Frames(5);
		Host.Run("call OtherBtns.goChooseLang");
		Player.Frames(70);
		Assert.Equal(5, Object.FindObjectOfType<ChooseLangView>().GetComponentsInChildren<LangRender>().Length);
		Host.Run("call ChooseLangView.onChooseLang 3");
		Player.Frames(70);
		Assert.Equal("Salir del juego", LM.getText("quitGame"));
		Assert.Equal("Hunter  Temporada 1, jornada 1", Info(StartPageView.instance));

		// CURRENT_LANG is reset to 1 in memory, so reading 3 after the restart proves the choice
		// was stored.
		LM.CURRENT_LANG = 1;
		TestGame.Restart();
		Player.Frames(5);
		Assert.Equal(3, LM.CURRENT_LANG);
		Assert.Equal("Hunter  Temporada 1, jornada 1", Info(StartPageView.instance));
	}
}
