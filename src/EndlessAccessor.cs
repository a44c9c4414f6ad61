/*
 * Stores endless-mode data per road id and wraps each dictionary in a getter that falls back for
 * missing roads. Fallbacks are never stored: GetEndlessItem and GetEndlessRankList return new
 * empty objects, GetEndlessSelfRank returns null, and GetNextFreshRankTime returns 0.
 */
using System.Collections.Generic;

public class EndlessAccessor
{
    public long NextFreshTime;
    public Dictionary<int,EndlessItem> EndlessDic = new Dictionary<int, EndlessItem>();
    public Dictionary<int, List<CrossPlayerItem>> RankListDic = new Dictionary<int, List<CrossPlayerItem>>();
    public Dictionary<int, EndlessSelfRank> MyRankInfoDic = new Dictionary<int, EndlessSelfRank>();
    public Dictionary<int, long> NextFreshRankDic = new Dictionary<int, long>();

    public EndlessItem GetEndlessItem(int roadId)
    {
        EndlessItem item;
        if (!EndlessDic.TryGetValue(roadId,out item))
        {
            item = new EndlessItem();
        }
        return item;
    }

    public List<CrossPlayerItem> GetEndlessRankList(int roadId)
    {
        List<CrossPlayerItem> list;
        if (!RankListDic.TryGetValue(roadId, out list))
        {
            list = new List<CrossPlayerItem>();
        }
        return list;
    }

    /// <summary>
    /// Callers must handle null for a road without a rank entry.
    /// </summary>
    public EndlessSelfRank GetEndlessSelfRank(int roadId)
    {
        EndlessSelfRank item;
        if (!MyRankInfoDic.TryGetValue(roadId, out item))
        {
            item = null;
        }
        return item;
    }

    public long GetNextFreshRankTime(int roadId)
    {
        long item;
        if (!NextFreshRankDic.TryGetValue(roadId, out item))
        {
            item = 0;
        }
        return item;
    }
}
