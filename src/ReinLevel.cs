using System.IO;

/// <summary>
/// Rebirth stages of one sect: the hero level each stage needs and the rebirth points it gives,
/// by stage index.
/// </summary>
public class ReinLevel : DescObject
{
    private static IReinLevelFetcher mFetcher;

    private Sect.SectType mSect;
    private int[] mLevel;
    private int[] mRein;

    public ReinLevel()
    {

    }

    public ReinLevel(ReinLevel origin)
        : base(origin)
    {
        this.mSect = origin.mSect;
        // Arrays are references, so a copy shares its stage arrays with the origin.
        this.mLevel = origin.mLevel;
        this.mRein = origin.mRein;
    }

    public static IReinLevelFetcher ReinLevelFetcher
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
        mSect = (Sect.SectType)ios.ReadByte();
        // Level[i] and Rein[i] describe the same stage, but they are read separately and nothing
        // here checks that their lengths match.
        mLevel = ReadBinaryTool.ReadArrayInt(ios);
        mRein = ReadBinaryTool.ReadArrayInt(ios);
    }

    public Sect.SectType Sect
    {
        get
        {
            return mSect;
        }
    }

    public int[] Level
    {
        get
        {
            return mLevel;
        }
    }

    public int[] Rein
    {
        get
        {
            return mRein;
        }
    }
}
