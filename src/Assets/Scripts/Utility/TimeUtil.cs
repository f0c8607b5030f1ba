/*
 * Formats a number of seconds as "[Dd ]HH:MM:SS". Exactly 86400 returns the localized "oneDay"
 * text, and 0 or less returns "00:00".
 */
using UnityEngine;


class TimeUtil
{
    ///<summary>
    ///如果值 < 10， 前面补0
    ///</summary>
    private const string s0 = "0";
    ///<summary>
    ///天
    ///</summary>
    private const string sd = "d ";
    ///<summary>
    ///时分秒连结符
    ///</summary>
    private const string sk = ":";
    public const long SECONDS_IN_DAY = 86400;
    public static string GetTimeString(long lValue)
    {
        if (lValue == 86400)
        {
            return LM.getText("oneDay");
        }
        if(lValue <= 0)
        {
            return "00:00";
        }

        string str = string.Empty;
        // Example 90061: 1501 minutes and 1 second, then 25 hours, which is 1 day and 1 hour.
        // Removing 25·60 leaves 1 minute, giving "1d 01:01:01".
        long tempM = (long)Mathf.Floor(lValue / 60);
        long lS = lValue - tempM * 60;
        long tempH = (long)Mathf.Floor(tempM / 60);

        long tempD = (long)Mathf.Floor(tempH / 24);
        tempH -= tempD * 24;
        tempM -= (tempH + tempD * 24) * 60;
        if (tempD > 0)
        {
            str += tempD + sd;
        }
    
        if (tempH < 10)
        {
            str += s0;
        }
        str += tempH.ToString() + sk;
        if (tempM < 10)
        {
            str += s0;
        }
        str += tempM.ToString() + sk;
        if (lS < 10)
        {
            str += s0;
        }
        str += lS.ToString();

        return str;
    }
}
