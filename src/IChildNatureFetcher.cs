/// <summary>
/// Lookup of ChildNature records by an int index; nothing else is declared.
/// </summary>
public interface IChildNatureFetcher
{
    ChildNature GetChildNatureByCopy(int idx);
}
