/*
 * Describes one formation soul configuration. Serialize reads a description, per-element soul
 * requirements and lists of bonus types and values. CanActive compares those requirements with a
 * caller's soul counts to decide whether the configuration applies. IsActive is a plain flag left
 * for callers to set.
 */
using System.Collections.Generic;
using System.IO;

public class FormationSoul : DescObject
{
    static IFormationSoulFetcher mFetcher;

    int[] mSoulValue;
    string mDesc;

    public FormationSoul()
    {

    }

    public FormationSoul(FormationSoul origin)
        : base(origin)
    {
        this.mSoulValue = origin.mSoulValue;
        this.mDesc = origin.mDesc;
        this.mPromType = origin.mPromType;
        this.mPromValue = origin.mPromValue;

    }

    public static IFormationSoulFetcher FormationSoulFetcher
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

    public FormationSoul Clone()
    {
        return (FormationSoul)MemberwiseClone();
    }

    /// <summary>
    /// Stream order: UTF description, byte-counted signed Int16 requirements, byte-counted PromType
    /// bytes, then byte-counted Int32 bonus values.
    /// </summary>
    public override void Serialize(BinaryReader ios)
    {
        base.Serialize(ios);
        mDesc = NetUtils.ReadUTF(ios);
        int num = ios.ReadByte();
        mSoulValue = new int[num];
        for (int i = 0; i < num; i++)
        {
            mSoulValue[i] = ios.ReadInt16();
        }
        num = ios.ReadByte();
        mPromType = new PromType[num];
        for (int i = 0; i < num; i++)
        {
            mPromType[i] = (PromType)ios.ReadByte();
        }
        num = ios.ReadByte();
        mPromValue = new int[num];
        for (int i = 0; i < num; i++)
        {
            mPromValue[i] = ios.ReadInt32();
        }
    }

    /// <summary>
    /// 判断该组配置是否该激活
    /// </summary>
    public static bool CanActive(FormationSoul formationSoul, Dictionary<Soul.SoulType, int> souldDic)
    {
        // Position i of SoulValue refers to SoulType i + 1, skipping None. Entries of 0 or less
        // impose nothing; a positive entry needs that type present in the dictionary with at least
        // that count. For SoulValue {3, 0, 2} it needs JIN of 3 or more and SHUI of 2 or more, and
        // MU is ignored. An empty array returns true.
        bool isTrue = true;
        for (int i = 0; i < formationSoul.SoulValue.Length; i++)
        {
            if (formationSoul.SoulValue[i] > 0)
            {
                Soul.SoulType curType = (Soul.SoulType)(i + 1);
                if (!souldDic.ContainsKey(curType))
                {
                    isTrue = false;
                    break;
                }
                if (souldDic[curType] < formationSoul.SoulValue[i])
                {
                    isTrue = false;
                    break;
                }
            }
        }

        return isTrue;
    }


    public int[] SoulValue
    {
        get
        {
            return mSoulValue;
        }
    }

    PromType[] mPromType;
    public PromType[] PromType
    {
        get
        {
            return mPromType;
        }
    }


    public string Desc
    {
        get
        {
            return mDesc;
        }
    }

    int[] mPromValue;
    public int[] PromValue
    {
        get
        {
            return mPromValue;
        }
    }

    public bool IsActive;
}
