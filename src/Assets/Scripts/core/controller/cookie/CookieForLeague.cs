/*
 * Keeps league careers in three save slots, each a binary file under the app's persistent data
 * folder, and holds the loaded career in memory. A slot index maps to a file name through
 * LEAGUE_DATA_NAMES. retrive reads that file and getLeagueData deserializes it. setCurrentLeauge
 * records the name and loads the data into _data, which currentLeagueData exposes and
 * saveCurrentLeague hands to SaveLeagueThread. The last used name lives in PlayerPrefs, and
 * haveOldData checks PlayerPrefs for the older slot keys.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

class CookieForLeague
{
    private static string lastUsedLeagueNameKey = "lastUsedLeagueName";

    /// <summary>
    /// Returns null, not an empty string, while the key has never been written.
    /// </summary>
    public static string lastUsedLeagueName {
        get {
            if (PlayerPrefs.HasKey(lastUsedLeagueNameKey)) {
                return PlayerPrefs.GetString(lastUsedLeagueNameKey);
            }
            return null;
        }
        set {
            PlayerPrefs.SetString(lastUsedLeagueNameKey,value);
        }
    }

    public static string current_league_name = string.Empty;

    public static List<string> LEAGUE_DATA_NAMES = new List<string>() { "NEW_LEAGUE_DATA1", "NEW_LEAGUE_DATA2", "NEW_LEAGUE_DATA3" };
    public static List<string> OLD_LEAGUE_DATA_NAMES = new List<string>(){"LEAGUE_DATA1","LEAGUE_DATA2","LEAGUE_DATA3"};

    private static LeagueStatusVO _data;
    /// <summary>
    /// Returns null when the slot file is missing, or when the deserialized object is not a
    /// LeagueStatusVO.
    /// </summary>
    public static LeagueStatusVO getLeagueData(string name)
    {
        byte[] d = retrive(name);
        if (d != null)
        {
            return SeralizeUtil.DeserializeObject(d) as LeagueStatusVO;
        }
        return null;
    }

    /// <summary>
    /// Reads the whole file only to test that it exists. dex must be 0 to 2, or getNameBySlotIndex
    /// throws.
    /// </summary>
    public static bool haveDataInSlot(int dex) {
        string key = getNameBySlotIndex(dex);
        byte[] d = retrive(key);
        return d!=null?true:false;
    }

    public static void setCurrentLeauge(int slotDex)
    {
        setCurrentLeauge(getNameBySlotIndex(slotDex));
    }

    /// <summary>
    /// Replaces _data with what is on disk for this name, so in-memory changes not yet saved are
    /// dropped. If no file exists, _data becomes null.
    /// </summary>
    public static void setCurrentLeauge(string name)
    {
        current_league_name = name;
        _data = getLeagueData(CookieForLeague.current_league_name);
        LeagueClothesSession.myKit = LeagueClothesSession.enemeyKit = 0; // the career's next match takes its teams' kits, not the challenge's 1 and 2
        Debug.LogWarning("set current league " + current_league_name);
    }

    /// <summary>
    /// Saves whatever _data and current_league_name hold, so a current league must have been set
    /// first.
    /// </summary>
    public static void saveCurrentLeague(bool asyc = true) {
        SaveLeagueThread.run(currentLeagueData, current_league_name);
    }
    public static LeagueStatusVO currentLeagueData
    {
        get
        {
            return _data;
        }
    }

    public static void setCurrentLeagueData(LeagueStatusVO d)
    {
        _data = d;
    }

    public static void clearCurrentLeagueData()
    {
        _data = null;
    }

    /// <summary>
    /// Writes synchronously and marks the name as last used. It does not change current_league_name
    /// or _data.
    /// </summary>
    public static void createLeagueData(LeagueStatusVO vo,string name)
    {
        byte[] bytes = SeralizeUtil.SerializeObject(vo);
        CookieForLeague.save(name, bytes);
        lastUsedLeagueName = name;
    }
    
    /// <summary>
    /// The List indexer throws for any index outside 0 to 2.
    /// </summary>
    public static string getNameBySlotIndex(int dex) {
        return LEAGUE_DATA_NAMES[dex];
    }
        
    #region save data
    private static string _folderPath;

    public CookieForLeague()
    {

    }

    /// <summary>
    /// The folder is created on first write. FileMode.Create truncates an existing slot file, so a
    /// save fully overwrites it.
    /// </summary>
    public static void save(string key, byte[] value)
    {
        if (!Directory.Exists(folderPath))
        {
            Directory.CreateDirectory(folderPath);
        }
        string path = folderPath + key;
        FileStream fs = new FileStream(path, FileMode.Create);
        fs.Write(value, 0, value.Length);
        fs.Flush();
        fs.Close();
    }

    /// <summary>
    /// Returns null when the slot has no file. Callers treat that as an empty slot.
    /// </summary>
    public static byte[] retrive(string key)
    {
        string path = folderPath + key;
        if (!File.Exists(path))
        {
            return null;
        }
        byte[] startBytes = File.ReadAllBytes(path);
        return startBytes;
    }

    /// <summary>
    /// Cached after the first read. The trailing slash lets keys be appended directly to form file
    /// paths.
    /// </summary>
    public static string folderPath
    {
        get
        {
            if (string.IsNullOrEmpty(_folderPath))
            {
                _folderPath = Application.persistentDataPath + "/leaguedata/";
            }
            return _folderPath;
        }
    }

    /// <summary>
    /// Replay and history data for slotID are cleared even when the league file was already gone.
    /// </summary>
    public static void delete(string key,int slotID)
    {
        string path = folderPath + key;

        if (File.Exists(path))
        {
            File.Delete(path);
        }
        CookieForReplay.deleteSlot(slotID);
        CookieForHistory.delete(slotID);
    }
    #endregion 
    #region patch data
    /// <summary>
    /// True if any one of the three old keys is present in PlayerPrefs.
    /// </summary>
    public static bool haveOldData
    {
        get
        {
            return PlayerPrefs.HasKey(CookieForLeague.OLD_LEAGUE_DATA_NAMES[0]) ||
            PlayerPrefs.HasKey(CookieForLeague.OLD_LEAGUE_DATA_NAMES[1]) ||
            PlayerPrefs.HasKey(CookieForLeague.OLD_LEAGUE_DATA_NAMES[2]);
        }

    }
    #endregion
}
