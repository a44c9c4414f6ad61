/*
 * Holds one camp level record read from a binary stream. Serialize fills the camp, level, score,
 * next ID, potential, unlocked spell list and display name. The static GetCampLevelName looks a
 * level up through the shared fetcher, which can be set once.
 */
using System.IO;
using UnityEngine;

public class CampLevel : DescObject
{
    static ICampLevelFetcher mFetcher;

    Camp.CampType mCamp;
    int mLevel;
    int mScore;
    int mNextID;

    public CampLevel()
    {

    }

    public static ICampLevelFetcher CampLevelFetcher
    {
        set
        {
            if (mFetcher == null)
            {
                mFetcher = value;
            }
        }
        get { return mFetcher; }
    }

    /// <summary>
    /// Order must match the stream: camp as one byte, level as signed Int16, score, next ID and
    /// potential as Int32, a byte-counted Int32 list of 0 to 255 entries, then a UTF name.
    /// </summary>
    public override void Serialize(BinaryReader ios)
    {
        base.Serialize(ios);
        mCamp = (Camp.CampType)ios.ReadByte();
        mLevel = ios.ReadInt16();
        mScore = ios.ReadInt32();
        mNextID = ios.ReadInt32();
        mPotential = ios.ReadInt32();

        int num = ios.ReadByte();
        mBookSpell = new int[num];
        for (int i = 0; i < num; i++)
        {
            mBookSpell[i] = ios.ReadInt32();
        }

        mShowName = NetUtils.ReadUTF(ios);
    }

    public Camp.CampType CampType
    {
        get
        {
            return mCamp;
        }
    }

    public int Level
    {
        get
        {
            return mLevel;
        }
    }

    public int Score
    {
        get
        {
            return mScore;
        }
    }

    public int NextID
    {
        get
        {
            return mNextID;
        }
    }

    /// <summary>
    /// Not read by Serialize, so it stays 0 until other code assigns it.
    /// </summary>
    public int CurPrestige;

    int mPotential;
   
    /// <summary>
    /// 增加的潜力
    /// </summary>
    public int Potential
    {
        get { return mPotential; }
    }

    int[] mBookSpell;
    /// <summary>
    /// 解开的战技
    /// </summary>
    public int[] BookSpell
    {
        get { return mBookSpell; }
    }

    string mShowName;
    /// <summary>
    /// 阵营等级名称
    /// </summary>
    public string ShowName
    {
        get { return mShowName; }
    }

    /// <summary>
    /// 得到阵营等级名称
    /// </summary>
    public static string GetCampLevelName(int idx)
    {
        // CampLevelFetcher must be set first because it is dereferenced here; an ID the fetcher
        // cannot resolve returns a fixed fallback text instead of the inherited Name.
        CampLevel level = CampLevelFetcher.GetCampLevelByCopy(idx);
        if (level != null)
        {
            return level.Name;
        }
        else
        {
            return "未知阵营声望等级";
        }
    }
}
