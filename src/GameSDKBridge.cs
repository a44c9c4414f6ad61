using UnityEngine;

/// <summary>
/// Between the game and the channel's SDK. The game's own channel (AppSetting) has no SDK: its
/// account is the game's own login. Another channel's SDK signs the player in, and its login gets
/// the player a passport. Logging out leaves the game server and, when asked, goes back to the
/// login screen.
/// </summary>
public class GameSDKBridge
{
    private static readonly GameSDKBridge mInstance = new GameSDKBridge();

    public static GameSDKBridge Instance
    {
        get { return mInstance; }
    }

    /// <summary>Starts the channel's SDK, at launch, and listens for its login result.</summary>
    public void Init()
    {
        switch (AppSetting.ChannelGroup)
        {
            case ChannelGroupType.Self:
                return;
            case ChannelGroupType.Mi:
                break;
            case ChannelGroupType.Qos:
                ChannelSDKActivityQos.Instance.Init();
                break;
            default:
                ChannelSDKMyActivity.Instance.Init();
                break;
        }
        ChannelSDKBase.ListenerDict[SDKEventType.EVENT_LOGIN_RESULT] = OnLoginResult;
    }

    /// <summary>
    /// The channel signed the player in: the passport server gets the channel user and the channel's
    /// token, and answers with the user's passport (Window_PlatformLogin takes the reply).
    /// </summary>
    private void OnLoginResult(U3DTypeEvent evt)
    {
        ChannelSDKMyActivity.channelUserId = evt.evtData.GetData("channelUserId");
        ChannelSDKMyActivity.token = evt.evtData.GetData("token");
        if (AppSetting.ChannelGroup == ChannelGroupType.Mi)
        {
            ChannelSDKActivityMi.channelUserId = ChannelSDKMyActivity.channelUserId;
        }
        GameClient.Instance.ConnectPassport(MessageBridge.Instance.C2S_PassportLogin(ChannelSDKMyActivity.channelUserId, ChannelSDKMyActivity.token), null);
    }

    public void SDKLogout(bool backToLogin)
    {
        GameClient.Instance.Disconnect(false);
        if (backToLogin)
        {
            PlayerPrefsBridge.CreateInstance();
            MainUIMgrContainer.StartUI.OpenLogin();
        }
    }

    /// <summary>
    /// Signs in with the channel's SDK (loginType "qq" or "wx" on YingYongBao, else empty): Mi and
    /// Qos have their own glue, the other channels share ChannelSDKMyActivity. The SDK answers with
    /// an SDK event.
    /// </summary>
    public void Login(string loginType)
    {
        switch (AppSetting.ChannelGroup)
        {
            case ChannelGroupType.Mi:
                ChannelSDKActivityMi.Instance.Login(loginType);
                break;
            case ChannelGroupType.Qos:
                ChannelSDKActivityQos.Instance.Login(loginType);
                break;
            default:
                ChannelSDKMyActivity.Instance.Login(loginType);
                break;
        }
    }

    /// <summary>Signs in again, without a button, with the sign-in type an earlier choice saved.</summary>
    public void FreshLoginRet()
    {
        Login(PlayerPrefs.GetString("YingYongBaoLoginType", string.Empty));
    }

    /// <summary>Reports the role to the channel; the game's own channel keeps no record of it.</summary>
    public void SetPlayerData(GamePlayer player, SetPlayerDataScene scene)
    {
        TDebug.LogFormat("SetPlayerData {0} {1} {2}", scene, player.PlayerUid, player.Name);
    }
}
