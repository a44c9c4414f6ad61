/*
 * Kinds of information to pull, each with an explicit number; None is zero and the rest run from 1
 * to 43 without gaps.
 */
using UnityEngine;

public enum PullInfoType
{
    None = 0,
    TravelEventHistory = 1,
    MapEvent = 2,
    MailList = 3,
    Achievement = 4,
    PromAchieve = 5,
    PVPActivity = 6,
    ShopBuyInfo = 7,
    TowerDailyFresh = 8,
    PrestigeTaskDailyFresh = 9,
    FinishedTravelMap = 10,
    FinishedDungeonMap = 11,
    PartnerInfo = 12,   //伙伴/徒弟
    DailyRefreshNum = 13,
    CareerInfo = 14,
    LevelLimitInfo = 15,
    ChildDevelopInfo = 16,
    RuneInventory = 17,
    RuneWaterInventory = 18,
    PVPResMapSectPoint = 19,
    GetSectNotice = 20,
    GetEightChampionList = 21,
    PrepareSpell = 22,
    FairyMapPlayer = 23,
    Festivity = 24,
    FestivityWorldBoss = 25,
    ChildTravelInfo = 26,

    /// <summary>
    /// Blank lines only group members; numbering carries on unbroken across them, 26 then 27 here.
    /// </summary>
    AvatarData = 27,
    AvatarRacePointRank = 28,
    AvatarRaceMatch = 29,
    AvatarChampionHistory = 30,
    AvatarBattleHistory = 31,
    ChildTowerInfo = 32,

    GodHoodSpell = 33,
    GodhoodPlayerList = 34,
    GodhoodNums = 35,

    RaceChampionMsg = 36,
    DistributeDiamond = 37,

    CrossSoloInfo = 38,
    CrossSoloPosList = 39,
    CrossRoleInfo = 40,
    NextPhoneRewardTime = 41,

    ServerTest = 42,

    /// <summary>
    /// A new kind would take 44; a reused number makes two names equal.
    /// </summary>
    PullTravelUpdate = 43,
}
