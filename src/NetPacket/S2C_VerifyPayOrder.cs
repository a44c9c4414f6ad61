namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_VerifyPayOrder: the product of the order the server verified, whose pending
    /// store purchase the client then confirms.
    /// </summary>
    public class S2C_VerifyPayOrder
    {
        public string ProductId;
    }
}
