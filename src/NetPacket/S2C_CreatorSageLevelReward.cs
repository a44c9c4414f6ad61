namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_CreatorSageLevelReward: the level reward.
    /// </summary>
    public class S2C_CreatorSageLevelReward
    {
        public GoodsDrop[] Drops;
    }
}
