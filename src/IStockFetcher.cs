/// <summary>
/// Declares no members, so any type can implement it with nothing added.
/// </summary>
public interface IStockFetcher
{
}
