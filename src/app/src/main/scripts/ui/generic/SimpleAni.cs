/*
 * Plays frame-by-frame animations by toggling GameObjects, keeping one frame object active at a
 * time. Each AniSnap is a named list of frame objects. playAni selects a sequence and starts the
 * tick coroutine, which shows each frame for the sequence's interval, then either loops or stops
 * and fires a one-shot completion callback. forceSetAni shows a chosen frame directly, and the
 * getters expose the current index, frame and object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SimpleAni : MonoBehaviour
{
    [SerializeField]
    public List<AniSnap> aniList = new List<AniSnap>();
    Action _onCompleteCallBack;
    private bool _loop;
    private int _frame;
    /// <summary>
    /// Index of the playing sequence in aniList; it stays -1 until the first playAni.
    /// </summary>
    int _dex = -1;
    public bool paused;
    private GameObject _currentAniObj;
    private Coroutine _cor;
    private AniSnap _previewSnap;
    private float _startPreviewTime;
    private int _previewFrame;
    private bool previewEnabled;
    /// <summary>
    /// Seconds per frame, copied from the chosen AniSnap in playAni.
    /// </summary>
    float interval = 0.1f;
    void hideAllAni()
    {
        foreach (var aniSnap in aniList)
        {
            for (int i = 0; i < aniSnap.list.Count; i++)
            {
                aniSnap.list[i].gameObject.SetActive(false);
            }
        }
    }

    public void playAni(string name, bool loop = false, Action onCompleteCallBack = null)
    {
        var dex = -1;
        // The loop does not break, so with duplicate names the last match wins. An unknown name
        // only logs, and only in the editor.
        for (int i = 0; i < aniList.Count; i++)
        {
            if (aniList[i].name == name)
                dex = i;
        }

        if (dex == -1)
        {
            if (Application.isEditor)
                Debug.LogError("cant find ani " + name);
        }
        else
            playAni(dex, loop, onCompleteCallBack);
    }

    public void playAni(int dex, bool loop = false, Action onCompleteCallBack = null)
    {
        // While no frame is shown yet, every frame of every sequence is hidden first, so only one
        // will be visible.
        if (_currentAniObj == null)
        {
            hideAllAni();
        }

        // Asking for the sequence already selected does nothing, even after a non-looping run has
        // ended, because _dex is not reset on completion.
        if (dex == _dex)
        {
            return;
        }

        interval = aniList[dex].interval;
        paused = false;
        _onCompleteCallBack = onCompleteCallBack;
        _loop = loop;
        _dex = dex;
        _frame = 0;
        stopTick();
        _cor = StartCoroutine(tick());
    }

    public bool loop { get { return _loop; } set { _loop = value; } }
    public int currentAni { get { return _dex; } }

    public string currentAniName
    {
        get
        {
            if (currentAni >= 0 && currentAni < aniList.Count)
                return aniList[currentAni].name;

            return string.Empty;
        }
    }

    public int currentFrame { get { return _frame; } }

    IEnumerator tick()
    {
        while (true)
        {
            // While paused, the current frame stays on screen and the coroutine waits frame by
            // frame without advancing.
            if (paused)
            {
                yield return null;
                continue;
            }
            var list = aniList[_dex].list;
            if (_currentAniObj != null)
            {
                _currentAniObj.SetActive(false);
            }
            _currentAniObj = list[_frame].gameObject;
            _currentAniObj.SetActive(true);
            // For example, 4 frames at 0.1 s take about 0.4 s, and the last frame stays visible
            // after a non-looping run ends.
            yield return new WaitForSeconds(interval);
            _frame++;
            if (_frame >= list.Count)
            {
                if (_loop)
                    _frame = 0;
                else
                {
                    stopTick();
                    if (_onCompleteCallBack != null)
                    {
                        // The callback is cleared before it runs, so a callback that calls playAni
                        // with a new callback keeps that new one.
                        var callBack = _onCompleteCallBack;
                        _onCompleteCallBack = null;
                        callBack();
                    }
                    yield break;
                }
            }
        }
    }

    public GameObject getCurrentAniObj()
    {
        return _currentAniObj;
    }

    public GameObject getCurrentAniParentObj()
    {
        if (_currentAniObj == null)
            return null;

        // Frames that carry a ClothManager report their parent instead, unless that parent is
        // itself a SimpleAni.
        if (_currentAniObj.GetComponent<ClothManager>() != null)
        {
            Transform parent = _currentAniObj.transform.parent;
            if (parent.GetComponent<SimpleAni>() == null)
                return parent.gameObject;
        }

        return _currentAniObj;
    }

    /// <summary>
    /// Shows one frame without changing _dex, _frame or the coroutine, so a running tick replaces
    /// it at its next step.
    /// </summary>
    public void forceSetAni(int aniDex, int aniFrame)
    {
        if (aniDex < 0 || aniDex >= aniList.Count)
            return;
        var list = aniList[aniDex].list;
        if (list == null || list.Count <= 0)
            return;
        var oldObj = _currentAniObj;
        if (_currentAniObj == null)
        {
            hideAllAni();
        }
        // Frames past the end clamp to the last one; for example, frame 7 of a 3-frame list shows
        // frame 2.
        if (aniFrame >= list.Count)
        {
            aniFrame = list.Count - 1;
        }
        _currentAniObj = list[aniFrame].gameObject;
        if (oldObj != null && oldObj != _currentAniObj)
        {
            oldObj.SetActive(false);
        }
        _currentAniObj.SetActive(true);
    }

    void stopTick()
    {
        if (_cor != null)
        {
            StopCoroutine(_cor);
            _cor = null;
        }
    }

    void OnDestroy()
    {
        _onCompleteCallBack = null;
    }

    void OnValidate()
    {
    }
    void preview()
    {
        if (Time.realtimeSinceStartup - _startPreviewTime >= _previewSnap.interval)
        {
            _startPreviewTime = Time.realtimeSinceStartup;
            _previewFrame++;
            if (_previewFrame >= _previewSnap.list.Count)
            {
                _previewFrame = 0;
            }
        }
        for (int i = 0; i < _previewSnap.list.Count; i++)
        {
            if (i == _previewFrame)
            {
                _previewSnap.list[i].gameObject.SetActive(true);
            }
            else
            {
                _previewSnap.list[i].gameObject.SetActive(false);
            }
        }
    }
}

[Serializable]
public class AniSnap
{
    [SerializeField]
    public List<GameObject> list;

    [SerializeField]
    public string name;

    [SerializeField]
    public bool preView;

    [SerializeField]
    public bool defaultPreviewAni;

    /// <summary>
    /// Seconds each frame stays visible; playAni copies this value into SimpleAni.interval.
    /// </summary>
    [SerializeField]
    public float interval = 0.2f;
}
