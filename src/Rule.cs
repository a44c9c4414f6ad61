/*
 * Holds one rule record: a page number, a group of byte values, and two arrays of learnable spell
 * ids, all filled by Serialize after the base fields. GetRulePosKey packs a selection path plus
 * page into one integer, two decimal digits per slot. GetName looks up a record's name through a
 * static fetcher that keeps its first non-null value.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// 描述
/// </summary>
public class Rule : DescObject
{
    //境界功法组
    private int[] mGroup;
    //页
    private int mPage;
    //可学习的功法
    private int[] mSpell;
    //可学习的招式
    private int[] mBookSpell;

    private static IRuleFetcher mFetcher;

    public Rule()
    {
    }

    /// <summary>
    /// Arrays are copied by reference, so the copy and the origin share mGroup, mSpell and
    /// mBookSpell.
    /// </summary>
    public Rule(Rule origin) : base(origin)
    {
        mGroup = origin.mGroup;
        mPage = origin.mPage;
        mSpell = origin.mSpell;
        mBookSpell = origin.mBookSpell;
    }

    public static IRuleFetcher RuleFetcher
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

    public static int GetRulePosKey(int[] selectPos, int page)
    {
        int res = 0;
        // Entry i takes the two-digit slot at 100^i, and the page sits in the slot above the last
        // entry. Example: selectPos {3, 5}, page 2 gives 3 + 500 + 20000 = 20503. Entries of 100
        // or more spill into the next slot.
        for (int i = 0; i < selectPos.Length; i++)
        {
            res += selectPos[i] * (int)Mathf.Pow(100, i);
        }
        res += page * (int)Mathf.Pow(100, selectPos.Length);
        return res;
    }


    public Rule Clone()
    {
        return MemberwiseClone() as Rule;
    }

    public override void Serialize(BinaryReader ios)
    {
        base.Serialize(ios);
        // Wire order: page byte, a byte-length-prefixed array of byte values for the group, then
        // two byte-length-prefixed Int32 arrays for spells and book spells.
        mPage = ios.ReadByte();
        mGroup = new int[ios.ReadByte()];
        for (int i = 0; i < mGroup.Length; i++)
        {
            mGroup[i] = ios.ReadByte();
        }
        mSpell = new int[ios.ReadByte()];
        for (int i = 0; i < mSpell.Length; i++)
        {
            mSpell[i] = ios.ReadInt32();
        }
        mBookSpell = new int[ios.ReadByte()];
        for (int i = 0; i < mBookSpell.Length; i++)
        {
            mBookSpell[i] = ios.ReadInt32();
        }
    }

    public static string GetName(int idx)
    {
        // Calling this before RuleFetcher is set throws; an unknown id yields an empty string.
        var Rule = RuleFetcher.GetRuleByCopy(idx);
        if (Rule == null)
        {
            return string.Empty;
        }
        return Rule.Name;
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

    public int[] Spell
    {
        get
        {
            return mSpell;
        }
    }

    public int[] BookSpell
    {
        get
        {
            return mBookSpell;
        }
    }
}
