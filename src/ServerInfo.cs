using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The chosen server, kept in PlayerPrefs as "CurSeverAreaId", and the login settings.
/// </summary>
public class ServerInfo
{
    /// <summary>Whether the current server came from the player's earlier choice.</summary>
    public static bool IsCachedServer;

    public static List<ServerArea> ServerList
    {
        get { return ServerAreaInfo.ServerList; }
    }

    public static bool OnlyAccountLogin
    {
        get { return ServerAreaInfo.Setting.OnlyAccountLogin; }
    }

    /// <summary>The chosen server; with none chosen, the newest one (the recommended server).</summary>
    public static ServerArea GetCurServer()
    {
        int serverId = PlayerPrefs.GetInt("CurSeverAreaId", -1);
        ServerArea found = ServerList.Find(server => server.Idx == serverId);
        if (found == null && ServerList.Count > 0)
        {
            found = ServerList[ServerList.Count - 1];
        }
        return found;
    }

    public static void SetCurServer(int serverId)
    {
        PlayerPrefs.SetInt("CurSeverAreaId", serverId);
        PlayerPrefs.Save();
        IsCachedServer = true;
    }

    public static string GetVersionString()
    {
        return ServerAreaInfo.Setting.Version;
    }

    /// <summary>A notice opens by itself once per list of notices, until its end time.</summary>
    public static bool NeedOpenNotice()
    {
        string notice = LitJson.JsonMapper.ToJson(ServerNoticeInfo.NoticeList);
        if (ServerNoticeInfo.NoticeList.Count == 0 || AppTimer.CurTimeStampMsSecond >= ServerNoticeInfo.EndTime
            || PlayerPrefs.GetString("ShownNotice", string.Empty) == notice)
        {
            return false;
        }
        PlayerPrefs.SetString("ShownNotice", notice);
        return true;
    }
}
