/*
 * Holds one hang-site entry read from a binary stream.
 */
using UnityEngine;

public class NetHangSiteItem : DescObject
{
    public string IconString;
    public string SiteName;
    public int IncomeExp;
    public int IncomePoten;
    public int IncomeStone;
    public byte IncomeMaterial;

    public NetHangSiteItem()
    {
        
    }

    /// <summary>
    /// The base fields are read first, then the two length-prefixed strings, three Int32 incomes
    /// and one byte. The stream position depends on this exact order.
    /// </summary>
    public override void Serialize(System.IO.BinaryReader ios)
    {
        base.Serialize(ios);
        IconString = ios.ReadString();
        SiteName = ios.ReadString();
        IncomeExp = ios.ReadInt32();
        IncomePoten = ios.ReadInt32();
        IncomeStone = ios.ReadInt32();
        IncomeMaterial = ios.ReadByte();
    }
}
