using System;

/// <summary>
/// A rewarded-ad SDK as the game uses it: set up once, asked whether an ad is ready, then asked to
/// play one, whose outcome goes to the callback.
/// </summary>
public interface IAdsSDK
{
    void Init();

    bool IsInitOk();

    bool IsAdsReady();

    void PlayAds(Action<AdsStatus, string> callback, string arg);
}
