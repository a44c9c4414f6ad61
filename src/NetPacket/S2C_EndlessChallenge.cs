namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_EndlessChallenge: whether the floor was lost, and what it gave.
    /// </summary>
    public class S2C_EndlessChallenge
    {
        public bool IsFail;
        public GoodsDrop[] Drops;
    }
}
