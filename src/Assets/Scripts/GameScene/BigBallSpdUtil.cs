/*
 * Scales the 2D ball's speed down by the volley skill, and in league mode also by the opponent's
 * ability.
 */
using UnityEngine;
namespace com.zalnotor.moonknight
{
    public class BigBallSpdUtil
    {

        public static float getSpd(float spd)
        {

            if (GameSession.mode == GameMode.LEAGUE)
            {
                float ability = TeamsConfigProxy.instance.getTeamVOByID(MatchSimulator.instance.enemeyTeam).clampledAblity;
                if (ability < 20) {
                    ability = 20;
                }
                // Ability from 20 to 120 maps to 0.65–1. For example, ability 70 with vollyRatio
                // 0.5 gives 0.825 × 0.85 ≈ 0.70 × spd.
                float f1 = Mathf.Lerp(0.65f, 1f, (ability - 20) / 100);
                float f2 = Mathf.Lerp(1, 0.7f, SKillDataUtil.vollyRatio);

                
                return spd * f1 * f2;
            }
            else
            {
                float f = Mathf.Lerp(0.8f, 0.65f, SKillDataUtil.vollyRatio);
                return spd * f;
            }
        }
    }
}
