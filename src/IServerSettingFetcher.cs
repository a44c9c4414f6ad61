/// <summary>
/// Server settings by server id; only a NoCopy getter is declared.
/// </summary>
public interface IServerSettingFetcher
{
    ServerSetting GetServerSettingByNoCopy(int serverId);
}
