/*
 * Holds the client-side state of a multi-stage race (Entry, Grade, Group and Knockout stages) and
 * reads it from binary streams. ReadFrom fills the stage and schedule fields, and IsNeedPull
 * compares those timestamps with the current time to decide whether fresh data must be requested.
 * The per-stage collections are filled from outside and read back through getters that return
 * empty results when a key is absent. Knockout players are held once in KnockoutPlayerList, and
 * SetKnockoutPlayerInfo resolves "server|uid" strings against it, so that list must be filled
 * first. The smaller classes each read one record in a fixed field order that must match the
 * sender.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class KingRaceAccessor
{
    /// <summary>
    /// IsNeedPull reports true while this is false, whatever the stage. Nothing in this class sets
    /// it, so the caller must set it after loading data.
    /// </summary>
    public bool IsInit = false;
    public int PropertySession;
    public int Session;

    public KingRaceStage KingRaceStage;
    public bool IsSectFirst;
    /// <summary>
    /// Used as an index into a configured array by GetEntryMaxBattleNum. It is read from a single
    /// byte, so it is never negative after ReadFrom.
    /// </summary>
    public int EntryChallengeRefreshIndex;  // 挑战刷新次数0开始，可通过数组从策划配置获取最大挑战数

    public long EntryChallengeRefreshTime;  // 挑战次数、排行榜刷新时间
    public long EntryCompeteStartTime;      // 复赛开始时间
    public long EntryCompeteEndTime;        // 复赛结束时间
    public long EntryEndTime;               // 海选结束
    public bool IsEntryInit = false;

    public bool IsInGrade;                  // 是否参加了晋级赛
    public long GradeCompeteStartTime;      // 晋级赛开始时间
    public long GradeCompeteEndTime;        // 晋级赛结束时间
    public int GradeRefreshDay;             // 晋级赛每天刷新循环天数0开始
    public long GradeRefreshTime;           // 挑战次数、排行榜刷新时间
    public long GradeCompeteStartToday;     // 晋级赛当天开始时间
    public long GradeCompeteEndToday;       // 晋级赛当天结束时间
    public long GradeEndTime;               // 晋级赛结束时间
    public bool IsGradeInit = false;

    public int GroupRaceMyTeam;       // 组队赛我胜出的队伍
    public int GroupRaceRound;        // 组队赛对战次数0开始
    public long GroupCompeteStartTime;// 组队比赛开始时间
    public long GroupRaceEndTime;     // 组队赛结束时间
    public long GroupRaceNextBattleTime;     // 组队赛下一轮对战时间
    public bool IsGroupInit = false;

    public long KnockoutNextBattleTime;
    public int KnockoutRound;         // 淘汰赛对战轮次0开始
    public long KnockoutCompeteStartTime;
    public long KnockoutCompeteEndTime;

    public int RaceChampionCount;

    /// <summary>
    /// One reused instance for the Entry stage. Its ReadFromEntry overwrites fields in place, so
    /// values from earlier reads can remain where a read skips them.
    /// </summary>
    public KingRaceEntryInfo EntryRaceInfo = new KingRaceEntryInfo();
    public List<KingRacePlayer> KingRacePlayers = new List<KingRacePlayer>();

    /// <summary>
    /// Filled by ReadFromGrade, which also sets GroupIndex. That index is the key the Grade and
    /// Group dictionaries below appear to be looked up by.
    /// </summary>
    public KingRaceEntryInfo GradeRaceInfo = new KingRaceEntryInfo();
    public Dictionary<int, Dictionary<string, KingRacePlayer>> GradePointRankDic = new Dictionary<int, Dictionary<string, KingRacePlayer>>(); // 积分排名 key=晋级赛分组 value=晋级赛的16强排名
    public Dictionary<int, List<KingRacePlayer>> GroupRacePlayerDic = new Dictionary<int, List<KingRacePlayer>>();  // 组队赛 key=晋级赛分组 value集合
    /// <summary>
    /// Static and shared by all instances. GetGroupRaceVsInfo picks one of these three orders per
    /// pairing, so editing them changes every displayed matchup.
    /// </summary>
    public static int[] MatchArray0 = { 0, 1, 2, 3 };// 0胜0,1  1胜2,3  2胜0,1  3胜2,3  胜场一样 1 2 3
    public static int[] MatchArray1 = { 0, 2, 1, 3 };// 0胜0,2  1胜1,3  2胜0,2  3胜1,3  胜场一样 1 2 3
    public static int[] MatchArray2 = { 0, 3, 1, 2 };// 0胜0,3  1胜1,2  2胜0,3  3胜1,2  胜场一样 1 2 3
    public Dictionary<int, Dictionary<int, int>> MatchWinLose = new Dictionary<int, Dictionary<int, int>>();   // 组队赛的成绩 key=组队赛分组 key2=此分组下敌人输赢计数 value=0开始的胜负结果
    public Dictionary<int, Dictionary<int, KingRaceResultInfo>> GroupRaceBattleDic = new Dictionary<int, Dictionary<int, KingRaceResultInfo>>();  // 组队赛的挑战结果 key=组队赛组标识 key 2=0开始的战斗轮次标识 值=挑战结果

    /// <summary>
    /// The only source SetKnockoutPlayerInfo and GetKnockoutPlayerItemById search; ids not found
    /// here are silently dropped.
    /// </summary>
    public List<KingRacePlayer> KnockoutPlayerList = new List<KingRacePlayer>();
    public Dictionary<int, List<KingRacePlayer>> KnockoutPlayerDicWin = new Dictionary<int, List<KingRacePlayer>>();   // key=出线轮次 value=赢的人
    public Dictionary<int, List<KingRacePlayer>> KnockoutPlayerDicLose = new Dictionary<int, List<KingRacePlayer>>();   // key=出线轮次 value=输的人
    public Dictionary<int, Dictionary<int, int>> KnockoutWinLose = new Dictionary<int, Dictionary<int, int>>();   // 争霸赛的成绩 key=争霸赛轮次 key2=此轮次下敌人输赢计数 value=0开始的胜负结果
    public Dictionary<int, List<string>> KnockoutFinalWinnerDic = new Dictionary<int, List<string>>();  // 争霸赛完赛的结果 key=争霸赛轮次 value=胜利玩家id集合
    public Dictionary<int, Dictionary<int, KingRaceResultInfo>> KnockoutBattleDic = new Dictionary<int, Dictionary<int, KingRaceResultInfo>>();  // 争霸赛的挑战结果 key=争霸赛轮次 key2=0开始的战斗轮次标识 值=挑战结果
    /// <summary>
    /// Keyed by the "server|uid" string built by GetKingRacePlayerKey, so lookups must use that
    /// same format.
    /// </summary>
    public Dictionary<string, KingRaceFinalPlayer> KnockoutFinalPlayers = new Dictionary<string, KingRaceFinalPlayer>();

    public List<KingRaceChampionPlayer> RaceChampionList = new List<KingRaceChampionPlayer>();

    #region Get
    public KingRaceFinalPlayer GetKingRaceFinalPlayer(int uid, int serverIdx)
    {
        // Builds the same "server|uid" key that KnockoutFinalPlayers is assumed to use.
        string pKey = GetKingRacePlayerKey(uid, serverIdx);
        if (KnockoutFinalPlayers.ContainsKey(pKey))
        {
            return KnockoutFinalPlayers[pKey];
        }

        // The fallback carries only Uid and ServerIdx and is not added to the dictionary, so each
        // miss returns a new object and later edits to it are not kept.
        return new KingRaceFinalPlayer() { Uid = uid, ServerIdx = serverIdx };
    }
    #endregion

    /// <summary>
    /// The field order must match the stream byte for byte; one wrong width shifts every later
    /// read. Only the stage and schedule fields are read, while IsInit and the collections are left
    /// untouched.
    /// </summary>
    public void ReadFrom(BinaryReader ios)
    {
        KingRaceStage = (KingRaceStage)ios.ReadByte();
        IsSectFirst = ios.ReadBoolean();
        Session = ios.ReadInt32();
        PropertySession = ios.ReadInt32();

        // Counters read from a single byte widen to int, so they range from 0 to 255.
        EntryChallengeRefreshIndex = ios.ReadByte();
        EntryChallengeRefreshTime = ios.ReadInt64();
        EntryCompeteStartTime = ios.ReadInt64();
        EntryCompeteEndTime = ios.ReadInt64();
        EntryEndTime = ios.ReadInt64();

        GradeCompeteStartTime = ios.ReadInt64();
        GradeCompeteEndTime = ios.ReadInt64();
        GradeEndTime = ios.ReadInt64();
        GradeRefreshDay = ios.ReadByte();
        GradeRefreshTime = ios.ReadInt64();
        GradeCompeteStartToday = ios.ReadInt64();
        GradeCompeteEndToday = ios.ReadInt64();

        GroupRaceRound = ios.ReadByte();
        GroupCompeteStartTime = ios.ReadInt64();
        GroupRaceNextBattleTime = ios.ReadInt64();
        GroupRaceEndTime = ios.ReadInt64();

        KnockoutRound = ios.ReadByte();
        KnockoutCompeteStartTime = ios.ReadInt64();
        KnockoutNextBattleTime = ios.ReadInt64();
        KnockoutCompeteEndTime = ios.ReadInt64();
    }

    public bool IsNeedPull
    {
        get
        {
            // Every check below treats a stored time earlier than this stamp as passed.
            long curStamp = AppTimer.CurTimeStampMsSecond;
            if (IsInit)
            {
                if (KingRaceStage == KingRaceStage.Entry)
                {
                    // In Entry, the data goes stale when the stage has ended or when the challenge
                    // count and ranking refresh time has passed.
                    if (EntryEndTime < curStamp || EntryChallengeRefreshTime < curStamp)
                    {
                        return true;
                    }
                }
                else if (KingRaceStage == KingRaceStage.Grade)
                {
                    if (GradeEndTime < curStamp)
                    {
                        return true;
                    }
                }
                else if (KingRaceStage == KingRaceStage.Group)
                {
                    // Each Group battle gets 60,000 extra time units after its scheduled time
                    // before a pull is requested, as room for the results to be produced. Example:
                    // next battle at 5,000,000 asks for a pull once the stamp passes 5,060,000.
                    if (GroupRaceEndTime < curStamp || GroupRaceNextBattleTime + 1000 * 60 < curStamp)
                    {
                        return true;
                    }
                }
                else if (KingRaceStage == KingRaceStage.Knockout)
                {
                    // Pulls are requested only while rounds remain. Once KnockoutRound reaches the
                    // length of the configured battle time array, this check stops returning true
                    // even when the time has passed.
                    if (KnockoutRound < GameConstUtils.time_double_race_knockout_battle.Length && curStamp > KnockoutNextBattleTime + 1000 * 60)
                    {
                        return true;
                    }
                }
            }
            else
            {
                return true;
            }
            // Stages without a branch here, and stages whose times are all still ahead, report no
            // need to pull.
            return false;
        }
    }

    /// <summary>
    /// Returns the subset of the requested knockout rounds whose data should be fetched, in request
    /// order. Duplicates in the input are kept.
    /// </summary>
    public List<int> GetKnockoutNeedPullRounds(List<int> rounds)
    {
        List<int> pullList = new List<int>();
        for (int i = 0; i < rounds.Count; i++)
        {
            int rIdx = rounds[i];
            // A round before the current one is pulled if it has no final winner list yet.
            if (rIdx < KnockoutRound && !KnockoutFinalWinnerDic.ContainsKey(rIdx))
            {
                pullList.Add(rIdx);
            }
            else if (!KnockoutPlayerDicLose.ContainsKey(rounds[i]))
            {
                pullList.Add(rounds[i]);
            }
        }
        return pullList;
    }

    /// <summary>
    /// Looks up the allowed challenge count for the current refresh index. Example: an array {5,3}
    /// with index 1 gives 3, and index 2 falls outside and gives 0.
    /// </summary>
    public int GetEntryMaxBattleNum()
    {
        int[] maxNumArr = GameConstUtils.num_cross_king_entry_challenge_num;
        if (EntryChallengeRefreshIndex < 0 || EntryChallengeRefreshIndex > maxNumArr.Length - 1)
        {
            return 0;
        }
        return maxNumArr[EntryChallengeRefreshIndex];
    }

    #region static Methods
    /// <summary>
    /// Parses a "server|uid" style string into exactly two ints. Missing or non-numeric parts stay
    /// 0: "3|1005" gives [3,1005], "7" gives [7,0], and "a|b" gives [0,0]. Parts after the second
    /// are ignored.
    /// </summary>
    public static int[] SplitGradeKey(string value)
    {
        string[] valueArr = value.Split('|');
        int[] res = new int[2];
        for (int i = 0; i < res.Length; i++)
        {
            if (i < valueArr.Length)
            {
                int itemValue = 0;
                if (int.TryParse(valueArr[i], out itemValue))
                {
                    res[i] = itemValue;
                }
            }
        }
        return res;
    }

    /// <summary>
    /// Server comes first and uid second, the order SplitGradeKey reads back as indexes 0 and 1.
    /// Example: uid 1005 on server 3 gives "3|1005".
    /// </summary>
    public static string GetKingRacePlayerKey(int uid, int serverIdx)
    {
        return string.Format("{0}|{1}", serverIdx, uid);
    }
    #endregion
    

    /// <summary>
    /// Rebuilds the winner, loser and final-winner entries for each round in the input and
    /// overwrites those round keys. Rounds not in the input keep their old entries.
    /// </summary>
    public void SetKnockoutPlayerInfo(Dictionary<int, KingKnockoutRound> knockoutRounds)
    {
        KingKnockoutRound knockoutRound;
        foreach (var item in knockoutRounds)
        {
            knockoutRound = item.Value;
            List<KingRacePlayer> winnerList = new List<KingRacePlayer>();
            for (int i = 0; i < knockoutRound.WinnerList.Count; i++)
            {
                // Each id string is resolved to a KnockoutPlayerList entry. Ids with no match are
                // skipped, so a round can end with fewer players than ids, or none if the list was
                // empty.
                KingRacePlayer winnerInfo = GetKnockoutPlayerItemById(knockoutRound.WinnerList[i]);
                if (winnerInfo != null)
                {
                    winnerList.Add(winnerInfo);
                }
            }
            KnockoutPlayerDicWin[item.Key] = winnerList;

            List<KingRacePlayer> failList = new List<KingRacePlayer>();
            for (int i = 0; i < knockoutRound.FailList.Count; i++)
            {
                KingRacePlayer failInfo = GetKnockoutPlayerItemById(knockoutRound.FailList[i]);
                if (failInfo != null)
                {
                    failList.Add(failInfo);
                }
            }
            KnockoutPlayerDicLose[item.Key] = failList;
            // Stores the round's own list object as plain id strings, without resolving them
            // against KnockoutPlayerList.
            KnockoutFinalWinnerDic[item.Key] = knockoutRound.FinalWinnerList;
        }
    }

    /// <summary>
    /// A linear search on server and uid. A malformed key parses to 0|0 and only matches a player
    /// with both values 0.
    /// </summary>
    public KingRacePlayer GetKnockoutPlayerItemById(string playerKey)
    {
        int[] keyArr = SplitGradeKey(playerKey);
        int serverIdx = keyArr[0];
        int id = keyArr[1];
        for (int i = 0; i < KnockoutPlayerList.Count; i++)
        {
            if (KnockoutPlayerList[i].Uid == id && serverIdx == KnockoutPlayerList[i].ServerIdx)
            {
                return KnockoutPlayerList[i];
            }
        }
        return null;
    }

    public List<KingRacePlayer> GetGradePointRank(int teamIndex)
    {
        Dictionary<string, KingRacePlayer> rankPlayerDic = new Dictionary<string, KingRacePlayer>();
        // TryGetValue sets rankPlayerDic to null on a miss, so the empty dictionary is made again
        // here before Values is read.
        if (!GradePointRankDic.TryGetValue(teamIndex, out rankPlayerDic))
        {
            rankPlayerDic = new Dictionary<string, KingRacePlayer>();
        }
        // Returns a copy in the dictionary's enumeration order and does not sort by rank, so
        // callers needing ranked order must sort it themselves.
        return new List<KingRacePlayer>(rankPlayerDic.Values);
    }

    public List<KingRacePlayer> GetGroupRacePlayers(int teamIndex)
    {
        List<KingRacePlayer> playerList = new List<KingRacePlayer>();
        if (!GroupRacePlayerDic.TryGetValue(teamIndex, out playerList))
        {
            playerList = new List<KingRacePlayer>();
        }
        // Unlike GetGradePointRank, a hit returns the stored list itself, so changes to the result
        // change GroupRacePlayerDic.
        return playerList;
    }

    /// <summary>
    /// The per-round battle count is twice the configured constant.
    /// </summary>
    public static int GetGroupBattleNumPerRound() { return GameConstUtils.NUM_RACE_CHALLENGE_FOUR_BATTLE * 2; }
    /// <summary>
    /// Builds three four-player lineups from one team's player list, one per match order array.
    /// Indexes past the list end are skipped, so with three players the third lineup (order
    /// 0,3,1,2) holds players 0,1,2. An unknown team gives an empty outer list.
    /// </summary>
    public List<List<KingRacePlayer>> GetGroupRaceVsInfo(int teamIndex)
    {
        List<List<KingRacePlayer>> vsData = new List<List<KingRacePlayer>>();
        if (!GroupRacePlayerDic.ContainsKey(teamIndex))
        {
            return vsData;
        }
        List<KingRacePlayer> teamPlayerList = GroupRacePlayerDic[teamIndex];
        for (int i = 0; i < 3; i++)
        {
            // Only three arrays exist, so the loop bound of 3 must change together with them.
            int[] matchArr = new int[0];
            if (i == 0)
            {
                matchArr = MatchArray0;
            }
            else if (i == 1)
            {
                matchArr = MatchArray1;
            }
            else if (i == 2)
            {
                matchArr = MatchArray2;
            }
            List<KingRacePlayer> itemData = new List<KingRacePlayer>();
            for (int j = 0; j < matchArr.Length; j++)
            {
                int index = matchArr[j];
                if (index < teamPlayerList.Count)
                {
                    itemData.Add(teamPlayerList[index]);
                }
            }
            vsData.Add(itemData);
        }

        return vsData;
    }

    /// <summary>
    /// Returns the stored per-team result dictionary itself, or a new empty one that is not stored.
    /// </summary>
    public Dictionary<int, int> GetGroupRaceWinLose(int teamIndex)
    {
        Dictionary<int, int> winLose = new Dictionary<int, int>();
        if (!MatchWinLose.ContainsKey(teamIndex))
        {
            return winLose;
        }
        winLose = MatchWinLose[teamIndex];
        return winLose;
    }

    /// <summary>
    /// Packs three indexes into one int: round 0, match 2, battle 3 gives 1000+20+3=1023. Keys stay
    /// distinct only while battleIndex is below 10 and matchIndex*10+battleIndex stays below 1000.
    /// </summary>
    public static int GetGroupBattleKey(int round, int matchIndex, int battleIndex)
    {
        return (round + 1) * 1000 + matchIndex * 10 + battleIndex;
    }

    public string GetKingRaceTitle()
    {
        // Builds the display title by inserting Session as the edition number.
        return string.Format("第{0}届诸界争霸赛", Session);
    }

    /// <summary>
    /// Selects the configured layout for a knockout bracket round. The winners bracket has entries
    /// only for even rounds 0, 2, 4 and 6, and the losers bracket for rounds 0 through 7. Any other
    /// pair returns an empty array, never null.
    /// </summary>
    public static string[] GetKingRaceKnockoutVsInfo(bool isWinGroup, int roundIndex)
    {
        if (isWinGroup)
        {
            if (roundIndex == 0)
            {
                return GameConstUtils.array_king_race_vs_group_win_0;
            }
            else if (roundIndex == 2)
            {
                return GameConstUtils.array_king_race_vs_group_win_2;
            }
            else if (roundIndex == 4)
            {
                return GameConstUtils.array_king_race_vs_group_win_4;
            }
            else if (roundIndex == 6)
            {
                return GameConstUtils.array_king_race_vs_group_win_6;
            }
        }
        else
        {
            if (roundIndex == 0)
            {
                return GameConstUtils.array_king_race_vs_group_lose_0;
            }
            else if (roundIndex == 1)
            {
                return GameConstUtils.array_king_race_vs_group_lose_1;
            }
            else if (roundIndex == 2)
            {
                return GameConstUtils.array_king_race_vs_group_lose_2;
            }
            else if (roundIndex == 3)
            {
                return GameConstUtils.array_king_race_vs_group_lose_3;
            }
            else if (roundIndex == 4)
            {
                return GameConstUtils.array_king_race_vs_group_lose_4;
            }
            else if (roundIndex == 5)
            {
                return GameConstUtils.array_king_race_vs_group_lose_5;
            }
            else if (roundIndex == 6)
            {
                return GameConstUtils.array_king_race_vs_group_lose_6;
            }
            else if (roundIndex == 7)
            {
                return GameConstUtils.array_king_race_vs_group_lose_7;
            }
        }

        return new string[] { };
    }

    /// <summary>
    /// As with the other dictionary getters, a hit returns the stored list, not a copy.
    /// </summary>
    public List<string> GetKnockoutFinalWinnerList(int roundIndex)
    {
        List<string> res = new List<string>();
        if (!KnockoutFinalWinnerDic.ContainsKey(roundIndex))
        {
            return res;
        }
        res = KnockoutFinalWinnerDic[roundIndex];
        return res;
    }
    public Dictionary<int, int> GetKnockoutWinLose(int roundIndex)
    {
        Dictionary<int, int> winLose = new Dictionary<int, int>();
        if (!KnockoutWinLose.ContainsKey(roundIndex))
        {
            return winLose;
        }
        winLose = KnockoutWinLose[roundIndex];
        return winLose;
    }

    /// <summary>
    /// Picks the winners or losers dictionary by bracket, and falls back to a fresh empty list
    /// because TryGetValue leaves null on a miss.
    /// </summary>
    public List<KingRacePlayer> GetKnockoutPlayer(int round, bool isWinGroup)
    {
        List<KingRacePlayer> players = new List<KingRacePlayer>();
        if (isWinGroup)
        {
            if (!KnockoutPlayerDicWin.TryGetValue(round, out players))
            {
                players = new List<KingRacePlayer>();
            }
        }
        else
        {
            if (!KnockoutPlayerDicLose.TryGetValue(round, out players))
            {
                players = new List<KingRacePlayer>();
            }
        }

        return players;
    }

    /// <summary>
    /// The total champion count is taken only while it is still 0, so later pages cannot change it.
    /// Lists are appended without any check, so adding the same page twice duplicates entries.
    /// </summary>
    public void AddRaceChampionList(List<KingRaceChampionPlayer> championList, int championCount)
    {
        if (RaceChampionCount == 0)
        {
            RaceChampionCount = championCount;
        }
        if (championList != null)
        {
            RaceChampionList.AddRange(championList);
        }
    }

    public static int GetKnockoutBattleKey(int round, int matchIndex, int battleIndex)
    {
        return (round + 1) * 1000 + matchIndex * 10 + battleIndex;
    }

    /// <summary>
    /// Returns one page of champions, trimmed at the end. Example: 10 stored, start 8, count 5
    /// gives min(2,5)=2 items, indexes 8 and 9. A start at or past the end gives an empty list.
    /// </summary>
    public List<KingRaceChampionPlayer> GetKnockoutChampionList(int startIndex, int count)
    {
        if (startIndex < RaceChampionList.Count)
        {
            count = Mathf.Min(RaceChampionList.Count - startIndex, count);
            return RaceChampionList.GetRange(startIndex, count);
        }
        return new List<KingRaceChampionPlayer>();
    }
}

/// <summary>
/// Carries one knockout round's id strings as read from the stream. AccessorSetKnockoutPlayerInfo
/// turns them into player objects.
/// </summary>
public class KingKnockoutRound
{
    public List<string> WinnerList = new List<string>();
    public List<string> FailList = new List<string>();
    public List<string> FinalWinnerList = new List<string>();

    /// <summary>
    /// Each list is a one-byte count followed by that many strings, so each list holds at most 255
    /// ids. The order is winners, then failures, then final winners.
    /// </summary>
    public void ReadFrom(BinaryReader ios)
    {
        int size = ios.ReadByte();
        WinnerList = new List<string>();
        for (int i = 0; i < size; i++)
        {
            WinnerList.Add(NetUtils.ReadUTF(ios));
        }
        FailList = new List<string>();
        size = ios.ReadByte();
        for (int i = 0; i < size; i++)
        {
            FailList.Add(NetUtils.ReadUTF(ios));
        }
        FinalWinnerList = new List<string>();
        size = ios.ReadByte();
        for (int i = 0; i < size; i++)
        {
            FinalWinnerList.Add(NetUtils.ReadUTF(ios));
        }
    }
}

public class KingRaceFinalPlayer
{
    public Sect.SectType SectType;
    public Hero.Sex Sex = Hero.Sex.Female;
    public int HeadIconIdx;
    public string Name;
    public int Level;
    public int CampIdx;
    public int Uid;
    public int ServerIdx;
    /// <summary>
    /// In the editor, players with a negative uid are shown as their server name plus the absolute
    /// uid, to tell them apart. Elsewhere they all get one fixed label. An empty name falls back to
    /// a placeholder in both cases.
    /// </summary>
    public string GetName()
    {
        if (PlatformUtils.EnviormentTy == EnviormentType.Editor)
        {
            return Uid < 0 ? string.Format("{0}|无名{1}", ServerSetting.GetServerName(ServerIdx), Mathf.Abs(Uid)) : (string.IsNullOrEmpty(Name) ? "无" : Name);
        }
        return Uid < 0 ? "黑衣人" : (string.IsNullOrEmpty(Name) ? "无" : Name);
    }
}

public class KingRaceResultInfo
{
    public int BattleIdx;
    public bool Result;

    /// <summary>
    /// The stream sends Result before BattleIdx, which is not the order the fields are declared in.
    /// </summary>
    public void ReadFrom(BinaryReader ios)
    {
        Result = ios.ReadBoolean();
        BattleIdx = ios.ReadInt32();
    }
}

public class SimpleBattleData
{
    public int WeaponQuality;
    public Sect.SectType Sect;
    public int HeroIdx;
    public int HeadIcon;
    public string Enemy;
    public bool[] ResultArray = new bool[0];

    /// <summary>
    /// Fields are read in sequence, ending with a one-byte count of results, so there are at most
    /// 255 entries.
    /// </summary>
    public void ReadFrom(BinaryReader ios)
    {
        WeaponQuality = ios.ReadByte();
        Sect = (Sect.SectType)ios.ReadByte();
        HeroIdx = ios.ReadInt32();
        HeadIcon = ios.ReadInt32();
        Enemy = NetUtils.ReadUTF(ios);

        int resLen = ios.ReadByte();
        ResultArray = new bool[resLen];
        for (int i = 0; i < resLen; i++)
        {
            ResultArray[i] = ios.ReadBoolean();
        }
    }
}

public class KingRaceChampionPlayer
{
    public Sect.SectType SectType;
    public Hero.Sex Sex;
    public int PlayerIcon;
    public int Session;
    /// <summary>
    /// Private, so the name is only reachable through GetName with its fallbacks.
    /// </summary>
    private string PlayerName;
    public int PlayerUid;
    public bool IsVIP;
    public int ServerIdx;

    /// <summary>
    /// The stream order differs from the field declaration order: uid first, name last.
    /// </summary>
    public void ReadFrom(BinaryReader ios)
    {
        PlayerUid = ios.ReadInt32();
        Sex = (Hero.Sex)ios.ReadByte();
        SectType = (Sect.SectType)ios.ReadByte();
        IsVIP = ios.ReadBoolean();
        Session = ios.ReadInt32();
        PlayerIcon = ios.ReadInt32();
        ServerIdx = ios.ReadInt32();
        PlayerName = NetUtils.ReadUTF(ios);
    }

    /// <summary>
    /// Same naming rules as KingRaceFinalPlayer.GetName, with a negative PlayerUid standing for the
    /// nameless case.
    /// </summary>
    public string GetName()
    {
        if (PlatformUtils.EnviormentTy == EnviormentType.Editor)
        {
            return PlayerUid < 0 ? string.Format("{0}|无名{1}", ServerSetting.GetServerName(ServerIdx), Mathf.Abs(PlayerUid)) : (string.IsNullOrEmpty(PlayerName) ? "无" : PlayerName);
        }
        return PlayerUid < 0 ? "黑衣人" : (string.IsNullOrEmpty(PlayerName) ? "无" : PlayerName);
    }
}

public class KingRaceEntryInfo
{
    /// <summary>
    /// 0开始 组队赛根据分组 划分队伍
    /// 最多8组 每组16人 分成两队
    /// </summary>
    public int GroupIndex;
    public int ChallengeNum;
    public int MyPoint;
    public int WinNum;
    public int FailNum;
    public int MyRank = -1;     // 初选阶段时为总排名 , 晋级阶段时为组内排名
    public int EnemyUid;
    public string EnemyName;
    public int EnemyServer;
    public Sect.SectType EnemySect;
    public int EnemyLevel;
    public int EnemyCampIdx;
    /// <summary>
    /// Entry-stage layout. GroupIndex and EnemyServer are not read here and keep their earlier
    /// values.
    /// </summary>
    public void ReadFromEntry(BinaryReader ios)
    {
        ChallengeNum = ios.ReadByte();
        MyPoint = ios.ReadInt32();
        WinNum = ios.ReadInt16();
        FailNum = ios.ReadInt16();
        MyRank = ios.ReadInt32();
        EnemyUid = ios.ReadInt32();
        // Enemy details follow only when EnemyUid is positive. Otherwise the old enemy sect,
        // level, camp and name stay in the object.
        if (EnemyUid > 0)
        {
            EnemySect = (Sect.SectType)ios.ReadByte();
            EnemyLevel = ios.ReadInt16();
            EnemyCampIdx = ios.ReadInt32();
            EnemyName = NetUtils.ReadUTF(ios);
        }
    }

    /// <summary>
    /// Grade-stage layout, with different widths than ReadFromEntry: point is Int16, rank is a
    /// byte, and sect is Int16 instead of a byte. Swapping the two readers corrupts every later
    /// field.
    /// </summary>
    public void ReadFromGrade(BinaryReader ios)
    {
        GroupIndex = ios.ReadByte();
        ChallengeNum = ios.ReadByte();
        MyPoint = ios.ReadInt16();
        WinNum = ios.ReadInt16();
        FailNum = ios.ReadInt16();
        MyRank = ios.ReadByte();
        EnemyServer = ios.ReadInt32();
        EnemyUid = ios.ReadInt32();
        if (EnemyUid > 0)
        {
            EnemySect = (Sect.SectType)ios.ReadInt16();
            EnemyLevel = ios.ReadInt16();
            EnemyCampIdx = ios.ReadInt32();
            EnemyName = NetUtils.ReadUTF(ios);
        }
    }
}

public class KingRacePlayer
{
    public int Uid;
    public string Name;
    public Sect.SectType SectType;
    public Hero.Sex Sex = Hero.Sex.Female;
    public int Rank;        // 排名
    public int Num;         // 战斗次数 胜负分组使用了此字段
    public long VipTime;    // vip失效时间
    public int WinNum;      // 胜利次数
    public int FailNum;     // 失败次数
    public int ServerIdx;   // 所属服务器
    public void ReadFromEntry(BinaryReader ios)
    {
        Uid = ios.ReadInt32();
        ServerIdx = ios.ReadInt32();
        Name = NetUtils.ReadUTF(ios);
        SectType = (Sect.SectType)ios.ReadByte();
        Sex = (Hero.Sex)ios.ReadByte();
        Rank = ios.ReadInt32();
        Num = ios.ReadInt32();
        VipTime = ios.ReadInt64();
        WinNum = ios.ReadInt16();
        FailNum = ios.ReadInt16();
    }

    /// <summary>
    /// Group layout updates only counters, sect and name. Uid, ServerIdx, rank and VIP time keep
    /// their previous values, so the player object must already carry its identity.
    /// </summary>
    public void ReadFromGroup(BinaryReader ios)
    {
        Num = ios.ReadByte();
        WinNum = ios.ReadByte();
        FailNum = ios.ReadByte();
        SectType = (Sect.SectType)ios.ReadByte();
        Name = NetUtils.ReadUTF(ios);
    }

    public string GetName()
    {
        if (PlatformUtils.EnviormentTy == EnviormentType.Editor)
        {
            return Uid < 0 ? string.Format("{0}|无名{1}", ServerSetting.GetServerName(ServerIdx), Mathf.Abs(Uid)) : (string.IsNullOrEmpty(Name) ? "无" : Name);
        }
        return Uid < 0 ? "黑衣人" : (string.IsNullOrEmpty(Name) ? "无" : Name);
    }

    /// <summary>
    /// Matches on both server and uid, because the same uid may exist on different servers.
    /// </summary>
    public bool IsSelf()
    {
        GamePlayer player = PlayerPrefsBridge.Instance.PlayerData;
        return ServerIdx == player.CurServerId && player.PlayerUid == Uid;
    }
}

public class KingRacePlayerBase
{
    public int ServerIdx;
    public string Name;
    public int Uid;
    public void ReadFrom(BinaryReader ios)
    {

    }
}
