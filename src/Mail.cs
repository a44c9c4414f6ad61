/// <summary>
/// A mail of the player's mailbox: its id and its title.
/// </summary>
public class Mail
{
    public int Idx;
    public string Title;
}
