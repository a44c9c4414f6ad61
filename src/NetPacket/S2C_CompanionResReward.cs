namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_CompanionResReward: the materials collected.
    /// </summary>
    public class S2C_CompanionResReward
    {
        public GoodsDrop[] Drops;
    }
}
