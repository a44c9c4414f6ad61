using System.IO;

/// <summary>
/// Book spell record: a description and parallel lists of attribute types and their bonuses.
/// </summary>
public class BookSpell : DescObject
{
    private static IBookSpellFetcher mFetcher;

    private string mDesc;
    private PromType[] mBaseAttType;
    private int[] mBaseAttVal;

    public BookSpell()
    {

    }

    public BookSpell(BookSpell origin)
        : base(origin)
    {
        this.mDesc = origin.mDesc;
        // Both arrays are shared with origin, so changes made through a copy reach the original.
        this.mBaseAttType = origin.mBaseAttType;
        this.mBaseAttVal = origin.mBaseAttVal;
    }

    public static IBookSpellFetcher BookSpellFetcher
    {
        get
        {
            return mFetcher;
        }
        set
        {
            // Only the first non-null fetcher is kept and later assignments are ignored.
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
        // Types arrive as bytes and are cast one by one. BaseAttType[i] pairs with BaseAttVal[i].
        int[] types = ReadBinaryTool.ReadArrayByte(ios);
        mBaseAttType = new PromType[types.Length];
        for (int i = 0; i < types.Length; i++)
        {
            mBaseAttType[i] = (PromType)types[i];
        }
        mBaseAttVal = ReadBinaryTool.ReadArrayInt(ios);
    }

    public string Desc
    {
        get
        {
            return mDesc;
        }
    }

    public PromType[] BaseAttType
    {
        get
        {
            return mBaseAttType;
        }
    }

    public int[] BaseAttVal
    {
        get
        {
            return mBaseAttVal;
        }
    }
}
