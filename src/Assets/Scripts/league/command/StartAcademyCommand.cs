using UnityEngine.SceneManagement;

//the academy (training): its generated levels (AcademyLevelManager) from the first, with the lives full, no goal and no rewind yet
public class StartAcademyCommand
{
	public void excute ()
	{
		GameSession.mode = GameMode.ACADEMY;
		GameSession.isReplay = false;
		GameSession.level = 1;
		GameSession.goalNum = 0;
		GameSession.retryTime = 0;
		GameSession.shownArcadeNewRecord = false;
		GameSession.resetLife ();
		AcademyLevelManager.reset ();
		SceneManager.LoadScene ("KickScene");
	}
}
