/*
 * Keeps client-side race state: sect race counters and lists, breakout groups, guesses and the
 * eight-player knockout. Assigning EightPlayerList rebuilds EightBreakoutDic from the players'
 * Points for every day up to EightRaceDay. The knockout maps the eight list positions to fixed
 * brackets: quarter-final pairs are adjacent positions, semi-finals take the top Point of each
 * adjacent pair in a four-block, and the final takes the top of each four-block. Group battle
 * histories are forwarded to the RaceBreakoutGroup entries in BreakoutGroupDic.
 */
using System.Collections.Generic;
using UnityEngine;

public class RaceAccessor : DescObject
{
    #region property

    public int SectChallengeNum;
    public long SectChallengeFreshTime;
    public bool SectDailyRewarded;
    public bool BreakoutRewarded;
    public int RankNum;
    public int Point;

    public int SectSessionNum;
    public int BreakoutSessionNum;

    public RaceStage CurStage;

    // 帮战开始时间
    public long SectRaceBattleEndTime;
    // 帮战战结束时间
    public long SectRaceEndTime;
    //帮战匹配刷新间隔
    public static long RaceSectPosFreshTime = 0;
    public List<NetRankBotting.RankItem> RaceSectPosList = null;

    public List<NetRankBotting.RankItem> RaceSectPointList = null;

    public List<NetRankBotting.RankItem> RaceSectEndList = null;

    // 全服比武开始时间
    public long BreakoutRaceBattleEndTime;
    // 全服比武结束时间
    public long BreakoutRaceEndTime;

    public Dictionary<int, RaceGuessInfo> GuessInfoDic = new Dictionary<int, RaceGuessInfo>();
    public Dictionary<int, BreakoutPlayer> BreakoutDic = new Dictionary<int, BreakoutPlayer>();
    public Dictionary<int, RaceBreakoutGroup> BreakoutGroupDic = new Dictionary<int, RaceBreakoutGroup>();
    public Dictionary<int, NetRankBotting.RankItem> BreakoutEndList = null;

    public int BreakoutBattleDay = 0;
    public int BreakoutTodayBattleRound = 0;

    //跨服排行榜
    public List<NetRankBotting.RankItem> ChampionList = new List<NetRankBotting.RankItem>();
    //因为会发现NextGetChampionTime外部修改比较频繁，故这样操作
    private long mBreakoutRaceNextTime = 0;
    /// <summary>
    /// Reads return the stored value plus 60000, while writes store the raw value, so setting 1000
    /// and then reading gives 61000.
    /// </summary>
    public long BreakoutRaceNextTime
    {
        get
        {
            return mBreakoutRaceNextTime + 60000L;
        }
        set
        {
            mBreakoutRaceNextTime = value;
        }
    }
    public long NextGetChampionTime = 0;

    // 上届竞猜
    public Dictionary<int, RaceGuessInfo> EightGuessInfoDic = new Dictionary<int, RaceGuessInfo>();

    #region  英雄争霸的八进四

    //英雄争霸下一次
    private long mEightRaceNextTime = 0;
    /// <summary>
    /// Uses the same offset as BreakoutRaceNextTime: the getter adds 60000 to whatever was last
    /// set.
    /// </summary>
    public long EightRaceNextTime
    {
        get
        {
            return mEightRaceNextTime + 60000L;
        }
        set
        {
            mEightRaceNextTime = value;
        }
    }
    // 英雄争霸开始时间
    public long EightRaceBattleEndTime;
    // 英雄争霸结束时间
    public long EightRaceEndTime;
    //八进四 42增加“半决赛”、“总决赛”的概念（老概念：第一场、第二场等）
    public int EightRaceDay;
    //八进四 c42 八进四青年场还是老年场 c42属性
    public int EightRaceSession;

    //c42属性 记录八进四一共发起了多少轮挑战
    public int EightTodayBattleRound;

    //c42属性 是否初始化（因可见问题需在主线任务>20,c27修改 by后端）
    public bool isInit;
    public NetRankBotting.OtherRoleInfo EightRaceChampion = null;

