/// <summary>
/// CrossProm records by int key; only a NoCopy getter is declared.
/// </summary>
public interface ICrossPromFetcher
{
    CrossProm GetCrossPromByNoCopy(int key);
}
