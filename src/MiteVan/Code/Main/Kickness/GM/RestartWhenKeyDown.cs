/*
 * Debug keys for restarting or skipping kicks, used only in the editor; elsewhere the component
 * disables itself in Start, so Update never runs. Nothing responds in replay mode. Space resets
 * level state and reloads the kick scene. In league mode with league data, Space also clears the
 * match buffs, advances the random start value and generates a new easy level with a normal or
 * dribble kick. N moves to the next academy level, S toggles the shot flag and G starts a league
 * kick as a retry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RestartWhenKeyDown : MonoBehaviour
{
    private void Start()
    {
        if (!Application.isEditor)
        {
            base.enabled = false;
        }
    }

    private void Update()
    {
        if (GameSession.mode == GameMode.REPLAY)
        {
            return;
        }
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (GameSession.mode == GameMode.ACADEMY)
            {
                AcademyLevelManager.reset();
            }
            if (CookieForLeague.currentLeagueData != null && GameSession.mode == GameMode.LEAGUE)
            {
                MatchSession.instance.keeperLoseBuffWorked = (MatchSession.instance.defenderLoseBuffWorked = false);
                List<KickType> list = new List<KickType>
                {
                    KickType.NORMAL,
                    KickType.DRIBBLE
                };
                GameSession.shownBullEye = false;
                Randomor.startValue++;
                // Random.Range with int bounds excludes the upper bound, so the index is 0 or 1.
                LeagueLevelManager.generate(new LevelDataCondition
                {
                    kickType = list[UnityEngine.Random.Range(0, list.Count)],
                    isEasyShoot = true,
                    isGT = true
                });
            }
            LevelManager.instance.reset();
            Time.timeScale = 1f;
            SceneManager.LoadScene("KickScene");
        }
        if (Input.GetKeyDown(KeyCode.N))
        {
            AcademyLevelManager.reset();
            GameSession.level++;
            Debug.LogWarning("go level: " + GameSession.level);
            SceneManager.LoadScene("KickScene");
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            GameSession.instance.shooted = !GameSession.instance.shooted;
        }
        if (Input.GetKeyDown(KeyCode.G))
        {
            GameSession.retryTime++;
            new StartLeagueKickCommand().excute(false);
        }
    }
}
