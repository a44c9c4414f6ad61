using System.Collections.Generic;
using System.IO;

/// <summary>
/// Item record: description, use effect with its values, the level range it can be used in and the
/// sell price. CurNum is the held count, kept on the copy.
/// </summary>
public class Item : DescObject
{
    public enum ItemEffectType
    {
        None = 0,
        Zazen = 1,
        Retreat = 2,
    }

    private static IItemFetcher mFetcher;

    private string mDesc;
    private ItemEffectType mEffectType;
    private int[] mEffectMisc;
    private int mMinUseLevel;
    private int mMaxUseLevel;
    private int mSellPrice;
    private int mCurNum;

    public Item()
    {

    }

    public Item(Item origin)
        : base(origin)
    {
        this.mDesc = origin.mDesc;
        this.mEffectType = origin.mEffectType;
        this.mEffectMisc = origin.mEffectMisc;
        this.mMinUseLevel = origin.mMinUseLevel;
        this.mMaxUseLevel = origin.mMaxUseLevel;
        this.mSellPrice = origin.mSellPrice;
        this.mCurNum = origin.mCurNum;
    }

    public static IItemFetcher ItemFetcher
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

    public override void Serialize(BinaryReader ios)
    {
        base.Serialize(ios);
        mDesc = NetUtils.ReadUTF(ios);
        mEffectType = (ItemEffectType)ios.ReadByte();
        mEffectMisc = ReadBinaryTool.ReadArrayInt(ios);
        mMinUseLevel = ios.ReadInt16();
        mMaxUseLevel = ios.ReadInt16();
        mSellPrice = ios.ReadInt32();
    }

    /// <summary>
    /// Copies of every item with the given effect, in table order; an empty list when there are none.
    /// </summary>
    public static List<Item> GetEffectItemsAll(ItemEffectType type)
    {
        List<Item> result = new List<Item>();
        List<Item> all = ItemFetcher.GetItemsAll();
        if (all == null)
        {
            return result;
        }
        for (int i = 0; i < all.Count; i++)
        {
            if (all[i].EffectType == type)
            {
                result.Add(all[i]);
            }
        }
        return result;
    }

    public string Desc
    {
        get { return mDesc; }
    }

    public ItemEffectType EffectType
    {
        get { return mEffectType; }
    }

    /// <summary>
    /// Zazen: [bonus in hundredths of a percent]. Retreat: [level it helps break through from,
    /// success rate bonus in hundredths of a percent].
    /// </summary>
    public int[] EffectMisc
    {
        get { return mEffectMisc; }
    }

    public int MinUseLevel
    {
        get { return mMinUseLevel; }
    }

    public int MaxUseLevel
    {
        get { return mMaxUseLevel; }
    }

    public int SellPrice
    {
        get { return mSellPrice; }
    }

    public int CurNum
    {
        get { return mCurNum; }
        set { mCurNum = value; }
    }
}
