namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_StartChildTravel: the travel started.
    /// </summary>
    public class S2C_StartChildTravel
    {
    }
}
