/*
 * Shows the events that are still running and starts an event match when the player picks one.
 * create waits until the server clock (GMTTimer) is ready before building the view. Start
 * subscribes to the shop view's show and hide events, OnDestroy unsubscribes, and refreshView
 * fills the list. Starting a match or closing slides the view out through hide, which destroys it
 * one second later, while retries and out-of-date notices only redraw the list.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class EventView : MonoBehaviour
{

    public Text timeTxt;
    public GameObject noEventObj;
    public GameObject retryObj;
    public Text loadingTxt;



    public static EventView create()
    {
        // Returns null while server time is unknown, so callers must accept a null result. The
        // connect dialog's callback then calls create again if time has become ready, or opens the
        // league main view instead.
        if (!GMTTimer.instance.isReady)
        {
            ConnectInternetView.create(delegate
            {
                if (GMTTimer.instance.isReady)
                {
                    create();
                }
                else
                {
                    LeagueMainView.create();
                }
            });
            return null;
        }

        var pb = Resources.Load<GameObject>("ui/league/EventView");
        var go = Instantiate(pb);
        var view = go.GetComponent<EventView>();



        return view;
    }

    void Start()
    {
        // Both kit choices are reset to 0 each time the view opens.
        LeagueClothesSession.myKit = LeagueClothesSession.enemeyKit = 0;
        LeagueSession.instance.onItemViewHide += onItemViewHide;
        LeagueSession.instance.onItemViewShow += onItemViewShow;

        timeTxt.text = LM.getText("events");
        refreshView();
    }

    public void onEventOutOfDate()
    {

        // Cancelling first merges several out-of-date notices that arrive within half a second
        // into a single redraw.
        CancelInvoke("refreshView");
        Invoke("refreshView", 0.5f);


    }
    private void refreshView()
    {
        var eventList = new List<EventVO>();
        EventConfProxy.instance.getEventList().ForEach(delegate (EventVO p)
        {
            if (!isOutDate(p))
            {
                eventList.Add(p);
            }
        });
        GetComponentInChildren<SimpleVList>().dataProvider = DataProviderUtil.getDataProvier(eventList);

        // Until the event config has loaded, isOutDate keeps every event. The empty notice then
        // stays hidden and the retry button is shown instead.
        noEventObj.SetActive(EventConfProxy.instance.inited && eventList.Count == 0);
        retryObj.SetActive(!EventConfProxy.instance.inited);
        loadingTxt.text = LM.getText("noEvent2");

    }

    private bool isOutDate(EventVO e)
    {
        if (!EventConfProxy.instance.inited)
        {
            return false;
        }

        // An event whose end equals the current server second is already over: endSeconds 1000 and
        // now 1000 give 0, so the event is dropped.
        return (e.endSeconds - GMTTimer.instance.nowServerSeconds) <= 0;
    }

    private void onItemViewHide()
    {
        GetComponent<Canvas>().enabled = true;
        GetComponent<CanvasGroup>().alpha = 0;
        GetComponent<CanvasGroup>().DOFade(1, 0.5f);
    }
    private void onItemViewShow()
    {
        GetComponent<Canvas>().enabled = false;
        ItemView.instance.isBackToEventView = true;
    }

    public void startEventMatch(EncounterVO evo, EventVO e)
    {
        if (isOutDate(e))
        {
            return;
        }
        LeagueSession.instance.evo = evo;
        // Only a paid event can send the player to the shop; a zero-cost event goes straight on.
        // The view stays alive but hidden, and onItemViewHide fades it back in when the shop
        // closes.
        if (GemsUtil.gems < e.costGems && e.costGems > 0)
        {
            var tem = ItemView.create(2, true, true);
            tem.isBackToEventView = true;
            GetComponent<Canvas>().enabled = false;

            return;
        }

        // The confirm dialog opens one second later, which matches hide's one-second destroy
        // delay.
        DelayCall.call((p) =>
        {
            ConfirmNextMatchView.create(e.costGems);
        }, 1, null);

        hide();

    }

    void hide()
    {
        _hiding = true;
        // Turning off the raycaster blocks further taps while the slide-out plays.
        GetComponentInParent<UnityEngine.UI.GraphicRaycaster>().enabled = false;
        var uis = GetComponentsInChildren<UISlideEffect>();

        for (var i = 0; i < uis.Length; ++i)
        {
            uis[i].hide(false);
        }

        var fbs = GetComponentsInChildren<FBSocreRenderEffect>();
        for (var i = 0; i < fbs.Length; i++)
        {
            fbs[i].hide();
        }

        GetComponentInChildren<UnityEngine.UI.ScrollRect>().verticalNormalizedPosition = 1;
        DelayCall.call((p) =>
        {
            Destroy(gameObject);
                
        }, 1, null);

        retryObj.GetComponent<CanvasGroup>().DOFade(0, 0.5f);
        noEventObj.GetComponent<CanvasGroup>().DOFade(0, 0.5f);

        LeagueSession.instance.slidingUI();
    }

    public void onClose()
    {
        hide();

        DelayCall.call((p) =>
        {
            ActivityView.create();
            Destroy(gameObject);
        }, 1, null);
    }

    bool _destroyed;
    bool _hiding;
    void OnDestroy()
    {
        LeagueSession.instance.onItemViewShow -= onItemViewShow;
        LeagueSession.instance.onItemViewHide -= onItemViewHide;
        _destroyed = true;
    }

    public void onRetry()
    {
        loadingTxt.text = LM.getText("loading");
        retryObj.GetComponentInChildren<Button>().interactable = false;
        EventLoader.instance.retry(delegate ()
        {
            // The loader callback can arrive after the view was destroyed or began hiding. In
            // either case the button and the list are left untouched.
            if (!_destroyed )
            {
                if (!_hiding)
                {
                    retryObj.GetComponentInChildren<Button>().interactable = true;
                    refreshView();
                }
            }
        });
    }
}
