/// <summary>
/// Lookup of ErrorStatus records by an int index; nothing else is declared.
/// </summary>
public interface IErrorStatusFetcher
{
    ErrorStatus GetErrorStatusByCopy(int idx);
}
