/*
 * Shows a rewarded ad and runs a callback afterwards. excute stores the callback and delay, then,
 * only if UAManager reports a loaded reward ad, opens the loading view and asks UAManager to show
 * the ad. When the reward arrives, onAdsShown closes the loading view and runs the callback once
 * after the delay. If no ad is loaded, the callback never runs.
 */
using System;
using DG.Tweening;
using MeliorGames.Ad.AdMob;
using UnityEngine;

public class ShowAwardADCommand
{
    private static bool isADMob = false;
    
    private Action _callBack;

    private float _callBackDelay;

    public ShowAwardADCommand()
    {
        
    }
    
    public static bool haveRewardAds
    {
        get
        {
            if (UAManager.instance != null && UAManager.instance.isRewardADLoaded)
                return true;
            return false;
        }
    }

    public void excute(Action callBack,float callBackDelay =0)
    {
        _callBackDelay = callBackDelay;
        _callBack = callBack;
        showUAAds();
    }

    private void showUAAds()
    {   
        // UAManager.instance has to exist here; unlike haveRewardAds, this line does not check it
        // for null.
        if (UAManager.instance.isRewardADLoaded)
        {
            ADLoadingView.create();
            UAManager.instance.showRewardAD(onAdsShown);

        }
    }

    private void onAdsShown()
    {
        if (ADLoadingView.instance != null)
        {
            ADLoadingView.instance.destroy();
        }
        DelayCall.call(p =>
        {
            _callBack?.Invoke();
            // Cleared after use, so a repeated reward signal cannot run the callback twice.
            _callBack = null;
        },_callBackDelay);
    }

    private void OnAdsShown()
    {
        if (ADLoadingView.instance != null)
        {
            ADLoadingView.instance.destroy();
        }
        AdMobController.Instance.RewardVideoAdRewarded -= OnAdsShown;
        DelayCall.call(p =>
        {
            _callBack?.Invoke();
            _callBack = null;
        },_callBackDelay);
    }
}
