using System.IO;

/// <summary>
/// Commodity record: what one unit costs, as parallel lists of wealth type and amount, and the goods
/// it gives.
/// </summary>
public class Commodity : DescObject
{
    private static ICommodityFetcher mFetcher;

    public Commodity()
    {

    }

    public Commodity(Commodity origin)
        : base(origin)
    {
        this.mCostType = origin.mCostType;
        this.mCostNum = origin.mCostNum;
        this.GoodsType = origin.GoodsType;
        this.GoodsIdx = origin.GoodsIdx;
        this.GoodsNum = origin.GoodsNum;
    }

    public static ICommodityFetcher CommodityFetcher
    {
        get { return mFetcher; }
        set
        {
            if (mFetcher == null)
            {
                mFetcher = value;
            }
        }
    }

    public override void Serialize(BinaryReader ios)
    {
        base.Serialize(ios);
        mCostType = ReadBinaryTool.ReadArrayByte(ios);
        mCostNum = ReadBinaryTool.ReadArrayInt(ios);
        GoodsType = (Loot.LootType)ios.ReadByte();
        GoodsIdx = ios.ReadInt32();
        GoodsNum = ios.ReadInt32();
    }

    /// <summary>What one unit gives: the goods' kind, record (a wealth type for wealth) and amount.</summary>
    public Loot.LootType GoodsType;
    public int GoodsIdx;
    public int GoodsNum;

    private int[] mCostType;
    private int[] mCostNum;

    /// <summary>
    /// An index past the list gives WealthType.None.
    /// </summary>
    public GamePlayer.WealthType GetCostType(int index)
    {
        return index < mCostType.Length ? (GamePlayer.WealthType)mCostType[index] : GamePlayer.WealthType.None;
    }

    /// <summary>
    /// The unit cost; an index past the list gives 0.
    /// </summary>
    public int GetCostNum(int index)
    {
        return index < mCostNum.Length ? mCostNum[index] : 0;
    }
}
