/*
 * Reads one road's progress: fail count as a byte, tower index as 16-bit, mod id as 32-bit.
 */
using System.IO;

public class EndlessItem
{
    public int EndlessModId;
    public int TowerIndex;
    public int FailNum;

    public void ReadFrom(BinaryReader ios)
    {
        FailNum = ios.ReadByte();
        TowerIndex = ios.ReadInt16();
        EndlessModId = ios.ReadInt32();
    }
}
