using System.IO;

/// <summary>
/// Sect record: the sect's type, its icon and colour, and the two maps it opens.
/// </summary>
public class Sect : DescObject
{
    private static ISectFetcher mFetcher;

    public Sect()
    {

    }

    public Sect(Sect origin)
        : base(origin)
    {
        this.mType = origin.mType;
        this.mIcon = origin.mIcon;
        this.mColor = origin.mColor;
        this.mLimitMap = origin.mLimitMap;
        this.mFreeMap = origin.mFreeMap;
    }

    public static ISectFetcher SectFetcher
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

    /// <summary>
    /// The name comes from the sect's record; None and sects without a record give "无".
    /// </summary>
    public static string GetSectName(SectType type)
    {
        if (type == SectType.None)
        {
            return "无";
        }
        Sect sect = SectFetcher.GetSectByCopy(type);
        return sect != null ? sect.Name : "无";
    }

    /// <summary>
    /// Sprite name of the sect's small icon, e.g. "SectMini_3"; None gives an empty name.
    /// </summary>
    public static string GetSectMiniIcon(SectType type)
    {
        if (type == SectType.None)
        {
            return string.Empty;
        }
        return "SectMini_" + (int)type;
    }

    public override void Serialize(BinaryReader ios)
    {
        base.Serialize(ios);
        mType = (SectType)ios.ReadByte();
        mIcon = NetUtils.ReadUTF(ios);
        mColor = NetUtils.ReadUTF(ios);
        mLimitMap = ios.ReadInt32();
        mFreeMap = ios.ReadInt32();
    }

    private SectType mType;
    public SectType Type
    {
        get { return mType; }
    }

    private string mIcon;
    public string Icon
    {
        get { return mIcon; }
    }

    private string mColor;
    /// <summary>
    /// RGBA hex, e.g. "3A7BD5FF".
    /// </summary>
    public string Color
    {
        get { return mColor; }
    }

    private int mLimitMap;
    /// <summary>
    /// Map the sect's own members enter.
    /// </summary>
    public int LimitMap
    {
        get { return mLimitMap; }
    }

    private int mFreeMap;
    /// <summary>
    /// Map open to visitors from other sects.
    /// </summary>
    public int FreeMap
    {
        get { return mFreeMap; }
    }

    /// <summary>
    /// The playable sects are 1 to 7 and have no names of their own here; ZhongLi is the neutral
    /// ground after them.
    /// </summary>
    public enum SectType
    {
        None = 0,
        ZhongLi = 8,
    }
}
