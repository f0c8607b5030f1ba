using UnityEngine;
using UnityEngine.SceneManagement;

//the end of the challenge's tutorial: the page's stars, shown and saved as the next-level view does (they open the
//career), and the way into the career
public class TutoFinishedView : NextLevelView
{
	public static new TutoFinishedView create ()
	{
		GameObject prefab = Resources.Load<GameObject> ("ui/TutoFinishedView");
		return GameObject.Instantiate (prefab).GetComponent<TutoFinishedView> ();
	}

	public void onContinue ()
	{
		CookieForLeague.clearCurrentLeagueData ();
		SceneManager.LoadScene ("LeagueScene");
	}
}
