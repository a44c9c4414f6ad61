/// <summary>
/// The two scenes' UI managers: the start (login) and the lobby.
/// </summary>
public class MainUIMgrContainer
{
    public static StartSceneMainUIMgr StartUI
    {
        get { return StartSceneMainUIMgr.Instance; }
    }

    public static LobbySceneMainUIMgr LobbyUI
    {
        get { return LobbySceneMainUIMgr.Instance; }
    }
}
