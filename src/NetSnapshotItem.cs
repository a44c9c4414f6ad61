/*
 * Reads one snapshot entry: a 16-bit Pos, then 32-bit Idx and Num.
 */
using System.IO;

public class NetSnapshotItem
{
    public int Pos;
    public int Idx;
    public int Num;

    public NetSnapshotItem()
    {
    }

    public void ReadFrom(BinaryReader ios)
    {
        Pos = ios.ReadInt16();
        Idx = ios.ReadInt32();
        Num = ios.ReadInt32();
    }
}
