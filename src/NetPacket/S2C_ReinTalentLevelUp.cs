namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_ReinTalentLevelUp: the talent rose.
    /// </summary>
    public class S2C_ReinTalentLevelUp
    {
    }
}
