/// <summary>
/// Lookup of NimbusWorm records by an int id; nothing else is declared.
/// </summary>
public interface INimbusWormFetcher
{
    NimbusWorm GetNimbusWormByCopy(int id);
}
