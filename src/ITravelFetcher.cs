using System.Collections.Generic;

/// <summary>
/// Travels: the whole list, or one by index.
/// </summary>
public interface ITravelFetcher
{
    List<Travel> GetTravelList();
    Travel GetTravelByCopy(int idx);
}
