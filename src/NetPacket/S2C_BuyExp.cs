namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_BuyExp: the experience gained.
    /// </summary>
    public class S2C_BuyExp
    {
        public long Exp;
    }
}
