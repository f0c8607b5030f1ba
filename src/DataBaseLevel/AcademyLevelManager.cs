/*
 * Builds and caches randomised academy level settings by level number. getLevelData returns the
 * cached LevelData or creates one, picks the camera and ground, then has setShootData fill in
 * free-kick placement, wall, keeper, wind and timing by level. The static setDataNum counter rises
 * with every new level and drives camera cycling and ball side, and reset clears only the cache,
 * not the counter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class AcademyLevelManager
{
    static CamType[] camTypes = new CamType[] { CamType.FORWARD, CamType.LEFT_SIDE, CamType.RIGHT_SIDE };

    static ForwardCamType[] forwardCamTypes = new ForwardCamType[] { ForwardCamType.LEFT, ForwardCamType.MIDDLE, ForwardCamType.RIGHT, ForwardCamType.RANDOM };

    static Dictionary<int, LevelData> _dic = new Dictionary<int, LevelData>();

    static int dex = 0;

    static int setDataNum = 0;

    /// <summary>
    /// Clears cached levels so that later calls generate fresh random data.
    /// </summary>
    static public void reset()
    {
        _dic.Clear();
    }

    static public LevelData getLevelData(int level)
    {
        // Repeated requests for a level return the same object, so its random values stay fixed
        // until reset.
        if (_dic.ContainsKey(level))
        {
            return _dic[level];
        }
        // The counter advances before use, so the first generated level above 1, if not given the
        // behind camera, starts the cycle at camTypes[1], LEFT_SIDE.
        setDataNum++;
        LevelData vo = new LevelData();
        vo.level = level;

        vo.haveKeeper = false;
        // Integer Range excludes the upper bound, so groundID is 1 to 4.
        vo.groundID = UnityEngine.Random.Range(1, 5);
        vo.bullEye = true;
		// About a 35% chance of the behind camera for any level above 1.
		vo.camType = UnityEngine.Random.Range(0,1f)>0.65f ? CamType.BEHIND : camTypes[setDataNum%3];
		if(level<=1){
			vo.camType = CamType.FORWARD;
		}
        vo.forwardCamType = forwardCamTypes[UnityEngine.Random.Range(0, forwardCamTypes.Length)];
        vo.haveKeeper = false;

        vo.keeperDis = 2.5f;
        setShootData(vo, level);
        _dic[vo.level] = vo;
        return vo;
    }

    static void setAwardData(LevelData data)
    {
        data.kickType = KickType.NORMAL;
        GameSession.showBezier = true;
        GameSession.hitBullEyeNum = 0;
        data.camType = CamType.FORWARD;
        data.forwardCamType = ForwardCamType.MIDDLE;
        data.ballComeTime = 0;
        data.ballNoDribble = true;
        data.showBezier = true;
        data.useModel = true;
        data.ballNoDribble = true;
        data.bullEye = false;
        data.enemeys.Clear();
        data.friends.Clear();
        data.ballPos = new Vector3(0, 0, UnityEngine.Random.Range(0.7f, 0.8f));
        data.playerWallNum = 0;
        data.wind = 0;

    }

    static void setShootData(LevelData data, int level)
    {
        data.kickType = KickType.FREEKICK;

        // Distance grows with level and stops at 0.6 from level 100, since Lerp clamps its
        // fraction; for example, level 40 gives 0.25 + 0.35 × 0.4 = 0.39.
        float dis = Mathf.Lerp(0.25f, 0.6f, level / 100f);
        if (dis > 0.7f)
        {
            dis = 0.7f;
        }
        // An even counter places the ball on the negative-x half and an odd one on the positive
        // half, with ±0.05 jitter in depth.
        if (setDataNum % 2 == 0)
            data.ballPos = new Vector3(UnityEngine.Random.Range(-0.45f, 0), 0, dis + UnityEngine.Random.Range(-0.05f, 0.05f));
        else
            data.ballPos = new Vector3(UnityEngine.Random.Range(0, 0.45f), 0, dis + UnityEngine.Random.Range(-0.05f, 0.05f));

        // Default wall of 6 to 8 players plus a keeper, kept for levels above 15; lower levels are
        // overridden below.
        data.playerWallNum = UnityEngine.Random.Range(6, 9);
        data.useModel = true;
        data.ballNoDribble = UnityEngine.Random.Range(0f, 1f) < 0.5f;
        data.haveKeeper = true;


        data.ballNoDribble = true;
        data.ballComeTime = 0;

        data.haveKeeper = true;

        // Tiers: up to 3 no wall and no keeper, 4–6 a wall of 2–3, 7–9 a keeper only, 10–12 a
        // keeper with a wall of 1–2, 13–15 a keeper with a wall of 3–4.
        if (level <= 3)
        {
            data.playerWallNum = 0;
            data.haveKeeper = false;
        }
        else if (level <= 6)
        {
            data.playerWallNum = UnityEngine.Random.Range(2, 4);
            data.haveKeeper = false;
        }
        else if (level <= 9)
        {
            data.playerWallNum = 0;
            data.haveKeeper = true;
        }
        else if (level <= 12)
        {
            data.playerWallNum = UnityEngine.Random.Range(1, 3);
            data.haveKeeper = true;
        }
        else if (level <= 15)
        {
            data.playerWallNum = UnityEngine.Random.Range(3, 5);
            data.haveKeeper = true;
        }

        // From level 10, about half of the levels get wind.
        if (level >= 10 && UnityEngine.Random.Range(0f, 1f) < 0.5f)
        {
            setWind(data);
        }

        // From level 20, about half become normal kicks with ballComeTime 1.
        if (level >= 20 && UnityEngine.Random.Range(0f, 1f) <= 0.5f)
        {
            data.ballComeTime = 1;
            data.kickType = KickType.NORMAL;
            data.ballNoDribble = true;
        }
    }

    static void setPassData(LevelData data, int level)
    {
        data.kickType = KickType.PASS;
        data.camType = camTypes[UnityEngine.Random.Range(0, camTypes.Length)];
        data.forwardCamType = forwardCamTypes[UnityEngine.Random.Range(0, forwardCamTypes.Length)];
        float dis = Mathf.Lerp(0.3f, 0.6f, level / 40f);

        if (dis > 0.6f)
        {
            dis = 0.6f;
        }

        data.bullEye = false;
        data.ballPos = new Vector3(UnityEngine.Random.Range(
                -0.65f, 0.65f), 0, 0.5f + dis / 2 + UnityEngine.Random.Range(-0.05f, 0.05f));
        data.friends.Add(new Vector3(UnityEngine.Random.Range(
                           -0.65f, 0.65f), 0, 0.5f - dis / 2 + UnityEngine.Random.Range(-0.05f, 0.05f)));
        data.playerWallNum = UnityEngine.Random.Range(6, 9);

        data.ballNoDribble = true;
        data.ballComeTime = 0;
        data.useModel = true;
        if (level >= 10)
        {
            if (UnityEngine.Random.Range(0f, 1f) < 0.5f)
            {
                setWind(data);
            }


            data.ballComeTime = UnityEngine.Random.Range(0f, 1f) < 0.5f ? 1 : 0;
            data.ballNoDribble = UnityEngine.Random.Range(0f, 1f) < 0.5f ? true : false;
        }

        data.playerWallNum = UnityEngine.Random.Range(4, 8);

    }

    static void setDribbleData(LevelData data, int level)
    {
        List<CamType> list = new List<CamType>() { CamType.FORWARD, CamType.LEFT_SIDE, CamType.RIGHT_SIDE };
        data.camType = list[UnityEngine.Random.Range(0, list.Count)];
        data.forwardCamType = forwardCamTypes[UnityEngine.Random.Range(0, forwardCamTypes.Length)];
        data.haveKeeper = false;
        data.kickType = KickType.DRIBBLE;
        data.groundID = 1 + CookieForLeague.currentLeagueData.round % 4;
        data.bullEye = false;
        int n = Mathf.Min(5, level / 15 + 2);
        for (int i = 0; i < n; i++)
        {
            data.enemeys.Add(Vector3.zero);
        }
        data.ballPos = new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), 0, UnityEngine.Random.Range(0.7f, 0.8f));
    }

    static void setCornorData(LevelData data, int level)
    {
    }

    static void setWind(LevelData vo)
    {
        // Wind strength from 0 to 1 sets a speed of 0.2 to 1.0 along a random horizontal
        // direction; for example, wind 0.5 gives a magnitude of 0.6.
        vo.wind = UnityEngine.Random.Range(0f, 1f);
        vo.windVel = new Vector3(UnityEngine.Random.Range(-1f, 1f), 0, UnityEngine.Random.Range(-1f, 1f)).normalized * (0.2f + vo.wind * 0.8f);

    }
}
