namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_KingRaceGradeChallenge: the bout.
    /// </summary>
    public class S2C_KingRaceGradeChallenge
    {
        public SimpleBattleData SimpleBattleData;
    }
}
