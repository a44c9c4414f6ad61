/*
 * Holds one breakout group: players read from the stream, a fixed round-robin pairing table and
 * per-match battle histories. GetPkPlayer turns a round and match index into two PlayerList
 * entries through BreakoutMatchList. Histories are stored and looked up under the key
 * roundIndex*1000+matchIndex.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class RaceBreakoutGroup
{
    #region property

    // 分组的组ID 0~7
    public int GroupNum;
    
    public int MatchOverNum;
    
    public int WinnerUid;

    //参赛玩家信息
    public List<BreakoutPlayer> PlayerList = new List<BreakoutPlayer>();

    // 战报，Key为匹配轮次*1000+当前对决次序
    private Dictionary<int, BreakoutHistory> ResultMap = new Dictionary<int, BreakoutHistory>();

    #endregion

    #region method

    #region internal method

    /// <summary>
    /// Round 2 match 1 is stored under key 2001; keys stay distinct only while matchIndex is below
    /// 1000.
    /// </summary>
    public BreakoutHistory GetHistory(int roundIndex, int matchIndex)
    {
        if (ResultMap.ContainsKey(roundIndex * 1000 + matchIndex))
        {
            return ResultMap[roundIndex * 1000 + matchIndex];
        }

        return null;
    }

    public void SetHistory(int roundIndex, int matchIndex, BreakoutHistory result)
    {
        // Dictionary.Add throws if this round and match already has a history.
        ResultMap.Add(roundIndex * 1000 + matchIndex, result);
    }

    public BreakoutPlayer GetPlayerById(int playerUid)
    {
        for (int i = 0, c = PlayerList.Count; i < c; i++)
        {
            if (playerUid == PlayerList[i].PlayerUid)
            {
                return PlayerList[i];
            }
        }

        return null;
    }

    // 获得当前循环轮次的待战玩家信息，并为其创建对战Item
    public BreakoutPlayer[] GetPkPlayer(int curRound, int curMatchIndex)
    {
        // Row entries come in pairs, so match m uses positions 2m and 2m+1, and only the upper end
        // of the round is clamped. Each row holds six entries, so matches 0 to 2 resolve and match
        // 3 returns null. Round 1 match 1 reads entries 3 and 4, pitting PlayerList[3] against
        // PlayerList[4].
        int index = curMatchIndex * 2;
        curRound = Mathf.Min(GameConstUtils.num_breakout_race_daily_battle - 1, curRound);
        if (BreakoutMatchList[curRound].Length <= index + 1)
        {
            return null;
        }

        BreakoutPlayer[] pkPlayers = new BreakoutPlayer[2];
        int playerIndex = BreakoutMatchList[curRound][index];
        int player1Index = BreakoutMatchList[curRound][index + 1];
        BreakoutPlayer tPlayer = PlayerList[playerIndex];
        BreakoutPlayer tPlayer1 = PlayerList[player1Index];
        pkPlayers[0] = tPlayer;
        pkPlayers[1] = tPlayer1;
        return pkPlayers;
    }

    #endregion

    #region 协议methods
    public void ReadFrom(BinaryReader ios)
	{
		GroupNum = ios.ReadByte();
		int playerNum = ios.ReadByte();
		// Players are appended, so reading twice into the same group keeps the earlier players.
		for (int i = 0; i < playerNum; i++)
		{
			BreakoutPlayer player = new BreakoutPlayer();
			player.ReadFrom(ios);
			PlayerList.Add(player);
		}
	}
    #endregion
    #endregion

    #region others
    #region constant class
    /// <summary>
    /// Gives five rounds for six players; pairing adjacent entries in every row meets each of the
    /// 15 possible pairs exactly once.
    /// </summary>
    public static int[][] BreakoutMatchList = new int[][]{
        new int[]{0,1,2,3,4,5},
        new int[]{0,2,3,4,1,5},
        new int[]{0,3,1,4,2,5},
        new int[]{0,4,1,2,3,5},
        new int[]{0,5,2,4,1,3}
    };
    #endregion
    #region protocol class
    public class BreakoutHistory
    {
        public int PlayerUid0;
        public int PlayerUid1;
        public List<BreakoutResultElement> ResultList = new List<BreakoutResultElement>();

        public BreakoutHistory()
        {
        }

        public void AddElement(int battleIdx, int winUid)
        {
            BreakoutResultElement result = new BreakoutResultElement();
            result.BattleIdx = battleIdx;
            result.WinUid = winUid;
            ResultList.Add(result);
        }


        #region 协议methods
        public void ReadFrom(BinaryReader ios)
        {
        	PlayerUid0 = ios.ReadInt32();
        	PlayerUid1 = ios.ReadInt32();
            
		    // Reads a one-byte count, then appends that many (battle index, winner uid) pairs to
		    // ResultList.
		    int num = ios.ReadByte();
		    for (int i = 0; i < num; i++)
		    {
				BreakoutResultElement battleResult = new BreakoutResultElement();
				battleResult.BattleIdx = ios.ReadInt32();
				battleResult.WinUid = ios.ReadInt32();
				ResultList.Add(battleResult);
		    }
        }
        #endregion
    }

    public class BreakoutResultElement
    {
        public int BattleIdx;
        public int WinUid;
    }
    #endregion
    #endregion
}
