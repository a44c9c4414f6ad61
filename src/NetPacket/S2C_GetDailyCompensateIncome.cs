namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_GetDailyCompensateIncome: the one thing received.
    /// </summary>
    public class S2C_GetDailyCompensateIncome
    {
        public GoodsDrop Drop;
    }
}
