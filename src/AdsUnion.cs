/*
 * Drives a rewarded-ad SDK whose app and slot ids depend on a channel value read from
 * AppSetting.cfg in streaming assets. Init picks the id pair and creates the UnionSDK instance. It
 * then routes the finish and error events into a one-shot result callback and starts loading an
 * ad. IsAdsReady and PlayAds go through UnionSDK.Instance, so Init must run first. AdsTest
 * replaces the cached and close handlers so that each cached ad is shown automatically, one at a
 * time.
 */
using System;
using UnityEngine;

/// <summary>
/// 平台广告联盟
/// </summary>
public class AdsUnion : MonoBehaviour, IAdsSDK
{
    /// <summary>
    /// These values are cast to int and passed to UnionSDK.CreateInstance. They are not
    /// consecutive: 0, 3, 4.
    /// </summary>
    public enum DirectDownloadNetWork
    {
        Wifi = 0,
        ThreeAndFour = 3,
        Four = 4
    }

    public static string mAppId = "YOUR_UNION_APP_ID";
    public static string mSlotId = "YOUR_UNION_SLOT_ID";

    public static string mAppId_3839 = "YOUR_UNION_APP_ID";
    public static string mSlotId_3839 = "YOUR_UNION_SLOT_ID";

    public bool ShowNotify = true;
    public bool IsDebug = true;
    public bool ShowPageWhenScreenLock = true;
    public DirectDownloadNetWork DirectDownloadNet;
    public bool IsCachedAsReady = true;

    private bool mInited;

    private Action<AdsStatus, string> mResultCallback;

    private bool IsShow;

    private string GetChannel()
    {
        // The config is parsed as a JSON object. If it has no "Channel" key, the dictionary lookup
        // below throws.
        var channel = JavaHelper.Instance.GetStreamAssets(FileBaseUtils.StreamingAssetsPathReadPath("/", "AppSetting.cfg"));
        var re = System.Text.Encoding.UTF8.GetString(channel);
        var data = LitJson.JsonMapper.ToObject<System.Collections.Generic.Dictionary<string, object>>(re);
        return data["Channel"].ToString();
    }

    /// <summary>
    /// 初始化平台广告联盟
    /// </summary>
    public void Init()
    {
        if (mInited)
        {
            return;
        }

        var appId = string.Empty;
        var slotId = string.Empty;
        var channel = GetChannel();
        // Only an exact "3839" channel selects the _3839 id pair; every other channel falls back
        // to the default pair.
        if (channel.Equals("3839"))
        {
            appId = AdsUnion.mAppId_3839;
            slotId = AdsUnion.mSlotId_3839;
        }
        else
        {
            appId = AdsUnion.mAppId;
            slotId = AdsUnion.mSlotId;
        }
        TDebug.LogFormat("InitUnion:{0}|{1}|{2}",channel,appId,slotId);
        
        UnionSDK sdk = UnionSDK.CreateInstance(appId, slotId, "掌上修仙", ShowNotify, ShowPageWhenScreenLock, IsDebug, (int)DirectDownloadNet, IsCachedAsReady);
        mInited = true;

        sdk.OnRewardedAdShowEvent = () =>
        {
        };

        sdk.OnRewardedAdFinishEvent = () =>
        {
            OnADCallBack(AdsStatus.Success, "广告播放成功");
        };

        sdk.OnRewardedAdErrorEvent = (code, msg) =>
        {   
            TDebug.LogFormat("AdsUnion is err: {0},message:{1}", code, msg);
            OnADCallBack(AdsStatus.Error, "广告播放失败");
        };
        
        sdk.LoadRewardAd();
    }

    public bool IsAdsReady()
    {
        // This depends on UnionSDK.Instance having been set up by CreateInstance in Init.
        return UnionSDK.Instance.IsRewardAdReady();
    }

    public bool IsInitOk()
    {
        return mInited;
    }

    /// <summary>
    /// 播放广告
    /// </summary>
    public void PlayAds(Action<AdsStatus, string> callback, string arg)
    {
        mResultCallback = callback;
        UnionSDK.Instance.ShowRewardAd();
    }

    /// <summary>
    /// Same one-shot pattern as the other SDK wrappers: the callback is invoked if present, then
    /// dropped so later events don't reach it.
    /// </summary>
    private void OnADCallBack(AdsStatus result, string detail)
    {
        if(mResultCallback != null)
        {
            mResultCallback(result, detail);
        }
        mResultCallback = null;
    }

    public void AdsTest()
    {
        if (!mInited)
        {
            Init();
        }
        UnionSDK sdk = UnionSDK.Instance;
        // Assignment replaces any earlier cached-event handler. IsShow ensures only one
        // ShowRewardAd call per showing, even if several ads are cached.
        sdk.OnRewardedAdCachedEvent = () =>
        {
            if (!IsShow)
            {
                IsShow = true;
                sdk.ShowRewardAd();
            }
        };
        sdk.OnRewardedAdCloseEvent = () =>
        {
            // Resetting on close lets the next cached ad be shown automatically.
            IsShow = false;
        };
    }
}
