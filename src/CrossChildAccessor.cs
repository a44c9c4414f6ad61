/*
 * Holds cross-server child battle state over two stages, expedition then knockout: the player's
 * team, revive count, rank list, knockout groups and battle reports. GetGroupKey packs a grade and
 * a group index into one int, and GetTeamNum derives how many teams a knockout grade holds from
 * game constants. CrossChildGroup and CrossChildBattleItem each read one group or one battle
 * record from a binary stream.
 */
using System.Collections.Generic;
using UnityEngine;
public class CrossChildAccessor : DescObject
{
    public enum CrossChildStage
    {
        None,
        Expedition,
        Knockout
    }
    public enum CrossChildStatus
    {
        NoStart,
        Doing,
        Dead
    }
    public CrossChildAccessor.CrossChildStage CurStage = CrossChildAccessor.CrossChildStage.None;
    public long ExpeditionEndTime = 0;
    public long KnockoutEndTime = 0;
    public int SelfRank = 0;
    public bool IsInit = false;

    public Dictionary<int, ChildTowerData> ChildTeamDic = new Dictionary<int, ChildTowerData>();
    public int ChildExpeditionTower;
    public int ChildReviveNum;
    public List<CrossPlayerItem> CrossChildRankList = new List<CrossPlayerItem>();
    public CrossChildAccessor.CrossChildStatus ChildStatus = CrossChildAccessor.CrossChildStatus.NoStart;

    public Dictionary<int, CrossChildGroup> BreakoutPlayerDic = new Dictionary<int, CrossChildGroup>();
    public int KnockoutGradeIndex = 0;
    public int KnockoutBattleNum = 0;
    public int MyKnockoutScore = 0;
    public int MyKnockoutTeam = 0;
    public long KnockoutNextBattleTime = 0;
    public Dictionary<int, List<CrossChildBattleItem>> BattleReportDic = new Dictionary<int, List<CrossChildBattleItem>>();

    public string GetServerNameByIdx(int serverIdx)
    {
        return ServerSetting.GetServerName(serverIdx);
    }
    /// <summary>
    /// Same as ChildTowerAccessor.TitleDesc except that position 2 is 后军 instead of 大将.
    /// </summary>
    public static string TitleDesc(int index)
    {
        switch (index)
        {
            case 0:
                return "先锋";
            case 1:
                return "中军";
            case 2:
                return "后军";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// True if any team slot holds childId.
    /// </summary>
    public bool IsChildEquip(int childId)
    {
        foreach (var item in ChildTeamDic)
        {
            if (item.Value.Id == childId) return true;
        }
        return false;
    }

    /// <summary>
    /// The grade goes in the hundreds and the group in the remainder. Grade 0 group 5 gives 105,
    /// and grade 2 group 3 gives 303. Keys stay distinct only while groupIndex is below 100.
    /// </summary>
    public static int GetGroupKey(int gradeIndex, int groupIndex)
    {
        return (gradeIndex + 1) * 100 + groupIndex;
    }

    /// <summary>
    /// Groups and battle reports are cleared together.
    /// </summary>
    public void ResetBreakoutPlayers()
    {
        BreakoutPlayerDic.Clear();
        BattleReportDic.Clear();
    }

    public static int GetTeamNum(int gradeIndex)
    {
        // Total knockout slots divided by the group size raised to grade+1, with integer division.
        // For example, with 64 and 2, grade 0 gives 32 and grade 1 gives 16.
        return (GameConstUtils.max_cross_child_knockout_num) / (int)Mathf.Pow(GameConstUtils.max_cross_child_group_member, gradeIndex + 1);
    }
}
public class CrossChildGroup
{
    public int Round;
    public List<CrossBreakoutPlayer> PlayerList;

    public void ReadFrom(System.IO.BinaryReader ios)
    {
        // Round and player count are single bytes, so a group holds at most 255 players.
        Round = ios.ReadByte();
        int num = ios.ReadByte();
        PlayerList = new List<CrossBreakoutPlayer>();
        for (int i = 0; i < num; ++i)
        {
            CrossBreakoutPlayer item = new CrossBreakoutPlayer();
            item.ReadFrom(ios);
            PlayerList.Add(item);
        }
    }
}
public class CrossChildBattleItem
{
    public int AtkPos;
    public int DefPos;
    public int WinerPos;
    public int BattleIdx;

    public void ReadFrom(System.IO.BinaryReader ios)
    {
        // Three byte positions, then an int32 battle index, in this order.
        AtkPos = ios.ReadByte();
        DefPos = ios.ReadByte();
        WinerPos = ios.ReadByte();
        BattleIdx = ios.ReadInt32();
    }
}
