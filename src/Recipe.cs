using System.IO;

/// <summary>
/// Life skill recipe record: the skill it belongs to, the skill level it is learnt at and the sect
/// it is limited to (Sect.SectType.None for every sect).
/// </summary>
public class Recipe : DescObject
{
    /// <summary>
    /// Numbered like AuxSkillLevel.SkillType; ConfigHelper.GetRecipeAll compares the two as ints.
    /// </summary>
    public enum RecipeType
    {
        Alchemy = 1,
        Forge = 2,
    }

    private static IRecipeFetcher mFetcher;

    private RecipeType mType;
    private int mSkillLevel;
    private Sect.SectType mSect;

    public Recipe()
    {

    }

    public Recipe(Recipe origin)
        : base(origin)
    {
        this.mType = origin.mType;
        this.mSkillLevel = origin.mSkillLevel;
        this.mSect = origin.mSect;
    }

    public static IRecipeFetcher RecipeFetcher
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
        mType = (RecipeType)ios.ReadByte();
        mSkillLevel = ios.ReadInt16();
        mSect = (Sect.SectType)ios.ReadByte();
    }

    public RecipeType Type
    {
        get { return mType; }
    }

    public int SkillLevel
    {
        get { return mSkillLevel; }
    }

    public Sect.SectType Sect
    {
        get { return mSect; }
    }
}
