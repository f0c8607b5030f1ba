/*
 * Shows a one-time submit-score hint. It stays hidden for a player with no goals in season one or
 * earlier, and is hidden for good once tapped.
 */
using UnityEngine;

public class SumbitScoreHint : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        if (CookieForLeague.currentLeagueData.playerGoals <= 0 && CookieForLeague.currentLeagueData.season <=1)
        {
            gameObject.SetActive(false);
        }
        else
        {
            refresh();
        }
	}

    void refresh()
    {
        if (Cookie.submitScoreHint)
        {
            gameObject.SetActive(false);
        }
    }

    public void onClick()
    {
        Cookie.submitScoreHint = true;
        refresh();
    }

}
