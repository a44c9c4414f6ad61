using System.IO;

/// <summary>
/// Sub-activity of a festivity: its type, and for the challenge-self stages the success rate
/// (hundredths of a percent) and the loot id of each stage.
/// </summary>
public class SubFestivity : DescObject
{
    public enum SubFestivityType
    {
        None = 0,
        DailyLogin,
        SearchMap,
        ChallengeSelf,
        ChildWorldBoss,
    }

    private static ISubFestivityFetcher mFetcher;

    private SubFestivityType mType;

    public SubFestivity()
    {

    }

    public SubFestivity(SubFestivity origin)
        : base(origin)
    {
        this.mType = origin.mType;
        this.mSubCondition = origin.mSubCondition;
        this.mReward = origin.mReward;
    }

    public static ISubFestivityFetcher SubFestivityFetcher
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
        mType = (SubFestivityType)ios.ReadByte();
        mSubCondition = ReadBinaryTool.ReadArrayInt(ios);
        mReward = ReadBinaryTool.ReadArrayInt(ios);
    }

    public SubFestivityType Type
    {
        get
        {
            return mType;
        }
    }

    public int[] mSubCondition { get; private set; }

    public int[] mReward { get; private set; }
}
