/*
 * Holds one rule-page record: page number, camp type and level, a level value, and an array of
 * group sizes, filled by Serialize after the base fields. GetRulePosPosition turns a group index
 * and a slot inside that group into a running 1-based position across the whole page. GetName
 * looks up a page's name through a static fetcher that keeps its first non-null value.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// 描述
/// </summary>
public class RulePage : DescObject
{
    private int mPage;
    //功法层数
    private int mNum;
    //境界名称
    private int mLevel;
    //境界组
    private int[] mGroup = new int[0];
    private Camp.CampType mCampType;
    private int mCampLevel;

    private static IRulePageFetcher mFetcher;

    public RulePage()
    {
    }

    public RulePage(RulePage origin) : base(origin)
    {
        // Arrays are copied by reference, so the copy shares mGroup with the origin.
        mGroup = origin.mGroup;
        mPage = origin.mPage;
        mNum = origin.mNum;
        mLevel = origin.mLevel;
        mCampType = origin.mCampType;
        mCampLevel = origin.mCampLevel;
    }

    public static IRulePageFetcher RulePageFetcher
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

    public RulePage Clone()
    {
        return MemberwiseClone() as RulePage;
    }

    public override void Serialize(BinaryReader ios)
    {
        base.Serialize(ios);
        // Wire order: page byte, camp type byte, camp level Int16, a byte-length-prefixed array of
        // byte group sizes, then level Int16.
        mPage = ios.ReadByte();
        mCampType = (Camp.CampType)ios.ReadByte();
        mCampLevel = ios.ReadInt16();
        mGroup = new int[ios.ReadByte()];
        for (int i = 0; i < mGroup.Length; i++)
        {
            mGroup[i] = ios.ReadByte();
        }
        mLevel = ios.ReadInt16();
    }

    /// <summary>
    /// 获取功法位置的位置
    /// </summary>
    /// <param name="group"></param>
    /// <param name="indexInGroup"></param>
    /// <returns></returns>
    public int GetRulePosPosition(int group, int indexInGroup)
    {
        // An out-of-range group is only logged, not returned from; the loop below then throws
        // IndexOutOfRangeException once group exceeds the array length.
        if (group >= mGroup.Length)
        {
            TDebug.LogErrorFormat("group越界：{0}", group);
        }
        int preNum = 0;
        // The result is the summed sizes of all earlier groups plus indexInGroup plus one.
        // Example: mGroup {3, 4, 2}, group 2, indexInGroup 1 gives 3 + 4 + 1 + 1 = 9.
        for (int i = 0; i < group; i++)
        {
            preNum += mGroup[i];
        }

        return preNum + indexInGroup + 1;
    }

    public static string GetName(int page)
    {
        // Calling this before RulePageFetcher is set throws; an unknown page yields an empty
        // string.
        var rulePage = RulePageFetcher.GetRulePageByCopy(page);
        if (rulePage == null)
        {
            return string.Empty;
        }
        return rulePage.Name;
    }

    public int Level
    {
        get
        {
            return mLevel;
        }
    }

    public int[] Group
    {
        get
        {
            return mGroup;
        }
    }

    public int Page
    {
        get
        {
            return mPage;
        }
    }

    public int Num
    {
        get
        {
            return mNum;
        }
    }

    public Camp.CampType CampType
    {
        get
        {
            return mCampType;
        }
    }

    public int CampLevel
    {
        get
        {
            return mCampLevel;
        }
    }
}
