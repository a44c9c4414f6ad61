using System.Collections.Generic;

/// <summary>
/// Towers by floor number, plus the list from GetSpeRewardTowersNoCopy.
/// </summary>
public interface ITowerFetcher
{
    Tower GetTowerByCopy(int floorNum);
    List<Tower> GetSpeRewardTowersNoCopy();
}
