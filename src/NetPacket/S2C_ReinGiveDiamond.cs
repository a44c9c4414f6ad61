namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_ReinGiveDiamond: the diamonds the next reincarnation will inherit.
    /// </summary>
    public class S2C_ReinGiveDiamond
    {
        public int ReinDiamond;
    }
}
