/*
 * Extends the breakout contestant with a win count, read as one byte ahead of the base fields, and
 * picks the top-Point player from a list of these.
 */
using System.IO;
using System.Collections.Generic;
public class EightPlayer : BreakoutPlayer
{
    public int WinNum;
    public EightPlayer()
    {
    }
       #region 协议methods
    public void ReadFrom(BinaryReader ios)
    {
        WinNum = ios.ReadByte();
        // The base fields follow the win byte, so this order must match the stream.
        base.ReadFrom(ios);
    }
    #endregion

    public static EightPlayer getMaxPointPlayer(List<EightPlayer> players)
    {
        if (players.Count <= 0)
        {
            return null;
        }
        int max = int.MinValue;
        int maxIndex = 0;
        for (int i = 0, c = players.Count; i < c; i++)
        {
            if (max < players[i].Point)
            {
                max = players[i].Point;
                maxIndex = i;
            }
        }

        return players[maxIndex];
    }


}
