/*
 * Bridges the game to a Java-side channel SDK on Android through two MonoBehaviour singletons with
 * near-identical code. Outgoing calls fetch UnityPlayer's static currentActivity and invoke a
 * named Java method on it, passing an empty string, a login type or the DataToString form of a
 * U3DTypeBaseData. Incoming results arrive as a JSON string in SDKJavaCallUnity, which reads its
 * "function" field as an SDKEventType name and forwards the data through the listener map
 * inherited from ChannelSDKBase. Init must run on an instance before its Login does anything.
 */
using UnityEngine;
using System.Collections;
using System;
using LitJson;

public class ChannelSDKMyActivity : ChannelSDKBase
{
    /// <summary>
    /// Name of the GameObject the singleton is created on; ChannelSDKActivityQos uses the same
    /// string, so creating both singletons gives two objects with this name.
    /// </summary>
    public const string YingYongBaoSDKObjName = "MyActivitySdkHelper";
    private static ChannelSDKMyActivity mInstance;
    protected bool mIsInited = false;
    public static ChannelSDKMyActivity Instance
    {
        get
        {
            // Created lazily on first access: a new GameObject gets this component and
            // DontDestroyOnLoad keeps it across scene loads, so later calls return the same
            // instance.
            if (mInstance == null)
            {
                GameObject obj = new GameObject(YingYongBaoSDKObjName);
                mInstance = obj.AddComponent<ChannelSDKMyActivity>();
                DontDestroyOnLoad(obj);
            }
            return mInstance;
        }
    }

	/// 平台类型 ios/andriod
    public static string platform = "";
	/// 渠道账号openId
	static public string channelUserId = "";
	/// 校验登录态
	static public string token= "";
    static public string pfKey = "";
    static public string pf = "";

    public void Init()
    {
        // Set before the Java call, so the flag is already true even if that call throws.
        mIsInited = true;

        // The using blocks release the JNI references to the class and activity after the call;
        // every bridge method repeats this lookup instead of caching the activity.
        using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("init", string.Empty);
            }
        }
    }

    public void Login(string loginType)
    {
        // Without a prior Init on this same instance the login is dropped after a log line, and no
        // event reaches listeners.
        if (!mIsInited)
        {
            TDebug.Log("has not self init");
            return;
        }

        using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("login", loginType);
            }
        }
    }
    /// <summary>
    /// Empty: this channel passes no player data to Java.
    /// </summary>
    public void SetPlayerData(U3DTypeBaseData playerData,SetPlayerDataScene scene)
    {
    }

    public void Logout()
    {
        using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("logout", string.Empty);
            }
        }
    }

    /// <summary>
    /// After the Java exit call returns, an EVENT_CANCEL_EXIT_GAME event with an empty
    /// U3DTypeBaseData is sent straight away to the callback registered for that type.
    /// </summary>
    public void Exit()
    {
        U3DTypeBaseData evtData = new U3DTypeBaseData();
        using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("exit", string.Empty);
            }
        }
        base.SendToListener(new U3DTypeEvent(SDKEventType.EVENT_CANCEL_EXIT_GAME, evtData));
    }

    /// <summary>
    /// Takes one data object instead of the base class's price, name, count and id, and hands its
    /// DataToString form to the Java pay method.
    /// </summary>
    public void BuyProduct(U3DTypeBaseData payData)
    {
        TDebug.Log("U3D_Type sdk buy item");
        string jsonInfo = payData.DataToString();
        using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("pay", jsonInfo);
            }
        }
    }
    public void ExtraFunction(U3DTypeBaseData data)
    {
        using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("extraFunction", data.DataToString());
            }
        }
    }
    #region land from java sdk
    /// <summary>
    /// Receives a single string from the Java side. The content must parse as a JSON object;
    /// JsonMapper throws on malformed text.
    /// </summary>
    public void SDKJavaCallUnity(string content)
    {
        TDebug.LogFormat("*************==>SDKJavaCallUnity：{0}", content);
        Hashtable ht = JsonMapper.ToObject<Hashtable>(content);
        // A message without a function field is logged as an error and dropped.
        if (!ht.ContainsKey("function"))
        {
            TDebug.LogErrorFormat("SDKJavaCallUnity错误:{0}", content);
            return;
        }

        // The function value must match an SDKEventType member name exactly, since Enum.Parse here
        // is case-sensitive; otherwise it throws and nothing is dispatched. Example:
        // {"function":"EVENT_CANCEL_EXIT_GAME"} becomes that event type.
        object obj = Enum.Parse(typeof(SDKEventType), ht["function"].ToString());
        SDKEventType evtType = (SDKEventType)obj;
        U3DTypeBaseData evtData = new U3DTypeBaseData();
        // The full message text, including the function field, is passed to StringToData.
        evtData.StringToData(content);
        base.SendToListener(new U3DTypeEvent(evtType, evtData));
    }
    #endregion
}

