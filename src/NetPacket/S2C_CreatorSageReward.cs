namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_CreatorSageReward: the sage points collected.
    /// </summary>
    public class S2C_CreatorSageReward
    {
        public int SagePoint;
    }
}
