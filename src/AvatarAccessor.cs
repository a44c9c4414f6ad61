/*
 * Holds the client-side state of a multi-stage avatar race: the current stage and its timestamps,
 * the developed avatar's data, and fields for the champion challenge, the point race and the
 * bracket match. Most fields are public and filled by other code. ReadAvatarData replaces
 * AvatarData from a binary stream. Two private timestamps throttle requests: the Reset methods set
 * them one minute past AppTimer, and IsPullRank checks the first of them. Helper members turn
 * stored integers into bracket round numbers, bracket sizes and reward-bit flags.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class AvatarAccessor : DescObject
{
    //当前化身赛阶段
    public AvatarRaceStage RaceStage;

    public long DevelopStartTime;
    public long DevelopBattleEndTime;
    public long DevelopEndTime;
    public long RacePointStartTime;
    public long RacePointBattleEndTime;
    public long RacePointEndTime;
    public long RaceMatchBattleEndTime;
    public long RaceMatchEndTime;
    //化身培养信息
    public bool IsStageInit;
    public bool IsAvatarInit;
    public AvatarData AvatarData = new AvatarData();

    // 冠军挑战
    private long mChampionFreshTime;
    public bool IsChampionInit;
    public NetRankBotting.RankItem CurEnemy;
    public List<int> ChampionSpell = new List<int>();
    public List<int> ChampionPet = new List<int>();
    public List<NetRankBotting.RankItem> ChampionItem = new List<NetRankBotting.RankItem>();
    
    // 化身排位赛
    private long mNextPullRankTime;  //之后才可申请拉取排行榜
    public int PointRank;
    public int ChallengeNum;
    public int Points;
    public long NextReFreshTime;
    public bool IsPointRaceInit;
    
    // 化身争霸赛
    public int RaceMatchTodayBattleRound;
    public int RaceMatchGradeIndex; //化身争霸赛赛子索引
    public long RaceMatchNextBattleTime;  //下次战斗时间
    public int MyRaceGrade; //当前战斗赛段
    public int MyRaceGroupState; //当前我所在赛段小组状态
    public long MyRaceMatchBattleTime; //小组战斗时间
    public Sect.SectType MyRaceEnemySect;
    public string MyRaceEnemyName = string.Empty;
    public List<BreakoutPlayer> EightPlayerList = new List<BreakoutPlayer>();
    public Dictionary<int, RaceBreakoutGroup.BreakoutHistory> BattleHistory = new Dictionary<int, RaceBreakoutGroup.BreakoutHistory>();
    public int CanGetRewardCode;
    public int GotRewardCode;
    public bool IsSelfChampion;
    public string ChampionName;
    public Sect.SectType ChampionSect;
    public bool isMatchEndInit;


    public long ChampionFreshTime
    {
        get
        {
            return mChampionFreshTime;
        }
    }
    /// <summary>
    /// Maps the day's round to an overall bracket round. Grade indices below 5 use it unchanged,
    /// index 5 adds 4, index 6 adds 6, and any higher index returns the configured maximum. For
    /// example, index 5 with round 1 gives 5.
    /// </summary>
    public int EightRaceRound
    {
        get
        {
            if (RaceMatchGradeIndex<5)
            {
                return RaceMatchTodayBattleRound;
            }
            else if(RaceMatchGradeIndex == 5)
            {
                return RaceMatchTodayBattleRound + 4;
            }
            else if (RaceMatchGradeIndex == 6)
            {
                return RaceMatchTodayBattleRound + 6;
            }
            return GameConstUtils.max_round_avatar_eight;
        }
    }

    public bool IsPullRank
    {
        // True only once the current millisecond time passes mNextPullRankTime. Because that field
        // starts at 0, the first check passes before any reset.
        get { return AppTimer.CurTimeStampMsSecond > mNextPullRankTime; }
    }

    public void ResetNextPullRankTime()
    {
        // 1*60*1000 milliseconds is one minute from now.
        mNextPullRankTime = AppTimer.CurTimeStampMsSecond + 1*60*1000;
    }
    public void ResetChampionFreshTime()
    {
        mChampionFreshTime = AppTimer.CurTimeStampMsSecond + 1 * 60 * 1000;
    }

    public void ReadAvatarData(BinaryReader ios)
    {
        // A fresh AvatarData is needed because ReadFrom appends to its lists and dictionary.
        // Reusing the old one would mix entries, and a repeated key would throw.
        AvatarData = new AvatarData();
        AvatarData.ReadFrom(ios);
    }

    public int GetRaceMatchGrade(int index)
    {
        // Computes 128 divided by 2 to the power index, in integer arithmetic. Index 0 gives 128,
        // 3 gives 16 and 7 gives 1, while 8 gives 128/256 = 0.
        return 128/(int) Mathf.Pow(2f, index);
    }

    public string GetEightPlayerName(int uid)
    {
        // Linear search over the bracket players. The first matching uid wins, and the empty
        // string is returned when none matches.
        for(int index = 0,len = EightPlayerList.Count;index < len;index++)
        {
            if(EightPlayerList[index].PlayerUid == uid)
            {
                return EightPlayerList[index].Name;
            }
        }
        return string.Empty;
    }

    public bool IsGotReward(int index)
    {
        // Bits count down from the top. Index 0 tests bit 3 (value 8) and index 3 tests bit 0
        // (value 1). For example, GotRewardCode 10 (binary 1010) marks indices 0 and 2 as claimed.
        int showIndex = 1 << (3 - index);
        return (showIndex & GotRewardCode) > 0;
    }

    public bool IsCanGetReward(int index)
    {
        // Uses the same bit layout as IsGotReward, read from CanGetRewardCode.
        int showIndex = 1 << (3 - index);
        return (showIndex & CanGetRewardCode) > 0;
    }

    public static string GetStageName(AvatarRaceStage stage)
    {
        // Each stage shares its display name with its matching End stage, and any other value gets
        // the unknown-stage text.
        if (stage == AvatarRaceStage.Develop ||
            stage == AvatarRaceStage.DevelopEnd)
        {
            return "化身培养";
        }
        else if (stage == AvatarRaceStage.RacePoint ||
            stage == AvatarRaceStage.RacePointEnd)
        {
            return "化身排位";
        }
        else if (stage == AvatarRaceStage.RaceMatch ||
            stage == AvatarRaceStage.RaceMatchEnd)
        {
            return "化身争霸";
        }
        else
        {
            return "未知阶段";
        }
    }
}
