namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_CaveLevelUp: the cave's new level and the role's gold and diamonds after the cost.
    /// </summary>
    public class S2C_CaveLevelUp
    {
        public int Level;
        public long Gold;
        public int Diamond;
    }
}
