/// <summary>
/// Runes are looked up by index, either as a copy or not.
/// </summary>
public interface IRuneFetcher
{
    Rune GetRuneByCopy(int idx);
    Rune GetRuneByNoCopy(int idx);
}
