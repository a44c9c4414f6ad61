using System.Collections.Generic;

/// <summary>
/// Sects: one by SectType, or all of the sects.
/// </summary>
public interface ISectFetcher
{
    Sect GetSectByCopy(Sect.SectType sectType);
    List<Sect> GetAllSect();
}