/// <summary>
/// Same singleton, init and dispatch pattern as ChannelSDKMyActivity, but it also forwards player
/// data and can request certificate info; it shares the same static ListenerDict, so both classes
/// reach the same callbacks.
/// </summary>
public class ChannelSDKActivityQos : ChannelSDKBase
{
    public const string YingYongBaoSDKObjName = "MyActivitySdkHelper";
    private static ChannelSDKActivityQos mInstance;
    protected bool mIsInited = false;
    public static ChannelSDKActivityQos Instance
    {
        get
        {
            if (mInstance == null)
            {
                GameObject obj = new GameObject(YingYongBaoSDKObjName);
                mInstance = obj.AddComponent<ChannelSDKActivityQos>();
                DontDestroyOnLoad(obj);
            }
            return mInstance;
        }
    }

    static public string token = string.Empty;

    public void Init()
    {
        mIsInited = true;

        using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("init", string.Empty);
            }
        }
    }

    public void Login(string loginType)
    {
        if (!mIsInited)
        {
            TDebug.Log("has not self init");
            return;
        }

        using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("login", loginType);
            }
        }
    }

    /// <summary>
    /// Sends the player data's string form to Java setUserInfo; the scene argument is not passed
    /// on.
    /// </summary>
    public void SetPlayerData(U3DTypeBaseData playerData, SetPlayerDataScene scene)
    {
        using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("setUserInfo", playerData.DataToString());
            }
        }
    }

    public void Logout()
    {
        using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("logout", string.Empty);
            }
        }
    }

    public void Exit()
    {
        U3DTypeBaseData evtData = new U3DTypeBaseData();
        using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("exit", string.Empty);
            }
        }
        base.SendToListener(new U3DTypeEvent(SDKEventType.EVENT_CANCEL_EXIT_GAME, evtData));
    }

    public void BuyProduct(U3DTypeBaseData payData)
    {
        TDebug.Log("U3D_Type sdk buy item");
        string jsonInfo = payData.DataToString();
        using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("pay", jsonInfo);
            }
        }
    }

    public void ExtraFunction(U3DTypeBaseData data)
    {
        using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("extraFunction", data.DataToString());
            }
        }
    }

	/// <summary>
	/// Calls Java getCertificateInfo with no arguments, unlike the other bridge calls, and returns
	/// nothing.
	/// </summary>
	public void GetCertificateInfo()
	{
		using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject currentActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				currentActivity.Call("getCertificateInfo");
			}
		}
	}

    #region land from java sdk
    /// <summary>
    /// Same parsing rules and exceptions as ChannelSDKMyActivity.SDKJavaCallUnity.
    /// </summary>
    public void SDKJavaCallUnity(string content)
    {
        TDebug.LogFormat("*************==>SDKJavaCallUnity：{0}", content);
        Hashtable ht = JsonMapper.ToObject<Hashtable>(content);
        if (!ht.ContainsKey("function"))
        {
            TDebug.LogErrorFormat("SDKJavaCallUnity错误:{0}", content);
            return;
        }

        object obj = Enum.Parse(typeof(SDKEventType), ht["function"].ToString());
        SDKEventType evtType = (SDKEventType)obj;
        U3DTypeBaseData evtData = new U3DTypeBaseData();
        evtData.StringToData(content);
        base.SendToListener(new U3DTypeEvent(evtType, evtData));
    }
    #endregion
}
