/// <summary>
/// Lookup of TravelEvent records by an int id; nothing else is declared.
/// </summary>
public interface ITravelEventFetcher
{
    TravelEvent GetTravelEventByCopy(int id);
}
