/// <summary>
/// CrossMap records by int key; only a NoCopy getter is declared.
/// </summary>
public interface ICrossMapFetcher
{
    CrossMap GetCrossMapByNoCopy(int key);
}
