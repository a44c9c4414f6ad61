/// <summary>
/// Lookup of TravelSmallEvent records by an int id; nothing else is declared.
/// </summary>
public interface ITravelSmallEventFetcher
{
    TravelSmallEvent GetTravelSmallEventByCopy(int id);
}
