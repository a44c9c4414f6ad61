using System.IO;

/// <summary>
/// Nimbus level record, looked up by its level.
/// </summary>
public class NimbusLevelUp : DescObject
{
    private static INimbusLevelUpFetcher mFetcher;

    private int mLevel;

    public NimbusLevelUp()
    {

    }

    /// <summary>
    /// Copies the level so lookups by level give the same result for the copy.
    /// </summary>
    public NimbusLevelUp(NimbusLevelUp origin)
        : base(origin)
    {
        this.mLevel = origin.mLevel;
    }

    public static INimbusLevelUpFetcher NimbusLevelUpFetcher
    {
        get
        {
            return mFetcher;
        }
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
        // The level is read as 4 bytes after the base fields; the order must match the data.
        mLevel = ios.ReadInt32();
    }

    public int Level
    {
        get
        {
            return mLevel;
        }
    }
}
