/// <summary>
/// One entry of the server list: what the player picks and where the client connects.
/// </summary>
public class ServerArea
{
    public int Idx;
    public int ServerId;
    public string Name;
    public string Desc;
    /// <summary>A ServerAreaInfo.EnterStatus value.</summary>
    public int Status;
    public string Ip;
    public int Port;
    /// <summary>The server also takes the old accounts (the account tab).</summary>
    public bool Old;
}
