/*
 * Describes one soul body record. Serialize reads its class type, skill ID, two description
 * strings and separately counted bonus type and value lists, and read-only properties expose them.
 * The copy constructor and Clone share array references with the source, and the static fetcher
 * can be set once.
 */
using System.IO;

public class SoulBody : DescObject
{
    /// <summary>
    /// Read as one byte and cast, so an out-of-range byte still becomes an enum value.
    /// </summary>
    public enum ClassType
    {
        None,

        [EnumDesc("五行灵体")]
        WuXin, //五行灵体
        [EnumDesc("元素灵体")]
        YuanSu, //元素灵体
        [EnumDesc("五维灵体")]
        WuWei, //五维灵体
        [EnumDesc("特殊灵体")]
        Other, //特殊灵体
    }

    static ISoulBodyFetcher mFetcher;

    /// <summary>
    /// Public and written directly by Serialize and the copy constructor.
    /// </summary>
    public int mSkill;
    public SoulBody()
    {

    }

    public SoulBody(SoulBody origin)
        : base(origin)
    {
        this.mClassType = origin.mClassType;
        this.mMaxDesc = origin.mMaxDesc;
        this.mPromType = origin.mPromType;
        this.mPromValue = origin.mPromValue;

        this.mDesc = origin.mDesc;
        this.mSkill = origin.mSkill;
    }

    /// <summary>
    /// Once a non-null fetcher is stored, later assignments are ignored.
    /// </summary>
    public static ISoulBodyFetcher SoulBodyFetcher
    {
        set
        {
            if (mFetcher == null)
            {
                mFetcher = value;
            }
        }
        get { return mFetcher; }
    }

    public SoulBody Clone()
    {
        return (SoulBody)MemberwiseClone();
    }

    /// <summary>
    /// Stream order: class type byte, Int32 skill, UTF description, UTF max description,
    /// byte-counted PromType bytes, then byte-counted Int32 values, each list holding 0 to 255
    /// entries.
    /// </summary>
    public override void Serialize(BinaryReader ios)
    {
        base.Serialize(ios);
        mClassType = (ClassType)ios.ReadByte();
        mSkill = ios.ReadInt32();
        mDesc = NetUtils.ReadUTF(ios);
        mMaxDesc = NetUtils.ReadUTF(ios);
        int num = ios.ReadByte();
        mPromType = new PromType[num];
        for (int i = 0; i < num; i++)
        {
            mPromType[i] = (PromType)ios.ReadByte();
        }
        num = ios.ReadByte();
        mPromValue = new int[num];
        for (int i = 0; i < num; i++)
        {
            mPromValue[i] = ios.ReadInt32();
        }
    }


    ClassType mClassType;
    public ClassType MClassType
    {
        get
        {
            return mClassType;
        }
    }

    PromType[] mPromType;
    int[] mPromValue;

    string mMaxDesc;
    public PromType[] PromType
    {
        get
        {
            return mPromType;
        }
    }
    public int[] PromValue
    {
        get
        {
            return mPromValue;
        }
    }

    string mDesc;
    public string Desc
    {
        get
        {
            return mDesc;
        }
    }

    public string MaxDesc
    {
        get
        {
            return mMaxDesc;
        }
    }
}
