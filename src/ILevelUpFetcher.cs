/// <summary>
/// HeroLevelUp records by level, as a copy or not; GetNextSoulNeedLv also takes a level.
/// </summary>
public interface ILevelUpFetcher
{
    HeroLevelUp GetLevelUpByCopy(int level);
    HeroLevelUp GetLevelUpByNoCopy(int level);
    HeroLevelUp GetNextSoulNeedLv(int level);
}
