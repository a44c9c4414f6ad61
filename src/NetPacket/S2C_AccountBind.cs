namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_AccountBind: the phone was bound or unbound.
    /// </summary>
    public class S2C_AccountBind
    {
    }
}
