/*
 * Bridges rewarded video ads to native functions linked into the app binary through
 * DllImport("__Internal"). Awake records the component as the static Instance. PlayAds stores the
 * result callback and calls the native player. Results return as a string to OnADCallBack_GDT,
 * which parses it into AdsStatus. IsAdsReady can also trigger a reload when no ad is ready.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// 广点通
/// </summary>
public class GDT_AdsReceiver : MonoBehaviour, IAdsSDK
{
    public Action<string> ResultCallback;
    public Action<AdsStatus,string> AdsResultCallback;
    //-------------广点通官方信息----------------
    public static string AppId = "YOUR_GDT_APP_ID";
    public static string AdsSlotId = "YOUR_GDT_SLOT_ID";
    public static bool IsReadyFalseLoad = true;//广告未准备好时是否重刷
    //------------------------------------------
    public bool IsInited = false;

    #region Native
    [DllImport("__Internal")]
    public static extern void initGDTAds(string appId);
    [DllImport("__Internal")]
    public static extern void loadGDTAds(string placementId);
    [DllImport("__Internal")]
    public static extern void playVideoGDTAds(string placementId);

    [DllImport("__Internal")]
    public static extern bool isGDTAdsValid(string placementId);
    public static GDT_AdsReceiver Instance { get; private set; }
    /// <summary>
    /// Each awakening component overwrites Instance, so the last one awakened is the one returned.
    /// </summary>
    private void Awake()
    {
        Instance = this;
    }
    #endregion

    public void Init()
    {
        initGDTAds(AppId);
        IsInited = true;
    }

    public bool IsInitOk()
    {
        return true;
    }

    /// <summary>
    /// 加载 -- 非必须
    /// </summary>
    /// <param name="param"></param>
    public void LoadAds(string param)
    {
        loadGDTAds(param);
    }

    /// <summary>
    /// 播放广告
    /// </summary>
    /// <param name="callback"></param>
    public void PlayAds(Action<AdsStatus, string> callback, string arg)
    {
        AdsResultCallback = callback;
        // Plays the placement passed in arg, not AdsSlotId.
        playVideoGDTAds(arg);
    }

    /// <summary>
    /// 判断广告是否准备好【IOS】
    /// </summary>
    /// <returns></returns>
    public bool IsAdsReady()
    {
        bool flag = isGDTAdsValid(AdsSlotId);
        // When the check fails and reloading is enabled, a load starts. This call still returns
        // false, and a later check may then succeed.
        if (!flag && IsReadyFalseLoad)
        {
            Debug.Log("没准备好，开始加载广告");
            LoadAds(AdsSlotId);
        }
        return flag;
    }

    //回调结果
    public void OnADCallBack_GDT(string result)
    {
        // The string must exactly match an AdsStatus member name, or Enum.Parse throws. The raw
        // string is also passed on as the detail text.
        AdsResultCallback((AdsStatus)Enum.Parse(typeof(AdsStatus), result), result);
    }
}
