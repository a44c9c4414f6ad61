/*
 * Holds client-side state for a festivity event: daily login reward, map search count, child world
 * boss damage, rank entries and rewards, free challenge progress, and the event's time window.
 * Setting FestivityId to a positive id loads that festivity's configured start and end times into
 * the matching fields. The other fields are plain values that other code writes and reads.
 */
using System.Collections.Generic;

public class FestivityAccessor : DescObject
{
    public List<int> DeadChildList = new List<int>();
    public Dictionary<RankType, WorldBossDamgeRankItem> DamageRank = new Dictionary<RankType, WorldBossDamgeRankItem>();
    public long NextRefreshTime;
    public int SearchMapNum;
    public int DailyLoginRewardNum;
    public bool IsDailyLoginGetReward;
    public long ChildWorldBossDamageAll;
    public int ChildWorldBossDamageOnce;
    public long CurBossSufferDamage;
    public int BossRewardNum;
    public bool IsWorldBossInit;
    public long NextWorldBossFreshTime;
	public int ChallengeSelfIndex;			// 自由挑战阶段
    public int ChallengeSelfEnemyIndex;
    public int ChallengeSelfFailNum;
    public bool IsInit;

    /// <summary>
    /// Static, so one value shared by all instances: 10 seconds on a millisecond clock.
    /// </summary>
    public static int WorldBossFreshCD = 10 * 1000;

    public WorldBossDamgeRankItem FirstDamgeOnce
    {
        // Returns null until an entry for this rank type has been stored in DamageRank.
        get { return DamageRank.ContainsKey(RankType.ChildWorldBossOnce) ? DamageRank[RankType.ChildWorldBossOnce] : null; }
    }

    public WorldBossDamgeRankItem FirstDamgeTotal
    {
        get { return DamageRank.ContainsKey(RankType.ChildWorldBossTotal) ? DamageRank[RankType.ChildWorldBossTotal] : null; }
    }

    public int FestivityId
    {
        get { return mFestivityId; }
        set
        {
            mFestivityId = value;
            // An id of zero or less, or one with no config entry, leaves FestivityStartTime and
            // FestivityEndTime at their previous values.
            if (value > 0)
            {
                var festivity = Festivity.FestivityFetcher.GetFestivityByCopy(mFestivityId);
                if (festivity != null)
                {
                    FestivityStartTime = festivity.StartTime;
                    FestivityEndTime = festivity.EndTime;
                }
            }
        }
    }
    private int mFestivityId;
    public long FestivityStartTime;
    public long FestivityEndTime;
    public bool IsFesitvityEnd;
}
