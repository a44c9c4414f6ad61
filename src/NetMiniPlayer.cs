/*
 * Reads a compact player entry: sect, level and a time value that doubles as an age.
 */
using System.IO;

public class NetMiniPlayer : DescObject
{
    public short Level;
    public int Age;
    public int SectId;
    public long BirthTime;
    public NetMiniPlayer()
    {
    }

    /// <summary>
    /// SectId comes from a single byte, so it is 0–255. A value below 1000000 is treated as an age:
    /// 25 sets Age to 25. Larger values leave Age at 0. BirthTime always keeps the raw value.
    /// </summary>
    public override void Serialize(System.IO.BinaryReader ios)
    {
        base.Serialize(ios);
        SectId = ios.ReadByte();
        Level = ios.ReadInt16();
        BirthTime = 0;
        Age = 0;
        BirthTime = ios.ReadInt64();
        if (BirthTime < 1000000)
        {
            Age = (int)BirthTime;
        }
    }
}
