/*
 * Keeps the team-info hint visible only if it has not been dismissed and the current league round
 * is at least 8. Clicking records the dismissal.
 */
using UnityEngine;

public class CanSeeTeamInfoHint:MonoBehaviour
{
	void Start()
	{
		if(Cookie.teamInfoHint)
		{
			gameObject.SetActive(false);
			return;
		}
		if(CookieForLeague.currentLeagueData != null)
		{
			if(CookieForLeague.currentLeagueData.round >= 8)
			{
				return;
			}
		}
		gameObject.SetActive(false);
	}

	public void onClick()
	{
		Cookie.teamInfoHint = true;
		gameObject.SetActive(false);
	}
}
