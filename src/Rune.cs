/*
 * Holds one rune record read from a binary stream and gathers rune attribute bonuses. Serialize
 * fills type, subtype, type value, quality, level, sell price, an attribute type list, an
 * attribute value list and a description. The two GetRunePromAdd overloads look each rune ID up
 * through the shared fetcher and hand every attribute pair to PromTypeTool.AddPutPromDict,
 * building a PromType-keyed dictionary. The fetcher is static, shared by all runes, and can be set
 * once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class Rune : DescObject
{
    public enum RuneType
    {
        None,

        Rune,  //符石
        RuneWater,  //水之印记
    }

    static IRuneFetcher mFetcher;

    RuneType mType;
    string mDesc;

    public enum RuneSubType
    {
        None = 0,
        Red = 1,
        Yellow = 2,
        Blue = 3,
        Big = 4,
        JIN = 5,
        MU = 6,
        SHUI = 7,
        HUO = 8,
        TU = 9,
        WUXIN = 10,
        Max = 11,
    }

    public Rune()
    {

    }

    /// <summary>
    /// mAttType and mAttValue are arrays, so the copy shares them with the original rather than
    /// owning its own.
    /// </summary>
    public Rune(Rune origin)
        : base(origin)
    {
        this.mType = origin.mType;
        this.mDesc = origin.mDesc;
        this.mLevel = origin.mLevel;
        this.mAttType = origin.mAttType;
        this.mSoulProp = origin.mSoulProp;
        this.mSubType = origin.mSubType;
        this.CurNum = origin.CurNum;
        this.mAttValue = origin.mAttValue;
        this.mTypeValue = origin.mTypeValue;
        this.mSellPrice = origin.mSellPrice;
        this.mQuality = origin.mQuality;
    }

    /// <summary>
    /// Only the first non-null assignment is kept; later ones are ignored.
    /// </summary>
    public static IRuneFetcher RuneFetcher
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

    public Rune Clone()
    {
        return (Rune)MemberwiseClone();
    }

    /// <summary>
    /// Stream order: type, subtype, type value and quality as single bytes, level as signed Int16,
    /// sell price as Int32, byte-counted PromType bytes, byte-counted Int32 values, then the UTF
    /// description.
    /// </summary>
    public override void Serialize(BinaryReader ios)
    {
        base.Serialize(ios);

        mType = (RuneType)ios.ReadByte();
        mSubType = (RuneSubType)ios.ReadByte();
        mTypeValue = ios.ReadByte();
        mQuality = ios.ReadByte();
        mLevel = ios.ReadInt16();

        mSellPrice = ios.ReadInt32();

        int num = ios.ReadByte();
        mAttType = new PromType[num];
        for (int i = 0; i < num; i++)
        {
            mAttType[i] = (PromType)ios.ReadByte();
        }
        num = ios.ReadByte();
        mAttValue = new int[num];
        for (int i = 0; i < num; i++)
        {
            mAttValue[i] = ios.ReadInt32();
        }

        mDesc = NetUtils.ReadUTF(ios);
    }

    public RuneType Type
    {
        get
        {
            return mType;
        }
    }

    public string Desc
    {
        get
        {
            return mDesc;
        }
    }

    /// <summary>
    /// Works on the caller's dictionary and returns the result of the last AddPutPromDict call; a
    /// null list returns promDict unchanged, and IDs the fetcher cannot resolve are skipped. For
    /// each rune, AttrType[j] is paired with AttValue[j], with the loop driven by the length of
    /// AttrType.
    /// </summary>
    public static Dictionary<PromType, int> GetRunePromAdd(Dictionary<PromType, int> promDict, List<int> runeList)
    {
        if (runeList == null)
        {
            return promDict;
        }
        for (int i = 0; i < runeList.Count; i++)
        {
            Rune curRing = RuneFetcher.GetRuneByNoCopy(runeList[i]);
            if (curRing == null)
            {
                continue;
            }
            for (int j = 0; j < curRing.AttrType.Length; j++)
            {
                promDict = PromTypeTool.AddPutPromDict(promDict, curRing.AttrType[j], curRing.AttValue[j]);
            }
        }

        return promDict;
    }

    /// <summary>
    /// Same walk as the other overload, but it starts from a new empty dictionary, so a null list
    /// yields an empty result, and it looks runes up with GetRuneByCopy instead of GetRuneByNoCopy.
    /// </summary>
    public static Dictionary<PromType, int> GetRunePromAdd(List<int> runeList)
    {
        Dictionary<PromType, int> promDict = new Dictionary<PromType, int>();

        if (runeList == null)
        {
            return promDict;
        }
        for (int i = 0; i < runeList.Count; i++)
        {
            Rune curRing = RuneFetcher.GetRuneByCopy(runeList[i]);
            if (curRing == null)
            {
                continue;
            }
            for (int j = 0; j < curRing.AttrType.Length; j++)
            {
                promDict = PromTypeTool.AddPutPromDict(promDict, curRing.AttrType[j], curRing.AttValue[j]);
            }
        }

        return promDict;
    }

    /// <summary>
    /// 对应Rune.csv里面的typevalue
    /// </summary>
    int mTypeValue;
    public int TypeValue
    {
        get
        {
            return mTypeValue;
        }
    }

    int mLevel;

    public int Level
    {
        get
        {
            return mLevel;
        }
    }

    RuneSubType mSubType = RuneSubType.None;
    public RuneSubType SubType
    {
        get
        {
            return mSubType;
        }
    }

    PromType[] mAttType;
    public PromType[] AttrType
    {
        get
        {
            return mAttType;
        }
    }

    int[] mAttValue;
    public int[] AttValue
    {
        get
        {
            return mAttValue;
        }
    }

    int mSellPrice;
    public int SellPrice
    {
        get
        {
            return mSellPrice;
        }
    }

    int mSoulProp;
    /// <summary>
    /// Copied by the copy constructor but not read by Serialize, so it starts at 0.
    /// </summary>
    public int CurNum;

    int mQuality;
    public int Quality
    {
        get
        {
            return mQuality;
        }
    }
}
