using System.Collections.Generic;

/// <summary>
/// Endless roads: one by index, or all of them; both getters are NoCopy.
/// </summary>
public interface IEndlessRoadFetcher
{
    EndlessRoad GetEndlessRoadNoCopy(int idx);
    List<EndlessRoad> GetEndlessRoadAllNoCopy();
}
