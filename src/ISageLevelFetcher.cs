using System.Collections.Generic;

/// <summary>
/// Sage levels by sort or by score, the reward list, and GetCanRewarderSageLevelNoCopy.
/// </summary>
public interface ISageLevelFetcher
{
    SageLevel GetSageLevelBySortCopy(int sort, bool isCopy);
    SageLevel GetSageLevelByCopy(int socre);
    List<SageLevel> GetSageLevelRewardAllNoCopy();
    SageLevel GetCanRewarderSageLevelNoCopy(int rewardSort, int curSort);
}
