/// <summary>
/// GameConst records are keyed by a string, not by an int index.
/// </summary>
public interface IGameConstFetcher
{
    GameConst GetGameConstNoCopy(string key);
}
