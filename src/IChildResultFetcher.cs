/// <summary>
/// Lookup of ChildResult records by an int index; nothing else is declared.
/// </summary>
public interface IChildResultFetcher
{
    ChildResult GetChildResultByCopy(int idx);
}
