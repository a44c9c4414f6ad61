using System.Collections.Generic;

namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_PullReinRank: the role's own rank (-1 unranked), when the list may be pulled
    /// again, and the reincarnation leaderboard.
    /// </summary>
    public class S2C_PullReinRank
    {
        public int ReinRank;
        public long NextPullRankTime;
        public List<ReinRankItem> RankItems = new List<ReinRankItem>();
    }
}
