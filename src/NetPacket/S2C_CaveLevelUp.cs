namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_CaveLevelUp: the cave's new level.
    /// </summary>
    public class S2C_CaveLevelUp
    {
        public int Level;
    }
}
