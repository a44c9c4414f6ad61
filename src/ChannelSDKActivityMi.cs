using UnityEngine;

/// <summary>
/// The Mi channel's SDK glue over the Android activity, as ChannelSDKMyActivity is for the other
/// channels: permission requests and sign-in go to Java, and Java answers through SDKJavaCallUnity;
/// channelUserId is the channel user's id, empty until that SDK logs in.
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

    /// <summary>
    /// An answer from Java, as ChannelSDKMyActivity takes it: a JSON object whose "function" names
    /// the SDKEventType, which goes to its listener with the whole object as its data.
    /// </summary>
    public void SDKJavaCallUnity(string content)
    {
        U3DTypeBaseData evtData = new U3DTypeBaseData();
        evtData.StringToData(content);
        SendToListener(new U3DTypeEvent((SDKEventType)System.Enum.Parse(typeof(SDKEventType), evtData.GetData("function")), evtData));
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
