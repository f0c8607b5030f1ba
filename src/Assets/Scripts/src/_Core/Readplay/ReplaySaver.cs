/*
 * Saves one ReplayData to disk on a temporary GameObject and reports success through a callback.
 * The coroutine names the file from the version, match time, teams and slot, serializes a
 * CompleteReplayData to XML, compresses it with GZip and writes it under
 * CookieForReplay.folderPath, yielding a frame between steps.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

public class ReplaySaver : MonoBehaviour
{
    public Action<bool> callBack;
    public ReplayData data;

    public static ReplaySaver create(ReplayData data, Action<bool> callBack)
    {
        ReplaySaver rpl = new GameObject().AddComponent<ReplaySaver>();
        rpl.data = data;
        rpl.callBack = callBack;
        return rpl;
    }
    // Use this for initialization
    void Start()
    {
        StartCoroutine(save());
    }

    private IEnumerator save()
    {
        yield return 0;
        // Missing data or fewer than 30 frames means nothing is saved and false is reported.
        if (data == null || data.frames.Count < 30)
        {
            if (callBack != null)
                callBack(false);
            yield break;
        }
        CompleteReplayData com = new CompleteReplayData();

        com.name = CookieForReplay.getName(CookieForReplay.REPLAY_VER, data.time, data.team1, data.team2, data.slot);
        com.data = data;
        string path = CookieForReplay.folderPath + com.name;
        string folder = Path.GetDirectoryName(path);
        if (!Directory.Exists(folder))
            Directory.CreateDirectory(folder);
        else
        {
            // A file with the same name, possible for saves within the same second, is removed
            // before writing.
            if (File.Exists(path))
                File.Delete(path);
        }
        yield return null;
        byte[] bytes = CookieForReplay.SerializeObject(com, typeof(CompleteReplayData));
        if (Application.isEditor)
            Debug.Log("before " + bytes.Length);

        yield return null;
        bytes = GZip.Compress(bytes);
        if (Application.isEditor)
            Debug.Log("after " + bytes.Length);
        yield return null;
        FileStream f = new FileStream(path, FileMode.OpenOrCreate);
        f.Write(bytes, 0, bytes.Length);
        f.Flush();
        f.Close();

        if (Application.isEditor)
            Debug.Log(path);
        // True is reported only after the file is closed.
        if (callBack != null)
            callBack(true);
        callBack = null;
    }

    void OnDestroy()
    {
        callBack = null;
    }
}
