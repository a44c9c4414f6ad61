/// <summary>
/// The kind of a lobby message line; None for a player's own chat.
/// </summary>
public enum LobbyUIMsgType
{
    None = 0,
    System = 1,
}
