/// <summary>
/// Lookup of Title records by an int index; nothing else is declared.
/// </summary>
public interface ITitleFetcher
{
    Title GetTitleByCopy(int idx);
}
