/*
 * A base description for item records that reads no stream fields of its own, so Serialize
 * consumes only what DescObject reads. It keeps a static fetcher that holds its first non-null
 * value and offers a shallow MemberwiseClone copy.
 */
using System.IO;

/// <summary>
/// 物品描述
/// 道具，装备，武魂，强化豆，经验值还有所有的消耗类物品的描述都继承自此类。能与任何对象共栈。
/// </summary>
public class Stock : DescObject
{
    private string mIcon = string.Empty;
    private string mDesc = string.Empty;
    public int mOwnNum;

    private static IStockFetcher mFetcher;

    /// <summary>
    /// Only the base part is copied; mIcon, mDesc and mOwnNum keep their initial values in the new
    /// object.
    /// </summary>
    public Stock(Stock origin) : base(origin)
    {
    }

    public static IStockFetcher StockFetcher
    {
        get
        {
            return mFetcher;
        }
        set
        {
            if (mFetcher == null)
            {
                mFetcher = value;
            }
        }
    }

    public Stock Clone()
    {
        return MemberwiseClone() as Stock;
    }

    public override void Serialize(BinaryReader ios)
    {
        base.Serialize(ios);
    }
}
