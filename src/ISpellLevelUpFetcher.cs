/// <summary>
/// SpellLevelUp records are looked up by level; nothing else is declared.
/// </summary>
public interface ISpellLevelUpFetcher
{
    SpellLevelUp GetSpellLevelUpByCopy(int level);
}
