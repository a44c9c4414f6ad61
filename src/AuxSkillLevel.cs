using System.IO;

/// <summary>
/// Life skill level record, keyed by skill type and level together (GetCachedKey).
/// </summary>
public class AuxSkillLevel : DescObject
{
    /// <summary>
    /// Numbered like Recipe.RecipeType, which names the same skills.
    /// </summary>
    public enum SkillType
    {
        Alchemy = 1,
        Forge = 2,
    }

    private static IAuxSkillFetcher mFetcher;

    private SkillType mType;
    private int mLevel;

    public AuxSkillLevel()
    {

    }

    public AuxSkillLevel(AuxSkillLevel origin)
        : base(origin)
    {
        this.mType = origin.mType;
        this.mLevel = origin.mLevel;
    }

    public static IAuxSkillFetcher AuxSkillFetcher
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
        mType = (SkillType)ios.ReadByte();
        mLevel = ios.ReadInt16();
    }

    /// <summary>
    /// One key per type and level, e.g. Forge (2) level 3 gives 2003; unique while levels stay
    /// below 1000.
    /// </summary>
    public static int GetCachedKey(int level, SkillType type)
    {
        return (int)type * 1000 + level;
    }

    public SkillType Type
    {
        get { return mType; }
    }

    public int Level
    {
        get { return mLevel; }
    }
}
