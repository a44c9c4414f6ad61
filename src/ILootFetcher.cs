/// <summary>
/// Lookup of Loot records by an int id; nothing else is declared.
/// </summary>
public interface ILootFetcher
{
    Loot GetLootByCopy(int id);
}
