public interface IChildEventFetcher
{
    /// <summary>
    /// Child events are looked up by idx.
    /// </summary>
    ChildEvent GetChildEventByCopy(int idx);
}
