namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_RetreatStart: when the retreat started and ends, and the pill taken (0 for
    /// none) with the count left of it.
    /// </summary>
    public class S2C_RetreatStart
    {
        public long StartTime;
        public long EndTime;
        public int ItemIdx;
        public int ItemNum;
    }
}
