/*
 * Holds the player's own rank, read as one 32-bit integer.
 */
using System.IO;

public class EndlessSelfRank
{
    public int Rank;
    public void ReadFrom(BinaryReader ios)
    {
        Rank = ios.ReadInt32();
    }
}
