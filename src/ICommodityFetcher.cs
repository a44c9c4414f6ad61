/// <summary>
/// Lookup of Commodity records by an int index; nothing else is declared.
/// </summary>
public interface ICommodityFetcher
{
    Commodity GetCommodityByCopy(int idx);
}
