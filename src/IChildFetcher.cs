using System.Collections.Generic;

public interface IChildFetcher
{
    /// <summary>
    /// One child is fetched by idx, or all of them come as a list.
    /// </summary>
    Child GetChildByCopy(int idx);
    List<Child> GetChildAllByCopy();
}
