/// <summary>
/// Lookup of PrestigeTask records by an int index; nothing else is declared.
/// </summary>
public interface IPrestigeTaskFetcher
{
    PrestigeTask GetPrestigeTaskByCopy(int idx);
}
