/// <summary>
/// Texts in the player's language. The game ships in Chinese only, so a text is its own translation.
/// </summary>
public class LangMgr
{
    public static string GetText(string text)
    {
        return text;
    }
}
