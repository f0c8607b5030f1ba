/*
 * Screen listing the current save slot's replays, with play-all, single play, delete, cloud and
 * close actions. It is built from a prefab, stored in the static instance and kept across scene
 * loads, so it listens for scene loads and for replay slot changes from LeagueSession and removes
 * both handlers when destroyed. num holds the row count shown in the header and is lowered on
 * delete rather than rebuilt from disk. Starting playback sets replay mode and hands a filtered
 * list to a new ReplayAllControler; destroying the view resets the mode to league.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using AdMobPlugin = MeliorGames.Ad.AdMob.AdMobController;

public class ReplayView : MonoBehaviour
{
    public static ReplayView instance;

    public bool autoShowAddView;
    public int num = 0;

    public static ReplayView create(bool autoShowAddView = false)
    {
        GameObject g = Resources.Load<GameObject>("ui/replay/ReplayView");
        GameObject dv = GameObject.Instantiate(g);
        ReplayView rv = dv.GetComponent<ReplayView>();
        rv.autoShowAddView = autoShowAddView;
        return rv;
    }

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start()
    {
        refreshView();

        if (autoShowAddView == true)
            AddReplaySlotsView.create();

        SceneManager.sceneLoaded += onSceneLoaded;

        // Subscribes only if a session exists at start; OnDestroy checks the same before
        // unsubscribing.
        if(LeagueSession.hasInstance)
            LeagueSession.instance.onReplaySlotChange += refreshReplayNum;
    }

    void onSceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
        // The canvas is off in KickScene and on elsewhere; the fade-in runs after every load.
        GetComponent<Canvas>().enabled = arg0.name != "KickScene" ? true : false;
        GetComponent<CanvasGroup>().alpha = 0;
        GetComponent<CanvasGroup>().DOFade(1, 0.5f);
    }

    void refreshView()
    {
        // Lists by the league's save slot ID, so each save keeps its own replays.
        List<ReplaySimpleData> data = CookieForReplay.getReplayList(CookieForLeague.currentLeagueData.saveSlotID);
        GetComponentInChildren<SimpleVList>().dataProvider = DataProviderUtil.getDataProvier(data);
        num = data.Count;

        refreshReplayNum();
    }

    public void onClose()
    {
        SoundManager.playSound(SoundManager.instance.btnClickSound);
        hide();
        // Destroys this view and opens the league screen only after the hide effects finish.
        DelayCall.call(delegate
        {
            GameObject.Destroy(gameObject);
            LeagueMainView.create();
        }, hideDuration);

        AdMobPlugin.Instance.ShowInterstitial();
    }

    private void hide()
    {
        transform.Find("Panel/hint").GetComponent<CanvasGroup>().DOFade(0, 0.5f);
        // Stops input during the exit animation.
        GetComponentInParent<GraphicRaycaster>().enabled = false;
        UISlideEffect[] sl = GetComponentsInChildren<UISlideEffect>();
        for (int i = 0; i < sl.Length; i++)
            sl[i].hide();

        FBSocreRenderEffect[] fe = GetComponentsInChildren<FBSocreRenderEffect>();
        for (int i = 0; i < fe.Length; i++)
            fe[i].hide();

        GetComponentInChildren<ScrollRect>().verticalNormalizedPosition = 1f;

        LeagueSession.instance.slidingUI();
    }

    float hideDuration
    {
        get
        {
            FBSocreRenderEffect[] fe = GetComponentsInChildren<FBSocreRenderEffect>();

            // 0.08s per row effect, clamped to 0.6–1s: 5 rows give 0.6, 10 give 0.8, 20 give 1.
            float dur = fe.Length * 0.08f;

            dur = Mathf.Clamp(dur, 0.6f, 1f);

            return dur;
        }
    }

    public void playAll(bool recording)
    {
        if (num <= 0)
        {
            GameHint.create(LM.getText("noReplayHint"), Color.red);
            return;
        }
        GameSession.mode = GameMode.REPLAY;
        GameSession.isReplay = true;

        ReplayAllControler rac = new GameObject().AddComponent<ReplayAllControler>();
        // Only replays of the current version are queued.
        rac.replayList = CookieForReplay.getReplayList(CookieForLeague.currentLeagueData.saveSlotID).FindAll(delegate (ReplaySimpleData p) {
            return p.avialiable;
        });
        SoundManager.playSound(SoundManager.instance.btnClickSound);
    }

    public void playSingle(string name, bool recording)
    {
        GameSession.mode = GameMode.REPLAY;
        GameSession.isReplay = true;
        List<ReplaySimpleData> list = CookieForReplay.getReplayList(CookieForLeague.currentLeagueData.saveSlotID);

        ReplayAllControler rac = new GameObject().AddComponent<ReplayAllControler>();
        // Queues just the named replay, without the version filter; ReplayRender calls this only
        // for available rows.
        rac.replayList = list.FindAll(delegate (ReplaySimpleData p) { return p.name == name; });
    }

    public void onDeleteReplay()
    {
        // Adjusts the header count without rescanning disk, clamped at zero.
        num--; if (num < 0) num = 0;
        refreshReplayNum();
    }

    private void refreshReplayNum()
    {
        transform.Find("Panel/top").GetComponentInChildren<TextMeshProUGUI> ().text = LM.getText("replays") + "(" + num + "/" + CookieForLeague.currentLeagueData.maxReplays + ")";

        // The hint reads disk again: it appears when no replay of the current version remains,
        // even if older ones are listed.
        List<ReplaySimpleData> rsds = CookieForReplay.getReplayList(CookieForLeague.currentLeagueData.saveSlotID);

        int t = rsds.FindAll(delegate (ReplaySimpleData p) { return p.avialiable; }).Count;

        transform.Find("Panel/hint").gameObject.SetActive(t <= 0);

        transform.Find("Panel/hint").GetComponent<CanvasGroup>().alpha = 0;
        transform.Find("Panel/hint").GetComponent<CanvasGroup>().DOFade(1, 0.5f);
    }

    public void addMoreSlots()
    {
        AddReplaySlotsView.create();
    }

    public void onCloud()
    {
        SoundManager.playSound(SoundManager.instance.selectSomething);
        hide();
        DelayCall.call(delegate
        {
            GameObject.Destroy(gameObject);
            ReplayCloudView.create();
        }, hideDuration);
    }

    void OnDestroy()
    {
        SceneManager.sceneLoaded -= onSceneLoaded;
        if (LeagueSession.hasInstance)
            LeagueSession.instance.onReplaySlotChange -= refreshReplayNum;
        // Leaving the screen returns the game to league mode.
        GameSession.mode = GameMode.LEAGUE;
        instance = null;
    }
}
