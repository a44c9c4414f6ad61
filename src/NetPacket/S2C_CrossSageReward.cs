namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_CrossSageReward: the sage points, the MVP flag and the drops.
    /// </summary>
    public class S2C_CrossSageReward
    {
        public int SagePoint;
        public bool HaveMvp;
        public GoodsDrop[] Drops;
    }
}
