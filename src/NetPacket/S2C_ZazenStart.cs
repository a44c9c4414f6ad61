namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_ZazenStart: the meditation started.
    /// </summary>
    public class S2C_ZazenStart
    {
    }
}
