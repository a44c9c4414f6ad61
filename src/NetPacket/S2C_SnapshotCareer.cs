namespace NetPacket
{
    /// <summary>
    /// The career snapshot: the role's battle, retreat and loss counters.
    /// </summary>
    public class S2C_SnapshotCareer
    {
        public int RetreatCount;
        public int RetreatLose;
        public int XinMoLose;
        public int LeiJieLose;
        public int BattleCount;
        public int BattleWinCount;
        public int PlotBattleLose;
        public int TravelBattleLose;
    }
}
