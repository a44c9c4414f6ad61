using System.Collections.Generic;
using LitJson;

/// <summary>
/// The server list and the passport server's address, read from the settings file ServerList.json.
/// </summary>
public class ServerAreaInfo
{
    public enum EnterStatus
    {
        NoOpen = 0,
        CanEnter = 1,
        Full = 2,
        Maintenance = 3,
    }

    public class Settings
    {
        public string Version;
        public bool OnlyAccountLogin;
        /// <summary>The notice the login shows, as ServerNoticeInfo holds it.</summary>
        public NoticeSettings Notice = new NoticeSettings();
        public string PassportIp;
        public int PassportPort;
        public List<ServerArea> Servers;
    }

    public class NoticeSettings
    {
        public List<AppNoticeItem> NoticeList = new List<AppNoticeItem>();
        public long EndTime;
        public long CloseStartTime;
        public long CloseEndTime;
    }

    public static Settings Setting = new Settings { Servers = new List<ServerArea>() };

    public static void Load(string json)
    {
        Setting = JsonMapper.ToObject<Settings>(json);
        ServerNoticeInfo.NoticeList = Setting.Notice.NoticeList;
        ServerNoticeInfo.EndTime = Setting.Notice.EndTime;
        ServerNoticeInfo.CloseStartTime = Setting.Notice.CloseStartTime;
        ServerNoticeInfo.CloseEndTime = Setting.Notice.CloseEndTime;
    }

    public static List<ServerArea> ServerList
    {
        get { return Setting.Servers; }
    }

    /// <summary>The servers that also take the old accounts.</summary>
    public static List<ServerArea> GetOldServerList()
    {
        return Setting.Servers.FindAll(server => server.Old);
    }
}
