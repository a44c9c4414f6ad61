namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_EnterCrossSagePVE: the damage dealt to the boss, and what it gave.
    /// </summary>
    public class S2C_EnterCrossSagePVE
    {
        public long Damage;
        public GoodsDrop[] Drops;
    }
}
