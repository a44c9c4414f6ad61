/// <summary>
/// Lookup of Shop records by an int index; nothing else is declared.
/// </summary>
public interface IShopFetcher
{
    Shop GetShopByCopy(int idx);
}
