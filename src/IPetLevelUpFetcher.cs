/// <summary>
/// PetLevelUp records are looked up by level; nothing else is declared.
/// </summary>
public interface IPetLevelUpFetcher
{
    PetLevelUp GetPetLevelUpByCopy(int level);
}
