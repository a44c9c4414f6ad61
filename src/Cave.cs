using System.IO;

/// <summary>
/// Cave (洞府) level record: the upgrade cost and requirement, and the meditation and
/// breakthrough bonuses of the level.
/// </summary>
public class Cave : DescObject
{
    private static ICaveFetcher mFetcher;

    public Cave()
    {

    }

    public Cave(Cave origin)
        : base(origin)
    {
        this.mLevel = origin.mLevel;
        this.mLimit = origin.mLimit;
        this.mCostGold = origin.mCostGold;
        this.mCostDiamond = origin.mCostDiamond;
        this.mBaseExp = origin.mBaseExp;
        this.mBasePotential = origin.mBasePotential;
        this.mPercentExp = origin.mPercentExp;
        this.mPercentPotential = origin.mPercentPotential;
        this.mRetreatProp = origin.mRetreatProp;
    }

    public static ICaveFetcher CaveFetcher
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
    /// The highest level in the table, set while it loads.
    /// </summary>
    public static int MaxCaveLevel { get; set; }

    public override void Serialize(BinaryReader ios)
    {
        base.Serialize(ios);
        mLevel = ios.ReadInt16();
        mLimit = ios.ReadInt16();
        mCostGold = ios.ReadInt32();
        mCostDiamond = ios.ReadInt32();
        mBaseExp = ios.ReadInt32();
        mBasePotential = ios.ReadInt32();
        mPercentExp = ios.ReadInt32();
        mPercentPotential = ios.ReadInt32();
        mRetreatProp = ios.ReadInt32();
    }

    private int mLevel;
    public int Level
    {
        get { return mLevel; }
    }

    private int mLimit;
    /// <summary>
    /// Player level needed to upgrade from this level.
    /// </summary>
    public int Limit
    {
        get { return mLimit; }
    }

    private int mCostGold;
    /// <summary>
    /// Upgrade cost from this level in gold; CostDiamond is the diamond alternative.
    /// </summary>
    public int CostGold
    {
        get { return mCostGold; }
    }

    private int mCostDiamond;
    public int CostDiamond
    {
        get { return mCostDiamond; }
    }

    private int mBaseExp;
    /// <summary>
    /// Meditation exp per minute.
    /// </summary>
    public int BaseExp
    {
        get { return mBaseExp; }
    }

    private int mBasePotential;
    /// <summary>
    /// Meditation potential per minute.
    /// </summary>
    public int BasePotential
    {
        get { return mBasePotential; }
    }

    private int mPercentExp;
    /// <summary>
    /// Meditation exp bonus in hundredths of a percent (ToFloat_100 gives the percent).
    /// </summary>
    public int PercentExp
    {
        get { return mPercentExp; }
    }

    private int mPercentPotential;
    /// <summary>
    /// Meditation potential bonus, in the same unit as PercentExp.
    /// </summary>
    public int PercentPotential
    {
        get { return mPercentPotential; }
    }

    private int mRetreatProp;
    /// <summary>
    /// Breakthrough chance bonus, in the same unit as PercentExp.
    /// </summary>
    public int RetreatProp
    {
        get { return mRetreatProp; }
    }
}
