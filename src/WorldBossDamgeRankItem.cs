/*
 * Holds one world boss damage rank entry. ReadFrom reads the rank type byte, a UTF player name,
 * and then an int64 damage, in that order.
 */
using System;
using System.IO;
using UnityEngine;


public class WorldBossDamgeRankItem
{
    public string PlayerName;
    public Int64 Damge;
    public RankType rankType;

    public WorldBossDamgeRankItem()
    {

    }

    public void ReadFrom(BinaryReader ios)
    {
        rankType = (RankType)ios.ReadByte();
        PlayerName = NetUtils.ReadUTF(ios);
        Damge = ios.ReadInt64();
    }

}
