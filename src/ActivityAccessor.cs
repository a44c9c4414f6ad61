/*
 * Holds the client's per-player activity state: tower, arena, resource-map and PVP resource-map
 * counters and timers, plus prestige tasks grouped by type. Most fields are public and are written
 * directly by callers. InitPVPAccessor fills the arena fields from a server snapshot and marks
 * them initialised. The copy constructor carries over only the prestige dictionary and the tower
 * fields. GetReaminGetTaskNum combines the VIP-dependent task limit with PrestigeTaskNum.
 */
using System.Collections.Generic;
using UnityEngine;
using NetPacket;

public class ActivityAccessor : DescObject
{
    #region temp

    public int TowerFloorIndex = 0;
    public int TowerFailNum = 0;
    public long TowerNextRefreshTime;

    public int ArenaChallangeNum = 0;
    public int ArenaWinNum = 0;
    public string ArenaHeroName;
    public int ArenaHeroIcon;
    public Hero.Sex ArenaHeroSex;
    public int ArenaPlayerId;
    public Sect.SectType ArenaHeroSect;
    public int ArenaHeroLevel;
    public int ArenaWeaponQuality;
    public int ArenaFreshNum;
    public bool ArenaIsGotAward;
    public long ArenaNextFreshTime;
    public bool ArenaIsInit;


    public long resMapRefresh = 0;
    public int resMapMoveIndex;
    public int resMapNum = 0;
    public int resMapAction;
    public int resMapEvent = 0;

    #endregion

    #region pvp Res Map

    #region dynamic
    /// <summary>
    /// These start as empty arrays and an empty list rather than null, so callers can read Length
    /// or Count before any data arrives.
    /// </summary>
    public NetRankBotting.RankItem[] pvpResMapPlayer = new NetRankBotting.RankItem[0];
    public int[] pvpResMapUid = new int[0];
    public List<int> pvpResSectPoint = new List<int>();
    #endregion

    public int pvpResMapNum = 0;
    public int pvpResMapPoint = 0;
    public bool pvpResMapIsDead = false;
    public int pvpResMapReviveNum = 0;
    public int pvpResMapRewardSession = 0;
    public int pvpResMapSession = 0;
    public long mNextPVPResSectFreshTime = 0;
    public long NextPVPResSectFreshTime { get { return mNextPVPResSectFreshTime; } }

    /// <summary>
    /// Sets the next refresh to 60000 past the current AppTimer timestamp.
    /// </summary>
    public void ResetPVPResSectFreshTime()
    {
        mNextPVPResSectFreshTime = AppTimer.CurTimeStampMsSecond + 60000;
    }

    #endregion

    #region prestige task

    public Dictionary<PrestigeLevel.PrestigeType, PrestigeItem> PrestigesDic = new Dictionary<PrestigeLevel.PrestigeType, PrestigeItem>();

    public long TaskNextRefreshTime = 0;
    public bool IsInitPrestigeTask = false;
    public bool IsTaskFinish;

    public int PrestigeTaskNum;   //每天任务总数
    #endregion
    public ActivityAccessor()
    {
    }

    /// <summary>
    /// Only the prestige dictionary and the three tower fields are copied, and the copy shares the
    /// same dictionary instance as origin. Every other field keeps its default.
    /// </summary>
    public ActivityAccessor(ActivityAccessor origin)
    {
        PrestigesDic = origin.PrestigesDic;
        TowerFloorIndex = origin.TowerFloorIndex;
        TowerFailNum = origin.TowerFailNum;
        TowerNextRefreshTime = origin.TowerNextRefreshTime;
    }

    /// <summary>
    /// Copies each arena field from the snapshot, then sets ArenaIsInit last so callers can tell
    /// the arena data has been loaded.
    /// </summary>
    public void InitPVPAccessor(NetPacket.S2C_SnaphotPVPActivity msg)
    {
        ArenaHeroSex = msg.PlayerSex;
        ArenaHeroSect = msg.PlayerSect;
        ArenaHeroLevel = msg.PlayerLevel;
        ArenaHeroIcon = msg.IconIdx;
        ArenaHeroName = msg.PlayerName;
        ArenaChallangeNum = msg.ChallangeNum;
        ArenaWinNum = msg.WinNum;
        ArenaPlayerId = msg.PlayerId;
        ArenaWeaponQuality = msg.WeaponQuality;
        ArenaFreshNum = msg.FreshNum;
        ArenaIsGotAward = msg.IsGotAward;
        ArenaNextFreshTime = msg.NextFreshTime;
        ArenaIsInit = true;
    }

    /// <summary>
    /// Returns the VIP-dependent maximum minus the tasks already counted. For example, a limit of
    /// 10 with PrestigeTaskNum 3 gives 7. The result goes negative if PrestigeTaskNum exceeds the
    /// limit.
    /// </summary>
    public int GetReaminGetTaskNum()
    {
        int fullNum = VipAdditionExt.getValueByVip(VipAddition.MAX_PRESTIGE_TASK_NUM, PlayerPrefsBridge.Instance.PlayerData.IsVip());
        return fullNum - PrestigeTaskNum;
    }


    public enum ActivityType
    {
        None,
        PrestigeTask,
        Tower,
        DailyDungeon,
        Arena,
    }

    public enum PVPResMapState
    {
        None,
        Opening,
        End,
    }
}
