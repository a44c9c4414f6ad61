/// <summary>
/// A login panel that the server list hands the chosen server to.
/// </summary>
public interface IChooseServer
{
    void ChooseServer(int serverId);
}
