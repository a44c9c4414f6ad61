using System.IO;

/// <summary>
/// Commodity record: what one unit costs, as parallel lists of wealth type and amount.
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
    }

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
