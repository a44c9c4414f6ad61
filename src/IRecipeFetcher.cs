using System.Collections.Generic;

/// <summary>
/// Recipes: one by index, or all of them for a skill type, level and sect.
/// </summary>
public interface IRecipeFetcher
{
    Recipe GetRecipeByCopy(int idx);
    List<Recipe> GetRecipeAll(AuxSkillLevel.SkillType type, int level, Sect.SectType sect);
}
