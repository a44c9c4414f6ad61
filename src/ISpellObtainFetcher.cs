/// <summary>
/// Lookup of SpellObtain records by an int id; nothing else is declared.
/// </summary>
public interface ISpellObtainFetcher
{
    SpellObtain GetSpellObtainByCopy(int id);
}
