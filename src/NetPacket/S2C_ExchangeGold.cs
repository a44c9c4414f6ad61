namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_ExchangeGold: the gold received.
    /// </summary>
    public class S2C_ExchangeGold
    {
        public int GetGold;
    }
}
