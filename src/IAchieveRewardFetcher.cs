using System.Collections.Generic;

public interface IAchieveRewardFetcher
{
    /// <summary>
    /// Rewards are looked up by point value. The second method takes no key and returns a list.
    /// </summary>
    AchieveReward GetAchieveRewardByCopy(int point);
    List<AchieveReward> GetAchieveRewardAllByNoCopy();
}
