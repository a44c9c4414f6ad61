/// <summary>
/// 缓存的快照协议类型，
/// PS: 枚举数量一定小于Int.MaxValue, 否则SetInt需要修改
/// </summary>
public enum PrefsSnapShotEventType
{
    /// <summary>
    /// Every member has an explicit value, counting up by one from zero to 27 with no gaps, so a
    /// value's number does not depend on where it is written.
    /// </summary>
    SnapshotRole = 0,
    SnapshotSpell = 1,
    SnapShotEquip = 2,
    SnapShotTravelEvent = 3,
    SnapShotTravelBotting = 4,
    SnapShotProduce = 5,
    SnapShotProduceBotting = 6,
    SnapShotRetreat = 7,
    SnapshotBattleRecord = 8,
    SnapshotAssem = 9,  //通过技能、战斗快照，缓存阵容信息

    SnapshotPVP = 10,
    SnapshotPrestigeInfo = 11,
    SnapshotFormatAssem = 12,   //格式化后的阵容信息，由阵容信息计算出来, 有快照记录
    SnapshotGoodsChatNum = 13,  //场景中物品闲聊次数
    SnapShotAddSoulBody = 14,
    SnapShotChildWorldBossInfo = 15,
    SnapShotChildPetEquip = 16,
    SnapshotChildTowerEquip = 17,
    SnapshotChildTowerRank = 18,

    SnapshotGodhood = 19,
    SnapshotGodChallengeNum = 20,
    SnapshotCrossProm = 21,
    SnapshotCrossPos = 22,
    SnapshotCrossCityTeam = 23,
    SnapshotCrossBossRank = 24,

    SnapshotCrossSpell = 25,
    SnapshotCrossGold = 26,
    /// <summary>
    /// A new kind would take 28; reusing a number makes two names the same value.
    /// </summary>
    SnapshotCrossChildExpedition = 27,
}
