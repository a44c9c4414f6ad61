/// <summary>
/// Lobby dialogue by a string key: the whole record, or only its string.
/// </summary>
public interface ILobbyDialogueFetcher
{
    LobbyDialogue GetLobbyDialogueByCopy(string key);
    string GetLobbyDialogStrNoCopy(string key);
}
