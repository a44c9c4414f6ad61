/// <summary>
/// A prestige level needs both the level and the PrestigeType to find it.
/// </summary>
public interface IPrestigeLevelFetcher
{
    PrestigeLevel GetPrestigeLevelByCopy(int level, PrestigeLevel.PrestigeType ty);
}
