using System.IO;

/// <summary>
/// Spell level-up record, keyed by level.
/// </summary>
public class SpellLevelUp : DescObject
{
    private static ISpellLevelUpFetcher mFetcher;

    public SpellLevelUp()
    {

    }

    public SpellLevelUp(SpellLevelUp origin)
        : base(origin)
    {
        // Copies the level so the copy keys the same row.
        this.mLevel = origin.mLevel;
    }

    public static ISpellLevelUpFetcher SpellLevelUpFetcher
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
        // Only 2 bytes here, so the level ranges from -32768 to 32767.
        mLevel = ios.ReadInt16();
    }

    private int mLevel;
    public int Level
    {
        get { return mLevel; }
    }
}
