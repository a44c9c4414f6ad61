/*
 * Holds one breakout contestant's sect, points, uid and name, filled from the network stream, plus
 * a helper that picks the highest-scoring player from a list.
 */
using System.IO;
using System.Collections.Generic;

public class BreakoutPlayer
{
    #region property
    public string Name;
    public int Point;
    public int PlayerUid;
    public Sect.SectType Sect;
    public bool IsPlayer;

    #endregion

    #region method

    public BreakoutPlayer()
    { 
    }

    public BreakoutPlayer(int playerUid)
    {
        PlayerUid = playerUid;
    }

    public void setPlayerUid(int playerUid,bool isPlayer)
    {
        PlayerUid = playerUid;
        IsPlayer = isPlayer;
    }

    #region 协议methods
    public void ReadFrom(BinaryReader ios)
	{
        Sect = (Sect.SectType)ios.ReadByte();
		Point = ios.ReadInt16();
		PlayerUid = ios.ReadInt32();
        Name = NetUtils.ReadUTF(ios);
        // A negative uid replaces the name read from the stream with the name of the configured
        // default race hero.
        if (PlayerUid < 0)
        {
            Hero hero = Hero.HeroFetcher.GetHeroByCopy(GameConstUtils.id_sect_race_default_hero);
            Name = hero.Name;
        }
	}
    #endregion

    public static BreakoutPlayer getMaxPointPlayer(List<BreakoutPlayer> players)
    {
        if (players.Count <= 0)
        {
            return null;
        }
        int max = int.MinValue;
        int maxIndex = 0;
        for (int i = 0, c = players.Count; i < c; i++)
        {
            // The strict comparison keeps the earliest player on ties, so Points 2, 5, 5 return
            // index 1.
            if (max < players[i].Point)
            {
                max = players[i].Point;
                maxIndex = i;
            }
        }

        return players[maxIndex];
    }

    #endregion
}
