namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_CompanionEventFinish: the companion whose affection rose.
    /// </summary>
    public class S2C_CompanionEventFinish
    {
        public int CompanionIdx;
    }
}
