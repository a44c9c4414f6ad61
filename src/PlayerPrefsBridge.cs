using System;
using System.Collections.Generic;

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
    public AchievementAccessor AchievementAccessor = new AchievementAccessor();
    public ActivityAccessor ActivityData = new ActivityAccessor();
    public AvatarAccessor AvatarAccessor = new AvatarAccessor();
    public AvatarDevelopAccessor AvatarDevelopAccessor = new AvatarDevelopAccessor();
    public CareerAccessor CareerAccessor = new CareerAccessor();
    public ChildAccessor ChildAccessor = new ChildAccessor();
    public ChildDevelopAccessor ChildDevelopAccessor = new ChildDevelopAccessor();
    public CompanionAccessor CompanionAccessor = new CompanionAccessor();
    public CompensateAccessor CompensateAccessor = new CompensateAccessor();
    public CrossAccessor CrossAccessor = new CrossAccessor();
    public CrossChildAccessor CrossChildAccessor = new CrossChildAccessor();
    public EndlessAccessor EndlessAccessor = new EndlessAccessor();
    public FestivityAccessor FestivityAccessor = new FestivityAccessor();
    public FormatAccessor FormatAccessor = new FormatAccessor();
    public GodhoodAccessor GodhoodAccessor = new GodhoodAccessor();
    public KingRaceAccessor KingRaceAccessor = new KingRaceAccessor();
    public LevelLimitAccessor LevelLimitAccessor = new LevelLimitAccessor();
    public MailAccessor MailAccessor = new MailAccessor();
    public PartnerAccessor PartnerAccessor = new PartnerAccessor();
    public RaceAccessor RaceAccessor = new RaceAccessor();
    public SageBossAccessor SageBossAccessor = new SageBossAccessor();
    public ShopAccessor ShopAccessor = new ShopAccessor();
    public WorldCreatorAccessor WorldCreatorAccessor = new WorldCreatorAccessor();

    private Dictionary<PrefsSnapShotEventType, Action> mSnapShotHandlers = new Dictionary<PrefsSnapShotEventType, Action>();

    /// <summary>
    /// Adds a listener for a snapshot kind: it runs each time a reply carries that snapshot, after
    /// the snapshot's data is kept. The window removes it when it closes.
    /// </summary>
    public void RegisterSnapShotHandler(PrefsSnapShotEventType type, Action handler)
    {
        Action handlers;
        mSnapShotHandlers.TryGetValue(type, out handlers);
        mSnapShotHandlers[type] = handlers + handler;
    }

    /// <summary>
    /// Removes one registration of the handler (a new delegate over the same method matches).
    /// </summary>
    public void RemoveSnapShotHandler(PrefsSnapShotEventType type, Action handler)
    {
        Action handlers;
        if (mSnapShotHandlers.TryGetValue(type, out handlers))
        {
            mSnapShotHandlers[type] = handlers - handler;
        }
    }

    /// <summary>
    /// Runs the listeners of a snapshot kind; MessageBridge calls it for a reply that carries it.
    /// </summary>
    public void RaiseSnapShot(PrefsSnapShotEventType type)
    {
        Action handlers;
        if (mSnapShotHandlers.TryGetValue(type, out handlers) && handlers != null)
        {
            handlers();
        }
    }

    /// <summary>The server of the role, kept with the role's data.</summary>
    public int CurServerId
    {
        get { return PlayerData.CurServerId; }
        set { PlayerData.CurServerId = value; }
    }
}
