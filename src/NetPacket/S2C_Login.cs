namespace NetPacket
{
    /// <summary>
    /// PlayerList is null until assigned, not an empty array.
    /// </summary>
    public class S2C_Login
    {
        public NetMiniPlayer[] PlayerList;
    }
}
