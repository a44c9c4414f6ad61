using System.Collections.Generic;

/// <summary>
/// Formation souls: by index, all of them, or a filter given an int for each SoulType.
/// </summary>
public interface IFormationSoulFetcher
{
    FormationSoul GetFormationSoulByCopy(int idx);
    List<FormationSoul> GetFormationSoulAll();
    List<FormationSoul> GetFormationSoulActive(Dictionary<Soul.SoulType, int> souldDic);
}
