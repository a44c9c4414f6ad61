using UnityEngine;

/// <summary>
/// Between the game and the channel's SDK. This build is the game's own channel (AppSetting), whose
/// account is the game's own login, so logging out leaves the game server and, when asked, goes
/// back to the login screen.
/// </summary>
public class GameSDKBridge
{
    private static readonly GameSDKBridge mInstance = new GameSDKBridge();

    public static GameSDKBridge Instance
    {
        get { return mInstance; }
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
