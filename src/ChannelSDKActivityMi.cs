using UnityEngine;

/// <summary>
/// The Mi channel's SDK glue over the Android activity, as ChannelSDKMyActivity is for the other
/// channels: permission requests and sign-in go to Java; channelUserId is the channel user's id,
/// empty until that SDK logs in.
/// </summary>
public class ChannelSDKActivityMi : ChannelSDKBase
{
    public const string MiSDKObjName = "MiSdkHelper";
    private static ChannelSDKActivityMi mInstance;

    public static string channelUserId = string.Empty;

    public static ChannelSDKActivityMi Instance
    {
        get
        {
            if (mInstance == null)
            {
                GameObject obj = new GameObject(MiSDKObjName);
                mInstance = obj.AddComponent<ChannelSDKActivityMi>();
                DontDestroyOnLoad(obj);
            }
            return mInstance;
        }
    }

    /// <summary>Asks Java for the permissions the Mi SDK needs; the privacy consent comes first.</summary>
    public void RequestPremission()
    {
        CallActivity("requestPermission", string.Empty);
    }

    public override void Login(string loginType)
    {
        CallActivity("login", loginType);
    }

    private void CallActivity(string method, string arg)
    {
        using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call(method, arg);
            }
        }
    }
}
