/// <summary>
/// Byte-sized choice between two asset loading paths: TResources or Bundle.
/// </summary>
public enum AssetLoaderType : byte
{
    TResources = 0,
    Bundle = 1,
}
