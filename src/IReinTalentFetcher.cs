using System.Collections.Generic;

/// <summary>
/// Rein talents: by layer and pos, by index, or all of those in one layer.
/// </summary>
public interface IReinTalentFetcher
{
    ReinTalent GetReinTalentByCopy(int layer, int pos, bool isCopy);
    ReinTalent GetReinTalentByCopy(int idx, bool isCopy = true);
    List<ReinTalent> GetReinTalentsByLayer(int layer, bool isCopy = true);
}
