// Stand-in for the OneWay rewarded-ad SDK (OneWaySDK). There is no ad network here: once
// configured, initRewardedAd makes an ad ready, and the SDK keeps one ready after each show; a show
// plays the ad through (show, finish, close as completed). A call out of order reports an error.
// Events are raised before the call returns.
using System;

public static class OneWaySDK
{
    public enum OneWaySDKFinishState
    {
        Error,
        Skipped,
        Completed,
    }

    public enum OneWaySDKError
    {
        NotConfigured,
        NotReady,
    }

    private static bool sConfigured;
    private static bool sReady;

    public static event Action onRewardedAdReadyEvent;
    public static event Action<string> onRewardedAdShowEvent;
    public static event Action<string, OneWaySDKFinishState> onRewardedAdCloseEvent;
    public static event Action<string, OneWaySDKFinishState, string> onRewardedAdFinishEvent;
    public static event Action<OneWaySDKError, string> onOneWaySDKDidErrorEvent;

    public static void configure(string publishId, string token)
    {
        sConfigured = true;
    }

    public static void initRewardedAd()
    {
        if (!sConfigured)
        {
            Error(OneWaySDKError.NotConfigured, "configure has not been called");
            return;
        }
        sReady = true;
        if (onRewardedAdReadyEvent != null)
        {
            onRewardedAdReadyEvent();
        }
    }

    public static bool isRewardedAdReady()
    {
        return sReady;
    }

    public static void showRewardedAd(string tag)
    {
        if (!sReady)
        {
            Error(OneWaySDKError.NotReady, "no rewarded ad ready");
            return;
        }
        if (onRewardedAdShowEvent != null)
        {
            onRewardedAdShowEvent(tag);
        }
        if (onRewardedAdFinishEvent != null)
        {
            onRewardedAdFinishEvent(tag, OneWaySDKFinishState.Completed, Guid.NewGuid().ToString("N"));
        }
        if (onRewardedAdCloseEvent != null)
        {
            onRewardedAdCloseEvent(tag, OneWaySDKFinishState.Completed);
        }
    }

    private static void Error(OneWaySDKError error, string message)
    {
        if (onOneWaySDKDidErrorEvent != null)
        {
            onOneWaySDKDidErrorEvent(error, message);
        }
    }
}
