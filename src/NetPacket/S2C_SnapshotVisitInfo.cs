namespace NetPacket
{
    /// <summary>
    /// The visit snapshot: visits left, the current visit's npc and event, and the last refresh time.
    /// </summary>
    public class S2C_SnapshotVisitInfo
    {
        public int VisitNum;
        public int CurVisitEvent;
        public int CurVisitNpc;
        public long LastFreshTime;
    }
}
