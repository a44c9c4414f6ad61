using System.Collections.Generic;
using System.IO;

/// <summary>
/// Hero (player body or NPC) record: sex, portrait, level, camp title and the base value of each
/// attribute. CurHp and CurMp are battle values kept on the copy.
/// </summary>
public class Hero : DescObject
{
    /// <summary>
    /// Read from one byte. Any other value, 0 included, is stored as read even though it is not a
    /// declared member.
    /// </summary>
    public enum Sex
    {
        Male = 1,
        Female = 2,
    }

    /// <summary>
    /// The attribute columns of the table, in their column order (PromType order without Luk).
    /// </summary>
    private static readonly PromType[] TablePromTypes =
    {
        PromType.Str, PromType.Mana, PromType.Mind, PromType.Con, PromType.Vit,
        PromType.Hp, PromType.Mp, PromType.Attack, PromType.DefPhysical, PromType.DefMagic,
        PromType.Hit, PromType.Dodge, PromType.Crit, PromType.Resilience, PromType.CritRate,
        PromType.Tough, PromType.Block, PromType.Broken,
        PromType.DmgInc, PromType.DmgDec, PromType.YinDmgInc, PromType.YinDmgDec,
        PromType.YangDmgInc, PromType.YangDmgDec, PromType.IceDmgInc, PromType.IceDmgDec,
        PromType.FireDmgInc, PromType.FireDmgDec, PromType.ThunderDmgInc, PromType.ThunderDmgDec,
        PromType.PoisonDmgInc, PromType.PoisonDmgDec,
    };

    private static IHeroFetcher mFetcher;

    private Sex mSex;
    private string mIcon;
    private int mLevel;
    private int mCampTitle;
    // Indexed by PromType.
    private int[] mProm = new int[(int)PromType.PoisonDmgDec + 1];
    /// <summary>
    /// Not part of the table data. Serialize never sets these, so they stay 0 until assigned.
    /// </summary>
    private int mCurHp;
    private int mCurMp;

    public Hero()
    {

    }

    /// <summary>
    /// The attribute values are copied, so CrossProperties on the copy leaves the original as it is.
    /// </summary>
    public Hero(Hero origin)
        : base(origin)
    {
        this.mSex = origin.mSex;
        this.mIcon = origin.mIcon;
        this.mLevel = origin.mLevel;
        this.mCampTitle = origin.mCampTitle;
        this.mProm = (int[])origin.mProm.Clone();
        // Battle values are carried over, so a copy starts with the original's CurHp and CurMp.
        this.mCurHp = origin.mCurHp;
        this.mCurMp = origin.mCurMp;
    }

    public static IHeroFetcher HeroFetcher
    {
        get
        {
            return mFetcher;
        }
        set
        {
            if (mFetcher == null)
            {
                // Only the first non-null fetcher is kept.
                mFetcher = value;
            }
        }
    }

    public override void Serialize(BinaryReader ios)
    {
        base.Serialize(ios);
        mSex = (Sex)ios.ReadByte();
        mIcon = NetUtils.ReadUTF(ios);
        // Level is read as Int16, so table values must lie between -32768 and 32767.
        mLevel = ios.ReadInt16();
        mCampTitle = ios.ReadInt32();
        // Columns follow TablePromTypes, not PromType order. The slot of any PromType left out of
        // that list, such as Luk, stays 0 after reading.
        for (int i = 0; i < TablePromTypes.Length; i++)
        {
            mProm[(int)TablePromTypes[i]] = ios.ReadInt32();
        }
    }

    /// <summary>
    /// Adds the extra attribute values of a cross-server role onto this hero's base values.
    /// </summary>
    public void CrossProperties(Dictionary<PromType, int> promDic)
    {
        // A null dictionary leaves every value unchanged.
        if (promDic == null)
        {
            return;
        }
        foreach (KeyValuePair<PromType, int> pair in promDic)
        {
            int index = (int)pair.Key;
            // Index 0 and keys past the end of the array are skipped rather than throwing.
            if (index > 0 && index < mProm.Length)
            {
                // Values are added, not assigned, so applying the same dictionary twice counts its
                // bonus twice.
                mProm[index] += pair.Value;
            }
        }
    }

