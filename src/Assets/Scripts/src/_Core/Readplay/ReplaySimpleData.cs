/*
 * Describes a replay from its file name alone, parsed into fields.
 */
using System;

[Serializable]
public class ReplaySimpleData
{
    public uint sec;
    public string name;
    public int time;
    public int team1;
    public int team2;
    public int ver;
    public int slot;

    public ReplaySimpleData(string name)
    {
        this.name = name;
        // Index 0 holds the R prefix; e.g. R_1_12345_90_3_7_2.rp0 gives ver 1, sec 12345, time 90,
        // teams 3 and 7, slot 2. Fewer parts or non-numeric fields throw.
        string n = name.Replace(CookieForReplay.EXTENSION_STR, string.Empty);
        string[] arr = n.Split('_');

        ver = int.Parse(arr[1]);
        sec = uint.Parse(arr[2]);
        time = int.Parse(arr[3]);
        team1 = int.Parse(arr[4]);
        team2 = int.Parse(arr[5]);
        slot = int.Parse(arr[6]);
    }

    public string date
    {
        get
        {
            DateTime dt = DateTime.Parse("2015-1-1");

            dt = dt.AddSeconds(sec);
            return dt.ToString("MM/yyyy/dd HH:mm:ss", null);
        }
    }

    public bool avialiable
    {
        get
        {
            return ver == CookieForReplay.REPLAY_VER;
        }
    }
}
