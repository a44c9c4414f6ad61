namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_ZazenStart: when the meditation started, and the pill taken (0 for none) with
    /// the count left of it.
    /// </summary>
    public class S2C_ZazenStart
    {
        public long StartTime;
        public int ItemIdx;
        public int ItemNum;
    }
}
