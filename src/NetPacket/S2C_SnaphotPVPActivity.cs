namespace NetPacket
{
    /// <summary>
    /// The arena snapshot: the current opponent, the day's challenge and win counts,
    /// refreshes and the award flag.
    /// </summary>
    public class S2C_SnaphotPVPActivity
    {
        public Hero.Sex PlayerSex;
        public Sect.SectType PlayerSect;
        public int PlayerLevel;
        public int IconIdx;
        public string PlayerName;
        public int ChallangeNum;
        public int WinNum;
        public int PlayerId;
        public int WeaponQuality;
        public int FreshNum;
        public bool IsGotAward;
        public long NextFreshTime;
    }
}
