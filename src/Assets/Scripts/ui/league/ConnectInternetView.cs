/*
 * A connection prompt that retries fetching the time from GMTTimer and hides itself once the timer
 * is ready. create stores an optional callback that OnDestroy runs. A retry disables the button
 * and shows a connecting text until the request answers. It then either hides with a green hint or
 * re-enables the button with a no-internet text.
 */
using com.mygame.basic;
using g;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 联网提示框
/// </summary>
public class ConnectInternetView : MonoBehaviour
{
    private Action callBack;
    private bool _retryed;
    private bool _hiding;

    public static ConnectInternetView create(Action callBack = null)
    {
        GameObject pre = Resources.Load<GameObject>("ui/league/ConnectInternetView");
        GameObject v = Instantiate(pre);
        ConnectInternetView r = v.GetComponent<ConnectInternetView>();

        r.callBack = callBack;

        return r;
    }
    
    void OnDestroy()
    {
        // The callback is cleared after the call, so it runs at most once.
        if(callBack != null) callBack();
        callBack = null;
    }

    void Start()
    {
        
    }

    public void retry()
    {
        _retryed = true;

        if (_retryed && GMTTimer.instance.isReady)
        {
            hide();
        }
        else
        { 
            GMTTimer.instance.getTime((DateTime p) =>
            {
                // The callback also runs when the request fails, so readiness is checked again
                // here; on failure the retry button comes back after DelayCall's delay of 1.
                if (!GMTTimer.instance.isReady)
                {
                    DelayCall.call((object pp) =>
                    {
                        showRetryBtnAg();
                    }, 1);
                }
                else {
                    hide();
                    GameHint.create(LM.getText("connected"), Color.green);
                }
            });

            Button retry = transform.Find("Panel/btns/Button").GetComponent<Button>();
            retry.interactable = false;
            TextMeshProUGUI connectingText = transform.Find("Panel/Panel/Text").GetComponentInChildren<TextMeshProUGUI>();
            connectingText.text = LM.getText("connecting");
        }
    }

    private void showRetryBtnAg()
    {
        Button retry = transform.Find("Panel/btns/Button").GetComponent<Button>();
        retry.interactable = true;
        TextMeshProUGUI connectingText = transform.Find("Panel/Panel/Text").GetComponentInChildren<TextMeshProUGUI>();
        connectingText.text = LM.getText("no_internet");
    }
    
    public void hide()
    {
        // This guard makes repeated hides start the zoom-out only once.
        if (_hiding) return;
        _hiding = true;
        this.GetComponentInChildren<UIZoomEffect>().hide(true);
    }
}