    public Dictionary<int, EightPlayer> EightBreakoutDic = new Dictionary<int, EightPlayer>();
    private List<EightPlayer> mEightPlayerList = new List<EightPlayer>();
    public List<EightPlayer> EightPlayerList
    {
        get { return mEightPlayerList; }
        // Only this setter triggers the rebuild of EightBreakoutDic; editing the list in place
        // does not. The rebuild uses the current EightRaceDay, so set that day before assigning
        // the list.
        set
        {
            mEightPlayerList = value;
            FreshEightBreakoutPlayer(EightRaceDay);
        }
    }
    public Dictionary<int, List<RaceBreakoutGroup.BreakoutHistory>> EightHistoryDic = new Dictionary<int, List<RaceBreakoutGroup.BreakoutHistory>>();

    #endregion

    #endregion

    #region method

    #region 英雄争霸
    /// <summary>
    /// Packs the round state and match index into one key, state*10 + pkIndex, so match 3 of a
    /// state with value 1 becomes 13. Keys stay distinct only while pkIndex is below 10.
    /// </summary>
    public static int GetRusultKey(EightRaceState state, int pkIndex)
    {
        return (int)state * 10 + pkIndex;
    }
    /// <summary>
    /// Minimum Point needed to count as winner: 1 in the quarter-finals, 2 in the semi-finals and 3
    /// in the final.
    /// </summary>
    private int[] pointArry = new int[] { 1, 2, 3 };
    private void FreshEightBreakoutPlayer(int curEightDay)
    {
        // Days above 4 are treated as 4, and a day of 0 or less runs no iterations and leaves the
        // dictionary empty.
        curEightDay = Mathf.Min(4, curEightDay);
        // A fresh dictionary keeps the Add calls below from colliding with keys left from an
        // earlier rebuild.
        EightBreakoutDic = new Dictionary<int, EightPlayer>();
        // Replays every day up to the current one, so day 3 records the quarter-final winners of
        // days 1 and 2 and the semi-final winners of day 3.
        for (int i = 1; i < curEightDay + 1; i++)
        {
            SetEightBreakoutPlayer(i);
        }
    }

