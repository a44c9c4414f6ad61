public interface IBookSpellFetcher
{
    /// <summary>
    /// Both lookups take the same idx, in a copy form and a no-copy form.
    /// </summary>
    BookSpell GetBookSpellByCopy(int idx);
    BookSpell GetBookSpellByNoCopy(int idx);
}