    public Sex MySex
    {
        get { return mSex; }
    }

    public string Icon
    {
        get { return mIcon; }
    }

    public int Level
    {
        get { return mLevel; }
    }

    /// <summary>
    /// CampLevel id shown instead of the level stage; 0 means none.
    /// </summary>
    public int CampTitle
    {
        get { return mCampTitle; }
    }

    public int CurHp
    {
        get { return mCurHp; }
        set { mCurHp = value; }
    }

    public int CurMp
    {
        get { return mCurMp; }
        set { mCurMp = value; }
    }

    /// <summary>
    /// Each attribute getter reads its PromType slot, so after CrossProperties it returns the base
    /// value plus the bonus.
    /// </summary>
    public int Str
    {
        get { return mProm[(int)PromType.Str]; }
    }

    public int Mana
    {
        get { return mProm[(int)PromType.Mana]; }
    }

    public int Mind
    {
        get { return mProm[(int)PromType.Mind]; }
    }

    public int Con
    {
        get { return mProm[(int)PromType.Con]; }
    }

    public int Vit
    {
        get { return mProm[(int)PromType.Vit]; }
    }

    public int Hp
    {
        get { return mProm[(int)PromType.Hp]; }
    }

    public int Mp
    {
        get { return mProm[(int)PromType.Mp]; }
    }

    public int Attack
    {
        get { return mProm[(int)PromType.Attack]; }
    }

    public int DefPhysical
    {
        get { return mProm[(int)PromType.DefPhysical]; }
    }

    public int DefMagic
    {
        get { return mProm[(int)PromType.DefMagic]; }
    }

    public int Hit
    {
        get { return mProm[(int)PromType.Hit]; }
    }

    public int Dodge
    {
        get { return mProm[(int)PromType.Dodge]; }
    }

    public int Crit
    {
        get { return mProm[(int)PromType.Crit]; }
    }

    public int Resilience
    {
        get { return mProm[(int)PromType.Resilience]; }
    }

    public int CritRate
    {
        get { return mProm[(int)PromType.CritRate]; }
    }

    public int Tough
    {
        get { return mProm[(int)PromType.Tough]; }
    }

    public int Block
    {
        get { return mProm[(int)PromType.Block]; }
    }

    public int Broken
    {
        get { return mProm[(int)PromType.Broken]; }
    }

    public int DmgInc
    {
        get { return mProm[(int)PromType.DmgInc]; }
    }

    public int DmgDec
    {
        get { return mProm[(int)PromType.DmgDec]; }
    }

    public int YinDmgInc
    {
        get { return mProm[(int)PromType.YinDmgInc]; }
    }

    public int YinDmgDec
    {
        get { return mProm[(int)PromType.YinDmgDec]; }
    }

    public int YangDmgInc
    {
        get { return mProm[(int)PromType.YangDmgInc]; }
    }

    public int YangDmgDec
    {
        get { return mProm[(int)PromType.YangDmgDec]; }
    }

    public int IceDmgInc
    {
        get { return mProm[(int)PromType.IceDmgInc]; }
    }

    public int IceDmgDec
    {
        get { return mProm[(int)PromType.IceDmgDec]; }
    }

    public int FireDmgInc
    {
        get { return mProm[(int)PromType.FireDmgInc]; }
    }

    public int FireDmgDec
    {
        get { return mProm[(int)PromType.FireDmgDec]; }
    }

    public int ThunderDmgInc
    {
        get { return mProm[(int)PromType.ThunderDmgInc]; }
    }

    public int ThunderDmgDec
    {
        get { return mProm[(int)PromType.ThunderDmgDec]; }
    }

    public int PoisonDmgInc
    {
        get { return mProm[(int)PromType.PoisonDmgInc]; }
    }

    public int PoisonDmgDec
    {
        get { return mProm[(int)PromType.PoisonDmgDec]; }
    }
}
