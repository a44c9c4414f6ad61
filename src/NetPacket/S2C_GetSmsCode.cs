namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_GetSmsCode: the order number the bind request quotes.
    /// </summary>
    public class S2C_GetSmsCode
    {
        public int SmsOrder;
    }
}
