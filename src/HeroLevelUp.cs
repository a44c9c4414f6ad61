using System.IO;

/// <summary>
/// Hero level record, keyed by Level: the stage name, the experience the level needs, the level's
/// attribute bonus, idle income and the functions the level unlocks.
/// </summary>
public class HeroLevelUp : DescObject
{
    private static ILevelUpFetcher mFetcher;

    private int mLevel;
    private int mExp;
    private int mHp;
    private int mMp;
    private int mAttack;
    private int mDefPhysical;
    private int mDefMagic;
    private int mAutoExp;
    private int mAutoPotential;
    private int mGoldExchange;
    private int mChatNumber;
    private int mCurStateRetreatProp;
    private string mOpenFunc;
    private int[] mSoulNeed;

    public HeroLevelUp()
    {

    }

    public HeroLevelUp(HeroLevelUp origin)
        : base(origin)
    {
        this.mLevel = origin.mLevel;
        this.mExp = origin.mExp;
        this.mHp = origin.mHp;
        this.mMp = origin.mMp;
        this.mAttack = origin.mAttack;
        this.mDefPhysical = origin.mDefPhysical;
        this.mDefMagic = origin.mDefMagic;
        this.mAutoExp = origin.mAutoExp;
        this.mAutoPotential = origin.mAutoPotential;
        this.mGoldExchange = origin.mGoldExchange;
        this.mChatNumber = origin.mChatNumber;
        this.mCurStateRetreatProp = origin.mCurStateRetreatProp;
        this.mOpenFunc = origin.mOpenFunc;
        this.mSoulNeed = origin.mSoulNeed;
    }

    public static ILevelUpFetcher LevelUpFetcher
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
        mLevel = ios.ReadInt16();
        mExp = ios.ReadInt32();
        mHp = ios.ReadInt32();
        mMp = ios.ReadInt32();
        mAttack = ios.ReadInt32();
        mDefPhysical = ios.ReadInt32();
        mDefMagic = ios.ReadInt32();
        mAutoExp = ios.ReadInt32();
        mAutoPotential = ios.ReadInt32();
        mGoldExchange = ios.ReadInt32();
        mChatNumber = ios.ReadByte();
        mCurStateRetreatProp = ios.ReadInt32();
        mOpenFunc = NetUtils.ReadUTF(ios);
        mSoulNeed = ReadBinaryTool.ReadArrayInt(ios);
    }

    /// <summary>
    /// The stage name of a level, e.g. 练气三层; a level with no record gives an empty string.
    /// </summary>
    public static string GetStateName(int level)
    {
        HeroLevelUp levelUp = LevelUpFetcher.GetLevelUpByNoCopy(level);
        return levelUp != null ? levelUp.Name : string.Empty;
    }

    /// <summary>
    /// The experience needed to pass the given level; a level with no record gives 0.
    /// </summary>
    public static int GetCurLevelExp(int level)
    {
        HeroLevelUp levelUp = LevelUpFetcher.GetLevelUpByNoCopy(level);
        return levelUp != null ? levelUp.Exp : 0;
    }

    public int Level
    {
        get { return mLevel; }
    }

    public int Exp
    {
        get { return mExp; }
    }

    public int Hp
    {
        get { return mHp; }
    }

    public int Mp
    {
        get { return mMp; }
    }

    public int Attack
    {
        get { return mAttack; }
    }

    public int DefPhysical
    {
        get { return mDefPhysical; }
    }

    public int DefMagic
    {
        get { return mDefMagic; }
    }

    /// <summary>
    /// Experience gained per minute of meditation at this level.
    /// </summary>
    public int AutoExp
    {
        get { return mAutoExp; }
    }

    /// <summary>
    /// Potential gained per minute of meditation at this level.
    /// </summary>
    public int AutoPotential
    {
        get { return mAutoPotential; }
    }

    /// <summary>
    /// Gold given for each diamond when exchanging at this level.
    /// </summary>
    public int GoldExchange
    {
        get { return mGoldExchange; }
    }

    /// <summary>
    /// Free world chat messages per day.
    /// </summary>
    public int ChatNumber
    {
        get { return mChatNumber; }
    }

    /// <summary>
    /// Breakthrough success rate of this level in hundredths of a percent (8500 is 85%).
    /// </summary>
    public int CurStateRetreatProp
    {
        get { return mCurStateRetreatProp; }
    }

    /// <summary>
    /// Names of the functions this level unlocks, separated by '|'; empty when none.
    /// </summary>
    public string OpenFunc
    {
        get { return mOpenFunc; }
    }

    /// <summary>
    /// Soul values needed to unlock the secondary attributes at this level; empty when the level
    /// unlocks none.
    /// </summary>
    public int[] SoulNeed
    {
        get { return mSoulNeed; }
    }
}
