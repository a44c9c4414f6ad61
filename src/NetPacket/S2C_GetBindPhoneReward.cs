namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_GetBindPhoneReward: the diamonds and gold received.
    /// </summary>
    public class S2C_GetBindPhoneReward
    {
        public int Diamond;
        public int Gold;
        /// <summary>When the reward can next be taken.</summary>
        public long NextPhoneRewardTime;
    }
}
