using System.Collections.Generic;

/// <summary>
/// Rein levels: all of them (isCopy defaults to true), or one per sect.
/// </summary>
public interface IReinLevelFetcher
{
    List<ReinLevel> GetReinLevelAllByCopy(bool isCopy = true);
    ReinLevel GetReinLevelByCopy(Sect.SectType sectType, bool isCopy);
}
