using System.Collections.Generic;

/// <summary>
/// Create-land records by index, with isCopy defaulting to true, or all of them.
/// </summary>
public interface ICreateLandFetcher
{
    CreateLand GetCreateLandByCopy(int idx, bool isCopy = true);
    List<CreateLand> GetCreateLandAllNoCopy();
}
