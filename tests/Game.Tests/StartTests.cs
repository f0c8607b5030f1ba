/*
 * Starts the game fresh and then again, checking the title scene, the default language 1 and that
 * a saved langID survives a restart.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstStartSetsTheLanguageAndLoadsTheTitleScene()
	{
		TestGame.Fresh();
		Host.Start();
		Player.Frames(2);
		Assert.Equal("StartScene", SceneManager.GetActiveScene().name);
		Assert.Equal(1, PlayerPrefs.GetInt("langID"));
		Assert.Equal(1, LM.CURRENT_LANG);
		Assert.Equal("OK", LM.getText("ok"));
	}

	[Fact]
	public void ASavedLanguageIsKeptAtTheNextStart()
	{
		TestGame.Fresh();
		Host.Start();
		PlayerPrefs.SetInt("langID", 3);
		TestGame.Restart();
		Player.Frame();
		Assert.Equal(3, LM.CURRENT_LANG);
		// A key with no text comes back prefixed with UD-.
		Assert.Equal("UD-noSuchKey", LM.getText("noSuchKey"));
	}
}
