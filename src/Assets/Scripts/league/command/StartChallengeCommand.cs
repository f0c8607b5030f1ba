using UnityEngine.SceneManagement;

//a page of the challenge: its first level in the kick scene, with the lives full and no result yet
public class StartChallengeCommand
{
	public void excute (int page)
	{
		GameSession.mode = GameMode.CHALLENGE;
		GameSession.isReplay = false;
		GameSession.level = LevelManager.instance.getDataByPage (page) [0].level;
		GameSession.challengeResult.Clear ();
		GameSession.resetLife ();
		SceneManager.LoadScene ("KickScene");
	}
}
