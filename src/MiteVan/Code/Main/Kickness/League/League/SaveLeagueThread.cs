/*
 * Saves league status away from the main thread. A singleton object serializes the data and writes
 * it under its key on a background thread. The main thread's Update waits for the done flag, then
 * records the key as the last used league and destroys the object. A run call made while a save is
 * in progress only stores the newest data and key, so at most one follow-up save waits. It starts
 * when the current save finishes, and each newer request overwrites the one before it.
 */
using System;
using System.Threading;
using UnityEngine;

public class SaveLeagueThread : MonoBehaviour
{
    public static SaveLeagueThread instance;

    private float _startTime;

    private LeagueStatusVO data;

    private string key;

    private byte[] bytes;

    public LeagueStatusVO newData;

    private Thread pThread;

    public string newKey = string.Empty;

    /// <summary>
    /// The worker sets this in finally, so it turns true even when serialization throws. Update
    /// polls it to start the main-thread step.
    /// </summary>
    private bool _serialized;

    private bool _saved;

    public static void run(LeagueStatusVO data, string key)
    {
        if (data == null || string.IsNullOrEmpty(key))
        {
            Debug.LogWarning("want to save null data ?");
        }
        else if (SaveLeagueThread.instance != null)
        {
            if (!GameConfig.AUTO_PLAY)
            {
                Debug.LogWarning("there have been a SaveLeagueThread running");
            }
            SaveLeagueThread.instance.newKey = key;
            SaveLeagueThread.instance.newData = data;
        }
        else
        {
            SaveLeagueThread component = new GameObject("SaveLeagueThread").AddComponent<SaveLeagueThread>();
            component.key = key;
            component.data = data;
            SaveLeagueThread.instance = component;
        }
    }

    private void Start()
    {
        DontDestroyOnLoad(base.gameObject);
        _startTime = Time.realtimeSinceStartup;
        pThread = new Thread(new ThreadStart(serializeThread));
        pThread.IsBackground = true;
        pThread.Start();
    }

    private void Update()
    {
        if (_serialized && !_saved)
        {
            save();
        }
    }

    private void save()
    {
        _saved = true;
        if (bytes == null)
        {
            Debug.LogWarning("SaveLeagueThread save error");
        }
        CookieForLeague.lastUsedLeagueName = key;
        // The instance is cleared before the chained run, so that call creates a fresh object
        // rather than queuing onto this one.
        instance = null;
        if (!string.IsNullOrEmpty(newKey))
        {
            SaveLeagueThread.run(newData, newKey);
        }
        Destroy(base.gameObject);
    }

    private void serializeThread()
    {
        if (data != null)
        {
            try
            {
                bytes = SeralizeUtil.SerializeObject(data);
                CookieForLeague.save(key, bytes);
            }
            catch (Exception ex)
            {
                Debug.LogWarning(ex.Message);
                bytes = null;
            }
            finally
            {
                _serialized = true;
            }
        }
    }

    private void abortThread()
    {
        // Abort is attempted only for a worker that is still alive and has not finished
        // serializing.
        if (pThread != null && pThread.IsAlive && !_serialized)
        {
            try
            {
                pThread.Abort();
            }
            catch (Exception obj)
            {
                Debug.Log(obj);
            }
        }
    }

    private void OnDestroy()
    {
        abortThread();
    }
}
