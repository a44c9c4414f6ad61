using System.IO;

/// <summary>
/// Pet level-up record, keyed by level.
/// </summary>
public class PetLevelUp : DescObject
{
    private static IPetLevelUpFetcher mFetcher;

    public PetLevelUp()
    {

    }

    /// <summary>
    /// Copies the level so the copy keys the same row.
    /// </summary>
    public PetLevelUp(PetLevelUp origin)
        : base(origin)
    {
        this.mLevel = origin.mLevel;
    }

    public static IPetLevelUpFetcher petLevelUpFetcher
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
        // Only 2 bytes here, so the level ranges from -32768 to 32767 before widening to int.
        mLevel = ios.ReadInt16();
    }

    private int mLevel;
    public int Level
    {
        get { return mLevel; }
    }
}
