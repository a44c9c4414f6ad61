/// <summary>
/// Companion levels by level, with isCopy defaulting to true, or one for an Exp amount.
/// </summary>
public interface ICompanionLevelFetcher
{
    CompanionLevel GetCompanionLevelByCopy(int level ,bool isCopy = true);
    CompanionLevel GetTargetCompanionLevelByCopy(int Exp);
}
