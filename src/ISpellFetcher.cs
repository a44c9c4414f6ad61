/// <summary>
/// Spells are looked up by index, either as a copy or not.
/// </summary>
public interface ISpellFetcher
{
    Spell GetSpellByCopy(int idx);
    Spell GetSpellByNoCopy(int idx);
}
