namespace NetPacket
{
    /// <summary>
    /// A snapshot of one player attribute as a row of int values (for a partner: npc index,
    /// then score).
    /// </summary>
    public class S2C_SnapshotPlayerAttribute
    {
        public int[] Attributes = new int[0];
    }
}
