namespace NetPacket
{
    /// <summary>
    /// Plain data holder; ReinUid stays 0 until set, with no validation.
    /// </summary>
    public class S2C_ReinStart
    {
        public int ReinUid;
    }
}
