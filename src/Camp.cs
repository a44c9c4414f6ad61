/*
 * Describes one camp record: Serialize reads the base data, a camp type byte and then consumes one
 * UTF string, GetCampName maps a camp type to display text, and a shared static fetcher can be set
 * once.
 */
using UnityEngine;
using System.IO;

public class Camp : DescObject
{
    public Camp()
    {

    }

    public Camp(Camp origin)
        : base(origin)
    {
        this.mType = origin.mType;
        this.mDesc = origin.mDesc;
    }

    public static ICampFetcher CampFetcher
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
    /// Any value outside the three declared members, such as one cast from an unexpected byte,
    /// falls to the default branch and gets the same text as None.
    /// </summary>
    public static string GetCampName(CampType type)
    {
        switch (type)
        {
            case CampType.None:
                return "无";

            case CampType.TianTing:
                return "天庭";

            case CampType.DiGe:
                return "地阁";

            default:
                return "无";
        }
    }

    public Camp Clone()
    {
        // MemberwiseClone makes a shallow copy, so reference fields stay shared with the source.
        return (Camp)MemberwiseClone();
    }

    public override void Serialize(BinaryReader ios)
    {
        base.Serialize(ios);

        mType = (CampType)ios.ReadByte();
        NetUtils.ReadUTF(ios);
    }

    CampType mType;
    public CampType MyType
    {
        get
        {
            return mType;
        }
    }

    string mDesc;
    public string Desc
    {
        get
        {
            return mDesc;
        }
    }
    public enum CampType
    {
        None = 0,
        TianTing = 1,
        DiGe = 2,

    }
    static ICampFetcher mFetcher;

}
