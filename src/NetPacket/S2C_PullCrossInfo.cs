namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_PullCrossInfo: whether the role has set up for the cross-server contest.
    /// </summary>
    public class S2C_PullCrossInfo
    {
        public bool IsSetCrossAssem;
    }
}
