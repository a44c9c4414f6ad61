using System.Collections.Generic;

public interface ICaveFetcher
{
    /// <summary>
    /// Caves are looked up by level. The list call takes no key.
    /// </summary>
    Cave GetCaveByCopy(int level);
    List<Cave> GetCaveListNoCopy();
}
