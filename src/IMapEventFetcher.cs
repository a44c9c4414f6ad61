/// <summary>
/// Map events by id, as a copy or not; MapEvent keeps the first fetcher it is given.
/// </summary>
public interface IMapEventFetcher
{
    MapEvent GetMapEventByCopy(int id);
    MapEvent GetMapEventByNoCopy(int id);
}
