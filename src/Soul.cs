/*
 * Describes one soul element. Serialize reads its type, tier thresholds (MinNum), per-tier values
 * and per-tier names. GetValueIndex turns a soul count into a tier index, which the naming and
 * value helpers use to index those lists. The static helpers reach a Soul through the
 * once-settable shared fetcher. GetCurLevelMaxProfciency instead reads two level tables from
 * GameConstUtils.
 */
using System;
using System.IO;
using UnityEngine;

public class Soul : DescObject
{
    public enum SoulType
    {
        None,

        [EnumDesc("金系")]
        JIN,  //金
        [EnumDesc("木系")]
        MU, //木
        [EnumDesc("水系")]
        SHUI, //水
        [EnumDesc("火系")]
        HUO, //火
        [EnumDesc("土系")]
        TU, //土


        Max,
    }

    static ISoulFetcher mFetcher;

    SoulType mType;
    int[] mMinNum;
    int[] mValue;
    string[] mNameList;

    public Soul()
    {

    }

    public Soul(Soul origin)
        : base(origin)
    {
        this.mType = origin.mType;
        this.mMinNum = origin.mMinNum;
        this.mValue = origin.mValue;
        this.mNameList = origin.mNameList;
    }

    public static ISoulFetcher SoulFetcher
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

    public Soul Clone()
    {
        return (Soul)MemberwiseClone();
    }

    /// <summary>
    /// Scans thresholds from the last one down and returns the first index whose threshold
    /// soulValue reaches; below every threshold, or with no thresholds, it returns 0. With MinNum
    /// {0, 10, 30}, 25 gives 1, 30 gives 2 and -5 gives 0.
    /// </summary>
    public int GetValueIndex(int soulValue)
    {
        for (int i = mMinNum.Length - 1; i >= 0; i--)
        {
            if (soulValue >= mMinNum[i])
            {
                return i;
            }
        }
        //新需求灵魂初始就是蓝色
        return 0;
    }
    /// <summary>
    /// 该函数是用于 求墨魂对象存储灵魂的总和
    /// </summary>
    public string GetSoulColorName(int soulValue)
    {
        int index = GetValueIndex(soulValue);
        // An index past the end of NameList gives an empty name, and the quality passed on is one
        // less than the tier, so tier 0 passes -1.
        return TUtility.GetTextByQuality(index < NameList.Length ? NameList[index] : string.Empty, index - 1);
    }

    /// <summary>
    /// 该函数用于单个灵魂的品质（至于基本的灵魂的颜色可以到客户端去判断）
    /// </summary>
    public static string GetSoulName(int soulValue)
    {
        // Tiers are always taken from the HUO entry, whatever element the count belongs to; the
        // fetcher must be set and must return that entry.
        Soul soul = SoulFetcher.GetSoulByNoCopy(SoulType.HUO);
        int index = soul.GetValueIndex(soulValue);
        if (index < soul.NameList.Length)
        {
            return soul.NameList[index];
        }
        return string.Empty;
    }

    /// <summary>
    /// 用于根据类型的数量返回价值
    /// </summary>
    /// <param name="soulType">灵魂的类型</param>
    /// <param name="soulNum">灵魂的个数</param>
    public static int GetSoulValue(SoulType soulType, int soulNum)
    {
        Soul soul = SoulFetcher.GetSoulByNoCopy(soulType);
        // Assumes Value has an entry for every tier GetValueIndex can return.
        int value = soul.mValue[soul.GetValueIndex(soulNum)];
        return value;
    }

    /// <summary>
    /// 得到当前等级所能学到的最大熟练度
    /// </summary>
    /// <param name="level">当前等级</param>
    /// <returns>可以学到的最大等阶</returns>
    public static int GetCurLevelMaxProfciency(int level)
    {
        int[] levelArry = GameConstUtils.arry_level_soul_proficiency;
        int[] proArry = GameConstUtils.arry_max_soul_proficiency;
        // Walks level thresholds from the highest and returns the matching proficiency only if
        // proArry has that index. With levels {10, 20, 40} and values {2, 3, 5}, level 25 gives 3,
        // while level 5 falls through to 1.
        for (int i = levelArry.Length - 1; i >= 0; i--)
        {
            if (level >= levelArry[i] && i < proArry.Length)
            {
                return proArry[i];
            }
        }
        return 1;
    }

    public override void Serialize(BinaryReader ios)
    {
        base.Serialize(ios);
        mType = (SoulType)ios.ReadByte();

        int num = ios.ReadByte();
        mMinNum = new int[num];
        for (int i = 0; i < num; i++)
        {
            mMinNum[i] = (int)ios.ReadInt16();
        }
        num = ios.ReadByte();
        mValue = new int[num];
        for (int i = 0; i < num; i++)
        {
            mValue[i] = (int)ios.ReadInt16();
        }
        num = ios.ReadByte();
        mNameList = new string[num];
        for (int i = 0; i < num; i++)
        {
            mNameList[i] = NetUtils.ReadUTF(ios);
        }
    }

    public SoulType Type
    {
        get
        {
            return mType;
        }
    }

    public int[] MinNum
    {
        get
        {
            return mMinNum;
        }
    }

    public int[] Value
    {
        get
        {
            return mValue;
        }
    }

    public string[] NameList
    {
        get
        {
            return mNameList;
        }
    }
}
