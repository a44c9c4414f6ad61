namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_ReinTalentLevelUp: the talent rose to its new level; the points and potential
    /// left after its cost.
    /// </summary>
    public class S2C_ReinTalentLevelUp
    {
        public int TalentIdx;
        public int Level;
        public int ReinPoint;
        public int ReinConsume;
        public long Potential;
    }
}
