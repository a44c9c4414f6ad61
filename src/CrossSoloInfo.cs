/*
 * Plain data holder for solo-mode challenge count, points and rank, the battle and reward time
 * windows, the current stage and three player lists; it has no behaviour of its own.
 */
using System.Collections.Generic;

public class CrossSoloInfo
{
    public enum CrossSoloStage
    {
        None,
        SoloBattle,
        SoloReward,
    }

    public int SoloChallengeNum;
    public int CurPoint;
    public long CurPointRank;
    public long CrossSoloBattleEndTime;
    public long CrossSoloBattleStartTime;
    public long CrossSoloRewardStartTime;
    public long CrossSoloRewardEndTime;
    public int CrossSoloPoint;
    public CrossSoloStage CurSoloStage = CrossSoloStage.None;
    public List<CrossPlayerItem> SoloPosPlayer = new List<CrossPlayerItem>();
    public List<CrossPlayerItem> SoloRankList = new List<CrossPlayerItem>();
    public List<CrossPlayerItem> SoloAreaChampoin = new List<CrossPlayerItem>();
}
