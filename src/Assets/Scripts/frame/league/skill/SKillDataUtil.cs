/*
 * Turns the current league's five player skill values, each boosted by shoe buffs, into float
 * multipliers for match play. Each getter rebuilds the final skill from scratch through
 * finalSkill. It falls back to a default skill when no league data is loaded.
 */
using UnityEngine;

class SKillDataUtil
{
	static PlayerSkillVO emptySKill = new PlayerSkillVO();

    static PlayerSkillVO finalSkill
    {
        get {
			LeagueStatusVO league = CookieForLeague.currentLeagueData;
			if (league == null) {
				return emptySKill;
			}

			return getFinalSkill (league.skill);
        }
    }

    public static float powerRatio
    {
        get {
            // The 1f forces float division. Skill 0 to 100 maps to 0.87 to 1.0; e.g. power 87
            // gives 0.87 + 0.87 * 0.13 = 0.9831.
            return 0.87f + (finalSkill.power * 1f / 100 * 0.13f);
        }
    }

    public static float spinRatio
    {
        get {
            // Spin 0 to 100 maps to 0.65 to 1.0.
            return 0.65f + (finalSkill.spin * 1f / 100 * 0.35f);
        }
    }

    public static float dropRatio
    {
        get {
            // Drop 0 to 100 maps to 0.30 to 1.0.
            float speed = 0.30f + (finalSkill.drop * 1f / 100 * 0.7f);
            return speed;
        }
    }

    public static float vollyRatio
    {
        get {
            return finalSkill.volly * 1f / 100;
        }
    }

    public static float dribbleRatio
    {
        get {
            return finalSkill.dribble * 1f / 100;
        }
    }

    private static PlayerSkillVO getFinalSkill(PlayerSkillVO p2)
    {
		// The base skill counts for 67%; a buffed stat adds a flat RoundToInt(0.33 * 100) = 33.
		float ratio = 0.67f;
        PlayerSkillVO p1 = new PlayerSkillVO();
        if (ShoesBuff.power)
        {
            p1.power = Mathf.RoundToInt((1 - ratio) * 100);
        }
        if (ShoesBuff.spin)
        {
            p1.spin = Mathf.RoundToInt((1 - ratio) * 100);
        }
        if (ShoesBuff.dribble)
        {
            p1.dribble = Mathf.RoundToInt((1 - ratio) * 100);
        }
        if (ShoesBuff.drop)
        {
			p1.drop = Mathf.RoundToInt((1 - ratio) * 100);
        }
        if (ShoesBuff.volly)
        {
			p1.volly = Mathf.RoundToInt((1 - ratio) * 100);
        }

        PlayerSkillVO p = new PlayerSkillVO();
        // Example: base power 80 with the power buff gives 33 + RoundToInt(53.6) = 87. Without the
        // buff, base 100 reaches only 67.
        p.power = p1.power + Mathf.RoundToInt(p2.power * ratio);
        p.spin = p1.spin + Mathf.RoundToInt(p2.spin * ratio);
        p.drop = p1.drop + Mathf.RoundToInt(p2.drop * ratio);
        p.volly = p1.volly + Mathf.RoundToInt(p2.volly * ratio);
        p.dribble = p1.dribble + Mathf.RoundToInt(p2.dribble * ratio);

        // Only an upper cap; buff plus base 100 gives exactly 33 + 67 = 100.
        if (p.power > 100)
        {
            p.power = 100;
        }

        if (p.spin > 100)
        {
            p.spin = 100;
        }
            
        if (p.drop > 100)
        {
            p.drop = 100;
        }

        if (p.volly > 100)
        {
            p.volly = 100;
        }

        if (p.dribble > 100)
        {
            p.dribble = 100;
        }
        return p;
    }
}
