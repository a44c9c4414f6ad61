/*
 * Reads a cross-server breakout entry: byte points, uid, server index, then name; unlike the base
 * reader, it reads no sect.
 */
using System.IO;

public class CrossBreakoutPlayer:BreakoutPlayer
{
    public int ServerIdx;

    public CrossBreakoutPlayer()
    {
    }
    #region 协议methods
    public void ReadFrom(BinaryReader ios)
    {
        Point = ios.ReadByte();
        PlayerUid = ios.ReadInt32();
        ServerIdx = ios.ReadInt32();
        Name = NetUtils.ReadUTF(ios);
    }
    #endregion
}
