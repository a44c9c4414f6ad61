/// <summary>
/// Lookup of LevelLimit records by an int index; nothing else is declared.
/// </summary>
public interface ILevelLimitFetcher
{
    LevelLimit GetLevelLimitByCopy(int idx);
}
