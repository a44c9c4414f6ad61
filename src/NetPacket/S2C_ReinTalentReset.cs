namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_ReinTalentReset: the talents were reset; the points given back and the
    /// diamonds left after the cost.
    /// </summary>
    public class S2C_ReinTalentReset
    {
        public int ReinPoint;
        public int ReinConsume;
        public int Diamond;
    }
}
