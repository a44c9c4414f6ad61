using System.Collections.Generic;

namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_PullSagePointRank: the player's own rank and the sage point leaderboard.
    /// </summary>
    public class S2C_PullSagePointRank
    {
        public int SelfRank;
        public List<WorldCreatorRankItem> RankItems;
    }
}
