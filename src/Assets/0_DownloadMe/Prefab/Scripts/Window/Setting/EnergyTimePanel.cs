/*
 * Shows the time left in a day-long window that starts at the league's noLimitEnergyStartTime,
 * writing it to the Text child from Update once more than a second has passed since _startTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnergyTimePanel:MonoBehaviour
{
	float _startTime = 0;

	private void Update()
	{
		if (Time.time - _startTime > 1)
		{
			tick();
		}
	}

	public void tick()
	{
		if (GMTTimer.instance == null || CookieForLeague.currentLeagueData == null)
        {
			return;
		}

		double right = GMTTimer.instance.nowLocalSeconds - CookieForLeague.currentLeagueData.noLimitEnergyStartTime;

		double left = TimeUtil.SECONDS_IN_DAY - right;
		transform.Find("Text").GetComponent<Text>().text = TimeUtil.GetTimeString((long)left);
	}
}
