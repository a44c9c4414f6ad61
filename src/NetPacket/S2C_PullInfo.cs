namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_PullInfo: the kind pulled; the rest of the body is that kind's data.
    /// </summary>
    public class S2C_PullInfo
    {
        public PullInfoType Type;
    }
}
