/// <summary>
/// The start scene: the login screen, and the way from it into the lobby.
/// </summary>
public class StartSceneMainUIMgr
{
    private static readonly StartSceneMainUIMgr mInstance = new StartSceneMainUIMgr();

    public static StartSceneMainUIMgr Instance
    {
        get { return mInstance; }
    }

    public void OpenLogin()
    {
        UIRootMgr.Instance.IsLoading = false;
        LobbySceneMainUIMgr.Instance.gameObject.SetActive(false);
        Window_Login login = UIRootMgr.Instance.OpenWindow<Window_Login>(WinName.Window_Login, CloseUIEvent.CloseAll);
        login.OpenWindow();
        // A channel's package signs in with the channel's SDK; the login window waits for it.
        if (AppSetting.ChannelGroup == ChannelGroupType.Self)
        {
            login.DifferAccount();
        }
        else
        {
            login.WaitSDKLoginResult();
            UIRootMgr.Instance.OpenWindow<Window_PlatformLogin>(WinName.Window_PlatformLogin).OpenWindow();
        }
    }

    /// <summary>The role has entered the game: the login screens give way to the lobby.</summary>
    public void StartEnterRole()
    {
        UIRootMgr.Instance.CloseAllOpenWin();
        LobbySceneMainUIMgr lobby = MainUIMgrContainer.LobbyUI;
        lobby.Init();
        lobby.ShowSystemMsg(string.Format("{0}踏入了修仙之路", PlayerPrefsBridge.Instance.PlayerData.Name));
        // The race lobby opens on the race's stage, which comes with the role's sect race standing.
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullRaceInfo(RaceInfoType.RaceSectPointRank, true));
        // The lobby's festival button opens the server's festival, which is pulled on entering,
        // as are the level cap that Window_LevelLimit shows and the king race, whose lobby opens
        // on its current stage (asked as None, the stage is the race's own).
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullInfo(PullInfoType.LevelLimitInfo, 0));
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullKingRaceInfo(KingRaceStage.None));
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullInfo(PullInfoType.Festivity, 0));
        // So is the career that its battle record button shows (Window_BattleRecord).
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullInfo(PullInfoType.CareerInfo, 0));
    }
}
