/// <summary>
/// Nimbus records are keyed by NimbusType, not by an int index.
/// </summary>
public interface INimbusFetcher
{
    Nimbus GetNimbusByCopy(NimbusType ty);
}
