using UnityEngine.SceneManagement;

//a chance of the live match in the kick scene, on the level that LeagueLevelManager.generate made for it
public class StartLeagueKickCommand
{
	public void excute (bool showLoading)
	{
		GameSession.mode = GameMode.LEAGUE;
		GameSession.isReplay = false;
		if (showLoading) {
			StageLoading.create ();
		}
		SceneManager.LoadScene ("KickScene");
	}
}
