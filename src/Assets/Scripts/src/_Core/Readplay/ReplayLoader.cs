/*
 * Loads one saved replay by file name on a temporary GameObject and hands its ReplayData and
 * compressed bytes to a callback. On iPhone and in the editor the file is read directly through
 * CookieForReplay.loadReplay; elsewhere it is fetched with WWW from a file path, then decompressed
 * and deserialized over separate frames. The callback fires at most once and is cleared afterwards
 * and on destroy.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;

public class ReplayLoader : MonoBehaviour
{
    public string replayName;
    public Action<ReplayData, byte[]> callBack;
    StageLoading loading;
    // Use this for initialization
    void Start()
    {
        // Loading overlay; this class destroys it only when loading fails, and leaves it in place
        // on success.
        loading = StageLoading.create(string.Empty);
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.isEditor)
            StartCoroutine(loadForIOSAndWin());
        else
            StartCoroutine(Load());
    }
    public static ReplayLoader create(string replayName, Action<ReplayData, byte[]> callBack)
    {
        ReplayLoader rpl = new GameObject().AddComponent<ReplayLoader>();
        rpl.replayName = replayName;
        rpl.callBack = callBack;
        return rpl;
    }

    IEnumerator Load()
    {
        string path = getPlatformPath(CookieForReplay.folderPath + replayName);

        Debug.Log(path);
        WWW www = new WWW(path);
        yield return www;
        if (www != null)
        {
            if (string.IsNullOrEmpty(www.error))
            {
                byte[] compressedBytes = www.bytes;
                // Yields between reading, decompressing and deserializing so the work is spread
                // over frames.
                yield return null;
                byte[] bytes = GZip.Decompress(compressedBytes);

                yield return null;
                CompleteReplayData c = (CookieForReplay.DeserializeObject(bytes, typeof(CompleteReplayData))) as CompleteReplayData;

                if (callBack != null)
                    callBack(c.data, compressedBytes);
            }
            else
            {
                Debug.LogWarning(www.error);
                if (callBack != null)
                    callBack(null, null);
                if (loading != null)
                    Destroy(loading.gameObject);
            }

            callBack = null;
        }
    }

    private IEnumerator loadForIOSAndWin()
    {
        // Short delay before the synchronous read; a missing file gives the callback null data and
        // null bytes.
        yield return new WaitForSeconds(0.1f);
        byte[] rawData;
        CompleteReplayData c = CookieForReplay.loadReplay(replayName, out rawData);
        if (callBack != null)
            callBack(c != null ? c.data : null, rawData);
        callBack = null;
        if(c == null)
            if(loading != null)
                Destroy(loading.gameObject);
    }

    void OnDestroy()
    {
        callBack = null;
    }
    private string getPlatformPath(string path)
    {
        if (Application.isEditor || (Application.platform == RuntimePlatform.WindowsPlayer))
            return "file:///" + path;
        else if (Application.platform == RuntimePlatform.Android)
            return "file:///" + path;

        return path;
    }
}
