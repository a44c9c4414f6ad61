namespace NetPacket
{
    public class S2C_EnterGame
    {
        public long PlayerUid;
        public string Name;
        public Hero.Sex Sex;
        public int Level;
        public long CurLevelExp;
        public long Gold;
        public int Diamond;
        public Sect.SectType MySect;
        public int CurServerId;
    }
}
