// Stand-in for the ad union's rewarded-ad SDK (UnionSDK). There is no ad network here: a load
// caches an ad at once, showing a cached ad plays it through (show, finish, close) and uses it up,
// and showing with none cached reports an error. Events are raised before the call returns.
using System;

public class UnionSDK
{
    /// <summary>The error code of a show with no ad cached.</summary>
    public const int NoAdCached = -1;

    private bool mCached;

    public Action OnRewardedAdCachedEvent;
    public Action OnRewardedAdShowEvent;
    public Action OnRewardedAdFinishEvent;
    public Action OnRewardedAdCloseEvent;
    public Action<int, string> OnRewardedAdErrorEvent;

    /// <summary>The instance CreateInstance made last.</summary>
    public static UnionSDK Instance { get; private set; }

    public static UnionSDK CreateInstance(string appId, string slotId, string appName, bool showNotify, bool showPageWhenScreenLock, bool isDebug, int directDownloadNetworkType, bool isCachedAsReady)
    {
        Instance = new UnionSDK();
        return Instance;
    }

    public void LoadRewardAd()
    {
        mCached = true;
        Raise(OnRewardedAdCachedEvent);
    }

    public bool IsRewardAdReady()
    {
        return mCached;
    }

    public void ShowRewardAd()
    {
        if (!mCached)
        {
            if (OnRewardedAdErrorEvent != null)
            {
                OnRewardedAdErrorEvent(NoAdCached, "no rewarded ad cached");
            }
            return;
        }
        mCached = false;
        Raise(OnRewardedAdShowEvent);
        Raise(OnRewardedAdFinishEvent);
        Raise(OnRewardedAdCloseEvent);
    }

    private static void Raise(Action handler)
    {
        if (handler != null)
        {
            handler();
        }
    }
}
