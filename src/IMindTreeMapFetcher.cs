/// <summary>
/// Lookup of MindTreeMap records by an int id; nothing else is declared.
/// </summary>
public interface IMindTreeMapFetcher
{
    MindTreeMap GetMindTreeMapByCopy(int id);
}
