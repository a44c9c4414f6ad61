/// <summary>
/// NimbusLevelUp records are looked up by level; nothing else is declared.
/// </summary>
public interface INimbusLevelUpFetcher
{
    NimbusLevelUp GetNimbusLevelUpFetcherByCopy(int level);
}
