using System.Collections.Generic;

/// <summary>
/// Items by index, or all of them; MessageBridge sets CurNum on each GetItemByCopy result.
/// </summary>
public interface IItemFetcher
{
    Item GetItemByCopy(int idx);
    List<Item> GetItemsAll();
}
