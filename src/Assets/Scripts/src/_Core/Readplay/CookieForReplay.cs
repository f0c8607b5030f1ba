/*
 * Stores replays as files in a replays folder under the persistent data path and keeps cloud
 * upload and like state in PlayerPrefs. File names encode version, save time, match time, teams
 * and save slot, so listing by slot only parses names through ReplaySimpleData and never opens
 * files. Contents are a CompleteReplayData serialized to XML and passed through GZip compression,
 * which loadReplay reverses. Upload and like lists share one cached CloudReplayUserData, and each
 * change rewrites all of it to PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.Text;

/// <summary>
/// Cookie replay
/// </summary>
class CookieForReplay
{
    /// <summary>
    /// Version written into new file names; ReplaySimpleData.avialiable treats files carrying any
    /// other version as unplayable.
    /// </summary>
    public static int REPLAY_VER = 1;
    const string CLOUD_REPLAY_USER_DATA = "CLOUD_REPLAY_USER_DATA";

    public static string EXTENSION_STR = ".rp0";
    public static string folderPath{
        get{
            // Ends with a slash, so callers append a bare file name.
            return Application.persistentDataPath + "/replays/";
        }
    }

    /// <summary>
    /// Gets the replay list.
    /// </summary>
    /// <returns>The replay list.</returns>
    public static List<ReplaySimpleData> getReplayList(int slot)
    {
        // Creates the folder on first use so an empty list, not an exception, comes back when
        // nothing has been saved.
        if (!Directory.Exists(folderPath))
            Directory.CreateDirectory(folderPath);
        
        DirectoryInfo dirInfo = new DirectoryInfo(folderPath);
        List<ReplaySimpleData> res = new List<ReplaySimpleData>();
        // Only the extension is matched; a file with that extension whose name does not follow the
        // getName pattern makes the ReplaySimpleData constructor throw, which ends the whole
        // listing.
        foreach (FileInfo fi in dirInfo.GetFiles("*"+EXTENSION_STR))
        {
            ReplaySimpleData ms = new ReplaySimpleData(fi.Name);
            if(ms.slot == slot)
                res.Add(new ReplaySimpleData(fi.Name));
        }
        return res;
    }
    /// <summary>
    /// Determines whether the state of the slot is full.
    /// </summary>
    /// <returns><c>true</c> if this instance is full; otherwise, <c>false</c>.</returns>
    public static bool isFull(int slot)
    {
        // Full once the count for this slot reaches the league's cap, e.g. 5 saved replays with
        // maxReplays 5.
        return getReplayList(slot).Count >= CookieForLeague.currentLeagueData.maxReplays;
    }

    /// <summary>
    /// Loads the replay.
    /// </summary>
    /// <returns>The replay.</returns>
    /// <param name="name">Name.</param>
    public static CompleteReplayData loadReplay(string name, out byte[] rawData)
    {
        // Returns null with a null rawData when the file is missing; otherwise rawData holds the
        // compressed bytes as read from disk, not the decompressed XML.
        string path = folderPath + name;
        if (!File.Exists(path))
        {
            rawData = null;
            return null;
        }

        //1.load
        byte[] zipBytes = File.ReadAllBytes(path);
        //2.decompressed
        byte[] data = GZip.Decompress(zipBytes);
        //3.deserust
        rawData = zipBytes;
        return DeserializeObject(data, typeof(CompleteReplayData)) as CompleteReplayData;
        
    }
    /// <summary>
    /// Deletes the replay.
    /// </summary>
    /// <param name="name">Name.</param>
    public static void deleteReplay(string name)
    {
        string path = folderPath + name;
        if (File.Exists(path))
            File.Delete(path);
        
        //delete replay name from upload cookies
        string key = name;
        // Keeps the upload list free of names whose files no longer exist.
        removeUploadReplay(key);
    }
    /// <summary>
    /// Deletes the slot.
    /// </summary>
    public static void deleteSlot(int slot)
    {
        List<ReplaySimpleData> dels = new List<ReplaySimpleData>();
        List<ReplaySimpleData> res = getReplayList(slot);
        res.ForEach(delegate(ReplaySimpleData p)
        {
            if (p.slot == slot)
                dels.Add(p);
        });
        // Each replay goes through deleteReplay, so its upload record is removed along with the
        // file.
        dels.ForEach(delegate(ReplaySimpleData p){
            deleteReplay(p.name);
        });
    }

    /// <summary>
    /// 获取replaydata文件名
    /// </summary>
    /// <returns>The name.</returns>
    public static string getName(int ver, int time = 0, int team1 = 0, int team2 = 0, int slot = 0)
    {
        // Seconds since a fixed reference date, truncated to uint; with the other fields this
        // keeps names distinct only down to the second.
        TimeSpan ts = DateTime.Now - DateTime.Parse("2015-1-1");
        uint sec = (uint)ts.TotalSeconds;

        // Example: getName(1, 90, 3, 7, 2) gives R_1_<sec>_90_3_7_2.rp0, which ReplaySimpleData
        // splits on underscores back into these fields.
        string name = "R_" + ver + "_"  + sec + "_" + time + "_" + team1 + "_" + team2 + "_" + slot;

        return name + EXTENSION_STR;
    }

    public static byte[] SerializeObject(System.Object pObject, Type ty)
    {
        MemoryStream memoryStream = new MemoryStream();
        XmlSerializer xs = new XmlSerializer(ty);
        XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
        xs.Serialize(xmlTextWriter, pObject);
        memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
        return memoryStream.ToArray();
    }

    public static System.Object DeserializeObject(byte[] bytes, Type ty)
    {
        XmlSerializer xmlSerializer = new XmlSerializer(ty);

        MemoryStream ms = new MemoryStream(bytes);
        XmlTextWriter xmlTextWriter = new XmlTextWriter(ms, Encoding.UTF8);

        // Reads through an XmlReader with DTD processing prohibited and no resolver, so a document
        // containing a DTD throws instead of loading.
        System.Object retObject = xmlSerializer.Deserialize(XmlReader.Create(ms, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }));
        return retObject;
    }

    /// <summary>
    /// Cached cloud state, loaded once from PlayerPrefs and shared by all the upload and like
    /// methods below.
    /// </summary>
    static CloudReplayUserData _crData;
    static CloudReplayUserData crData{
        get{
            if(_crData != null)
                return _crData;
            
            // A default empty object is stored first when the key is missing, so the deserialize
            // below always has a string to read.
            if (!PlayerPrefs.HasKey(CLOUD_REPLAY_USER_DATA))
            {
                CloudReplayUserData crd = new CloudReplayUserData();
                PlayerPrefs.SetString(CLOUD_REPLAY_USER_DATA, SeralizeUtil.SerializeObject(crd, typeof(CloudReplayUserData)));
            }

            _crData = SeralizeUtil.DeserializeObject(PlayerPrefs.GetString(CLOUD_REPLAY_USER_DATA), typeof(CloudReplayUserData)) as CloudReplayUserData;
            return _crData;
        }
    }

    public static void addUploadReplay(string name)
    {
        crData.uploadedReplays.Add(name);
        PlayerPrefs.SetString(CLOUD_REPLAY_USER_DATA, SeralizeUtil.SerializeObject(crData, typeof(CloudReplayUserData)));
    }

    public static void removeUploadReplay(string name)
    {
        // Returns without touching crData, so deleting replays never creates cloud state that was
        // not there.
        if (!PlayerPrefs.HasKey(CLOUD_REPLAY_USER_DATA))
            return;

        if(crData.uploadedReplays.Contains(name))
            crData.uploadedReplays.Remove(name);
        PlayerPrefs.SetString(CLOUD_REPLAY_USER_DATA, SeralizeUtil.SerializeObject(crData, typeof(CloudReplayUserData)));
    }

    public static bool isReplayUploaded(string name)
    {
        return crData.uploadedReplays.Contains(name);
    }

    public static void addLikedReplay(string name)
    {
        crData.likedReplays.Add(name);
        PlayerPrefs.SetString(CLOUD_REPLAY_USER_DATA, SeralizeUtil.SerializeObject(crData, typeof(CloudReplayUserData)));
    }

    public static bool isReplayLiked(string name)
    {
        // Skips the crData getter, which would create and store an empty record just to answer
        // false.
        if (!PlayerPrefs.HasKey(CLOUD_REPLAY_USER_DATA))
            return false;
        return crData.likedReplays.Contains(name);
    }
}

[Serializable]
public class CloudReplayUserData
{
    public List<string> uploadedReplays = new List<string>();
    public List<string> likedReplays = new List<string>();
}
