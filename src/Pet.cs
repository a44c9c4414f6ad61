using System.IO;

/// <summary>
/// Pet record: its kind, quality and the spells it brings.
/// </summary>
public class Pet : DescObject
{
    private static IPetFetcher mFetcher;

    public Pet()
    {

    }

    public Pet(Pet origin)
        : base(origin)
    {
        this.mType = origin.mType;
        this.mQuality = origin.mQuality;
        // Arrays are references, so a copy shares the same spell array with its origin.
        this.mSkill = origin.mSkill;
    }

    public static IPetFetcher PetFetcher
    {
        get { return mFetcher; }
        set
        {
            // Only the first non-null fetcher sticks; later assignments are ignored.
            if (mFetcher == null)
            {
                mFetcher = value;
            }
        }
    }

    public override void Serialize(BinaryReader ios)
    {
        base.Serialize(ios);
        // Read order must match the data: the base fields, a type byte, a quality byte, then the
        // spell array.
        mType = (PetTypeEnum)ios.ReadByte();
        // One byte, so the quality is between 0 and 255.
        mQuality = ios.ReadByte();
        mSkill = ReadBinaryTool.ReadArrayInt(ios);
    }

    private PetTypeEnum mType;
    public PetTypeEnum Type
    {
        get { return mType; }
    }

    private int mQuality;
    public int Quality
    {
        get { return mQuality; }
    }

    private int[] mSkill;
    /// <summary>
    /// Spell ids.
    /// </summary>
    public int[] Skill
    {
        get { return mSkill; }
    }

    /// <summary>
    /// The name coloured by quality.
    /// </summary>
    public string ColorName
    {
        get { return TUtility.GetTextByQuality(Name, mQuality); }
    }

    public enum PetTypeEnum
    {
        Animal,
        Puppet,
        Ghost,
    }
}
