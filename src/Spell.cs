using System.IO;

/// <summary>
/// Spell record. Ids come in families of ten whose last digit is the level within the family.
/// CurLevel, CurDuration and ColorName are runtime values kept on the copy.
/// </summary>
public class Spell : DescObject
{
    public enum SpellTypeEnum
    {
        Atk = 1,
        Def = 2,
        Mental = 3,
    }

    /// <summary>
    /// The six battle slots: three attack slots, two defence slots, then the mental slot.
    /// </summary>
    public enum PosType
    {
        Atk1 = 0,
        Atk2,
        Atk3,
        Def1,
        Def2,
        Mental,
    }

    public enum EffectTypeEnum
    {
        None = 0,
        Signet,
        SignetBuff,
    }

    public enum EffectMiscType
    {
        None = 0,
        DodgeSignet,
        ThunderSignet,
        HitSignet,
        CritSignet,
        BlockSignet,
        HurtSignet,
    }

    /// <summary>
    /// Each member's EnumDesc is the LobbyDialogue key of the colour its spell names are drawn in.
    /// </summary>
    public enum DmgTypeEnum
    {
        [EnumDesc("color_dmg_physical")]
        Physical = 0,
        [EnumDesc("color_dmg_yin")]
        Yin,
        [EnumDesc("color_dmg_yang")]
        Yang,
        [EnumDesc("color_dmg_ice")]
        Ice,
        [EnumDesc("color_dmg_fire")]
        Fire,
        [EnumDesc("color_dmg_thunder")]
        Thunder,
        [EnumDesc("color_dmg_poison")]
        Poison,
    }

    private SpellTypeEnum mType;
    private string mIcon;
    private string mDesc;
    private int mDescType;
    private int mLevel;
    private int mLevelMax;
    private int mMyBookSpell;
    private DmgTypeEnum mDmgType;
    private EffectTypeEnum mEffectType;
    private EffectMiscType mEffectMisc;
    private int mDuration;
    private PromType mPromType;
    private int mPromMisc;
    private int mPromValue;
    private int mCurLevel;
    private int mCurDuration;
    private string mColorName;

    public Spell()
    {

    }

    public Spell(Spell origin)
        : base(origin)
    {
        this.mType = origin.mType;
        this.mIcon = origin.mIcon;
        this.mDesc = origin.mDesc;
        this.mDescType = origin.mDescType;
        this.mLevel = origin.mLevel;
        this.mLevelMax = origin.mLevelMax;
        this.mMyBookSpell = origin.mMyBookSpell;
        this.mDmgType = origin.mDmgType;
        this.mEffectType = origin.mEffectType;
        this.mEffectMisc = origin.mEffectMisc;
        this.mDuration = origin.mDuration;
        this.mPromType = origin.mPromType;
        this.mPromMisc = origin.mPromMisc;
        this.mPromValue = origin.mPromValue;
        this.mCurLevel = origin.mCurLevel;
        this.mCurDuration = origin.mCurDuration;
        this.mColorName = origin.mColorName;
    }

    public override void Serialize(BinaryReader ios)
    {
        base.Serialize(ios);
        mType = (SpellTypeEnum)ios.ReadByte();
        mIcon = NetUtils.ReadUTF(ios);
        mDesc = NetUtils.ReadUTF(ios);
        mDescType = ios.ReadByte();
        mLevel = ios.ReadInt16();
        mLevelMax = ios.ReadInt16();
        mMyBookSpell = ios.ReadInt32();
        mDmgType = (DmgTypeEnum)ios.ReadByte();
        mEffectType = (EffectTypeEnum)ios.ReadByte();
        mEffectMisc = (EffectMiscType)ios.ReadByte();
        mDuration = ios.ReadInt16();
        mPromType = (PromType)ios.ReadByte();
        mPromMisc = ios.ReadByte();
        mPromValue = ios.ReadInt32();
    }

    public SpellTypeEnum Type
    {
        get { return mType; }
    }

    public string Icon
    {
        get { return mIcon; }
    }

    public string Desc
    {
        get { return mDesc; }
    }

    public int DescType
    {
        get { return mDescType; }
    }

    /// <summary>
    /// Level requirement added to the learner's current spell level by LSpell.GetSpellLevel.
    /// </summary>
    public int Level
    {
        get { return mLevel; }
    }

    public int LevelMax
    {
        get { return mLevelMax; }
    }

    /// <summary>
    /// BookSpell id this spell level unlocks; 0 means none.
    /// </summary>
    public int MyBookSpell
    {
        get { return mMyBookSpell; }
    }

    public DmgTypeEnum DmgType
    {
        get { return mDmgType; }
    }

    public EffectTypeEnum EffectType
    {
        get { return mEffectType; }
    }

    public EffectMiscType EffectMisc
    {
        get { return mEffectMisc; }
    }

    /// <summary>
    /// Rounds a buff lasts, or the stack count at which a signet is dropped.
    /// </summary>
    public int Duration
    {
        get { return mDuration; }
    }

    public PromType PromType
    {
        get { return mPromType; }
    }

    /// <summary>
    /// How PromValue applies: 1 adds it as a flat value, 2 as ten-thousandths of the value.
    /// </summary>
    public int PromMisc
    {
        get { return mPromMisc; }
    }

    public int PromValue
    {
        get { return mPromValue; }
    }

    public int CurLevel
    {
        get { return mCurLevel; }
        set { mCurLevel = value; }
    }

    public int CurDuration
    {
        get { return mCurDuration; }
        set { mCurDuration = value; }
    }

    /// <summary>
    /// The rich-text coloured name, filled on first use by LSpell.GetSpellColorName.
    /// </summary>
    public string ColorName
    {
        get { return mColorName; }
        set { mColorName = value; }
    }
}
