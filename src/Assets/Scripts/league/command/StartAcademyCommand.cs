using UnityEngine.SceneManagement;

//the academy (training): its generated levels from the first, with the lives full and no goal yet
public class StartAcademyCommand
{
	public void excute ()
	{
		GameSession.mode = GameMode.ACADEMY;
		GameSession.isReplay = false;
		GameSession.level = 1;
		GameSession.goalNum = 0;
		GameSession.shownArcadeNewRecord = false;
		GameSession.resetLife ();
		AcademyLevelManager.reset ();
		SceneManager.LoadScene ("KickScene");
	}
}
