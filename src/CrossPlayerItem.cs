/*
 * Holds one player entry for cross lists, filled by one of four readers. Each reader matches a
 * different message layout and sets only the fields that layout carries; fields it skips keep
 * their earlier values.
 */
using System.IO;

public class CrossPlayerItem
{
    public Sect.SectType SectType;
    public int Num;
    public int ServerIdx;
    public int PlayerUid;
    public string PlayerName = string.Empty;
    public int PlayerIcon;
    public Hero.Sex Sex;
    public int PlayerLevel;
    public int CurCampPrestige;
    public long mVipTime;
    public bool IsVip
    {
        // None of the other readers sets mVipTime; only ReadFromEndlessRank reads it.
        get { return AppTimer.CurTimeStampMsSecond < mVipTime; }
    }

    public void ReadFromPos(BinaryReader ios)
    {
        SectType = (Sect.SectType) ios.ReadByte();
        ServerIdx = ios.ReadInt32();
        PlayerUid = ios.ReadInt32();
        Num = ios.ReadInt32();
        PlayerName = NetUtils.ReadUTF(ios);
    }

    public void ReadFromRank(BinaryReader ios)
    {
        ServerIdx = ios.ReadInt32();
        PlayerUid = ios.ReadInt32();
        Num = ios.ReadInt32();
        PlayerName = NetUtils.ReadUTF(ios);
    }

    public void ReadFromAreaChampoin(BinaryReader ios)
    {
        SectType = (Sect.SectType) ios.ReadByte();
        Sex = (Hero.Sex) ios.ReadByte();
        ServerIdx = ios.ReadInt32();
        PlayerIcon = ios.ReadInt32();
        PlayerUid = ios.ReadInt32();
        PlayerName = NetUtils.ReadUTF(ios);
    }

    public void ReadFromEndlessRank(BinaryReader ios)
    {
        Sex = (Hero.Sex) ios.ReadByte();
        // Num and level are 16-bit here, while ReadFromPos and ReadFromRank read Num as a 32-bit
        // int.
        Num = ios.ReadInt16();
        PlayerLevel = ios.ReadInt16();
        PlayerUid = ios.ReadInt32();
        PlayerIcon = ios.ReadInt32();
        ServerIdx = ios.ReadInt32();
        CurCampPrestige = ios.ReadInt32();
        mVipTime = ios.ReadInt64();
        PlayerName = NetUtils.ReadUTF(ios);
    }
}
