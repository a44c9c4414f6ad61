using System.Collections.Generic;

public interface IAchievementFetcher
{
    /// <summary>
    /// Achievements are listed by AchieveType or by AchieveSubType, which declares only None.
    /// Single ones are fetched by idx.
    /// </summary>
    List<Achievement> GetAchievementsByCopy(Achievement.AchieveType type);
    List<Achievement> GetAchievementsByCopy(Achievement.AchieveSubType type);
    Achievement GetAchievementByCopy(int idx);
}
