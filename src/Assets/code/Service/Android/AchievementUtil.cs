/*
 * Reports achievement progress to Google Play Games and opens the achievements screen. unlock and
 * increase both end in ReportAchievement, which does nothing while the local user is not
 * authenticated; increase also keeps a per-key count in AchievementIDS.ProgressDictionary mirrored
 * to PlayerPrefs.
 */
using GooglePlayGames;
using System.Collections.Generic;
using UnityEngine;
using GooglePlayGames.BasicApi;
using UnityEngine.Apple.ReplayKit;
using UnityEngine.SocialPlatforms;

public class AchievementUtil
{
    private Dictionary<string, int> progressDictionary = new Dictionary<string, int>();

    public static void unlock(string id)
    {
        ReportAchievement(id, 100);
    }

    public static void ReportAchievement(string id, float progressPercent)
    {
        if (!Social.localUser.authenticated)
        {
            return;
        }

        PlayGamesPlatform.Instance.ReportProgress(AchievementIDS.GpgIdMap[id], progressPercent, (bool result) =>
        {
            if (result)
            {
                Debug.Log("Reported achievement");
            }
            else
            {
                Debug.Log("Failed to report achievement");
            }
        });
    }

    public static void increase(string id, int num = 1)
    {
        if (!Social.localUser.authenticated)
        {
            return;
        }

        if (!AchievementIDS.ProgressDictionary.ContainsKey(id))
        {
            // Loaded from PlayerPrefs once per key per session, before the first increment, so the
            // count continues from earlier sessions; later calls use the cached value.
            AchievementIDS.ProgressDictionary[id] = PlayerPrefs.GetInt("AchievementProgress_" + id, 0);
        }
        AchievementIDS.ProgressDictionary[id] += num;
        PlayerPrefs.SetInt("AchievementProgress_" + id, AchievementIDS.ProgressDictionary[id]);
        PlayerPrefs.Save();
        // The cast comes before dividing to avoid integer division; 600 of 500 assists gives 120,
        // which is clamped to 100.
        float progress = (float)AchievementIDS.ProgressDictionary[id] / AchievementIDS.CountDictionary[id] * 100;
        if (progress > 100)
        {
            progress = 100;
        }
        ReportAchievement(id, progress);
    }

    public static void show()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            // Signs in first when needed and shows the screen only if sign-in succeeds.
            Social.localUser.Authenticate((bool b) =>
            {
                if (b)
                {
                    Social.ShowAchievementsUI();
                }
                else
                {
                    Debug.LogWarning("GameCenter is not ready");
                }
            });
        }
    }

    public static void clearAchivements()
    {
    }
}
