using System.Collections.Generic;

/// <summary>
/// Festivities: one by index, or all of them through GetFestivityByCopyAll.
/// </summary>
public interface IFestivityFetcher
{
    Festivity GetFestivityByCopy(int idx);
    List<Festivity> GetFestivityByCopyAll();
}
