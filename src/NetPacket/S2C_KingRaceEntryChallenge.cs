namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_KingRaceEntryChallenge: the bout.
    /// </summary>
    public class S2C_KingRaceEntryChallenge
    {
        public SimpleBattleData SimpleBattleData;
    }
}
