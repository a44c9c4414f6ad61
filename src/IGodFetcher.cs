using System.Collections.Generic;

/// <summary>
/// Gods: by index, all, or filtered by level with up to two level and type pairs.
/// </summary>
public interface IGodFetcher
{
    God GetGodByCopy(int idx);
    List<God> GetGodAllByCopy();
    List<God> GetLevelGodByCopy(int level);
    List<God> GetLevelGodByCopy(int curGod, int level, God.GodType type);
    List<God> GetLevelGodByCopy(int curGod, int level0, God.GodType type0, int level1, God.GodType type1);
}
