using System.Collections.Generic;

/// <summary>
/// Companions: the whole list, or one by index with an isCopy flag that has no default.
/// </summary>
public interface ICompanionFetcher
{
    List<Companion> GetCompanionAllNoCopy();
    Companion GetCompanionByCopy(int idx, bool isCopy);
}
