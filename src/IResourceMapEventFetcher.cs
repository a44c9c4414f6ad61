/// <summary>
/// Lookup of ResourceMapEvent records by an int index; nothing else is declared.
/// </summary>
public interface IResourceMapEventFetcher
{
    ResourceMapEvent GetResourceMapEventByCopy(int idx);
}
