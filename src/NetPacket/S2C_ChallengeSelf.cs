namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_ChallengeSelf: 0 when the stage was passed, and what it gave.
    /// </summary>
    public class S2C_ChallengeSelf
    {
        public byte Status;
        public GoodsDrop[] GoodsList;
    }
}
