using System;
using System.IO;

/// <summary>
/// Achievement record: a chain of tiers (Names, Desc, Point and ConValue by tier index) that all
/// test one condition type.
/// </summary>
public class Achievement : DescObject
{
    /// <summary>
    /// All is 0, so AchieveCout[0] is the slot for all achievements and every other type's count
    /// sits at its own value. The number of members also sets that array's length.
    /// </summary>
    public enum AchieveType
    {
        All = 0,
        Cultivate,
        Wealth,
        Craft,
        Collect,
        Adventure,
    }

    public enum AchieveSubType
    {
        None = 0,
    }

    /// <summary>
    /// Serialize reads this from one byte, so members take their values from declaration order.
    /// Inserting one mid-list shifts every later value away from the table data.
    /// </summary>
    public enum ConType
    {
        Level,
        CaveLevel,
        ZazenTime,
        ObtainGold,
        UseGold,
        UseDiamond,
        AdvertNum,
        MarketPurchase,
        JoinSect,
        PrestigeLevel,
        SpellNum,
        AuxSkillLevel,
        AuxSkillToolLevel,
        RecipeNum,
        ProduceEquipNum,
        PartnerScore,
        ProduceDrugNum,
        ProduceMine,
        VisitPartnerNum,
        GatherHerb,
        ObtainPet,
        ObtainPuppet,
        ObtainGhost,
        UpLevelPet,
        EvolvePet,
        FinishTravelEvent,
        FinishPlotEvent,
        TowerFloor,
        PrestigeTaskNum,
        ProduceRune,
        UseRuneWater,
        Soul,
        FormationLevel,
        ChildDevelopNum,
        PVEResMapMove,
        PVPResMapWin,
    }

    /// <summary>
    /// Tier counts: index 0 for all achievements, then one slot per AchieveType value.
    /// </summary>
    public static int[] AchieveCout = new int[Enum.GetValues(typeof(AchieveType)).Length];

    private static IAchievementFetcher mFetcher;

    private AchieveType mMyAchieveType;
    private AchieveSubType mSubType;
    private ConType mMyConType;
    private int mConProm;
    private int mOrder;
    private string[] mNames;
    private string[] mDesc;
    private int[] mPoint;
    private int[] mConValue;

    public Achievement()
    {

    }

    /// <summary>
    /// The tier arrays are shared with origin, not cloned, so writing into a copy's Names, Desc,
    /// Point or ConValue changes the original too.
    /// </summary>
    public Achievement(Achievement origin)
        : base(origin)
    {
        this.mMyAchieveType = origin.mMyAchieveType;
        this.mSubType = origin.mSubType;
        this.mMyConType = origin.mMyConType;
        this.mConProm = origin.mConProm;
        this.mOrder = origin.mOrder;
        this.mNames = origin.mNames;
        this.mDesc = origin.mDesc;
        this.mPoint = origin.mPoint;
        this.mConValue = origin.mConValue;
    }

    public static IAchievementFetcher AchievementFetcher
    {
        get
        {
            return mFetcher;
        }
        set
        {
            // Only the first non-null fetcher is kept and later assignments are ignored. Assigning
            // null leaves the slot open.
            if (mFetcher == null)
            {
                mFetcher = value;
            }
        }
    }

    /// <summary>
    /// Fields are read in the table's byte order, and moving one read misaligns every later field.
    /// The three enums each come from one byte, so their values must stay within 0 to 255.
    /// </summary>
    public override void Serialize(BinaryReader ios)
    {
        base.Serialize(ios);
        mMyAchieveType = (AchieveType)ios.ReadByte();
        mSubType = (AchieveSubType)ios.ReadByte();
        mMyConType = (ConType)ios.ReadByte();
        mConProm = ios.ReadInt32();
        mOrder = ios.ReadInt32();
        mNames = ReadBinaryTool.ReadArrayString(ios);
        mDesc = ReadBinaryTool.ReadArrayString(ios);
        // Point[i] and ConValue[i] belong to tier i, alongside Names[i] and Desc[i].
        mPoint = ReadBinaryTool.ReadArrayInt(ios);
        mConValue = ReadBinaryTool.ReadArrayInt(ios);
    }

    public AchieveType MyAchieveType
    {
        get
        {
            return mMyAchieveType;
        }
    }

    public AchieveSubType SubType
    {
        get
        {
            return mSubType;
        }
    }

    public ConType MyConType
    {
        get
        {
            return mMyConType;
        }
    }

    public int ConProm
    {
        get
        {
            return mConProm;
        }
    }

    public int Order
    {
        get
        {
            return mOrder;
        }
    }

    public string[] Names
    {
        get
        {
            return mNames;
        }
    }

    public string[] Desc
    {
        get
        {
            return mDesc;
        }
    }

    public int[] Point
    {
        get
        {
            return mPoint;
        }
    }

    public int[] ConValue
    {
        get
        {
            return mConValue;
        }
    }
}
