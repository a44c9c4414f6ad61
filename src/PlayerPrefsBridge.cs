/// <summary>
/// The logged-in player's data: account, passport, server and role, and the accessors over them.
/// CreateInstance starts it afresh for a new login.
/// </summary>
public class PlayerPrefsBridge
{
    private static PlayerPrefsBridge mInstance;

    public static PlayerPrefsBridge Instance
    {
        get
        {
            if (mInstance == null)
            {
                CreateInstance();
            }
            return mInstance;
        }
    }

    public static void CreateInstance()
    {
        mInstance = new PlayerPrefsBridge();
    }

    public GamePlayer PlayerData = new GamePlayer();
    public string PlayerAccount = string.Empty;
    public string PlayerPassportAccount = string.Empty;
    public int PassPortId;
    public ReinAccessor ReinAccessor = new ReinAccessor();
    public ViceReinAccessor ViceReinAccessor = new ViceReinAccessor();

    /// <summary>The server of the role, kept with the role's data.</summary>
    public int CurServerId
    {
        get { return PlayerData.CurServerId; }
        set { PlayerData.CurServerId = value; }
    }
}
