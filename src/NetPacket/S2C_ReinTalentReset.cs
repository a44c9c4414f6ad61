namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_ReinTalentReset: the talents were reset.
    /// </summary>
    public class S2C_ReinTalentReset
    {
    }
}
