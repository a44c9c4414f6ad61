using System.IO;

/// <summary>
/// Reputation level record of one PrestigeType, keyed by getKey(Level, Type).
/// </summary>
public class PrestigeLevel : DescObject
{
    private static IPrestigeLevelFetcher mFetcher;

    public PrestigeLevel()
    {

    }

    public PrestigeLevel(PrestigeLevel origin)
        : base(origin)
    {
        this.mLevel = origin.mLevel;
        this.mType = origin.mType;
    }

    public static IPrestigeLevelFetcher PrestigeLevelFetcher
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
    /// Type times 10000 plus level, e.g. level 3 of type 1 gives 10003.
    /// </summary>
    public static int getKey(int level, PrestigeType type)
    {
        return (int)type * 10000 + level;
    }

    public override void Serialize(BinaryReader ios)
    {
        base.Serialize(ios);
        mLevel = ios.ReadInt16();
        mType = (PrestigeType)ios.ReadByte();
    }

    private int mLevel;
    public int Level
    {
        get { return mLevel; }
    }

    private PrestigeType mType;
    public PrestigeType Type
    {
        get { return mType; }
    }

    /// <summary>
    /// The reputation types are 0 to 2; Max, one past them, marks "no type".
    /// </summary>
    public enum PrestigeType
    {
        Max = 3,
    }
}
