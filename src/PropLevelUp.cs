using System.IO;

/// <summary>
/// Level-up record of one PropLevelType, keyed by GetCachedKey(Level, mType).
/// </summary>
public class PropLevelUp : DescObject
{
    private static IPropLevelUpFetcher mFetcher;

    public PropLevelUp()
    {

    }

    public PropLevelUp(PropLevelUp origin)
        : base(origin)
    {
        this.mLevel = origin.mLevel;
        this.mType = origin.mType;
    }

    public static IPropLevelUpFetcher propLevelUpFetcher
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
    /// Type times 10000 plus level, e.g. level 12 of type 2 gives 20012; distinct while levels stay
    /// below 10000.
    /// </summary>
    public static int GetCachedKey(int level, PropLevelType type)
    {
        return (int)type * 10000 + level;
    }

    public override void Serialize(BinaryReader ios)
    {
        base.Serialize(ios);
        mLevel = ios.ReadInt16();
        mType = (PropLevelType)ios.ReadByte();
    }

    private int mLevel;
    public int Level
    {
        get { return mLevel; }
    }

    public PropLevelType mType;

    /// <summary>
    /// No src file names a member; the table's types are plain numbers.
    /// </summary>
    public enum PropLevelType
    {
    }
}
