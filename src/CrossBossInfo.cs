/*
 * Holds attack-boss and defend-boss times, counts, ranks and scores, plus one check of whether a
 * boss's refresh schedule has run past the boss battle.
 */
using System.Collections.Generic;

public class CrossBossInfo
{
    public long NextAtkBossFreshTime;
    public long NextDefBossFreshTime;
    public long AtkBossStartTime;
    public long AtkBossEndTime;
    public long DefBossStartTime;
    public long DefBossEndTime;
    public long CrossBossBattleEndTime;
    public int AtkBossBattleNum;
    public int DefBossBattleNum;
    public int AtkBossDamage;
    public int DefBossRound;
    public int DamageRank;
    public int DefendRank;
    public int CrossBossPoint;
    public Dictionary<int, int> AtkServerScoreDic = new Dictionary<int, int>();
    public Dictionary<int, int> DefServerScoreDic = new Dictionary<int, int>();

    public List<CrossPlayerItem> AtkBossPlayerRank = new List<CrossPlayerItem>();
    public List<CrossPlayerItem> DefBossPlayerRank = new List<CrossPlayerItem>();

    public long NextPullAtkBossRank;
    public long NextPullDefBossRank;

    /// <summary>
    /// True when the next refresh time of the chosen boss lies after CrossBossBattleEndTime, so no
    /// further refresh falls inside the battle; isAtkBoss picks which refresh time is compared.
    /// </summary>
    public bool IsBossFreshEnd(bool isAtkBoss)
    {
        if (isAtkBoss)
        {
            return NextAtkBossFreshTime > CrossBossBattleEndTime;
        }

        return NextDefBossFreshTime > CrossBossBattleEndTime;
    }
}
