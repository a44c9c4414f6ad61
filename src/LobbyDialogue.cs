using System.IO;

/// <summary>
/// Interface text record, keyed by its Name; Describe is the text. Texts that take values hold
/// {0}, {1}, … for them.
/// </summary>
public class LobbyDialogue : DescObject
{
    private static ILobbyDialogueFetcher mFetcher;

    private string mDescribe;

    public LobbyDialogue()
    {

    }

    public LobbyDialogue(LobbyDialogue origin)
        : base(origin)
    {
        this.mDescribe = origin.mDescribe;
    }

    public static ILobbyDialogueFetcher LobbyDialogueFetcher
    {
        get
        {
            return mFetcher;
        }
        set
        {
            if (mFetcher == null)
            {
                mFetcher = value;
            }
        }
    }

    public override void Serialize(BinaryReader ios)
    {
        base.Serialize(ios);
        mDescribe = NetUtils.ReadUTF(ios);
    }

    /// <summary>
    /// The text of the key with the arguments formatted into it; without arguments the text is
    /// returned as stored. A missing key gives an empty string.
    /// </summary>
    public static string GetDescStr(string key, params string[] args)
    {
        string text = LobbyDialogueFetcher.GetLobbyDialogStrNoCopy(key);
        if (args == null || args.Length == 0 || string.IsNullOrEmpty(text))
        {
            return text;
        }
        return string.Format(text, args);
    }

    /// <summary>
    /// Turns each two-character sequence \n stored in table texts into a real line break. Null
    /// gives an empty string.
    /// </summary>
    public static string RemoveN(string s)
    {
        if (s == null)
        {
            return string.Empty;
        }
        return s.Replace("\\n", "\n");
    }

    public string Describe
    {
        get { return mDescribe; }
    }
}
