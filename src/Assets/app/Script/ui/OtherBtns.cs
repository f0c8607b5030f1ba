/*
 * Drives the extra start-page buttons. One is a sound toggle stored under the PlayerPrefs key
 * soundOn. Others fade the start page out and open the language or replay view one second later.
 * Once hideNow has run, the _isHide flag makes the guarded handlers return early, so a transition
 * cannot start twice.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using TMPro;

public class OtherBtns : MonoBehaviour {

    bool _isHide = false;
    public GameObject adBtn;
    void Start()
    {
        refreshView();
        StartCoroutine(checkIsAuthorizedVersion());
    }

    System.Collections.IEnumerator checkIsAuthorizedVersion()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
        }
    }

    public void like()
    {
        Application.OpenURL("https://www.facebook.com/examplegame/");
    }
    public void toggleSound()
    {
        // A missing key counts as sound on, so the first toggle stores 0, which means off.
        if (PlayerPrefs.HasKey("soundOn"))
        {
            if (PlayerPrefs.GetInt("soundOn") == 1)
            {
                PlayerPrefs.SetInt("soundOn",0);
            }
            else
            {
                PlayerPrefs.SetInt("soundOn", 1);
            }
        }
        else
        {
            PlayerPrefs.SetInt("soundOn", 0);
        }
        SoundManager.instance.refresh();
        refreshView();    
    }
    void refreshView()
    {
        
        // Uses the same default as toggleSound: sound is on unless soundOn holds something other
        // than 1.
        if (!PlayerPrefs.HasKey("soundOn") || PlayerPrefs.GetInt("soundOn") == 1)
        {
            transform.Find("soundBtnOn").gameObject.SetActive(true);
            transform.Find("soundBtnOff").gameObject.SetActive(false); 
        }
        else
        {
            transform.Find("soundBtnOn").gameObject.SetActive(false);
            transform.Find("soundBtnOff").gameObject.SetActive(true);
        }
    }

    public void onRemoveAds()
    {
        if (_isHide)
            return;
        hideNow();
    }

    public void goChooseLang()
    {
        if (_isHide)
            return;
        StartPageView.instance.GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled = false;
        StartPageView.instance.GetComponent<StartPageTweenEffect>().hide();
        // The language view is created and the start page destroyed one second after the start
        // page's hide tween begins.
        DelayCall.call((object p)=>{
            ChooseLangView.create();
            Destroy(StartPageView.instance.gameObject);
        },1);
        hideNow();
    }

    public void hideNow()
    {
        if (_isHide)
            return;
        // The flag is set before the tweens start, so any handler called during the fade returns
        // at once.
        _isHide = true;
        UIZoomEffect[] effects = transform.GetComponentsInChildren<UIZoomEffect>();
        for (int i = 0; i < effects.Length; i++)
        {
            effects[i].spdRatio = 0.65f;
            effects[i].hide(false);
        }
    }

    public void onReplay()
    {
        if (_isHide)
            return;
        StartPageView.instance.GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled = false;
        StartPageView.instance.GetComponent<StartPageTweenEffect>().hide();

        DelayCall.call((object p) =>
        {
            ReplayView.create(false);
            Destroy(StartPageView.instance.gameObject);
        },1);

        hideNow();
    }

    public void onGPlay()
    {
        GPlayService.instance.Authenticate();
    }

}
