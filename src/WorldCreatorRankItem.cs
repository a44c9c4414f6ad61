/*
 * One ranking entry, filled by either of two stream readers with different field orders, with a
 * companion name and VIP flag derived on read.
 */
using System.IO;

public class WorldCreatorRankItem
{
    public int ServerIdx;
    public Hero.Sex Sex;
    public int PlayerUid;
    public string PlayerName = string.Empty;
    public int PlayerIcon;
    public int Num;
    public int CompanionIdx;
    public int CompanionSex;
    public long VipTime;

    public string CompanionName
    {
        get
        {
            var companion = Companion.CompanionFetcher.GetCompanionByCopy(CompanionIdx, false);
            // CompanionSex is 1-based; a missing companion or an index past SexName yields the
            // fallback text, e.g. CompanionSex 2 with two names picks SexName[1].
            if (companion == null || CompanionSex - 1 > (companion.SexName.Length - 1)) return "未知";
            return TUtility.GetTextByQuality(companion.SexName[CompanionSex - 1], companion.Quality);
        }
    }

    public bool IsVip
    {
        // VIP only while the current millisecond timestamp is before VipTime.
        get { return AppTimer.CurTimeStampMsSecond < VipTime; }
    }

    public void ReadFromSagePoint(BinaryReader ios)
    {
        Sex = (Hero.Sex)ios.ReadByte();
        Num = ios.ReadInt32();
        // This Int16, and the Int32 after ServerIdx, are read and discarded so later fields stay
        // aligned.
        ios.ReadInt16();
        PlayerUid = ios.ReadInt32();
        PlayerIcon = ios.ReadInt32();
        ServerIdx = ios.ReadInt32();
        ios.ReadInt32();
        VipTime = ios.ReadInt64();
        PlayerName = NetUtils.ReadUTF(ios);
    }

    public void ReadFromCompanion(BinaryReader ios)
    {
        Sex = (Hero.Sex)ios.ReadByte();
        PlayerUid = ios.ReadInt32();
        PlayerIcon = ios.ReadInt32();
        ServerIdx = ios.ReadInt32();
        VipTime = ios.ReadInt64();
        PlayerName = NetUtils.ReadUTF(ios);
        CompanionSex = ios.ReadByte();
        CompanionIdx = ios.ReadInt32();
        Num = ios.ReadInt32();
    }
}
