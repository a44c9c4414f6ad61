using System.Collections.Generic;

/// <summary>
/// Create-building records by index, with isCopy defaulting to true, or all of them.
/// </summary>
public interface ICreateBuildingFetcher
{
    CreateBuilding GetCreateBuildingByCopy(int idx, bool isCopy = true);
    List<CreateBuilding> GetCreateBuildingAllNoCopy();
}
