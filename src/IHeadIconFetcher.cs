/// <summary>
/// Lookup of HeadIcon records by an int index; nothing else is declared.
/// </summary>
public interface IHeadIconFetcher
{
    HeadIcon GetHeadIconByCopy(int idx);
}
