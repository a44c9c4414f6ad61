using System.IO;

/// <summary>
/// Equipment (法宝) record: quality, the main attribute with its value per quality, and the sub
/// attributes, of which the first Quality count apply.
/// </summary>
public class Equip : DescObject
{
    private static IEquipFetcher mFetcher;

    private int mQuality;
    private PromType mMainPromType;
    private int[] mPromValue;
    private PromType[] mSubType;
    private int[] mSubValue;

    public Equip()
    {

    }

    public Equip(Equip origin)
        : base(origin)
    {
        this.mQuality = origin.mQuality;
        this.mMainPromType = origin.mMainPromType;
        this.mPromValue = origin.mPromValue;
        this.mSubType = origin.mSubType;
        this.mSubValue = origin.mSubValue;
    }

    public static IEquipFetcher EquipFetcher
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
        mQuality = ios.ReadByte();
        mMainPromType = (PromType)ios.ReadByte();
        mPromValue = ReadBinaryTool.ReadArrayInt(ios);
        int count = ios.ReadByte();
        mSubType = new PromType[count];
        for (int i = 0; i < count; i++)
        {
            mSubType[i] = (PromType)ios.ReadByte();
        }
        mSubValue = ReadBinaryTool.ReadArrayInt(ios);
    }

    public int Quality
    {
        get { return mQuality; }
    }

    public PromType MainPromType
    {
        get { return mMainPromType; }
    }

    /// <summary>
    /// Main attribute value for each quality, indexed by Quality.
    /// </summary>
    public int[] PromValue
    {
        get { return mPromValue; }
    }

    /// <summary>
    /// Sub attribute types, paired by index with SubValue.
    /// </summary>
    public PromType[] SubType
    {
        get { return mSubType; }
    }

    public int[] SubValue
    {
        get { return mSubValue; }
    }
}
