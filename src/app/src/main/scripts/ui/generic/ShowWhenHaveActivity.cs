/*
 * Shows a badge while any activity is pending, polling every two seconds. Start hides it by
 * setting the CanvasGroup alpha to zero. After a 0.1 s delay, tick sets the alpha to 1 whenever a
 * coin kick, a daily award or an event is available.
 */
using System.Collections;
using UnityEngine;

public class ShowWhenHaveActivity : MonoBehaviour
{
    CanvasGroup _canvasGroup;

    void Start()
    {
        _canvasGroup = GetComponent<CanvasGroup>();
        _canvasGroup.alpha = 0;

        StartCoroutine(tick());
    }

    IEnumerator tick()
    {
        yield return new WaitForSeconds(0.1f);
        while (true)
        {
            bool haveActivity = haveCoinKick || haveDailyAward || EventUtil.haveEvent;
            _canvasGroup.alpha = haveActivity ? 1 : 0;
            yield return new WaitForSeconds(2);
        }
    }

    bool haveCoinKick
    {
        get
        {
            if (!GMTTimer.instance.isReady)
                return false;

            LeagueStatusVO league = CookieForLeague.currentLeagueData;
            // Both checks report nothing before the server clock is ready, or during rounds 1 to 3
            // of season 1.
            if (league.season == 1 && league.round <= 3)
                return false;

            // Seconds left of a 24-hour (86400 s) cooldown since the last train time; for example,
            // 90000 s elapsed gives -3600, so a coin kick is available.
            double time = 24 * 3600 - (GMTTimer.instance.nowServerSeconds - league.lastTrainTime);

            return time <= 0;
        }
    }

    bool haveDailyAward
    {
        get
        {
            if (!GMTTimer.instance.isReady)
                return false;

            LeagueStatusVO league = CookieForLeague.currentLeagueData;
            if (league.season == 1 && league.round <= 3)
                return false;

            double time = 24 * 3600 - (GMTTimer.instance.nowServerSeconds - league.lastGotDailyAwardTime);

            return time <= 0;
        }
    }

}
