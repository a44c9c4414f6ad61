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

    /// <summary>Reports the role to the channel; the game's own channel keeps no record of it.</summary>
    public void SetPlayerData(GamePlayer player, SetPlayerDataScene scene)
    {
        TDebug.LogFormat("SetPlayerData {0} {1} {2}", scene, player.PlayerUid, player.Name);
    }
}
