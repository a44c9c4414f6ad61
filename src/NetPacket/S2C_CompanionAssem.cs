namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_CompanionAssem: what joining the companion gave.
    /// </summary>
    public class S2C_CompanionAssem
    {
        public GoodsDrop[] Drops;
    }
}
