namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_ChallengeSelf: Status 0 when the fight passed the last floor (the whole trial),
    /// 1 otherwise; and what it gave.
    /// </summary>
    public class S2C_ChallengeSelf
    {
        public byte Status;
        public GoodsDrop[] GoodsList;
    }
}
