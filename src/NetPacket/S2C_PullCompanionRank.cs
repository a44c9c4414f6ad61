using System.Collections.Generic;

namespace NetPacket
{
    /// <summary>
    /// Reply to C2S_PullCompanionRank: the companion leaderboard.
    /// </summary>
    public class S2C_PullCompanionRank
    {
        public List<WorldCreatorRankItem> RankItems;
    }
}
