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
        public string Notice;
        public string PassportIp;
        public int PassportPort;
        public List<ServerArea> Servers;
    }

    public static Settings Setting = new Settings { Servers = new List<ServerArea>() };

    public static void Load(string json)
    {
        Setting = JsonMapper.ToObject<Settings>(json);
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