    /// <summary>
    /// Records the winners decided on one day: day 1 covers quarter-final matches 0 and 1, day 2
    /// matches 2 and 3, day 3 the two semi-finals and day 4 the final. A match gets an entry only
    /// when a player reaches that round's threshold, with the first player checked before the
    /// second. With quarter-final Points 0 and 1 the second player is stored; with 0 and 0 nothing
    /// is stored.
    /// </summary>
    private void SetEightBreakoutPlayer(int day)
    {
        EightPlayer[] pkPlayers = null;
        EightPlayer[] pkPlayers1 = null;
        int key = 0;
        if (day <= 0)
        {
            return;
        }
        if (day <= 1)
        {
            pkPlayers = GetPKPlayer(EightRaceState.Eight, 0);
            pkPlayers1 = GetPKPlayer(EightRaceState.Eight, 1);
            if (pkPlayers.Length < 2 || pkPlayers1.Length < 2)
            {
                return;
            }
            if (pkPlayers[0] != null && pkPlayers[1] != null)
            {
                key = GetRusultKey(EightRaceState.Eight, 0);
                if (pkPlayers[0].Point >= pointArry[0])
                {
                    EightBreakoutDic.Add(key, pkPlayers[0]);
                }
                else if (pkPlayers[1].Point >= pointArry[0])
                {
                    EightBreakoutDic.Add(key, pkPlayers[1]);
                }
            }

            if (pkPlayers1[0] != null && pkPlayers1[1] != null)
            {
                key = GetRusultKey(EightRaceState.Eight, 1);
                if (pkPlayers1[0].Point >= pointArry[0])
                {
                    EightBreakoutDic.Add(key, pkPlayers1[0]);
                }
                else if (pkPlayers1[1].Point >= pointArry[0])
                {
                    EightBreakoutDic.Add(key, pkPlayers1[1]);
                }
            }
        }
        else if (day <= 2)
        {
            pkPlayers = GetPKPlayer(EightRaceState.Eight, 2);
            pkPlayers1 = GetPKPlayer(EightRaceState.Eight, 3);
            if (pkPlayers.Length < 2 || pkPlayers1.Length < 2)
            {
                return;
            }
            if (pkPlayers[0] != null && pkPlayers[1] != null)
            {
                key = GetRusultKey(EightRaceState.Eight, 2);
                if (pkPlayers[0].Point >= pointArry[0])
                {
                    EightBreakoutDic.Add(key, pkPlayers[0]);
                }
                else if (pkPlayers[1].Point >= pointArry[0])
                {
                    EightBreakoutDic.Add(key, pkPlayers[1]);
                }
            }
            if (pkPlayers1[0] != null && pkPlayers1[1] != null)
            {
                key = GetRusultKey(EightRaceState.Eight, 3);
                if (pkPlayers1[0].Point >= pointArry[0])
                {
                    EightBreakoutDic.Add(key, pkPlayers1[0]);
                }
                else if (pkPlayers1[1].Point >= pointArry[0])
                {
                    EightBreakoutDic.Add(key, pkPlayers1[1]);
                }
            }
        }
        else if (day <= 3)
        {
            pkPlayers = GetPKPlayer(EightRaceState.Four, 0);
            pkPlayers1 = GetPKPlayer(EightRaceState.Four, 1);
            if (pkPlayers.Length < 2 || pkPlayers1.Length < 2)
            {
                return;
            }
            if (pkPlayers[0] != null && pkPlayers[1] != null)
            {
                key = GetRusultKey(EightRaceState.Four, 0);
                if (pkPlayers[0].Point >= pointArry[1])
                {
                    EightBreakoutDic.Add(key, pkPlayers[0]);
                }
                else if (pkPlayers[1].Point >= pointArry[1])
                {
                    EightBreakoutDic.Add(key, pkPlayers[1]);
                }
            }
            if (pkPlayers1[0] != null && pkPlayers1[1] != null)
            {
                key = GetRusultKey(EightRaceState.Four, 1);
                if (pkPlayers1[0].Point >= pointArry[1])
                {
                    EightBreakoutDic.Add(key, pkPlayers1[0]);
                }
                else if (pkPlayers1[1].Point >= pointArry[1])
                {
                    EightBreakoutDic.Add(key, pkPlayers1[1]);
                }
            }
        }
        else if (day <= 4)
        {
            pkPlayers = GetPKPlayer(EightRaceState.Final, 0);
            if (pkPlayers.Length < 2)
            {
                return;
            }
            if (pkPlayers[0] != null && pkPlayers[1] != null)
            {
                key = GetRusultKey(EightRaceState.Final, 0);
                if (pkPlayers[0].Point >= pointArry[2])
                {
                    EightBreakoutDic.Add(key, pkPlayers[0]);
                }
                else if (pkPlayers[1].Point >= pointArry[2])
                {
                    EightBreakoutDic.Add(key, pkPlayers[1]);
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Maps a knockout day to its stage: days 0 to 2 are quarter-finals, 3 the semi-finals, 4 the
    /// final and 5 or more FinalEnd. Negative days fall through to the quarter-final default.
    /// </summary>
    public static EightRaceState GetEightState(int day)
    {

        if (day == 0 || day == 1 || day == 2)
        {
            return EightRaceState.Eight;
        }
        else if (day == 3)
        {
            return EightRaceState.Four;

        }
        else if (day == 4)
        {
            return EightRaceState.Final;
        }
        else
        {
            if (day >= 5)
            {
                return EightRaceState.FinalEnd;
            }
        }

        return EightRaceState.Eight;
    }

    /// <summary>
    /// Gives the display label for the same day ranges as GetEightState: quarter-final, semi-final
    /// or final. Days 5 and above and negative days give an empty string.
    /// </summary>
    public static string GetEightStateStr(int day)
    {

        if (day == 0 || day == 1 || day == 2)
        {
            return "八进四";
        }
        else if (day == 3)
        {
            return "半决赛";
        }
        else if (day == 4)
        {
            return "总决赛";
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Searches EightPlayerList in order and returns the first player with this uid, or null when
    /// none matches.
    /// </summary>
    public EightPlayer GetEightPlayer(int uid)
    {
        for (int i = 0; i < EightPlayerList.Count; i++)
        {
            if (EightPlayerList[i].PlayerUid == uid)
            {
                return EightPlayerList[i];
            }
        }

        return null;
    }

    //八进四pkIndex记录：0,1,2,3
    //四进二pkIndex记录：0,1
    //二进一pkIndex记录：0
    public EightPlayer[] GetPKPlayer(EightRaceState round, int pkIndex)
    {

        // Always returns a two-slot array. Quarter-final match k pairs list positions 2k and 2k+1.
        // Semi-final match k pits the higher Point of positions 4k..4k+1 against that of
        // 4k+2..4k+3, so match 1 is positions 4-5 against 6-7. The final pits the best of 0..3
        // against the best of 4..7. The list needs eight players or the indexing throws, and any
        // other state leaves both slots null.
        EightPlayer[] pkplayers = new EightPlayer[2];
        switch (round)
        {
            case EightRaceState.Eight:
                pkplayers[0] = EightPlayerList[pkIndex * 2];
                pkplayers[1] = EightPlayerList[pkIndex * 2 + 1];
                break;
            case EightRaceState.Four:
                pkplayers[0] = EightPlayer.getMaxPointPlayer(EightPlayerList.GetRange(pkIndex * 4, 2));
                pkplayers[1] = EightPlayer.getMaxPointPlayer(EightPlayerList.GetRange(pkIndex * 4 + 2, 2));
                break;
            case EightRaceState.Final:
                pkplayers[0] = EightPlayer.getMaxPointPlayer(EightPlayerList.GetRange(0, 4));
                pkplayers[1] = EightPlayer.getMaxPointPlayer(EightPlayerList.GetRange(4, 4));
                break;
            default:
                break;
        }
        return pkplayers;

    }

    /// <summary>
    /// Stores one history per match of the group, PlayerList.Count/2 matches, so six players take
    /// history entries 0 to 2. An unknown group is logged and ignored. A shorter list is logged and
    /// stops after storing the earlier matches, and extra entries are ignored. Because SetHistory
    /// adds, storing the same group and round twice throws.
    /// </summary>
    public void SetGroupHistory(int group, int round, List<RaceBreakoutGroup.BreakoutHistory> history)
    {

        if (!BreakoutGroupDic.ContainsKey(group))
        {
            TDebug.LogError(string.Format("设置战斗回放数据失败,RaceBreakoutGroup不存在,goup:{0}", group));
            return;
        }

        for (int i = 0; i < BreakoutGroupDic[group].PlayerList.Count / 2; i++)
        {
            if (i > history.Count - 1)
            {
                TDebug.LogError(string.Format("同步历史战绩异常,数据越界,goup:{0},round:{1},historyLength:{2}", group, round, history.Count));
                return;
            }

            BreakoutGroupDic[group].SetHistory(round, i, history[i]);
        }
    }

    /// <summary>
    /// Collects the stored history of each match in the round and skips missing ones, so list
    /// positions need not equal match indices. Returns null for an unknown group or when nothing is
    /// stored.
    /// </summary>
    public List<RaceBreakoutGroup.BreakoutHistory> GetGroupHistory(int group, int round)
    {
        if (!BreakoutGroupDic.ContainsKey(group))
        {
            return null;
        }

        List<RaceBreakoutGroup.BreakoutHistory> historyList = new List<RaceBreakoutGroup.BreakoutHistory>();
        for (int i = 0; i < BreakoutGroupDic[group].PlayerList.Count / 2; i++)
        {
            RaceBreakoutGroup.BreakoutHistory history = BreakoutGroupDic[group].GetHistory(round, i);
            if (history != null)
            {
                historyList.Add(history);
            }
        }

        if (historyList.Count <= 0)
        {
            return null;
        }

        return historyList;
    }

    /// <summary>
    /// 获取当前胜负情况,传入RoundIndex,返回该局是否胜利
    /// </summary>
    public static bool GetResult(int battleWinLayer, int round)
    {
        // Only rounds 0 to 3 are read from the mask; any later round reports a loss.
        if (round > 3)
        {
            return false;
        }
        // Tests the bit at position round in the win mask: with 5 (binary 101), rounds 0 and 2 are
        // wins and round 1 is a loss.
        if ((battleWinLayer & (1 << round)) == (1 << round))
        {
            return true;
        }
        return false;
    }

    public int GetChallengeDiamondUse()
    {
        // Adds a per-challenge step to the base cost for each challenge beyond the configured
        // maximum: with costs {10, 5}, a maximum of 3 and 5 challenges used, the cost is 10 + 2*5
        // = 20.
        int diamondCost = GameConstUtils.array_sect_race_challenge_cost[0] + (SectChallengeNum - GameConstUtils.max_sect_race_challenge_num) * GameConstUtils.array_sect_race_challenge_cost[1];
        return diamondCost;
    }

    public static bool IsEightTodayBattleEnd(int round)
    {
        // Returns true once the rounds fought today reach the configured daily battle count.
        return round >= GameConstUtils.num_eight_race_daily_battle;
    }
    #endregion
}
