using System.Collections.Generic;
using System.IO;

/// <summary>
/// The role's running totals behind the achievement conditions, pulled from the server
/// (PullInfoType.Achievement); Achieve shows them as the progress of a tier.
/// </summary>
public class AchievementAccessor
{
    /// <summary>
    /// Seconds spent in zazen.
    /// </summary>
    public long ZazenTime;
    public long AddGold;
    public long ConsumeGold;
    public int ConsumeDiamond;
    public int AdvertNum;
    public int MarketPurchase;
    public int ProduceDrug;
    public int GetMine;
    public int VisitPartner;
    public int GetHerb;
    public int LevelUpPet;
    public int EvolvePet;

    /// <summary>
    /// Equipment made, one slot per quality.
    /// </summary>
    public int[] ProduceEquip = new int[0];

    /// <summary>
    /// Reputation tasks finished, one slot per task grade.
    /// </summary>
    public int[] FinishPrestigeTask = new int[0];

    private Dictionary<Achievement.ConType, int> mCounts = new Dictionary<Achievement.ConType, int>();

    /// <summary>
    /// The count of a condition kept by type (runes made, rune water used, children developed,
    /// resource map moves and wins); 0 when none was sent.
    /// </summary>
    public int GetAchievementCount(Achievement.ConType type)
    {
        int count;
        mCounts.TryGetValue(type, out count);
        return count;
    }

    /// <summary>
    /// Reads, in order: ZazenTime, AddGold, ConsumeGold (int64 each); ConsumeDiamond, AdvertNum,
    /// MarketPurchase, ProduceDrug, GetMine, VisitPartner, GetHerb, LevelUpPet, EvolvePet (int32
    /// each); ProduceEquip and FinishPrestigeTask (a byte count, then int32 each); then a byte count
    /// of kept counts, each a byte ConType and an int32 value.
    /// </summary>
    public void ReadFrom(BinaryReader ios)
    {
        ZazenTime = ios.ReadInt64();
        AddGold = ios.ReadInt64();
        ConsumeGold = ios.ReadInt64();
        ConsumeDiamond = ios.ReadInt32();
        AdvertNum = ios.ReadInt32();
        MarketPurchase = ios.ReadInt32();
        ProduceDrug = ios.ReadInt32();
        GetMine = ios.ReadInt32();
        VisitPartner = ios.ReadInt32();
        GetHerb = ios.ReadInt32();
        LevelUpPet = ios.ReadInt32();
        EvolvePet = ios.ReadInt32();
        ProduceEquip = ReadBinaryTool.ReadArrayInt(ios);
        FinishPrestigeTask = ReadBinaryTool.ReadArrayInt(ios);

        mCounts = new Dictionary<Achievement.ConType, int>();
        int len = ios.ReadByte();
        for (int i = 0; i < len; i++)
        {
            Achievement.ConType type = (Achievement.ConType)ios.ReadByte();
            mCounts[type] = ios.ReadInt32();
        }
    }
}
