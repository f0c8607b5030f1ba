using UnityEngine;
using System;
using UnityEngine.Advertisements;

public class UAManager : MonoBehaviour {
    
    public static UAManager instance;
    String androidGameId = "YOUR_ANDROID_GAME_ID";
    String iosGameId = "YOUR_IOS_GAME_ID";
    

    void Awake()
    {   
		if (instance != null)
		{
			this.enabled = false;
			GameObject.Destroy(base.gameObject);
			return;
		}

        instance = this;
        GameObject.DontDestroyOnLoad(base.gameObject);
        init();
    }
    
    void init()
    {
        string gameId = androidGameId;
#if UNITY_ANDROID
        gameId = androidGameId;
#endif
#if UNITY_IOS
        gameId = iosGameId;
#endif
            
        if (Advertisement.isSupported) {
            Advertisement.Initialize(gameId);
        }
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                debugInfo("The ad was successfully shown.");
                if (onRewardHandler != null)
                {
                    onRewardHandler();
                    onRewardHandler = null;
                    AM.instance.logEvent("ua_ads_finished");
                }
                break;
            case ShowResult.Skipped:
                debugInfo("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                debugInfo("The ad failed to be shown.");
                break;
        }
    }

    private Action onRewardHandler;
    public void showRewardAD(Action callBack)
    {
        if (Application.isEditor)
        {
            callBack?.Invoke();
            return;
        }
        
        if (isRewardADLoaded)
        {
            onRewardHandler = callBack;
            var options = new ShowOptions()
            {
                resultCallback = HandleShowResult
            };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            debugInfo("reward video not ready");
        }
    }

    public void showFullAD()
    {
        if (isFullADLoaded)
        {
            Advertisement.Show();
        }
        else
        {
            debugInfo("full video not ready");
        }
    }

    public bool isRewardADLoaded
    {
        get
        {
            if (Application.isEditor)
            {
                return true;
            }
            return Advertisement.IsReady("rewardedVideo");
        }
    }

    public bool isFullADLoaded
    {
        get
        {
           return Advertisement.IsReady();
        }
    }

    private void debugInfo(string msg)
    {
        Debug.Log(msg);
    }
}
