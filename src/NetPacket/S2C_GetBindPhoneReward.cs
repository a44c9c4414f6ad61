namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_GetBindPhoneReward: the diamonds received.
    /// </summary>
    public class S2C_GetBindPhoneReward
    {
        public int Diamond;
    }
}
