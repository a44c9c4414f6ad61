/*
 * Holds champion-mode state and static pairing tables. The server count selects a table: five or
 * more servers use MatchListSix, three or four use MatchListFour, and fewer use MatchListTwo. For
 * each case, GetMaxRound equals the table's row count and GetMaxMatch is half its row length, so
 * rounds and matches stay inside the table. Battle results are stored under keys from
 * GetBattleKey.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Random = UnityEngine.Random;


public class CrossChampionBattleItem
{
    public int WinServer;
    public int BattleIdx;

    /// <summary>
    /// Reads two 32-bit ints, winner first and then battle index, in this fixed order.
    /// </summary>
    public void ReadFrom(BinaryReader ios)
    {
        WinServer = ios.ReadInt32();
        BattleIdx = ios.ReadInt32();
    }
}

public class CrossChampionInfo
{
    /// <summary>
    /// Each row is one round of server positions; six entries per row is twice the three matches
    /// that GetMaxMatch gives for this table.
    /// </summary>
    public static int[][] MatchListSix = new int[][]
    {
        new int[] { 0, 1, 2, 3, 4, 5 },
        new int[] { 0, 2, 3, 4, 1, 5 },
        new int[] { 0, 3, 1, 4, 2, 5 },
        new int[] { 0, 4, 1, 2, 3, 5 },
        new int[] { 0, 5, 2, 4, 1, 3 },
    };

    public static int[][] MatchListFour = new int[][]
    {
        new int[] { 0, 1, 2, 3 },
        new int[] { 0, 2, 1, 3 },
        new int[] { 0, 3, 1, 2 },
    };

    public static int[][] MatchListTwo = new int[][]
    {
        new int[] { 0, 1 },
    };

    public int BattleOverDayNum;
    public long NextBattleTime;
    public int TodayBattleRound;
    public long NextBattleStartTime;
    public long NextBattleEndTime;
    public Dictionary<int, CrossPlayerItem> PlayerDic = new Dictionary<int, CrossPlayerItem>();
    public Dictionary<int, CrossChampionBattleItem> BattleHistoryDic = new Dictionary<int, CrossChampionBattleItem>();
    public long NextPullBattleHisTime;

    /// <summary>
    /// True once the current timestamp passes NextBattleTime by more than 30000, in AppTimer's
    /// units.
    /// </summary>
    public bool IsNeedPullChampionInfo()
    {
        if (AppTimer.CurTimeStampMsSecond > (NextBattleTime + 30000))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// A round counts as recorded if the first battle of its first match, key (round, 0, 0), is in
    /// BattleHistoryDic.
    /// </summary>
    public bool IsRoundHistoryExist(int round)
    {
        var battleKey = GetBattleKey(round, 0, 0);
        if (BattleHistoryDic.ContainsKey(battleKey))
        {
            return true;
        }

        return false;
    }

    public static int GetMaxRound(List<int> serverList)
    {
        if (serverList.Count >= 5)
        {
            return 5;
        }
        else if (serverList.Count >= 3)
        {
            return 3;
        }
        else
        {
            return 1;
        }
    }

    public static int GetMaxMatch(List<int> serverList)
    {
        if (serverList.Count >= 5)
        {
            return 3;
        }
        else if (serverList.Count >= 3)
        {
            return 2;
        }
        else
        {
            return 1;
        }
    }

    /// <summary>
    /// A round beyond the selected table yields an empty array.
    /// </summary>
    public static int[] GetMatchList(List<int> serverList, int curRound)
    {
        if (serverList.Count >= 5)
        {
            if (MatchListSix.Length > curRound)
            {
                return MatchListSix[curRound];
            }
        }
        else if (serverList.Count >= 3)
        {
            if (MatchListFour.Length > curRound)
            {
                return MatchListFour[curRound];
            }
        }
        else
        {
            if (MatchListTwo.Length > curRound)
            {
                return MatchListTwo[curRound];
            }
        }

        return new int[] { };
    }

    /// <summary>
    /// Round is offset by one so keys start at 100; round 0, match 2, battle 1 gives 121. Keys stay
    /// unique while match and battle are below 10.
    /// </summary>
    public static int GetBattleKey(int roundIndex, int matchIndex, int battleIndex)
    {
        return (1 + roundIndex) * 100 + matchIndex * 10 + battleIndex;
    }
}
