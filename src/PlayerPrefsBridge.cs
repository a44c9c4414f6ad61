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
    public ProduceAccessor ProduceAccessor = new ProduceAccessor();
    public RaceAccessor RaceAccessor = new RaceAccessor();
    public SageBossAccessor SageBossAccessor = new SageBossAccessor();
    public SectNoticeAccessor SectNoticeAccessor = new SectNoticeAccessor();
    public ChatMsgAccessor ChatMsgAccessor = new ChatMsgAccessor();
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

    /// <summary>Set while the role is in a PVP resource map; leaving the cross map clears it.</summary>
    public bool IsInPVPResourcesMap;

    /// <summary>The role is a divided self of a reincarnation, which has a main role.</summary>
    public bool IsViceRein
    {
        get { return ViceReinAccessor.MainUid > 0; }
    }

    /// <summary>The cave has reached its last level and shows its evolved form.</summary>
    public bool IsEvolute
    {
        get { return PlayerData.CaveLevel >= Cave.MaxCaveLevel; }
    }

    /// <summary>
    /// Runs the callback with today's counts: once the daily refresh time has passed, they are
    /// pulled first (PullInfoType.DailyRefreshNum), whose reply brings them and the next time.
    /// </summary>
    public static void CheckDailyRefreshTime(Action callback)
    {
        if (AppTimer.CurTimeStampMsSecond < Instance.PlayerData.NextDailyRefreshTime)
        {
            callback();
            return;
        }
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullInfo, ios =>
        {
            UIRootMgr.Instance.IsLoading = false;
            GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullInfo, null);
            callback();
        });
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullInfo(PullInfoType.DailyRefreshNum, 0));
    }

    /// <summary>The cave is below its last level, the role's level reaches its limit and the gold its cost.</summary>
    public bool GetCaveCanLevelUp()
    {
        int level = Math.Max(1, PlayerData.CaveLevel);
        Cave cave = Cave.CaveFetcher.GetCaveByCopy(level);
        return level < Cave.MaxCaveLevel && PlayerData.Level >= cave.Limit && PlayerData.Gold >= cave.CostGold;
    }

    public long GetCurSitStartTime()
    {
        return PlayerData.ZazenStartTime;
    }

    public long GetCurRetreatStartTime()
    {
        return PlayerData.RetreatStartTime;
    }

    /// <summary>A breakthrough retreat runs and its time is up.</summary>
    public bool RetreatFinish()
    {
        return PlayerData.RetreatStartTime > 0 && AppTimer.CurTimeStampMsSecond >= PlayerData.RetreatEndTime;
    }

    public int GetHeroLuk()
    {
        return PlayerData.GetLuck();
    }

    public Spell GetSpellByPosInInventory(int pos)
    {
        return PlayerData.SpellInventory.GetGoodsByPos(pos);
    }

    /// <summary>The inventory position of the spell; -1 when the role has none.</summary>
    public int GetSpellIndexOf(int spellIdx)
    {
        return PlayerData.SpellInventory.IndexOf(spellIdx);
    }

    /// <summary>The spells whose level (LSpell.GetSpellLevel) is at least the given one.</summary>
    public int GetSpellNumByLevel(int level)
    {
        int num = 0;
        foreach (Spell spell in PlayerData.SpellInventory.GetAllSpellNoCopy())
        {
            if (spell != null && LSpell.GetSpellLevel(spell.Idx, spell.CurLevel) >= level)
            {
                num++;
            }
        }
        return num;
    }

    public Equip GetEquipByPosInInventory(int pos)
    {
        return pos < PlayerData.EquipInventory.Count ? PlayerData.EquipInventory[pos] : null;
    }

    /// <summary>The pet at the inventory position, or a copy of it; null for an empty position.</summary>
    public Pet GetPetByPosInventory(int pos, bool isCopy)
    {
        Pet pet = pos < PlayerData.PetInventory.Count ? PlayerData.PetInventory[pos] : null;
        return isCopy && pet != null ? new Pet(pet) : pet;
    }

    /// <summary>The pets of the kind whose quality is at least minQuality.</summary>
    public int GetPetNumByType(Pet.PetTypeEnum type, int minQuality)
    {
        int num = 0;
        foreach (Pet pet in PlayerData.PetInventory)
        {
            if (pet != null && pet.Type == type && pet.Quality >= minQuality)
            {
                num++;
            }
        }
        return num;
    }

    /// <summary>The item held, with its CurNum; null when the role has none.</summary>
    public Item GetItemByIdx(int itemIdx)
    {
        return PlayerData.ItemList.Find(item => item.Idx == itemIdx);
    }

    public int GetItemNum(int itemIdx)
    {
        Item item = GetItemByIdx(itemIdx);
        return item != null ? item.CurNum : 0;
    }

    public int GetRecipeNumByType(Recipe.RecipeType type)
    {
        return PlayerData.RecipeList.FindAll(idx => Recipe.RecipeFetcher.GetRecipeByCopy(idx).Type == type).Count;
    }

    /// <summary>The partners whose bond has reached max_partner_score.</summary>
    public int GetPartnerFullScoreNum()
    {
        int num = 0;
        foreach (PartnerInfo info in PartnerAccessor.PartnerInfos.Values)
        {
            if (info.Score >= GameConstUtils.max_partner_score)
            {
                num++;
            }
        }
        return num;
    }

    /// <summary>Some mail has not been opened yet (MailAccessor.NewMailList).</summary>
    public bool HaveMailNoOpened()
    {
        return MailAccessor.NewMailList.Count > 0;
    }
}
