/*
 * Holds one rule-position record: page, type, position, a level value and an array of selectable
 * ids, filled by Serialize after the base fields. GetRulePosKey combines page and position into
 * one lookup key. GetName looks up a record's name through a static fetcher that keeps its first
 * non-null value.
 */
using System.IO;

/// <summary>
/// 描述
/// </summary>
public class RulePos : DescObject
{
    //类型
    private int mType;
    //位置
    private int mPosition;
    //页
    private int mPage;
    //升级经验
    private int mLevel;
    //可选技能
    private int[] mSelect;

    private static IRulePosFetcher mFetcher;

    public RulePos()
    { }

    public RulePos(RulePos origin)
        : base(origin)
    {
        mType = origin.mType;
        mPosition = origin.mPosition;
        mPage = origin.mPage;
        mLevel = origin.mLevel;
        // The select array is copied by reference, so the copy and the origin share it.
        mSelect = origin.mSelect;
    }

    public static IRulePosFetcher RulePosFetcher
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

    public static int GetRulePosKey(int page, int position)
    {
        // Example: page 2, position 15 gives 215; keys stay distinct only while position is below
        // 100.
        return page * 100 + position;
    }

    public RulePos Clone()
    {
        return this.MemberwiseClone() as RulePos;
    }

    public override void Serialize(BinaryReader ios)
    {
        base.Serialize(ios);
        // Wire order: page, type and position as single bytes, level as Int16, then a
        // byte-length-prefixed array of byte values for mSelect.
        mPage = ios.ReadByte();
        mType = ios.ReadByte();
        mPosition = ios.ReadByte();
        mLevel = ios.ReadInt16();
        mSelect = new int[ios.ReadByte()];
        for (int i = 0; i < mSelect.Length; i++)
        {
            mSelect[i] = ios.ReadByte();
        }
    }

    public static string GetName(int page)
    {
        // The argument is passed straight to the fetcher as the record id; an unset fetcher
        // throws, and an unknown id yields an empty string.
        var RulePos = RulePosFetcher.GetRulePosByCopy(page);
        if (RulePos == null)
        {
            return string.Empty;
        }
        return RulePos.Name;
    }

    public int Position
    {
        get
        {
            return mPosition;
        }
    }

    public int Page
    {
        get
        {
            return mPage;
        }
    }

    public int Level
    {
        get
        {
            return mLevel;
        }
    }
    /// <summary>
    /// 功法或者体术
    /// </summary>
    public int PosType
    {
        get
        {
            return mType;
        }
    }
    public int[] Select
    {
        get
        {
            return mSelect;
        }
    }
}
