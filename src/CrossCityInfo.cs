/*
 * Defines city-battle records decoded from a BinaryReader, where each ReadFrom consumes its fields
 * in a fixed wire order that can differ from declaration order. CrossServerRankItem totals one
 * server's three scores.
 */
using System.Collections.Generic;
using System.IO;
using Random = UnityEngine.Random;

public class CrossCityBattleItem
{
    public int AtkerTeam;
    public int DefierTeam;
    public int BattleIdx;
    public bool Result;

    public void ReadFrom(BinaryReader ios)
    {
        // Team indexes arrive as single bytes (0 to 255), and the result flag precedes the battle
        // index.
        AtkerTeam = ios.ReadByte();
        DefierTeam = ios.ReadByte();
        Result = ios.ReadBoolean();
        BattleIdx = ios.ReadInt32();
    }
}

public class CrossCityItem
{
    public int OwnServerIdx;
    public bool IsRuins;
    public bool IsActive;
    public int LastOwnServerIdx;

    /// <summary>
    /// A city can be attacked only when it is active and not ruins.
    /// </summary>
    public bool IsCanAtked()
    {
        if (IsRuins || !IsActive)
        {
            return false;
        }

        return true;
    }

    public void ReadFrom(BinaryReader ios)
    {
        OwnServerIdx = ios.ReadInt32();
        LastOwnServerIdx = ios.ReadInt32();
        IsRuins = ios.ReadBoolean();
        IsActive = ios.ReadBoolean();
    }
}

public class CrossCityMatchItem
{
    public List<CrossCityBattleItem> BattleItemList = new List<CrossCityBattleItem>();
    public int Winner;
    public int Challenger;
    public int Defier;

    public void ReadFrom(BinaryReader ios)
    {
        Challenger = ios.ReadInt32();
        Defier = ios.ReadInt32();
        Winner = ios.ReadInt32();
        // The battle count is one byte. Items are appended, so reading into an instance already
        // used adds to its earlier list.
        int battleCount = ios.ReadByte();
        for (int i = 0; i < battleCount; ++i)
        {
            var battleItem = new CrossCityBattleItem();
            battleItem.ReadFrom(ios);
            BattleItemList.Add(battleItem);
        }
    }
}

public class CrossCityPlayer
{
    public Hero.Sex Sex = Hero.Sex.Male;
    public int PlayerIcon;

    public void ReadFrom(BinaryReader ios)
    {
        Sex = (Hero.Sex) ios.ReadByte();
        PlayerIcon = ios.ReadInt32();
    }
}

public class CrossMyJoinTeamInfo
{
    public int CurJoinTeamIndex;
    public int CurJoinCity;
    public int CurPosInTeam;
    public int PlayerTeamVersion;

    public void ReadFrom(BinaryReader ios)
    {
        // Team and position are bytes and the city is a 16-bit int, all read before the 32-bit
        // version that MyJoinTeamInfo compares with CityBattleVersion.
        CurJoinTeamIndex = ios.ReadByte();
        CurPosInTeam = ios.ReadByte();
        CurJoinCity = ios.ReadInt16();
        PlayerTeamVersion = ios.ReadInt32();
    }
}

public class CrossMyServerInfo
{
    public int CurServerRank;
    public int CurServerScore;
    public int CurServerChampionScore;
    public int CurServerBossScore;
    public int CurServerCityScore;

    public void ReadFrom(BinaryReader ios)
    {
        // Rank arrives as one byte and the four scores as 32-bit ints.
        CurServerRank = ios.ReadByte();
        CurServerScore = ios.ReadInt32();
        CurServerChampionScore = ios.ReadInt32();
        CurServerBossScore = ios.ReadInt32();
        CurServerCityScore = ios.ReadInt32();
    }
}

public class CrossServerRankItem
{
    public int ServerIdx;
    public int PointBoss;
    public int PointCity;
    public int PointChampion;

    /// <summary>
    /// Computed on every read, so it follows any later change to the three points.
    /// </summary>
    public int PointTotal
    {
        get { return PointBoss + PointCity + PointChampion; }
    }
}
