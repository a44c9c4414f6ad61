// Stand-in for the channel SDK's sign-in: the channel's activity on the device (the Java side of
// the game's login call) and the channel's sign-in service. There is no channel here: the account
// signed in with the channel on this device is given (Account). When the game asks its activity to
// log in, the activity answers the game's SDK object with a login for that account, as the SDK
// does through UnitySendMessage; the game server checks the login's token with Verify, as it asks
// the channel's service.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using UnityEngine;

public static class ChannelSignIn
{
    /// <summary>The game's objects that take the channel SDK's answers, one per channel glue.</summary>
    private static readonly string[] sReceivers = { "MyActivitySdkHelper", "MiSdkHelper" };

    /// <summary>The channel account signed in on this device; while none is, a login is not answered.</summary>
    public static string Account = string.Empty;

    /// <summary>Puts the channel's activity behind the game's calls to Java.</summary>
    public static void Install()
    {
        AndroidJavaObject.JavaSide = OnJavaCall;
    }

    /// <summary>Whether the channel gave the token to the channel user at a login.</summary>
    public static bool Verify(string channelUserId, string token)
    {
        return token == TokenOf(channelUserId);
    }

    private static void OnJavaCall(string call, object[] args)
    {
        if (call != "com.unity3d.player.UnityPlayer.currentActivity.login" || string.IsNullOrEmpty(Account))
        {
            return;
        }
        var result = new Dictionary<string, string>();
        result["function"] = "EVENT_LOGIN_RESULT";
        result["channelUserId"] = Account;
        result["token"] = TokenOf(Account);
        string answer = JsonSerializer.Serialize(result);
        foreach (string name in sReceivers)
        {
            GameObject receiver = GameObject.Find(name);
            if (receiver != null)
            {
                receiver.SendMessage("SDKJavaCallUnity", answer);
            }
        }
    }

    private static string TokenOf(string channelUserId)
    {
        return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes("channel-sign-in:" + channelUserId)));
    }
}
