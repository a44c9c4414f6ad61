namespace NetPacket
{
    /// <summary>
    /// A snapshot of one player attribute as a row of long values (for a newly met partner:
    /// npc index, visit count, refresh time).
    /// </summary>
    public class S2C_SnapshotPlayerAttributeLong
    {
        public long[] Attributes = new long[0];
    }
}
