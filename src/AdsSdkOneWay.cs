/*
 * Wraps the OneWay rewarded-ad SDK behind IAdsSDK. Init configures the SDK once, subscribes to its
 * events and starts loading a rewarded ad. PlayAds stores the caller's callback and shows the ad;
 * the finish or error event then reports the outcome through OnADCallBack, which clears the stored
 * callback. Call Init before playing ads.
 */
using System;
using UnityEngine;

/// <summary>
/// OneWay
/// </summary>
public class AdsSdkOneWay : MonoBehaviour, IAdsSDK
{
    private const string appKey = "YOUR_ONEWAY_APP_KEY";

    // 广告播放回调
    private Action<AdsStatus, string> mResultCallback;
    /// <summary>
    /// Set by Init, and guards it and InitRewardAds against repeat setup.
    /// </summary>
    private bool mInited;

    public void InitRewardAds()
    {
        if (mInited)
        {
            return;
        }

        OneWaySDK.initRewardedAd();
    }

    /// <summary>
    /// 注册SDK
    /// </summary>
    public void Init()
    {
        if (mInited)
        {
            return;
        }

        OneWaySDK.configure("YOUR_ONEWAY_PUBLISH_ID","YOUR_ONEWAY_TOKEN");
        // Set before subscribing, so a second Init returns early and the handlers are not added
        // twice.
        mInited = true;

        OneWaySDK.onRewardedAdReadyEvent += () =>
        {
            TDebug.Log("OneWaySDK RewardedAd Ready");
        };

        OneWaySDK.onRewardedAdShowEvent += (tag) =>
        {
            TDebug.LogFormat("OneWaySDK RewardedAd Show for tag: {0}", tag);
        };

        OneWaySDK.onRewardedAdCloseEvent += (tag, state) =>
        {
            Debug.LogFormat("OneWaySDK RewardedAd Close for tag: {0} state is: {1}", tag, state);
        };

        OneWaySDK.onRewardedAdFinishEvent += (tag, state, sessionId) =>
        {
            TDebug.LogFormat("OneWaySDK RewardedAd Finish for tag: {0} state is:{1}  sessionId is: {2}", tag, state, sessionId);
            // Any finish state other than Completed, such as a skipped ad, is reported as Error.
            if (state == OneWaySDK.OneWaySDKFinishState.Completed)
            {
                OnADCallBack(AdsStatus.Success, "广告播放成功");
            }
            else
            {
                OnADCallBack(AdsStatus.Error, "广告播放失败");
            }
        };

        OneWaySDK.onOneWaySDKDidErrorEvent += (err, msg) =>
        {
            TDebug.LogFormat("OneWaySDK is err: {0},message:{1}", err, msg);
            // SDK errors also end a pending play with Error.
            OnADCallBack(AdsStatus.Error, "广告播放失败");
        };
        

        OneWaySDK.initRewardedAd();
    }

    /// <summary>
    /// 判断广告是否准备好
    /// </summary>
    /// <returns><c>true</c>, 广告准备好<c>false</c>没准备好.</returns>
    public bool IsAdsReady()
    {
        return OneWaySDK.isRewardedAdReady();
    }

    /// <summary>
    /// 播放广告
    /// </summary>
    public void PlayAds(Action<AdsStatus,string> resultCallback, string arg)
    {
        // Replaces any earlier pending callback. The show runs even when the ad is not ready;
        // readiness is only logged.
        mResultCallback = resultCallback;
        TDebug.LogFormat("OneWaySDK.show：{0}", OneWaySDK.isRewardedAdReady());
        OneWaySDK.showRewardedAd("default");
    }

    public bool IsInitOk()
    {
        return mInited;
    }

    private void OnADCallBack(AdsStatus result, string detail)
    {
        if(mResultCallback != null)
        {
            mResultCallback(result, detail);
        }

        // Cleared so later events without a new PlayAds call report nothing.
        mResultCallback = null;
    }
}
