/// <summary>
/// Lookup of Formation records by an int index; nothing else is declared.
/// </summary>
public interface IFormationFetcher
{
    Formation GetFormationByCopy(int idx);
}
