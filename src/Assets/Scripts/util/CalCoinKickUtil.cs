/*
 * Converts goals to coins at 10 per goal, counting goals past 30 at half weight, rounded up.
 */
using UnityEngine;

public class CalCoinKickUtil
{
    public CalCoinKickUtil()
    {

    }

    public static int getCoinByGoals(int goalNum)
    {
        int total = goalNum;
        int checkPoint = 30;
        if (total > checkPoint)
        {
            int tmp = total - checkPoint;
            // 35 goals gives 30 + ceil(2.5) = 33, so 330 coins.
            tmp = checkPoint + Mathf.CeilToInt(tmp * 0.5f);
            total = tmp;
        }
        return total * 10;
    }
}
