using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
using System.Linq;
using System.Threading;

public class ConfigHelper : 
    IHeroFetcher,
    ISpellFetcher,
    ILevelUpFetcher,
    IItemFetcher, 
    IEquipFetcher,
    IPVEDialogueFetcher,
    IMapDataFetcher,
    IDialogFetcher,
    IRecipeFetcher,
    IAuxSkillFetcher,
    ILobbyDialogueFetcher,
    ITravelFetcher, 
    ITravelEventFetcher,
    ITravelSmallEventFetcher,
    ISpellObtainFetcher,
    ISectFetcher,
    IMindTreeMapFetcher,
    ILootFetcher,
    IPetFetcher,
    IMapEventFetcher,
    ICaveFetcher,
    ISpellLevelUpFetcher,
    IPetLevelUpFetcher,
    IErrorStatusFetcher,
    IGameConstFetcher,
    IPropLevelUpFetcher,
    ICommodityFetcher,
    IShopFetcher,
    IPrestigeLevelFetcher,
    IPrestigeTaskFetcher,
    ITowerFetcher,
    IAchievementFetcher,
    IAchieveRewardFetcher,
    IBookSpellFetcher,
    IHeadIconFetcher,
    IRechargeFetcher,
    IGuideStepFetcher,
	IPartnerFetcher,
    IPartnerGroupFetcher,
    IPartnerEventFetcher,
    IChildFetcher,
    ITitleFetcher,
    ILevelLimitFetcher,
    IChildEventFetcher,
    IChildNatureFetcher,
    IChildResultFetcher,
    IRuneFetcher,
    IFormationFetcher,
    ISoulBodyFetcher,
    ISoulFetcher,
    IResourceMapEventFetcher,
    IFormationSoulFetcher,
    IRuleFetcher,
    IRulePageFetcher,
    IRulePosFetcher,
    ICampFetcher,
    ICampLevelFetcher,
    IFestivityFetcher,
    ISubFestivityFetcher,
    IChildLevelUpFetcher,
    IAvatarResultFetcher,
    INimbusFetcher,
    INimbusLevelUpFetcher,
    INimbusWormFetcher,
    IChildTowerFetcher,
    IGodFetcher,
    ICrossPromFetcher,
    ICrossMapFetcher,
    IServerSettingFetcher,
    ICrossGroupFetcher,
    IEndlessRoadFetcher,
    IEndlessModFetcher,
    IReinLevelFetcher,
    IReinTalentFetcher,
    ICreateBuildingFetcher,
    ICreateLandFetcher,
    ISageLevelFetcher,
	ICompanionEventFetcher,
    ICompanionFetcher,
    ICompanionLevelFetcher,
    ISageBossFetcher
{

    // Created with the class, so every fetcher slot set in the constructor is filled before
    // Instance returns for the first time.
    private static ConfigHelper mInstance=new ConfigHelper();

    private Dictionary<int, Hero> mHeroCached = new Dictionary<int, Hero>(12);
    private Dictionary<int, HeroLevelUp> mHeroLevelUpCached = new Dictionary<int, HeroLevelUp>(12);
    private Dictionary<int, Spell> mSpellCached = new Dictionary<int, Spell>(12);
    private Dictionary<int, Item> mItemCached = new Dictionary<int, Item>(12);
    private Dictionary<int, Equip> mEquipCached = new Dictionary<int, Equip>(12);
    private Dictionary<int, PVEDialogue> mPVEDialogueCached = new Dictionary<int, PVEDialogue>(12);
    private Dictionary<int, List<PVEDialogue>> mPVEDialogueKeyCached = new Dictionary<int, List<PVEDialogue>>(12);
    private Dictionary<int, MapData> mMapDataCached = new Dictionary<int, MapData>(12);
    private Dictionary<int, Dialog> mDialogCached = new Dictionary<int, Dialog>(12);
    private Dictionary<int, Recipe> mRecipeCached = new Dictionary<int, Recipe>(12);
    private Dictionary<int, AuxSkillLevel> mAuxSkillLevelCached = new Dictionary<int, AuxSkillLevel>(12);
    private Dictionary<int, Travel> mTravelCached = new Dictionary<int, Travel>(12);
    private Dictionary<int, TravelEvent> mTravelEventCached = new Dictionary<int, TravelEvent>(12);
    private Dictionary<int, TravelSmallEvent> mTravelSmallEventCached = new Dictionary<int, TravelSmallEvent>(12);
    private Dictionary<string, LobbyDialogue> mLobbyDialogueCached = new Dictionary<string, LobbyDialogue>(3);
    private Dictionary<Sect.SectType, Sect> mSectCached = new Dictionary<Sect.SectType, Sect>(3);
    private Dictionary<int, SpellObtain> mSpellObtainCached = new Dictionary<int, SpellObtain>(12);
    private Dictionary<int, MindTreeMap> mMindTreeMapCached = new Dictionary<int, MindTreeMap>(3);
    private Dictionary<int, Loot> mLootCached = new Dictionary<int, Loot>(12);
    private Dictionary<int, Pet> mPetCached = new Dictionary<int, Pet>(12);
    private Dictionary<int, MapEvent> mMapEventCached = new Dictionary<int, MapEvent>(12);
    private Dictionary<int, Cave> mCaveCached = new Dictionary<int, Cave>(12);
    private Dictionary<int, SpellLevelUp> mSpellLevelUpCached = new Dictionary<int, SpellLevelUp>(12);
    private Dictionary<int, PetLevelUp> mPetLevelUpCached = new Dictionary<int, PetLevelUp>(12);
    private Dictionary<int, ErrorStatus> mErrorStatusCached = new Dictionary<int, ErrorStatus>(12);
    private Dictionary<string, GameConst> mGameConstCached = new Dictionary<string, GameConst>(12);
    private Dictionary<int, PropLevelUp> mPropLevelUpCached = new Dictionary<int, PropLevelUp>(12);
    private Dictionary<int, Shop> mShopCached = new Dictionary<int, Shop>(12);
    private Dictionary<int, Commodity> mCommodityCached = new Dictionary<int, Commodity>(12);
    private Dictionary<int, PrestigeLevel> mPrestigeLevelCached = new Dictionary<int, PrestigeLevel>(12);
    private Dictionary<int, PrestigeTask> mPrestigeTaskCached = new Dictionary<int, PrestigeTask>(12);
    private Dictionary<int, Tower> mTowerCached = new Dictionary<int, Tower>(12);
    private Dictionary<int, Achievement> mAchievementCached = new Dictionary<int, Achievement>(12);
    private Dictionary<int, AchieveReward> mAchieveRewardCached = new Dictionary<int, AchieveReward>(12);
    private Dictionary<int, BookSpell> mBookSpellCached = new Dictionary<int, BookSpell>(12);
    private Dictionary<int, HeadIcon> mHeadIconCached = new Dictionary<int, HeadIcon>(12);
    private Dictionary<int, Recharge> mRechargeCached = new Dictionary<int, Recharge>(12);
    private Dictionary<int, GuideStep> mGuideStepCached = new Dictionary<int, GuideStep>(12);
    private Dictionary<int, Partner> mPartnerCached = new Dictionary<int, Partner>(12);
    private Dictionary<int, PartnerGroup> mPartnerGroupCached = new Dictionary<int, PartnerGroup>(12);
    private Dictionary<int, PartnerEvent> mPartnerEventCached = new Dictionary<int, PartnerEvent>(12);
    private Dictionary<int, Child> mChildCached = new Dictionary<int, Child>(12);
    private Dictionary<int, Title> mTitleCached = new Dictionary<int, Title>(12);
    private Dictionary<int, LevelLimit> mLevelLimitCached = new Dictionary<int, LevelLimit>(12);
    private Dictionary<int, ChildResult> mChildResultCached = new Dictionary<int, ChildResult>(12);
    private Dictionary<int, ChildEvent> mChildEventCached = new Dictionary<int, ChildEvent>(12);
    private Dictionary<int, ChildNature> mChildNatureCached = new Dictionary<int, ChildNature>(12);
    private Dictionary<int, Formation> mFormationCached = new Dictionary<int, Formation>(12);
    private Dictionary<int, Rune> mRuneCached = new Dictionary<int, Rune>(12);
    private Dictionary<Soul.SoulType, Soul> mSoulCached = new Dictionary<Soul.SoulType, Soul>(12);
    private Dictionary<int, SoulBody> mSoulBodyCached = new Dictionary<int, SoulBody>(12);
    private Dictionary<int, ResourceMapEvent> mResourceMapEventCached = new Dictionary<int, ResourceMapEvent>(12);
    private Dictionary<int, FormationSoul> mFormationSoulCached = new Dictionary<int, FormationSoul>(12);
    private Dictionary<int, Rule> mRuleCached = new Dictionary<int, Rule>(12);
    private Dictionary<int, Rule> mRuleKeyCached = new Dictionary<int, Rule>(12);
    private Dictionary<int, RulePos> mRulePosCached = new Dictionary<int, RulePos>(12);
    private Dictionary<int, RulePos> mRulePosKeyCached = new Dictionary<int, RulePos>(12);
    private Dictionary<int, RulePage> mRulePageCached = new Dictionary<int, RulePage>(12);
    private Dictionary<Camp.CampType, Camp> mCampCached = new Dictionary<Camp.CampType, Camp>(12);
    private Dictionary<int, CampLevel> mCampLevelCached = new Dictionary<int, CampLevel>(12);
    private Dictionary<int, Festivity> mFestivityCached = new Dictionary<int, Festivity>(12);
    private Dictionary<int, SubFestivity> mSubFestivityCached = new Dictionary<int, SubFestivity>(12);
    private Dictionary<int, ChildLevelUp> mChildLevelUpCached = new Dictionary<int, ChildLevelUp>(12);
    private Dictionary<int, AvatarResult> mAvatarResultCached = new Dictionary<int, AvatarResult>(12);
    private Dictionary<NimbusType, Nimbus> mNimbusCached = new Dictionary<NimbusType, Nimbus>(12);
    private Dictionary<int, NimbusLevelUp> mNimbusLevelUpCached = new Dictionary<int, NimbusLevelUp>(12);
    private Dictionary<int, NimbusWorm> mNimbusWormCached = new Dictionary<int, NimbusWorm>(12);
    private Dictionary<int, ChildTower> mChildTowerCached = new Dictionary<int, ChildTower>(12);
    private Dictionary<int, God> mGodCached = new Dictionary<int, God>(12);
    private Dictionary<int, CrossProm> mCrossPromCached = new Dictionary<int, CrossProm>(12);
    private Dictionary<int, CrossMap> mCrossMapCached = new Dictionary<int, CrossMap>(12);
    private Dictionary<int, ServerSetting> mServerSettingCached = new Dictionary<int, ServerSetting>(12);
    private Dictionary<int, CrossGroup> mCrossGroupCached = new Dictionary<int, CrossGroup>(12);
    private Dictionary<int, EndlessRoad> mEndlessRoadCached = new Dictionary<int, EndlessRoad>(12);
    private Dictionary<int, EndlessMod> mEndlessModCached = new Dictionary<int, EndlessMod>(12);
    private Dictionary<Sect.SectType, ReinLevel> mReinLevelCached = new Dictionary<Sect.SectType, ReinLevel>(12);
    private Dictionary<int, ReinTalent> mReinTalentKeyCached = new Dictionary<int, ReinTalent>(12);
    private Dictionary<int, ReinTalent> mReinTalentCached = new Dictionary<int, ReinTalent>(12);
    private Dictionary<int, CreateBuilding> mCreateBuildingCached = new Dictionary<int, CreateBuilding>(12);
    private Dictionary<int, CreateLand> mCreateLandCached = new Dictionary<int, CreateLand>(12);
    private Dictionary<int, SageLevel> mSageLevelCached = new Dictionary<int, SageLevel>(12);
    private Dictionary<int, Companion> mCompanionCached = new Dictionary<int, Companion>(12);
    private Dictionary<int, CompanionEvent> mCompanionEventCached = new Dictionary<int, CompanionEvent>(12);
    private Dictionary<int, CompanionLevel> mCompanionLevelCached=new Dictionary<int, CompanionLevel>(12);
    private Dictionary<int, SageBoss> mSageBossCached = new Dictionary<int, SageBoss>(12);
	public static ConfigHelper Instance
    {
        get
        {
            return mInstance;
        }
    }

    // Points each record type's static fetcher at this singleton. A record type added to the table
    // set also needs its line here, or its static fetcher stays unset.
    private ConfigHelper()
    {
        Hero.HeroFetcher = this;
        HeroLevelUp.LevelUpFetcher = this;
        LSpell.SpellFetcher = this;
        Equip.EquipFetcher = this;
        Item.ItemFetcher = this;
        PVEDialogue.PVEDialogueFetcher = this;
        MapData.MapDataFetcher = this;
        Dialog.DialogFetcher = this;
        Recipe.RecipeFetcher = this;
        AuxSkillLevel.AuxSkillFetcher = this;
        Travel.TravelFetcher = this;
        TravelEvent.TravelEventFetcher = this;
        TravelSmallEvent.TravelSmallEventFetcher = this;
        LobbyDialogue.LobbyDialogueFetcher = this;
        SpellObtain.SpellObtainFetcher = this;
        Sect.SectFetcher = this;
        MindTreeMap.MindTreeMapFetcher = this;
        Loot.LootFetcher = this;
        Pet.PetFetcher = this;
        MapEvent.MapEventFetcher = this;
        Cave.CaveFetcher = this;
        SpellLevelUp.SpellLevelUpFetcher = this;
        PetLevelUp.petLevelUpFetcher = this;
        ErrorStatus.ErrorStatusFetcher = this;
        GameConst.GameConstFetcher=this;
        PropLevelUp.propLevelUpFetcher=this;
        Shop.ShopFetcher = this;
        Commodity.CommodityFetcher = this;
        PrestigeTask.PrestigeTaskFetcher = this;
        PrestigeLevel.PrestigeLevelFetcher = this;
        Tower.TowerFetcher = this;
        Achievement.AchievementFetcher = this;
        AchieveReward.AchieveRewardFetcher = this;
        BookSpell.BookSpellFetcher = this;
        HeadIcon.HeadIconFetcher = this;
        Recharge.RechargeFetcher = this;
        GuideStep.GuideStepFetcher = this;
        Partner.PartnerFetcher = this;
        PartnerEvent.PartnerEventFetcher = this;
        PartnerGroup.PartnerGroupFetcher = this;
        Child.ChildFetcher = this;
        Title.TitleFetcher = this;
        LevelLimit.LevelLimitFetcher = this;
        ChildNature.ChildNatureFetcher = this;
        ChildEvent.ChildEventFetcher = this;
        ChildResult.ChildResultFetcher = this;
        Soul.SoulFetcher = this;
        SoulBody.SoulBodyFetcher = this;
        Formation.FormationFetcher = this;
        Rune.RuneFetcher = this;
        ResourceMapEvent.ResourceMapEventFetcher = this;
        FormationSoul.FormationSoulFetcher = this;
        Rule.RuleFetcher = this;
        RulePos.RulePosFetcher = this;
        RulePage.RulePageFetcher = this;
        Camp.CampFetcher = this;
        CampLevel.CampLevelFetcher = this;
        Festivity.FestivityFetcher = this;
        SubFestivity.SubFestivityFetcher = this;
        ChildLevelUp.ChildLevelUpFetcher = this;
        AvatarResult.AvatarResultFetcher = this;
        Nimbus.NimbusFetcher = this;
        NimbusLevelUp.NimbusLevelUpFetcher = this;
        NimbusWorm.NimbusWormFetcher = this;
        ChildTower.ChildTowerFetcher = this;
        God.GodFetcher = this;
        CrossProm.CrossPromFetcher = this;
        CrossMap.CrossMapFetcher = this;
        ServerSetting.ServerSettingFetcher = this;
        CrossGroup.CrossGroupFetcher = this;
        EndlessRoad.EndlessRoadFetcher = this;
        EndlessMod.EndlessModFetcher = this;
        ReinLevel.ReinLevelFetcher = this;
        ReinTalent.ReinTalentFetcher = this;
        CreateLand.CreateLandFetcher=this;
        CreateBuilding.CreateBuildingFetcher=this;
        SageLevel.SageLevelFetcher=this;
        Companion.CompanionFetcher=this;
        CompanionEvent.CompanionEventFetcher=this;
        CompanionLevel.CompanionLevelFetcher=this;
        SageBoss.SageBossFetcher = this;

    }

    public static bool IsInited = false;
    public static int ConfigCount = 0;
    #region InitData
    private List<System.Threading.Thread> threadList = new List<System.Threading.Thread>();

    Dictionary<string, string> dataDict = new Dictionary<string, string>();
    // Each call starts its own background thread for one table. Several tables can load at the
    // same time, each into its own cache. IsInitOver reports when every started thread has
    // stopped.
    public void InitByThread(string assets, BinaryReader ios)
    {
        
        Thread initThread = new Thread(new ThreadStart(() =>
        {
            try
            {
                Init(assets, ios);
            }
            catch (Exception e)
            {
                // Adds the mapped config name to the log when dataDict holds one for this asset
                // key. Otherwise the log shows an empty name.
                String res = String.Empty;
                if (dataDict.ContainsKey(assets))
                {
                    res = dataDict[assets];
                }
                TDebug.LogFormat("创建错误{0}{1}  配置:{2}", e.Message,e.StackTrace, res);
                // Passes the failure on to AssetsLoader. The thread then ends normally, so
                // IsInitOver still counts it as stopped.
                AssetsLoader.Instance.ConfigInitError(e);
            }
            return;
        }));
        // A background thread does not keep the process alive, so a load still running at shutdown
        // is cut off.
        initThread.IsBackground = true;
        initThread.Start();
        threadList.Add(initThread);
    }

    // Returns true only when every recorded thread has the Stopped bit set. ThreadState is a flag
    // set, so the bit is masked out instead of compared for equality. With no threads recorded the
    // result is true.
    public bool IsInitOver()
    {
        foreach (var thread in threadList)
        {
            if ((thread.ThreadState & System.Threading.ThreadState.Stopped) != System.Threading.ThreadState.Stopped)
            {
                return false;
            }
        }
        // The list is cleared only once all threads are done. Later calls return true until
        // InitByThread starts more threads.
        threadList.Clear();
        return true;

    }

    public void AddMd5Name(string asset, string config){
    }

    /// <summary>
    /// 初始化数据表
    /// </summary>
    public void Init(string assets, BinaryReader ios)
    {
        // ConfigCount counts every Init call, including ones whose key matches no table. The
        // lookup error logs print it next to the cache size.
        ConfigCount++;
        // Set as soon as any table starts loading, not after all of them finish. Use IsInitOver to
        // know that loading has completed.
        IsInited = true;
        // Asset keys are compared against TUtils.MDEncode of the table name. A key that matches no
        // branch changes no cache.
        if (assets == TUtils.MDEncode("Hero"))
        {
            AddMd5Name(assets, "Hero");
            // Each table gets a fresh dictionary that replaces the old one. Loading a table again
            // drops every earlier record of that table.
            mHeroCached = new Dictionary<int, Hero>();
            // Every table starts with a signed 16-bit record count, so it holds at most 32767
            // records. A zero or negative count leaves the cache empty.
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始英雄配置表:{0}条", count));
            for (int i = 0; i < count; i++)
            {
                Hero curData = new Hero();
                curData.Serialize(ios);
                // When ids repeat, the first record read is kept and later ones are skipped. The
                // stream still advances past them, because Serialize has already run.
                if (!mHeroCached.ContainsKey(curData.Idx))
                    mHeroCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("HeroLevelUp"))
        {
            AddMd5Name(assets, "HeroLevelUp");
            mHeroLevelUpCached = new Dictionary<int, HeroLevelUp>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始成长表:{0}条", count));
            for (int i = 0; i < count; i++)
            {
                HeroLevelUp curData = new HeroLevelUp();
                curData.Serialize(ios);
                // Keyed by Level, not Idx. GetLevelUpByCopy and GetNextSoulNeedLv look up by hero
                // level.
                if (!mHeroLevelUpCached.ContainsKey(curData.Level))
                    mHeroLevelUpCached.Add(curData.Level, curData);
            }
        }
        else if (assets == TUtils.MDEncode("Spell"))
        {
            AddMd5Name(assets, "Spell");
            // ReadBinaryTool reads this table itself, including its count. The log shows the
            // number of unique entries kept, not the raw count.
            mSpellCached = ReadBinaryTool.GetSpellCached(ios);
            TDebug.LogWarning(string.Format("初始技能表:{0}条", mSpellCached.Count));
        }
        else if (assets == TUtils.MDEncode("Equip"))
        {
            AddMd5Name(assets, "Equip");
            mEquipCached = new Dictionary<int, Equip>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始化法宝表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                Equip curData = new Equip();
                curData.Serialize(ios);
                if (!mEquipCached.ContainsKey(curData.Idx))
                    mEquipCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("PVEDialogue"))
        {
            AddMd5Name(assets, "PVEDialogue");
            mPVEDialogueCached = new Dictionary<int, PVEDialogue>();
            // Two indexes over the same records. One is keyed by Idx. The other groups every
            // record, duplicates included, by the Type/DescType key used for random picks.
            mPVEDialogueKeyCached = new Dictionary<int, List<PVEDialogue>>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始化战斗文本表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                PVEDialogue curData = new PVEDialogue();
                curData.Serialize(ios);
                int key = PVEDialogue.GetKey(curData.Type, curData.DescType);
                if (!mPVEDialogueCached.ContainsKey(curData.Idx))
                    mPVEDialogueCached.Add(curData.Idx, curData);
                // Each list is created holding its first record, so a list in this index is never
                // empty.
                if (mPVEDialogueKeyCached.ContainsKey(key))
                    mPVEDialogueKeyCached[key].Add(curData);
                else
                    mPVEDialogueKeyCached.Add(key, new List<PVEDialogue>() { curData });
            }
        }
        else if (assets == TUtils.MDEncode("MapData"))
        {
            AddMd5Name(assets, "MapData");
            mMapDataCached = new Dictionary<int, MapData>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始化地图表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                MapData curData = new MapData();
                curData.Serialize(ios);
                if (!mMapDataCached.ContainsKey(curData.Idx))
                    mMapDataCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("Dialog"))
        {
            AddMd5Name(assets, "Dialog");
            mDialogCached = new Dictionary<int, Dialog>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始化对话表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                Dialog curData = new Dialog();
                curData.Serialize(ios);
                if (!mDialogCached.ContainsKey(curData.Idx))
                    mDialogCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("Recipe"))
        {
            AddMd5Name(assets, "Recipe");
            mRecipeCached = new Dictionary<int, Recipe>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始化配方表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                Recipe curData = new Recipe();
                curData.Serialize(ios);
                if (!mRecipeCached.ContainsKey(curData.Idx))
                    mRecipeCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("Item"))
        {
            AddMd5Name(assets, "Item");
            mItemCached = new Dictionary<int, Item>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始道具表:{0}条", count));
            for (int i = 0; i < count; i++)
            {
                Item curData = new Item();
                curData.Serialize(ios);
                if (!mItemCached.ContainsKey(curData.Idx))
                    mItemCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("AuxSkillLevel"))
        {
            AddMd5Name(assets, "AuxSkillLevel");
            mAuxSkillLevelCached = new Dictionary<int, AuxSkillLevel>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始AuxSkillLevel表:{0}项", count));
            int CachedKey;
            for (int i = 0; i < count; i++)
            {
                AuxSkillLevel curData = new AuxSkillLevel();
                curData.Serialize(ios);
                // Level and skill type combine into one key, so the same level can exist once per
                // skill type. GetAuxSkilleByCopy must build its key with the same GetCachedKey
                // call.
                CachedKey = AuxSkillLevel.GetCachedKey(curData.Level, curData.Type);

                if (!mAuxSkillLevelCached.ContainsKey(CachedKey))
                    mAuxSkillLevelCached.Add(CachedKey, curData);
            }
        }
        else if (assets == TUtils.MDEncode("MindTreeMap"))
        {
            AddMd5Name(assets, "MindTreeMap");
            mMindTreeMapCached = new Dictionary<int, MindTreeMap>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始秘境导图树表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                // One byte comes before every MindTreeMap record and is read and thrown away.
                // Without this read, each Serialize would start one byte early.
                ios.ReadByte();
                MindTreeMap curData = new MindTreeMap();
                curData.Serialize(ios);
                if (!mMindTreeMapCached.ContainsKey(curData.Idx))
                    mMindTreeMapCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("LobbyDialogue"))
        {
            AddMd5Name(assets, "LobbyDialogue");
            mLobbyDialogueCached = new Dictionary<string, LobbyDialogue>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始大厅对话表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                LobbyDialogue curData = new LobbyDialogue();
                curData.Serialize(ios);
                // Keyed by the Name string. Lookups must use the exact name, since dictionary
                // string keys are case-sensitive.
                if (!mLobbyDialogueCached.ContainsKey(curData.Name))
                    mLobbyDialogueCached.Add(curData.Name, curData);
            }
            
        }
        else if (assets == TUtils.MDEncode("Travel"))
        {
            AddMd5Name(assets, "Travel");
            mTravelCached = new Dictionary<int, Travel>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始游历表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                Travel curData = new Travel();
                curData.Serialize(ios);
                if (!mTravelCached.ContainsKey(curData.Idx))
                    mTravelCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("TravelEvent"))
        {
            AddMd5Name(assets, "TravelEvent");
            mTravelEventCached = new Dictionary<int, TravelEvent>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始TravelEvent表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                TravelEvent curData = new TravelEvent();
                curData.Serialize(ios);
                if (!mTravelEventCached.ContainsKey(curData.Idx))
                    mTravelEventCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("TravelSmallEvent"))
        {
            AddMd5Name(assets, "TravelSmallEvent");
            mTravelSmallEventCached = new Dictionary<int, TravelSmallEvent>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始TravelSmallEvent表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                TravelSmallEvent curData = new TravelSmallEvent();
                curData.Serialize(ios);
                if (!mTravelSmallEventCached.ContainsKey(curData.Idx))
                    mTravelSmallEventCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("SpellObtain"))
        {
            AddMd5Name(assets, "SpellObtain");
            mSpellObtainCached = new Dictionary<int, SpellObtain>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始技能获取表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                SpellObtain curData = new SpellObtain();
                curData.Serialize(ios);
                if (!mSpellObtainCached.ContainsKey(curData.Idx))
                    mSpellObtainCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("Sect"))
        {
            AddMd5Name(assets, "Sect");
            mSectCached = new Dictionary<Sect.SectType, Sect>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始门派表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                Sect curData = new Sect();
                curData.Serialize(ios);
                // Keyed by sect type, so the table holds at most one record per SectType value.
                if (!mSectCached.ContainsKey(curData.Type))
                    mSectCached.Add(curData.Type, curData);
            }
        }
        else if (assets == TUtils.MDEncode("Loot"))
        {
            AddMd5Name(assets, "Loot");
            mLootCached = new Dictionary<int, Loot>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始掉落表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                Loot curData = new Loot();
                curData.Serialize(ios);
                if (!mLootCached.ContainsKey(curData.Idx))
                    mLootCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("Pet"))
        {
            AddMd5Name(assets, "Pet");
            mPetCached = new Dictionary<int, Pet>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始灵宠表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                Pet curData = new Pet();
                curData.Serialize(ios);
                if (!mPetCached.ContainsKey(curData.Idx))
                    mPetCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("MapEvent"))
        {
            AddMd5Name(assets, "MapEvent");
            mMapEventCached = new Dictionary<int, MapEvent>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始地图事件表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                MapEvent curData = new MapEvent();
                curData.Serialize(ios);
                if (!mMapEventCached.ContainsKey(curData.Idx))
                    mMapEventCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("Cave"))
        {
            AddMd5Name(assets, "Cave");
            mCaveCached = new Dictionary<int, Cave>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始洞府表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                Cave curData = new Cave();
                curData.Serialize(ios);
                // Keyed by cave level rather than Idx.
                if (!mCaveCached.ContainsKey(curData.Level))
                    mCaveCached.Add(curData.Level, curData);
                // MaxCaveLevel only ever goes up here. It ends as the highest level read, or stays
                // at its earlier value if every level read is lower.
                if (Cave.MaxCaveLevel < curData.Level)
                    Cave.MaxCaveLevel = curData.Level;
            }
        }
        else if (assets == TUtils.MDEncode("SpellLevelUp"))
        {
            AddMd5Name(assets, "SpellLevelUp");
            mSpellLevelUpCached = new Dictionary<int, SpellLevelUp>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始技能升级表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                SpellLevelUp curData = new SpellLevelUp();
                curData.Serialize(ios);
                if (!mSpellLevelUpCached.ContainsKey(curData.Level))
                    mSpellLevelUpCached.Add(curData.Level, curData);
            }
        }
        else if (assets == TUtils.MDEncode("PetLevelUp"))
        {
            AddMd5Name(assets, "PetLevelUp");
            mPetLevelUpCached = new Dictionary<int, PetLevelUp>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始宠物升级表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                PetLevelUp curData = new PetLevelUp();
                curData.Serialize(ios);
                if (!mPetLevelUpCached.ContainsKey(curData.Level))
                    mPetLevelUpCached.Add(curData.Level, curData);
            }
        }
        else if (assets == TUtils.MDEncode("ErrorStatus"))
        {
            AddMd5Name(assets, "ErrorStatus");
            mErrorStatusCached = new Dictionary<int, ErrorStatus>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始ErrorStatus表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                ErrorStatus curData = new ErrorStatus();
                curData.Serialize(ios);
                if (!mErrorStatusCached.ContainsKey(curData.Idx))
                    mErrorStatusCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("GameConst"))
        {
            AddMd5Name(assets, "GameConst");
            mGameConstCached = new Dictionary<string, GameConst>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始GameConst表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                GameConst curData = new GameConst();
                curData.Serialize(ios);
                if (!mGameConstCached.ContainsKey(curData.Name))
                    mGameConstCached.Add(curData.Name, curData);
            }
        }
        else if (assets == TUtils.MDEncode("PropLevelUp"))
        {
            AddMd5Name(assets, "PropLevelUp");
            mPropLevelUpCached = new Dictionary<int, PropLevelUp>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始PropLevelUp表:{0}项", count));
            int CachedKey;
            for (int i = 0; i < count; i++)
            {
                PropLevelUp curData = new PropLevelUp();
                curData.Serialize(ios);
                // Level plus mType form the key. GetPropLevelUpByCopy must combine them with the
                // same GetCachedKey.
                CachedKey = PropLevelUp.GetCachedKey(curData.Level, curData.mType);
                if (!mPropLevelUpCached.ContainsKey(CachedKey))
                    mPropLevelUpCached.Add(CachedKey, curData);
            }
        }
        else if (assets == TUtils.MDEncode("Shop"))
        {
            AddMd5Name(assets, "Shop");
            mShopCached = new Dictionary<int, Shop>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始Shop表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                Shop curData = new Shop();
                curData.Serialize(ios);
                if (!mShopCached.ContainsKey(curData.Idx))
                    mShopCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("Commodity"))
        {
            AddMd5Name(assets, "Commodity");
            mCommodityCached = new Dictionary<int, Commodity>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始Commodity表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                Commodity curData = new Commodity();
                curData.Serialize(ios);
                if (!mCommodityCached.ContainsKey(curData.Idx))
                    mCommodityCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("PrestigeLevel"))
        {
            AddMd5Name(assets, "PrestigeLevel");
            mPrestigeLevelCached = new Dictionary<int, PrestigeLevel>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始PrestigeLevel表:{0}项", count));
            int CachedKey;
            for (int i = 0; i < count; i++)
            {
                PrestigeLevel curData = new PrestigeLevel();
                curData.Serialize(ios);
                // Level and prestige type form the key, built the same way in
                // GetPrestigeLevelByCopy.
                CachedKey = PrestigeLevel.getKey(curData.Level,curData.Type);
                if (!mPrestigeLevelCached.ContainsKey(CachedKey))
                    mPrestigeLevelCached.Add(CachedKey, curData);
            }
        }
        else if (assets == TUtils.MDEncode("PrestigeTask"))
        {
            AddMd5Name(assets, "PrestigeTask");
            mPrestigeTaskCached = new Dictionary<int, PrestigeTask>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始PrestigeTask表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                PrestigeTask curData = new PrestigeTask();
                curData.Serialize(ios);
                if (!mPrestigeTaskCached.ContainsKey(curData.Idx))
                    mPrestigeTaskCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("Tower"))
        {
            AddMd5Name(assets, "Tower");
            mTowerCached = new Dictionary<int, Tower>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始Tower表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                Tower curData = new Tower();
                curData.Serialize(ios);
                // Keyed by Order. GetTowerByCopy treats that value as the floor number.
                if (!mTowerCached.ContainsKey(curData.Order))
                    mTowerCached.Add(curData.Order, curData);
            }
        }
        else if (assets == TUtils.MDEncode("Achievement"))
        {
            AddMd5Name(assets, "Achievement");
            mAchievementCached = new Dictionary<int, Achievement>();
            Achievement.AchieveCout = new int[Achievement.AchieveCout.Length];
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始Achievement表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                Achievement curData = new Achievement();
                curData.Serialize(ios);
                if (!mAchievementCached.ContainsKey(curData.Idx))
                {
                    mAchievementCached.Add(curData.Idx, curData);
                    // Index 0 sums the Names count of every achievement. The entry at each type's
                    // index sums only that type. One achievement with 3 names adds 3 to both.
                    Achievement.AchieveCout[0] += curData.Names.Length;
                    // Casting MyAchieveType to int requires AchieveCout to have a slot for every
                    // AchieveType value. Otherwise this line throws.
                    Achievement.AchieveCout[(int) curData.MyAchieveType] += curData.Names.Length;
                }
            }
            // Types with a count of zero go to the error log, so types with no entries stand out
            // after loading.
            for (int i = 0; i < Achievement.AchieveCout.Length; i++)
            {
                if (Achievement.AchieveCout[i] > 0)
                {
                    TDebug.LogWarning(string.Format("成就类型：{0} 数量:{1}项",(Achievement.AchieveType)i, Achievement.AchieveCout[i])); 
                }else
                {
                    TDebug.LogError(string.Format("成就类型：{0} 数量:{1}项", (Achievement.AchieveType)i,  Achievement.AchieveCout[i]));
                }
            }
        }
        else if (assets == TUtils.MDEncode("AchieveReward"))
        {
            AddMd5Name(assets, "AchieveReward");
            mAchieveRewardCached = new Dictionary<int, AchieveReward>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始AchieveReward表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                AchieveReward curData = new AchieveReward();
                curData.Serialize(ios);
                if (!mAchieveRewardCached.ContainsKey(curData.Idx))
                    mAchieveRewardCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("BookSpell"))
        {
            AddMd5Name(assets, "BookSpell");
            mBookSpellCached = new Dictionary<int, BookSpell>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始BookSpell表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                BookSpell curData = new BookSpell();
                curData.Serialize(ios);
                if (!mBookSpellCached.ContainsKey(curData.Idx))
                    mBookSpellCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("HeadIcon"))
        {
            AddMd5Name(assets, "HeadIcon");
            mHeadIconCached = new Dictionary<int, HeadIcon>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始HeadIcon表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                HeadIcon curData = new HeadIcon();
                curData.Serialize(ios);
                if (!mHeadIconCached.ContainsKey(curData.Idx))
                    mHeadIconCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("Recharge"))
        {
            AddMd5Name(assets, "Recharge");
            mRechargeCached = new Dictionary<int, Recharge>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始Recharge表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                Recharge curData = new Recharge();
                curData.Serialize(ios);
                if (!mRechargeCached.ContainsKey(curData.Idx))
                    mRechargeCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("GuideStep"))
        {
            AddMd5Name(assets, "GuideStep");
            mGuideStepCached = new Dictionary<int, GuideStep>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始GuideStep表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                GuideStep curData = new GuideStep();
                curData.Serialize(ios);
                // Keyed by Step. Both guide lookups take the step number.
                if (!mGuideStepCached.ContainsKey(curData.Step))
                    mGuideStepCached.Add(curData.Step, curData);
            }
        }
        else if (assets == TUtils.MDEncode("Partner"))
        {
            AddMd5Name(assets, "Partner");
            mPartnerCached = new Dictionary<int, Partner>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始Partner表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                Partner curData = new Partner();
                curData.Serialize(ios);
                if (!mPartnerCached.ContainsKey(curData.Idx))
                    mPartnerCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("PartnerGroup"))
        {
            AddMd5Name(assets, "PartnerGroup");
            mPartnerGroupCached = new Dictionary<int, PartnerGroup>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始PartnerGroup表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                PartnerGroup curData = new PartnerGroup();
                curData.Serialize(ios);
                // Keyed by OpenLevel. GetPartnerGroupByCopy therefore takes a level, not an idx.
                if (!mPartnerGroupCached.ContainsKey(curData.OpenLevel))
                    mPartnerGroupCached.Add(curData.OpenLevel, curData);
            }
        }
        else if (assets == TUtils.MDEncode("PartnerEvent"))
        {
            AddMd5Name(assets, "PartnerEvent");
            mPartnerEventCached = new Dictionary<int, PartnerEvent>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始PartnerEvent表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                PartnerEvent curData = new PartnerEvent();
                curData.Serialize(ios);
                if (!mPartnerEventCached.ContainsKey(curData.Idx))
                    mPartnerEventCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("Child"))
        {
            AddMd5Name(assets, "Child");
            mChildCached = new Dictionary<int, Child>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始Child表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                Child curData = new Child();
                curData.Serialize(ios);
                if (!mChildCached.ContainsKey(curData.Idx))
                    mChildCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("Title"))
        {
            AddMd5Name(assets, "Title");
            mTitleCached = new Dictionary<int, Title>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始Title表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                Title curData = new Title();
                curData.Serialize(ios);
                if (!mTitleCached.ContainsKey(curData.Idx))
                    mTitleCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("LevelLimit"))
        {
            AddMd5Name(assets, "LevelLimit");
            mLevelLimitCached = new Dictionary<int, LevelLimit>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始LevelLimit表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                LevelLimit curData = new LevelLimit();
                curData.Serialize(ios);
                if (!mLevelLimitCached.ContainsKey(curData.Idx))
                    mLevelLimitCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("ChildEvent"))
        {
            AddMd5Name(assets, "ChildEvent");
            mChildEventCached = new Dictionary<int, ChildEvent>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始ChildEvent表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                ChildEvent curData = new ChildEvent();
                curData.Serialize(ios);
                if (!mChildEventCached.ContainsKey(curData.Idx))
                    mChildEventCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("ChildResult"))
        {
            AddMd5Name(assets, "ChildResult");
            mChildResultCached = new Dictionary<int, ChildResult>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始ChildResult表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                ChildResult curData = new ChildResult();
                curData.Serialize(ios);
                if (!mChildResultCached.ContainsKey(curData.Idx))
                    mChildResultCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("Formation"))
        {
            AddMd5Name(assets, "Formation");
            mFormationCached = new Dictionary<int, Formation>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始Formation表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                Formation curData = new Formation();
                curData.Serialize(ios);
                if (!mFormationCached.ContainsKey(curData.Idx))
                    mFormationCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("Rune"))
        {
            AddMd5Name(assets, "Rune");
            mRuneCached = new Dictionary<int, Rune>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始Rune表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                Rune curData = new Rune();
                curData.Serialize(ios);
                if (!mRuneCached.ContainsKey(curData.Idx))
                    mRuneCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("Soul"))
        {
            AddMd5Name(assets, "Soul");
            mSoulCached = new Dictionary<Soul.SoulType, Soul>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始Soul表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                Soul curData = new Soul();
                curData.Serialize(ios);
                // Keyed by SoulType, so the table holds one record per soul type.
                if (!mSoulCached.ContainsKey(curData.Type))
                    mSoulCached.Add(curData.Type, curData);
            }
        }
        else if (assets == TUtils.MDEncode("SoulBody"))
        {
            AddMd5Name(assets, "SoulBody");
            mSoulBodyCached = new Dictionary<int, SoulBody>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始SoulBody表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                SoulBody curData = new SoulBody();
                curData.Serialize(ios);
                if (!mSoulBodyCached.ContainsKey(curData.Idx))
                    mSoulBodyCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("ChildNature"))
        {
            AddMd5Name(assets, "ChildNature");
            mChildNatureCached = new Dictionary<int, ChildNature>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始ChildNature表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                ChildNature curData = new ChildNature();
                curData.Serialize(ios);
                if (!mChildNatureCached.ContainsKey(curData.Idx))
                    mChildNatureCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("ResourceMapEvent"))
        {
            AddMd5Name(assets, "ResourceMapEvent");
            mResourceMapEventCached = new Dictionary<int, ResourceMapEvent>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始ResourceMapEvent表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                ResourceMapEvent curData = new ResourceMapEvent();
                curData.Serialize(ios);
                if (!mResourceMapEventCached.ContainsKey(curData.Idx))
                    mResourceMapEventCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("FormationSoul"))
        {
            AddMd5Name(assets, "FormationSoul");
            mFormationSoulCached = new Dictionary<int, FormationSoul>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始FormationSoul表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                FormationSoul curData = new FormationSoul();
                curData.Serialize(ios);
                if (!mFormationSoulCached.ContainsKey(curData.Idx))
                    mFormationSoulCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("RulePos"))
        {
            AddMd5Name(assets, "RulePos");
            mRulePosCached = new Dictionary<int, RulePos>();
            // RulePos records are indexed by Idx and by the composite page/position key. A
            // repeated composite key keeps the first record and logs an error, but the later
            // record still goes into the Idx index.
            mRulePosKeyCached = new Dictionary<int, RulePos>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始RulePos表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                RulePos curData = new RulePos();
                curData.Serialize(ios);
                if (!mRulePosCached.ContainsKey(curData.Idx))
                    mRulePosCached.Add(curData.Idx, curData);
                // GetRulePosCopyByPosKey must build this key with the same GetRulePosKey(page,
                // position) order.
                var posKey = RulePos.GetRulePosKey(curData.Page, curData.Position);
                if(!mRulePosKeyCached.ContainsKey(posKey))
                    mRulePosKeyCached.Add(posKey, curData);
                else
                    TDebug.LogErrorFormat("RulePos已存在此posKey：{0}",posKey.ToString());
            }
        }
        else if (assets == TUtils.MDEncode("Rule"))
            {
            AddMd5Name(assets, "Rule");
            mRuleCached = new Dictionary<int, Rule>();
            // Rule records are indexed by Idx and by the Group/Page key. GetRuleCopyByPosKey
            // expects a key that callers have already built with Rule.GetRulePosKey(group, page).
            mRuleKeyCached = new Dictionary<int, Rule>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始Rule表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                Rule curData = new Rule();
                curData.Serialize(ios);
                if (!mRuleCached.ContainsKey(curData.Idx))
                    mRuleCached.Add(curData.Idx, curData);
                var ruleKey = Rule.GetRulePosKey(curData.Group, curData.Page);
                if(!mRuleKeyCached.ContainsKey(ruleKey))
                    mRuleKeyCached.Add(ruleKey, curData);
                else
                    TDebug.LogErrorFormat("Rule已存在此posKey：{0}",ruleKey.ToString());
            }
        }
        else if (assets == TUtils.MDEncode("RulePage"))
        {
            AddMd5Name(assets, "RulePage");
            mRulePageCached = new Dictionary<int, RulePage>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始RulePage表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                RulePage curData = new RulePage();
                curData.Serialize(ios);
                // Keyed by Page. GetRulePageByCopy looks up by page number.
                if (!mRulePageCached.ContainsKey(curData.Page))
                    mRulePageCached.Add(curData.Page, curData);
            }
        }
        else if (assets == TUtils.MDEncode("Camp"))
        {
            AddMd5Name(assets, "Camp");
            mCampCached=new Dictionary<Camp.CampType, Camp>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始Camp表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                Camp curData=new Camp();
                curData.Serialize(ios);
                // Keyed by CampType, so there is one camp per type.
                if(!mCampCached.ContainsKey(curData.MyType))
                    mCampCached.Add(curData.MyType, curData);
            }
        }
        else if(assets==TUtils.MDEncode("CampLevel"))
        {
            AddMd5Name(assets, "CampLevel");
            mCampLevelCached=new Dictionary<int, CampLevel>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始CampLevel表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                CampLevel curData=new CampLevel();
                curData.Serialize(ios);
                if(!mCampLevelCached.ContainsKey(curData.Idx))
                    mCampLevelCached.Add(curData.Idx,curData);
            }
        }
        else if (assets == TUtils.MDEncode("Festivity"))
        {
            AddMd5Name(assets, "Festivity");
            mFestivityCached=new Dictionary<int, Festivity>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始Festivity表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                Festivity curData = new Festivity();
                curData.Serialize(ios);
                if (!mFestivityCached.ContainsKey(curData.Idx))
                    mFestivityCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("SubFestivity"))
        {
            AddMd5Name(assets, "SubFestivity");
            mSubFestivityCached=new Dictionary<int, SubFestivity>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始SubFestivity表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                SubFestivity curData = new SubFestivity();
                curData.Serialize(ios);
                if (!mSubFestivityCached.ContainsKey(curData.Idx))
                    mSubFestivityCached.Add(curData.Idx, curData);
            }
        }
        else if(assets==TUtils.MDEncode("ChildLevelUp"))
        {
            AddMd5Name(assets, "ChildLevelUp");
            mChildLevelUpCached=new Dictionary<int, ChildLevelUp>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始ChildLevelUp表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                ChildLevelUp curData = new ChildLevelUp();
                curData.Serialize(ios);
                if (!mChildLevelUpCached.ContainsKey(curData.Level))
                    mChildLevelUpCached.Add(curData.Level, curData);
            }
        }
        else if(assets==TUtils.MDEncode("AvatarResult"))
        {
            AddMd5Name(assets, "AvatarResult");
            mAvatarResultCached=new Dictionary<int, AvatarResult>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始AvatarResult表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                AvatarResult curData = new AvatarResult();
                curData.Serialize(ios);
                // Keyed by Order, matching the order parameter of GetAvatarResultByCopy.
                if (!mAvatarResultCached.ContainsKey(curData.Order))
                    mAvatarResultCached.Add(curData.Order, curData);
            }
        }
        else if (assets == TUtils.MDEncode("Nimbus"))
        {
            AddMd5Name(assets, "Nimbus");
            mNimbusCached=new Dictionary<NimbusType, Nimbus>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始Nimbus表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                Nimbus curData = new Nimbus();
                curData.Serialize(ios);
                if (!mNimbusCached.ContainsKey(curData.Type))
                    mNimbusCached.Add(curData.Type, curData);
            }
        }
        else if(assets==TUtils.MDEncode("NimbusLevelUp"))
        {
            AddMd5Name(assets, "NimbusLevelUp");
            mNimbusLevelUpCached=new Dictionary<int, NimbusLevelUp>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始NimbusLevelUp表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                NimbusLevelUp curData = new NimbusLevelUp();
                curData.Serialize(ios);
                // Level is cast to int for the key. GetNimbusLevelUpFetcherByCopy looks up with a
                // plain int level.
                if (!mNimbusLevelUpCached.ContainsKey((int)curData.Level))
                    mNimbusLevelUpCached.Add((int)curData.Level, curData);
            }
        }
        else if (assets == TUtils.MDEncode("NimbusWorm"))
        {
            AddMd5Name(assets, "NimbusWorm");
            mNimbusWormCached=new Dictionary<int, NimbusWorm>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始NimbusWorm表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                NimbusWorm curData = new NimbusWorm();
                curData.Serialize(ios);
                if(!mNimbusWormCached.ContainsKey(curData.Idx))
                    mNimbusWormCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("ChildTower"))
        {
            AddMd5Name(assets, "ChildTower");
            mChildTowerCached = new Dictionary<int, ChildTower>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始ChildTower表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                ChildTower curData = new ChildTower();
                curData.Serialize(ios);
                // Keyed by Index, not Idx.
                if (!mChildTowerCached.ContainsKey(curData.Index))
                    mChildTowerCached.Add(curData.Index, curData);
            }
        }
        else if (assets == TUtils.MDEncode("God"))
        {
            AddMd5Name(assets, "God");
            mGodCached = new Dictionary<int, God>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始God表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                God curData = new God();
                curData.Serialize(ios);
                if (!mGodCached.ContainsKey(curData.Idx))
                    mGodCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("CrossProm"))
        {
            AddMd5Name(assets, "CrossProm");
            mCrossPromCached = new Dictionary<int, CrossProm>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始CrossProm表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                CrossProm curData = new CrossProm();
                curData.Serialize(ios);
                // The record builds its own key, and GetCrossPromByNoCopy expects callers to pass
                // a key built the same way.
                int key=curData.GetCrossPromKey();
                if (!mCrossPromCached.ContainsKey(key))
                    mCrossPromCached.Add(key, curData);
            }
        }
        else if (assets == TUtils.MDEncode("CrossMap"))
        {
            AddMd5Name(assets, "CrossMap");
            mCrossMapCached = new Dictionary<int, CrossMap>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始CrossMap表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                CrossMap curData = new CrossMap();
                curData.Serialize(ios);
                if (!mCrossMapCached.ContainsKey(curData.Idx))
                    mCrossMapCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("ServerSetting"))
        {
            AddMd5Name(assets, "ServerSetting");
            mServerSettingCached = new Dictionary<int, ServerSetting>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始ServerSetting表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                ServerSetting curData = new ServerSetting();
                curData.Serialize(ios);
                if (!mServerSettingCached.ContainsKey(curData.Idx))
                    mServerSettingCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("CrossGroup"))
        {
            AddMd5Name(assets, "CrossGroup");
            mCrossGroupCached = new Dictionary<int, CrossGroup>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始CrossGroup表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                CrossGroup curData = new CrossGroup();
                curData.Serialize(ios);
                if (!mCrossGroupCached.ContainsKey(curData.Idx))
                    mCrossGroupCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("EndlessRoad"))
        {
            AddMd5Name(assets, "EndlessRoad");
            mEndlessRoadCached = new Dictionary<int, EndlessRoad>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始EndlessRoad表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                EndlessRoad curData = new EndlessRoad();
                curData.Serialize(ios);
                if (!mEndlessRoadCached.ContainsKey(curData.Idx))
                    mEndlessRoadCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("EndlessMod"))
        {
            AddMd5Name(assets, "EndlessMod");
            mEndlessModCached = new Dictionary<int, EndlessMod>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("初始EndlessMod表:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                EndlessMod curData = new EndlessMod();
                curData.Serialize(ios);
                if (!mEndlessModCached.ContainsKey(curData.Idx))
                    mEndlessModCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("ReinLevel"))
        {
            AddMd5Name(assets, "ReinLevel");
            mReinLevelCached = new Dictionary<Sect.SectType, ReinLevel>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("ReinLevel:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                ReinLevel curData = new ReinLevel();
                curData.Serialize(ios);
                // Keyed by sect, so there is one ReinLevel per sect type.
                if (!mReinLevelCached.ContainsKey(curData.Sect))
                    mReinLevelCached.Add(curData.Sect, curData);
            }
        }
        else if (assets == TUtils.MDEncode("ReinTalent"))
        {
            AddMd5Name(assets, "ReinTalent");
            mReinTalentKeyCached = new Dictionary<int, ReinTalent>();
            mReinTalentCached = new Dictionary<int, ReinTalent>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("ReinTalent:{0}项", count));
            // Starts at -1, so an empty table makes max_rein_talent_layer 0.
            int maxTalentLayer = -1;
            for (int i = 0; i < count; i++)
            {
                ReinTalent curData = new ReinTalent();
                curData.Serialize(ios);
                if (curData.Layer> maxTalentLayer)
                    maxTalentLayer = curData.Layer;
                // The layer/position key feeds the by-layer lookups. The Idx index serves lookups
                // by id. A record can land in one index and be skipped by the other when only one
                // of its keys repeats.
                int key = ReinTalent.GetKey(curData.Layer, curData.Position);
                if (!mReinTalentKeyCached.ContainsKey(key))
                    mReinTalentKeyCached.Add(key, curData);
                if (!mReinTalentCached.ContainsKey(curData.Idx))
                    mReinTalentCached.Add(curData.Idx, curData);
            }
            // Stored as a layer count, not the highest layer. For example, layers 0 through 4 give
            // 5.
            GameConstUtils.max_rein_talent_layer = maxTalentLayer + 1;
        }
        else if (assets == TUtils.MDEncode("CreateBuilding"))
        {
            AddMd5Name(assets, "CreateBuilding");
            mCreateBuildingCached = new Dictionary<int, CreateBuilding>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("CreateBuilding:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                CreateBuilding curData = new CreateBuilding();
                curData.Serialize(ios);
                if (!mCreateBuildingCached.ContainsKey(curData.Idx))
                    mCreateBuildingCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("CreateLand"))
        {
            AddMd5Name(assets, "CreateLand");
            mCreateLandCached = new Dictionary<int, CreateLand>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("CreateLand:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                CreateLand curData = new CreateLand();
                curData.Serialize(ios);
                if (!mCreateLandCached.ContainsKey(curData.Idx))
                    mCreateLandCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("SageLevel"))
        {
            AddMd5Name(assets, "SageLevel");
            mSageLevelCached = new Dictionary<int, SageLevel>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("SageLevel:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                SageLevel curData = new SageLevel();
                curData.Serialize(ios);
                // Keyed by Sort. GetCanRewarderSageLevelNoCopy walks consecutive Sort values
                // through this dictionary.
                if (!mSageLevelCached.ContainsKey(curData.Sort))
                    mSageLevelCached.Add(curData.Sort, curData);
            }
        }
        else if (assets == TUtils.MDEncode("Companion"))
        {
            AddMd5Name(assets, "Companion");
            mCompanionCached = new Dictionary<int, Companion>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("Companion:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                Companion curData = new Companion();
                curData.Serialize(ios);
                if (!mCompanionCached.ContainsKey(curData.Idx))
                    mCompanionCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("CompanionLevel"))
        {
            AddMd5Name(assets, "CompanionLevel");
            mCompanionLevelCached = new Dictionary<int, CompanionLevel>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("CompanionLevel:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                CompanionLevel curData = new CompanionLevel();
                curData.Serialize(ios);
                // Keyed by Level. GetTargetCompanionLevelByCopy matches on Exp instead.
                if (!mCompanionLevelCached.ContainsKey(curData.Level))
                    mCompanionLevelCached.Add(curData.Level, curData);
            }
        }
        else if (assets == TUtils.MDEncode("CompanionEvent"))
        {
            AddMd5Name(assets, "CompanionEvent");
            mCompanionEventCached = new Dictionary<int, CompanionEvent>();
            int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("CompanionEvent:{0}项", count));
            for (int i = 0; i < count; i++)
            {
                CompanionEvent curData = new CompanionEvent();
                curData.Serialize(ios);
                if (!mCompanionEventCached.ContainsKey(curData.Idx))
                    mCompanionEventCached.Add(curData.Idx, curData);
            }
        }
        else if (assets == TUtils.MDEncode("SageBoss"))
        {
            AddMd5Name(assets, "SageBoss");
            mSageBossCached = new Dictionary<int, SageBoss>();
			int count = ios.ReadInt16();
            TDebug.LogWarning(string.Format("SageBoss:{0}项", count));
			for (int i = 0; i < count; i++)
			{
				SageBoss curData = new SageBoss();
				curData.Serialize(ios);
                if (!mSageBossCached.ContainsKey(curData.Idx))
                    mSageBossCached.Add(curData.Idx, curData);
			}
        }
    }
    #endregion
    #region HeroFetcher
    // Returns a new Hero built from the cached one, so callers can change it without touching the
    // cache. A missing id returns null. An empty table also triggers the game-data reset.
    public Hero GetHeroByCopy(int idx)
    {
        Hero retHero = null;
        if (mHeroCached.TryGetValue(idx, out retHero))
        {
            return new Hero(retHero);
        }
        else
        {
            TDebug.LogError(string.Format("Hero没有此Idx:{0},{1},{2}", idx, mHeroCached.Count.ToString(), ConfigCount.ToString()));
            // Only an empty table counts as missing game data. An unknown id in a loaded table
            // just logs and returns null.
            if (mHeroCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    #endregion

    #region HeroLevelUpFetcher
    public HeroLevelUp GetLevelUpByCopy(int level)
    {
        HeroLevelUp curValue = null;
        if (mHeroLevelUpCached.TryGetValue(level, out curValue))
        {
            return new HeroLevelUp(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("HeroLevelUp没有此等级:{0},{1},{2}", level, mHeroLevelUpCached.Count, ConfigCount));
            if (mHeroLevelUpCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }

    // Returns the shared cached instance. Any change a caller makes is seen by every later lookup
    // until the table reloads.
    public HeroLevelUp GetLevelUpByNoCopy(int level)
    {
        HeroLevelUp curValue = null;
        if (mHeroLevelUpCached.TryGetValue(level, out curValue))
        {
            return curValue;
        }
        else
        {
            TDebug.LogError(string.Format("HeroLevelUp没有此等级:{0},{1},{2}", level, mHeroLevelUpCached.Count, ConfigCount));
            if (mHeroLevelUpCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    /// <summary>
    /// 获取下一个解锁二级属性的等级
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public HeroLevelUp GetNextSoulNeedLv(int level)
    {
        // Returns the first entry, in dictionary enumeration order, whose level is at least the
        // given level and that has a SoulNeed entry. Returns null when none matches.
        foreach (var item in mHeroLevelUpCached)
        {
            if (item.Key >= level && item.Value.SoulNeed.Length > 0) return new HeroLevelUp(item.Value);
        }
        if (mHeroLevelUpCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return null;
    }
    #endregion 

    #region SpellFetcher
    public Spell GetSpellByCopy(int idx)
    {
        Spell curValue = null;
        if (mSpellCached.TryGetValue(idx, out curValue))
        {
            return new Spell(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("Spell没有此Idx:{0},{1},{2}", idx, mSpellCached.Count, ConfigCount));
            if (mSpellCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }

    // Returns the shared cached Spell, not a copy.
    public Spell GetSpellByNoCopy(int idx)
    {
        if (mSpellCached.ContainsKey(idx))
            return mSpellCached[idx];
        else
        {
            TDebug.LogError(string.Format("Spell没有此Idx:{0},{1},{2}", idx, mSpellCached.Count, ConfigCount));
            if (mSpellCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    #endregion

    #region EquipFetcher
    public Equip GetEquipByCopy(int idx)
    {
        Equip curValue = null;
        if (mEquipCached.TryGetValue(idx, out curValue))
        {
            return new Equip(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("Equip没有此Idx:{0},{1},{2}", idx, mEquipCached.Count, ConfigCount));
            if (mEquipCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    #endregion

    #region ItemFetcher
    public Item GetItemByCopy(int idx)
    {
        Item curValue = null;
        if (mItemCached.TryGetValue(idx, out curValue))
        {
            return new Item(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("Item没有此Idx:{0},{1},{2}", idx, mItemCached.Count, ConfigCount));
            if (mItemCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }

    // Copies every item. Returns null, not an empty list, when the table is empty.
    public List<Item> GetItemsAll()
    {
        List<Item> curItems = new List<Item>();
        foreach (KeyValuePair<int, Item> item in mItemCached)
        {
            curItems.Add(new Item(item.Value));
        }
        if (curItems.Count != 0)
        {
            return curItems;
        }
        else
        {
            
            if (mItemCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    #endregion

    #region PVEDialogueFetcher
    public PVEDialogue GetPVEDialogueByCopy(int idx)
    {
        PVEDialogue curValue = null;
        if (mPVEDialogueCached.TryGetValue(idx, out curValue))
        {
            return new PVEDialogue(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("PVEDialogue没有此Idx:{0},{1},{2}", idx, mPVEDialogueCached.Count, ConfigCount));
            if (mPVEDialogueCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }

    // Scans the whole Idx index on every call. GetPVEDialogueByTypeByCopyRandom uses the prebuilt
    // key index instead. Returns null when nothing matches.
    public List<PVEDialogue> GetPVEDialogueByTypeByCopy(PVELoggerType ty, int descType)
    {
        List<PVEDialogue> curValue = new List<PVEDialogue>();
        foreach (var item in mPVEDialogueCached)
        {
            if (item.Value.Type == ty && item.Value.DescType == descType)
                curValue.Add(new PVEDialogue(item.Value));
        }
        if (curValue.Count != 0)
        {
            return curValue;
        }
        else
        {
            TDebug.LogError(string.Format("PVEDialogue没有此Type:{0},descType:{1},{2},{3}", ty, descType, mPVEDialogueCached.Count, ConfigCount));
            if (mPVEDialogueCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }

    public PVEDialogue GetPVEDialogueByTypeByCopyRandom(PVELoggerType ty, int descType, bool isCopy)
    {
        int key = PVEDialogue.GetKey(ty, descType);
        if (mPVEDialogueKeyCached.ContainsKey(key))
        {
            // Random.Range with int arguments excludes the maximum, so the index stays within
            // 0..Count-1. The list always has at least one entry.
            var value = mPVEDialogueKeyCached[key][UnityEngine.Random.Range(0, mPVEDialogueKeyCached[key].Count)];
            // With isCopy false the shared cached record is returned.
            if (isCopy)
                return new PVEDialogue(value);
            return value;
        }
        else
        {
            // The empty check looks at the Idx index. Both indexes are filled from the same
            // records.
            TDebug.LogError(string.Format("PVEDialogue没有此Type:{0},descType:{1},{2},{3}", ty, descType, mPVEDialogueCached.Count, ConfigCount));
            if (mPVEDialogueCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    #endregion

    #region MapDataFetcher
    public MapData GetMapDataByCopy(int idx)
    {
        MapData curValue = null;
        if (mMapDataCached.TryGetValue(idx, out curValue))
        {
            return new MapData(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("MapData没有此Idx:{0},{1},{2}", idx, mMapDataCached.Count, ConfigCount));
            if (mMapDataCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }

    // Returns the shared cached GuideStep.
    public GuideStep GetGuideStepNoCopy(int step)
    {
        GuideStep curValue = null;
        if (mGuideStepCached.TryGetValue(step, out curValue))
        {
            return curValue;
        }
        TDebug.LogError(string.Format("GuideStep没有此Step:{0},{1},{2}", step, mGuideStepCached.Count, ConfigCount));
        if (mGuideStepCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return null;
    }

    public GuideStep GetGuideStepByCopy(int step)
    {
        GuideStep curValue = null;
        if (mGuideStepCached.TryGetValue(step, out curValue))
        {
            return new GuideStep(curValue);
        }
        TDebug.LogError(string.Format("GuideStep没有此Step:{0},{1},{2}", step, mGuideStepCached.Count, ConfigCount));
        if (mGuideStepCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return null;
    }
    // Returns shared instances and never triggers a reset. An empty table or an unused type gives
    // an empty list.
    public List<MapData> GetMapDataListNoCopy(MapData.MapType mapType)
    {
        List<MapData> retValue = new List<MapData>();
        foreach (var item in mMapDataCached)
        {
            if (item.Value != null && mapType == item.Value.Type)
            {
                retValue.Add(item.Value);
            }
        }
        return retValue;
    }
    #endregion

    #region DialogFetcher
    public Dialog GetDialogByCopy(int idx)
    {
        Dialog curValue = null;
        if (mDialogCached.TryGetValue(idx, out curValue))
        {
            return new Dialog(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("Dialog没有此Idx:{0},{1},{2}", idx, mDialogCached.Count, ConfigCount));
            if (mDialogCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    #endregion

    #region RecipeFetcher
    public Recipe GetRecipeByCopy(int idx)
    {
        Recipe curValue = null;
        if (mRecipeCached.TryGetValue(idx, out curValue))
        {
            return new Recipe(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("Recipe没有此Idx:{0},{1},{2}", idx, mRecipeCached.Count, ConfigCount));
            if (mRecipeCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }

    public List<Recipe> GetRecipeAll(AuxSkillLevel.SkillType type, int level, Sect.SectType sect)
    {
        List<Recipe> recivelist = new List<Recipe>();
        foreach (var item in mRecipeCached)
        {
            // Both enums are compared by their int values, so SkillType and the recipe's Type must
            // share numbering.
            if ((int)item.Value.Type == (int)type && item.Value.SkillLevel == level)
            {
                // A recipe whose Sect is None counts for every sect. Otherwise it must match the
                // requested sect.
                if (item.Value.Sect == Sect.SectType.None || sect == item.Value.Sect)
                {
                    recivelist.Add(new Recipe(item.Value));
                }
            }
        }
        if (recivelist.Count != 0)
        {
            return recivelist;
        }
        else
        {
            TDebug.LogError(String.Format("未找到Type:{0}，Level:{1}的配方,{2},{3}", type, level, mRecipeCached.Count, ConfigCount));
            if (mRecipeCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    #endregion

    #region AuxSkillLevelFetcher
    public AuxSkillLevel GetAuxSkilleByCopy(int level, AuxSkillLevel.SkillType type)
    {
        AuxSkillLevel ASL = null;
        // Must build the key the same way as Init, with GetCachedKey(level, type).
        int key = AuxSkillLevel.GetCachedKey(level, type);
        if (mAuxSkillLevelCached.TryGetValue(key, out ASL))
        {
            return new AuxSkillLevel(ASL);
        }
        else
        {
            TDebug.LogError(String.Format("AuxSkillLevel没有此level:{0},Type:{1},{2},{3}", level, type, mAuxSkillLevelCached.Count, ConfigCount));
            if (mAuxSkillLevelCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    #endregion

    #region TravelFetcher
    // Returns copies. Returns null when the table is empty.
    public List<Travel> GetTravelList()
    {
        List<Travel> curValue = new List<Travel>();
        foreach (var item in mTravelCached)
        {
            curValue.Add(new Travel(item.Value));
        }
        if (curValue.Count != 0)
        {
            return curValue;
        }
        else
        {
            TDebug.LogError(string.Format("Travel表为空"));
            if (mTravelCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }

    public Travel GetTravelByCopy(int idx)
    {
        Travel curValue = null;
        if (mTravelCached.TryGetValue(idx, out curValue))
        {
            return new Travel(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("Travel没有此Travel:{0},{1},{2}", idx, mTravelCached.Count, ConfigCount));
            if (mTravelCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    #endregion

    #region TravelEventFetcher
    public TravelEvent GetTravelEventByCopy(int id)
    {
        TravelEvent curValue = null;
        if (mTravelEventCached.TryGetValue(id, out curValue))
        {
            return new TravelEvent(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("TravelEvent没有此id:{0},{1},{2}", id, mTravelEventCached.Count, ConfigCount));
            if (mTravelEventCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    #endregion

    #region TravelSmallEventFetcher
    public TravelSmallEvent GetTravelSmallEventByCopy(int id)
    {
        TravelSmallEvent curValue = null;
        if (mTravelSmallEventCached.TryGetValue(id, out curValue))
        {
            return new TravelSmallEvent(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("TravelSmallEvent没有此id:{0},{1},{2}", id, mTravelSmallEventCached.Count, ConfigCount));
            if (mTravelSmallEventCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    #endregion

    #region MiracleMapFetcher
    public MindTreeMap GetMindTreeMapByCopy(int id)
    {
        MindTreeMap curValue = null;
        if (mMindTreeMapCached.TryGetValue(id, out curValue))
        {
            return new MindTreeMap(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("MindTreeMap没有此id:{0},{1},{2}", id, mMindTreeMapCached.Count, ConfigCount));
            if (mMindTreeMapCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }

    #endregion

    #region LobbyDialogueFetcher
    public LobbyDialogue GetLobbyDialogueByCopy(string key)
    {
        LobbyDialogue curValue = null;
        if (mLobbyDialogueCached.TryGetValue(key, out curValue))
        {
            return new LobbyDialogue(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("LobbyDialogue没有此key:{0},{1},{2}", key, mLobbyDialogueCached.Count, ConfigCount));
            if (mLobbyDialogueCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }

    // Returns only the Describe text. A missing key yields string.Empty instead of null.
    public string GetLobbyDialogStrNoCopy(string key)
    {
        LobbyDialogue curValue = null;
        if (mLobbyDialogueCached.TryGetValue(key, out curValue))
        {
            return curValue.Describe;
        }
        else
        {
            TDebug.LogError(string.Format("LobbyDialogue没有此key:{0},{1},{2}", key, mLobbyDialogueCached.Count, ConfigCount));
            if (mLobbyDialogueCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return string.Empty;
        }
    }
    #endregion

    #region SpellObtainFetcher
    public SpellObtain GetSpellObtainByCopy(int id)
    {
        SpellObtain SpellObtain = null;

        if (mSpellObtainCached.TryGetValue(id, out SpellObtain))
        {
            return new SpellObtain(SpellObtain);
        }
        else
        {
            TDebug.LogError(string.Format("SpellObtain没有此id:{0},{1},{2}", id, mSpellObtainCached.Count, ConfigCount));
            if (mSpellObtainCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    #endregion

    #region SectFetcher
    public Sect GetSectByCopy(Sect.SectType sectType)
    {
        Sect curValue = null;
        if (mSectCached.TryGetValue(sectType, out curValue))
        {
            return new Sect(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("Sect没有此key:{0},{1},{2}", sectType.ToString(), mSectCached.Count, ConfigCount));
            if (mSectCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }

    // Leaves out the SectType.None record. Returns null if no other sect is loaded.
    public List<Sect> GetAllSect()
    {
        List<Sect> curValue = new List<Sect>();
        foreach (var item in mSectCached)
        {
            if (item.Value.Type != Sect.SectType.None)
            {
                curValue.Add(new Sect(item.Value));
            }
        }
        if (curValue.Count != 0)
        {
            return curValue;
        }
        else
        {
            TDebug.LogError(string.Format("Sect表为空"));
            if (mSectCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    #endregion

    #region LootFetcher
    public Loot GetLootByCopy(int id)
    {
        Loot curValue = null;
        if (mLootCached.TryGetValue(id, out curValue))
        {
            return new Loot(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("Loot没有此id:{0},{1},{2}", id, mLootCached.Count, ConfigCount));
            if (mLootCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    #endregion

    #region PetFetcher
    public Pet GetPetByCopy(int id)
    {
        Pet curValue = null;
        if (mPetCached.TryGetValue(id, out curValue))
        {
            return new Pet(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("Pet没有此id:{0},{1},{2}", id, mPetCached.Count, ConfigCount));
            if (mPetCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    #endregion

    #region MapEventFetcher
    public MapEvent GetMapEventByCopy(int id)
    {
        MapEvent curValue = null;
        if (mMapEventCached.TryGetValue(id, out curValue))
        {
            return new MapEvent(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("MapEvent没有此id:{0},{1},{2}", id, mMapEventCached.Count, ConfigCount));
            if (mMapEventCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }

    // Returns the shared cached MapEvent.
    public MapEvent GetMapEventByNoCopy(int id)
    {
        MapEvent curValue = null;
        if (mMapEventCached.TryGetValue(id, out curValue))
        {
            return curValue;
        }
        else
        {
            TDebug.LogError(string.Format("MapEvent没有此id:{0},{1},{2}", id, mMapEventCached.Count, ConfigCount));
            if (mMapEventCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    #endregion

    #region CaveFetcher
    public Cave GetCaveByCopy(int level)
    {
        Cave curValue = null;
        if (mCaveCached.TryGetValue(level, out curValue))
        {
            return new Cave(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("Cave没有此Level:{0},{1},{2}", level, mCaveCached.Count, ConfigCount));
            if (mCaveCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }

    // Returns shared instances. An empty list comes with a reset request.
    public List<Cave> GetCaveListNoCopy()
    {
        List<Cave> curValue = new List<Cave>();
        foreach (var item in mCaveCached)
        {
            curValue.Add(item.Value);
        }

        if (mCaveCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }

        return curValue;
    }
    #endregion

    #region SpellLevelUpFetcher
    public SpellLevelUp GetSpellLevelUpByCopy(int level)
    {
        SpellLevelUp curValue = null;
        if (mSpellLevelUpCached.TryGetValue(level, out curValue))
        {
            return new SpellLevelUp(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("SpellLevelUp没有此Level:{0},{1},{2}", level, mSpellLevelUpCached.Count, ConfigCount));
            if (mSpellLevelUpCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    #endregion

    #region PetLevelUpFetcher
    public PetLevelUp GetPetLevelUpByCopy(int level)
    {
        PetLevelUp curValue = null;
        if (mPetLevelUpCached.TryGetValue(level, out curValue))
        {
            return new PetLevelUp(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("PetLevelUp没有此Level:{0},{1},{2}", level, mPetLevelUpCached.Count, ConfigCount));
            if (mPetLevelUpCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    #endregion

    #region ErrorStatusFetcher
    public ErrorStatus GetErrorStatusByCopy(int idx)
    {
        ErrorStatus curValue = null;
        if (mErrorStatusCached.TryGetValue(idx, out curValue))
        {
            return new ErrorStatus(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("ErrorStatus没有此Idx:{0},{1},{2}", idx, mErrorStatusCached.Count, ConfigCount));
            if (mErrorStatusCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    #endregion

    #region GameConstFetcher
    public GameConst GetGameConstNoCopy(string key)
    {
        // A null cache returns null before any logging or reset.
        GameConst curValue = null; if (mGameConstCached == null)
            return null;

        if (mGameConstCached.TryGetValue(key, out curValue))
        {
            return curValue;
        }

        // A missing constant is logged as a warning, not an error.
        TDebug.LogWarning(string.Format("GameConst没有此key:{0}", key));
        if (mGameConstCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return null;
    }
    #endregion

    #region PropLevelUpFetcher
    public PropLevelUp GetPropLevelUpByCopy(int level, PropLevelUp.PropLevelType type)
    {
        PropLevelUp curValue = null;
        // Key built with the same GetCachedKey(level, type) used when loading.
        int key = PropLevelUp.GetCachedKey(level, type);
        if (mPropLevelUpCached.TryGetValue(key, out curValue))
        {
            return new PropLevelUp(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("PropLevelUp没有此key:{0},Type:{1},{2},{3}", level, type, mPropLevelUpCached.Count, ConfigCount));
            if (mPropLevelUpCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    #endregion

    #region ShopFetcher
    public Shop GetShopByCopy(int idx)
    {
        Shop curValue = null;
        if (mShopCached.TryGetValue(idx, out curValue))
        {
            return new Shop(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("Shop没有此Idx:{0},{1},{2}", idx, mShopCached.Count, ConfigCount));
            if (mShopCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    #endregion

    #region CommodityFetcher
    public Commodity GetCommodityByCopy(int idx)
    {
        Commodity curValue = null;
        if (mCommodityCached.TryGetValue(idx, out curValue))
        {
            return new Commodity(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("Commodity没有此Idx:{0},{1},{2}", idx, mCommodityCached.Count, ConfigCount));
            if (mCommodityCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    #endregion

    #region PrestigeLevelFetcher
    public PrestigeLevel GetPrestigeLevelByCopy(int level, PrestigeLevel.PrestigeType ty)
    {
        PrestigeLevel curValue = null;
        // Key built with the same getKey(level, type) used when loading. The error log prints the
        // combined key, not level and type separately.
        int key = PrestigeLevel.getKey(level, ty);
        if (mPrestigeLevelCached.TryGetValue(key, out curValue))
        {
            return new PrestigeLevel(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("PrestigeLevel没有此key:{0},{1},{2}", key, mPrestigeLevelCached.Count, ConfigCount));
            if (mPrestigeLevelCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    #endregion

    #region PrestigeTaskFetcher
    public PrestigeTask GetPrestigeTaskByCopy(int idx)
    {
        PrestigeTask curValue = null;
        if (mPrestigeTaskCached.TryGetValue(idx, out curValue))
        {
            return new PrestigeTask(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("PrestigeTask没有此Idx:{0},{1},{2}", idx, mPrestigeTaskCached.Count, ConfigCount));
            if (mPrestigeTaskCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    #endregion 

    #region TowerFetcher
    public Tower GetTowerByCopy(int floorNum)
    {
        Tower curValue = null;
        if (mTowerCached.TryGetValue(floorNum, out curValue))
        {
            return new Tower(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("Tower没有此floorNum:{0},{1},{2}", floorNum, mTowerCached.Count, ConfigCount));
            if (mTowerCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }

    // Towers with SpeReward above zero, returned as shared instances.
    public List<Tower> GetSpeRewardTowersNoCopy()
    {
        List<Tower> towers = new List<Tower>();
        foreach (var item in mTowerCached)
        {
            if (item.Value.SpeReward > 0)
            {
                towers.Add(item.Value);
            }
        }
        if (mTowerCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return towers;
    }
    #endregion 

    #region AchievementFetcher
    public List<Achievement> GetAchievementsByCopy(Achievement.AchieveType type)
    {
        List<Achievement> achieveList = new List<Achievement>();
        foreach (var item in mAchievementCached)
        {
            if (item.Value.MyAchieveType == type)
            {
                achieveList.Add(new Achievement(item.Value));
            }
        }

        if (mAchievementCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }

        return achieveList;
    }

    // Unlike the AchieveType overload, this one adds the shared cached instances, not copies.
    public List<Achievement> GetAchievementsByCopy(Achievement.AchieveSubType type)
    {
        List<Achievement> achieveList = new List<Achievement>();
        foreach (var item in mAchievementCached)
        {
            if (item.Value.SubType == type)
            {
                achieveList.Add(item.Value);
            }
        }

        if (mAchievementCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }

        return achieveList;
    }


    public Achievement GetAchievementByCopy(int idx)
    {
        Achievement achievement = null;
        if (mAchievementCached.TryGetValue(idx, out achievement))
        {
            return new Achievement(achievement);
        }
        else
        {
            TDebug.LogError(string.Format("Achievement没有此idx:{0},{1},{2}", idx, mAchievementCached.Count, ConfigCount));
            if (mAchievementCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    #endregion

    #region AchieveRewardFetcher
    public AchieveReward GetAchieveRewardByCopy(int point)
    {
        AchieveReward curValue = null;
        if (mAchieveRewardCached.TryGetValue(point, out curValue))
        {
            return new AchieveReward(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("AchievementReward没有此point:{0},{1},{2}", point, mAchieveRewardCached.Count, ConfigCount));
            if (mAchieveRewardCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }

    // Shared instances in dictionary enumeration order.
    public List<AchieveReward> GetAchieveRewardAllByNoCopy()
    {
        List<AchieveReward> value = new List<AchieveReward>();
        foreach (var item in mAchieveRewardCached)
        {
            value.Add(item.Value);
        }

        if (mAchieveRewardCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return value;
    }
    #endregion 

    #region BookSpellFetcher
    public BookSpell GetBookSpellByCopy(int idx)
    {
        BookSpell curValue = null;
        if (mBookSpellCached.TryGetValue(idx, out curValue))
        {
            return new BookSpell(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("BookSpell没有此idx:{0},{1},{2}", idx, mBookSpellCached.Count, ConfigCount));
            if (mBookSpellCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }

    public BookSpell GetBookSpellByNoCopy(int idx)
    {
        if (mBookSpellCached.ContainsKey(idx))
        {
            return mBookSpellCached[idx];
        }
        else
        {
            TDebug.LogError(string.Format("BookSpell没有此idx:{0},{1},{2}", idx, mBookSpellCached.Count, ConfigCount));
            if (mBookSpellCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    #endregion

    #region HeadIconFetcher
    public HeadIcon GetHeadIconByCopy(int idx)
    {
        HeadIcon curValue = null;
        if (mHeadIconCached.TryGetValue(idx, out curValue))
        {
            return new HeadIcon(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("HeadIcon没有此idx:{0},{1},{2}", idx, mHeadIconCached.Count, ConfigCount));
            if (mHeadIconCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    #endregion

    #region RechargeFetcher
    // Returns a copy of the first record of type Month in enumeration order.
    public Recharge GetMonthRechargeByCopy()
    {
        foreach (var item in mRechargeCached)
        {
            if (item.Value.Type == Recharge.RechargeType.Month)
            {
                return new Recharge(item.Value);
            }
        }

        TDebug.LogError(string.Format("Recharge没有月卡信息"));
        if (mRechargeCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return null;
    }

    // Every record except Month ones, copied. Returns null when none remain.
    public List<Recharge> GetRechargesByCopy()
    {
        List<Recharge> curValue = new List<Recharge>();
        foreach (var item in mRechargeCached)
        {
            if (item.Value.Type != Recharge.RechargeType.Month)
            {
                curValue.Add(new Recharge(item.Value));
            }
        }

        if (mRechargeCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        if (curValue.Count > 0)
        {
            return curValue;
        }
        else
        {
            return null;
        }

    }

    public Recharge GetRechargeByCopy(int idx)
    {
        Recharge curValue = null;
        if (mRechargeCached.TryGetValue(idx, out curValue))
        {
            return new Recharge(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("Recharge没有此idx:{0},{1},{2}", idx, mRechargeCached.Count, ConfigCount));
            if (mRechargeCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }

    // Returns the shared cached instance of the first record whose Name equals the argument.
    public Recharge GetRechargeByName(string name)
    {
        Recharge curValue = null;
        foreach (var item in mRechargeCached.Values)
        {
            if (item.Name.Equals(name))
            {
                return item;
            }
        }
        TDebug.LogError(string.Format("Recharge没有此name:{0},{1},{2}", name, mRechargeCached.Count, ConfigCount));
        if (mRechargeCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return null;
    }
    
    // Returns the shared cached instance. A missing id never triggers a reset, even on an empty
    // table.
    public Recharge GetRechargeByProductIdCopy(string productId){
        foreach (var item in mRechargeCached)
        {
            if (item.Value.ProductID == productId)
            {
                return item.Value;
            }
        }
        TDebug.LogError(string.Format("Recharge没有此productId:{0}", productId));
        return null;
    }
    #endregion 
    #region PartnerFetcher
    public Partner GetPartnerByCopy(int idx)
    {
        Partner curValue = null;
        if (mPartnerCached.TryGetValue(idx, out curValue))
        {
            return new Partner(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("Partner没有此idx:{0},{1},{2}", idx, mPartnerCached.Count, ConfigCount));
            if (mPartnerCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    #endregion
    #region PartnerGroupFetcher
    // The argument is matched against OpenLevel, the key used when loading.
    public PartnerGroup GetPartnerGroupByCopy(int level)
    {
        PartnerGroup curValue = null;
        if (mPartnerGroupCached.TryGetValue(level, out curValue))
        {
            return new PartnerGroup(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("PartnerGroup没有此idx:{0},{1},{2}", level, mPartnerGroupCached.Count, ConfigCount));
            if (mPartnerGroupCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    #endregion
    #region PartnerEventFetcher
    public PartnerEvent GetPartnerEventByCopy(int idx)
    {
        PartnerEvent curValue = null;
        if (mPartnerEventCached.TryGetValue(idx, out curValue))
        {
            return new PartnerEvent(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("PartnerEvent没有此idx:{0},{1},{2}", idx, mPartnerEventCached.Count, ConfigCount));
            if (mPartnerEventCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }

    #endregion
    #region ChildFetcher
    public Child GetChildByCopy(int idx)
    {
        Child curValue = null;
        if (mChildCached.TryGetValue(idx, out curValue))
        {
            return new Child(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("RelationShips没有此idx:{0},{1},{2}", idx, mChildCached.Count, ConfigCount));
            if (mChildCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    // Copies every child. Returns null when the table is empty.
    public List<Child> GetChildAllByCopy()
    {
        List<Child> curValue = new List<Child>();
        Child cur = null;
        foreach (var item in mChildCached)
        {
            cur = new Child(item.Value);
            curValue.Add(cur);
        }
        if (mChildCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        if (curValue.Count > 0)
        {
            return curValue;
        }
        else
        {
            return null;
        }

    }
    #endregion
    #region TitleFetcher
    public Title GetTitleByCopy(int idx)
    {
        Title curValue = null;
        if (mTitleCached.TryGetValue(idx, out curValue))
        {
            return new Title(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("Title没有此idx:{0},{1},{2}", idx, mTitleCached.Count, ConfigCount));
            if (mTitleCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    #endregion
    #region LevelLimitFetcher
    public LevelLimit GetLevelLimitByCopy(int idx)
    {
        LevelLimit curValue = null;
        if (mLevelLimitCached.TryGetValue(idx, out curValue))
        {
            return new LevelLimit(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("LevelLimit没有此idx:{0},{1},{2}", idx, mLevelLimitCached.Count, ConfigCount));
            if (mLevelLimitCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    #endregion
    #region ChildEventFetcher
    public ChildEvent GetChildEventByCopy(int idx)
    {
        ChildEvent curValue = null;
        if (mChildEventCached.TryGetValue(idx, out curValue))
        {
            return new ChildEvent(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("ChildEvent没有此idx:{0},{1},{2}", idx, mChildEventCached.Count, ConfigCount));
            if (mChildEventCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }

    #endregion
    #region ChildResultFetcher
    public ChildResult GetChildResultByCopy(int idx)
    {
        ChildResult curValue = null;
        if (mChildResultCached.TryGetValue(idx, out curValue))
        {
            return new ChildResult(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("ChildResult没有此idx:{0},{1},{2}", idx, mChildResultCached.Count, ConfigCount));
            if (mChildResultCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }

    #endregion
    #region ChildNatureFetcher
    public ChildNature GetChildNatureByCopy(int idx)
    {
        ChildNature curValue = null;
        if (mChildNatureCached.TryGetValue(idx, out curValue))
        {
            return new ChildNature(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("ChildNature没有此idx:{0},{1},{2}", idx, mChildNatureCached.Count, ConfigCount));
            if (mChildNatureCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    #endregion
    #region FormationFetcher
    public Formation GetFormationByCopy(int idx)
    {
        Formation curValue = null;
        if (mFormationCached.TryGetValue(idx, out curValue))
        {
            return new Formation(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("Formation没有此idx:{0},{1},{2}", idx, mFormationCached.Count, ConfigCount));
            if (mFormationCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    #endregion
    #region RuneFetcher
    public Rune GetRuneByCopy(int idx)
    {
        Rune curValue = null;
        if (mRuneCached.TryGetValue(idx, out curValue))
        {
            return new Rune(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("Rune没有此idx:{0},{1},{2}", idx, mRuneCached.Count, ConfigCount));
            if (mRuneCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }

    public Rune GetRuneByNoCopy(int idx)
    {
        Rune curValue = null;
        if (mRuneCached.TryGetValue(idx, out curValue))
        {
            return curValue;
        }
        else
        {
            TDebug.LogError(string.Format("Rune没有此idx:{0},{1},{2}", idx, mRuneCached.Count, ConfigCount));
            if (mRuneCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    #endregion
    #region SoulFetcher
    public Soul GetSoulByCopy(Soul.SoulType soulType)
    {
        Soul curValue = null;
        if (mSoulCached.TryGetValue(soulType, out curValue))
        {
            return new Soul(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("Soul没有此soulType:{0},{1},{2}", soulType, mSoulCached.Count, ConfigCount));
            if (mSoulCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }

    public Soul GetSoulByNoCopy(Soul.SoulType soulType)
    {
        Soul curValue = null;
        if (mSoulCached.TryGetValue(soulType, out curValue))
        {
            return curValue;
        }
        else
        {
            TDebug.LogError(string.Format("Soul没有此soulType:{0},{1},{2}", soulType, mSoulCached.Count, ConfigCount));
            if (mSoulCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    #endregion

    #region SoulBodyFetcher
    public SoulBody GetSoulBodyByCopy(int idx)
    {
        SoulBody curValue = null;
        if (mSoulBodyCached.TryGetValue(idx, out curValue))
        {
            return new SoulBody(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("SoulBody没有此idx:{0},{1},{2}", idx, mSoulBodyCached.Count, ConfigCount));
            if (mSoulBodyCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }

    // Copies of the bodies of the given class type. An empty list is possible while the table is
    // loaded.
    public List<SoulBody> GetSoulBodyListByCopy(SoulBody.ClassType type)
    {
        List<SoulBody> value = new List<SoulBody>();
        SoulBody cur = null;
        foreach (var item in mSoulBodyCached)
        {
            if (item.Value.MClassType == type)
            {
                cur = new SoulBody(item.Value);
                value.Add(cur);
            }          
        }
        if (mSoulBodyCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return value;
    }
    #endregion

    #region ResourceMapEventFetcher
    public ResourceMapEvent GetResourceMapEventByCopy(int idx)
    {
        ResourceMapEvent curValue = null;
        if (mResourceMapEventCached.TryGetValue(idx, out curValue))
        {
            return new ResourceMapEvent(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("ResourceMapEvent没有此idx:{0},{1},{2}", idx, mResourceMapEventCached.Count, ConfigCount));
            if (mResourceMapEventCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }

    #endregion

    #region FormationSoulFetcher
    public FormationSoul GetFormationSoulByCopy(int idx)
    {
        FormationSoul curValue = null;
        if (mFormationSoulCached.TryGetValue(idx, out curValue))
        {
            return new FormationSoul(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("FormationSoul没有此idx:{0},{1},{2}", idx, mFormationSoulCached.Count, ConfigCount));
            if (mFormationSoulCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }

    // Returns null, not an empty list, when nothing is loaded.
    public List<FormationSoul> GetFormationSoulAll()
    {
        List<FormationSoul> value = new List<FormationSoul>();
        FormationSoul cur = null;
        foreach (var item in mFormationSoulCached)
        {
            cur = new FormationSoul(item.Value);
            value.Add(cur);
        }
        if (mFormationSoulCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        if (value.Count > 0)
        {
            return value;
        }
        else
        {
            return null;
        }
    }

    // Copies the entries for which FormationSoul.CanActive accepts the given soul counts.
    public List<FormationSoul> GetFormationSoulActive(Dictionary<Soul.SoulType, int> souldDic)
    {
        List<FormationSoul> value = new List<FormationSoul>();
        FormationSoul cur = null;
        foreach (var item in mFormationSoulCached)
        {
            if (FormationSoul.CanActive(item.Value, souldDic))
            {
                cur = new FormationSoul(item.Value);
                value.Add(cur);
            }
        }
        if (mFormationSoulCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return value;
    }
    #endregion

    #region RuleFetcher
    public RulePage GetRulePageByCopy(int page)
    {
        RulePage curValue = null;
        if (mRulePageCached.TryGetValue(page, out curValue))
        {
            return new RulePage(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("RulePage没有此page:{0},{1},{2}", page, mRulePageCached.Count, ConfigCount));
            if (mRulePageCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }

    // Copies every page. The list is empty when the table is empty.
    public List<RulePage> GetAllRulePageByCopy()
    {
        var retList = new List<RulePage>();
        foreach (var item in mRulePageCached)
        {
            retList.Add(new RulePage(item.Value));
        }
        if (mRulePageCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return retList;
    }
    #endregion 

    #region RulePosFetcher
    public RulePos GetRulePosByCopy(int idx)
    {
        RulePos curValue = null;
        if (mRulePosCached.TryGetValue(idx, out curValue))
        {
            return new RulePos(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("RulePos没有此idx:{0},{1},{2}", idx, mRulePosCached.Count, ConfigCount));
            if (mRulePosCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }

    // The posKey comes from GetRulePosKey(page, position), the same function used when loading.
    public RulePos GetRulePosCopyByPosKey(int page, int position)
    {
        RulePos curValue = null;
        int key = RulePos.GetRulePosKey(page, position);
        if (mRulePosKeyCached.TryGetValue(key, out curValue))
        {
            return new RulePos(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("RulePos没有此posKey:{0},{1},{2}", key, mRulePosKeyCached.Count, ConfigCount));
            if (mRulePosKeyCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    #endregion 

    #region Rulefetcher
    public Rule GetRuleByCopy(int idx)
    {
        Rule curValue = null;
        if (mRuleCached.TryGetValue(idx, out curValue))
        {
            return new Rule(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("Rule没有此idx:{0},{1},{2}", idx, mRuleCached.Count, ConfigCount));
            if (mRuleCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }

    public Rule GetRuleCopyByPosKey(int posKey)
    {
        Rule curValue = null;
        if (mRuleKeyCached.TryGetValue(posKey, out curValue))
        {
            return new Rule(curValue);
        }
        else
        {
            TDebug.LogError(string.Format("Rule没有此posKey:{0},{1},{2}", posKey, mRuleKeyCached.Count, ConfigCount));
            if (mRuleKeyCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    #endregion 

    #region CampFetcher
    public Camp GetCampByCopy(Camp.CampType campType)
    {
        Camp retCamp = null;
        if (mCampCached.TryGetValue(campType, out retCamp))
        {
            return new Camp(retCamp);
        }
        TDebug.LogError(string.Format("Camp没有此campType:{0},{1},{2}", campType, mCampCached.Count, ConfigCount));
        if (mCampCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return null;
    }
    #endregion

    #region CampLevelFetcher
    // Despite the name, returns the shared cached CampLevel.
    public CampLevel GetCampLevelByCopy(int idx)
    {
        CampLevel retCampLevel = null;
        if (mCampLevelCached.TryGetValue(idx, out retCampLevel))
        {
             return retCampLevel;
        }
        TDebug.LogError(string.Format("CampLevel没有此idx:{0},{1},{2}", idx, mCampLevelCached.Count, ConfigCount));
        if (mCampLevelCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return null;
    }
    #endregion

    #region FestivityFetcher
    public Festivity GetFestivityByCopy(int idx)
    {
        if (mFestivityCached.TryGetValue(idx, out Festivity festivity))
        {
            return new Festivity(festivity);
        }
        TDebug.LogError(string.Format("Festivity没有此idx:{0},{1},{2}", idx, mFestivityCached.Count, ConfigCount));
        if (mFestivityCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return null;
    }

    public List<Festivity> GetFestivityByCopyAll()
    {
        List<Festivity> curValue = new List<Festivity>();
        Festivity cur = null;
        foreach (var item in mFestivityCached)
        {
            cur = new Festivity(item.Value);
            curValue.Add(cur);
        }
        if (mFestivityCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        if (curValue.Count > 0)
        {
            return curValue;
        }
        else
        {
            return null;
        }

    }
    #endregion 

    #region SubFestivityFetcher
    public SubFestivity GetSubFestivityByCopy(int idx)
    {
        if (mSubFestivityCached.TryGetValue(idx, out SubFestivity value))
        {
            return new SubFestivity(value);
        }
        TDebug.LogError(string.Format("SubFestivity没有此idx:{0},{1},{2}", idx, mSubFestivityCached.Count, ConfigCount));
        if (mSubFestivityCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return null;
    }

    // Looks through the festivity's MSubFestivity ids in order and returns a copy of the first
    // sub-festivity with the requested type. Ids missing from the sub table are logged and
    // skipped.
    public SubFestivity GetSubFestivityCopyByType(SubFestivity.SubFestivityType type, int festivityId)
    {
        if (mFestivityCached.TryGetValue(festivityId, out Festivity festivity))
        {
            foreach (var item in festivity.MSubFestivity)
            {
                if (mSubFestivityCached.TryGetValue(item, out SubFestivity subValue))
                {
                    if (subValue.Type == type)
                    {
                        return new SubFestivity(subValue);
                    }
                }
                else
                {
                    if (mSubFestivityCached.Count == 0)
                    {
                        AssetsLoader.ResetWhenMissGameData();
                    }
                    TDebug.LogErrorFormat("SubFestivity没有此idx:{0},{1},{2}", item, mSubFestivityCached.Count, ConfigCount);
                }
            }
            // Falls through to the not-found logging below, so a known festivity with no matching
            // sub-activity also logs the festivity error line.
            TDebug.LogErrorFormat("Festivity没有该类型子活动,FestivityID:{0},SubFestivityType:{1}", festivityId, type);
        }
        if (mFestivityCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        TDebug.LogErrorFormat("Festivity没有此idx:{0},{1},{2}", festivityId, mFestivityCached.Count, ConfigCount);
        return null;
    }

    #endregion 
    #region ChildLevelUpFetcher
    public ChildLevelUp GetChildLevelUpByCopy(int level)
    {
        ChildLevelUp curValue = null;
        if (mChildLevelUpCached.TryGetValue(level, out curValue))
        {
            return new ChildLevelUp(curValue);
        }
        TDebug.LogError(string.Format("ChildLevelUp没有此level:{0},{1},{2}", level, mChildLevelUpCached.Count, ConfigCount));
        if (mChildLevelUpCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return null;
    }
    #endregion 

    #region AvatarResultFetcher
    public AvatarResult GetAvatarResultByCopy(int order)
    {
        AvatarResult curValue = null;
        if (mAvatarResultCached.TryGetValue(order, out curValue))
        {
            return new AvatarResult(curValue);
        }
        TDebug.LogError(string.Format("AvatarResult没有此order:{0},{1},{2}", order, mAvatarResultCached.Count, ConfigCount));
        if (mAvatarResultCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return null;
    }
    #endregion 

    #region NimbusFetcher
    public Nimbus GetNimbusByCopy(NimbusType ty)
    {
        Nimbus retValue = null;
        if (mNimbusCached.TryGetValue(ty, out retValue))
        {
            return new Nimbus(retValue);
        }
        TDebug.LogError(string.Format("Nimbus没有此ty:{0},{1},{2}", ty, mNimbusCached.Count, ConfigCount));
        if (mNimbusCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return null;
    }
    #endregion

    #region NimbusLevelUpFetcher
    public NimbusLevelUp GetNimbusLevelUpFetcherByCopy(int level)
    {
        NimbusLevelUp retValue = null;
        if (mNimbusLevelUpCached.TryGetValue(level, out retValue))
        {
            return new NimbusLevelUp(retValue);
        }
        TDebug.LogError(string.Format("NimbusLevelUp没有此level:{0},{1},{2}", level, mNimbusLevelUpCached.Count, ConfigCount));
        if (mNimbusLevelUpCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return null;

    }
    #endregion 

    #region NimbusWormFetcher
    public NimbusWorm GetNimbusWormByCopy(int id)
    {
        NimbusWorm retValue = null;
        if (mNimbusWormCached.TryGetValue(id, out retValue))
        {
            return new NimbusWorm(retValue);
        }
        TDebug.LogError(string.Format("NimbusWorm没有此id:{0},{1},{2}", id, mNimbusWormCached.Count, ConfigCount));
        if (mNimbusWormCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return null;
    }
    #endregion 

    #region ChildTowerFetcher
    public ChildTower GetChildTowerByCopy(int index)
    {
        ChildTower curValue = null;
        if (mChildTowerCached.TryGetValue(index, out curValue))
        {
            return new ChildTower(curValue);
        }
        TDebug.LogError(string.Format("ChildTower没有此index:{0},{1},{2}", index, mChildTowerCached.Count, ConfigCount));
        if (mChildTowerCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return null;
    }
    #endregion 

    #region GodFetcher
    public God GetGodByCopy(int idx)
    {
        God curValue = null;
        if (mGodCached.TryGetValue(idx, out curValue))
        {
            return new God(curValue);
        }
        TDebug.LogError(string.Format("God没有此index:{0},{1},{2}", idx, mGodCached.Count, ConfigCount));
        if (mGodCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return null;
    }

    public List<God> GetGodAllByCopy()
    {
        List<God> value = new List<God>();
        foreach (var item in mGodCached.Values)
        {
            value.Add(new God(item));
        }
        return value;
    }

    // Copies of every god at the given level. No match triggers a reset even when the table is
    // loaded.
    public List<God> GetLevelGodByCopy(int level)
    {
        List<God> value = new List<God>();
        foreach (var item in mGodCached)
        {
            if (item.Value.Level == level)
            {
                value.Add(new God(item.Value));
            }
        }
        if (value.Count != 0)
        {
            return value;
        }
        else
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return null;
    }

    // Leaves out the god with id curGod and keeps gods matching both level and type. No match
    // triggers a reset.
    public List<God> GetLevelGodByCopy(int curGod, int level, God.GodType type)
    {
        List<God> value = new List<God>();
        God cur = null;
        foreach (var item in mGodCached)
        {
            if (item.Key != curGod)
            {
                cur = item.Value;
                if (cur.Level == level && cur.Type == type)
                {
                    value.Add(new God(cur));
                }
            }
        }
        if (value.Count != 0)
        {
            return value;
        }
        else
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return null;
    }

    // Keeps gods matching either level/type pair, except curGod. No match triggers a reset.
    public List<God> GetLevelGodByCopy(int curGod, int level0, God.GodType type0, int level1, God.GodType type1)
    {
        List<God> value = new List<God>();
        God cur = null;
        foreach (var item in mGodCached)
        {
            if (item.Key != curGod)
            {
                cur = item.Value;
                if ((cur.Level == level0 && cur.Type == type0) || (cur.Level == level1 && cur.Type == type1))
                {
                    value.Add(new God(cur));
                }
            }
        }
        if (value.Count != 0)
        {
            return value;
        }
        else
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return null;
    }
    #endregion


    #region CrossPromFetcher
    public CrossProm GetCrossPromByNoCopy(int key)
    {
        CrossProm retValue = null;
        if (mCrossPromCached.TryGetValue(key, out retValue))
        {
            return retValue;
        }
        TDebug.LogError(string.Format("CrossProm没有此index:{0},{1},{2}", key, mCrossPromCached.Count, ConfigCount));
        if (mCrossPromCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return null;
    }

    #endregion

    #region CrossMapFetcher
    public CrossMap GetCrossMapByNoCopy(int key)
    {
        CrossMap retValue = null;
        if (mCrossMapCached.TryGetValue(key, out retValue))
        {
            return retValue;
        }
        TDebug.LogError(string.Format("CrossMap没有此index:{0},{1},{2}", key, mCrossMapCached.Count, ConfigCount));
        if (mCrossMapCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return null;
    }
    #endregion

    #region ServerSettingFetcher
    public ServerSetting GetServerSettingByNoCopy(int serverId)
    {
        ServerSetting retValue = null;
        if (mServerSettingCached.TryGetValue(serverId, out retValue))
        {
            return retValue;
        }
        TDebug.LogError(string.Format("ServerSetting没有此serverId:{0},{1},{2}", serverId, mServerSettingCached.Count, ConfigCount));
        if (mServerSettingCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return null;
    }
    #endregion 


    #region CrossGroupFetcher
    public CrossGroup GetCrossGroupByNoCopy(int idx)
    {
        CrossGroup retValue = null;
        if (mCrossGroupCached.TryGetValue(idx, out retValue))
        {
            return retValue;
        }
        TDebug.LogError(string.Format("CrossGroup没有此idx:{0},{1},{2}", idx, mCrossGroupCached.Count, ConfigCount));
        if (mCrossGroupCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return null;
    }

    #endregion


    #region EndlessRoadFetcher
    public EndlessRoad GetEndlessRoadNoCopy(int idx)
    {
        EndlessRoad retValue = null;
        if (mEndlessRoadCached.TryGetValue(idx, out retValue))
        {
            return retValue;
        }
        TDebug.LogError(string.Format("EndlessRoad没有此idx:{0},{1},{2}", idx, mEndlessRoadCached.Count, ConfigCount));
        if (mEndlessRoadCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return null;
    }

    // Shared instances. An empty table gives an empty list with no reset.
    public List<EndlessRoad> GetEndlessRoadAllNoCopy()
    {
        List<EndlessRoad> curValue = new List<EndlessRoad>();
        foreach (var item in mEndlessRoadCached)
        {
            curValue.Add(item.Value);
        }
        return curValue;
    }

    #endregion

    #region EndlessModFetcher
    public EndlessMod GetEndlessModNoCopy(int idx)
    {
        EndlessMod retValue = null;
        if (mEndlessModCached.TryGetValue(idx, out retValue))
        {
            return retValue;
        }
        TDebug.LogError(string.Format("EndlessMod没有此idx:{0},{1},{2}", idx, mEndlessModCached.Count, ConfigCount));
        if (mEndlessModCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return null;
    }
    #endregion

    // Returns the first group, in enumeration order, whose ServerList holds the server. A server
    // found in no group is logged at normal level.
    public CrossGroup GetCurServerCrossGroup(int serverIdx)
    {
        foreach (var item in mCrossGroupCached)
        {
            int[] serverList = item.Value.ServerList;
            for (int i = 0; i < serverList.Length; i++)
            {
                if (serverList[i] == serverIdx) return item.Value;
            }
        }
        TDebug.Log(string.Format("CrossGroup没有此serverIdx:{0},{1},{2}", serverIdx, mCrossGroupCached.Count, ConfigCount));
        if (mCrossGroupCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return null;
    }

    #region ReinLevelFetcher
    // With isCopy false, the list holds the shared cached instances. An empty table gives an empty
    // list with no reset.
    public List<ReinLevel> GetReinLevelAllByCopy(bool isCopy)
    {
        List<ReinLevel> retValue = new List<ReinLevel>();
        if (!isCopy)
        {
            retValue = new List<ReinLevel>(mReinLevelCached.Values);
        }
        else
        {
            foreach (var item in mReinLevelCached)
            {
                retValue.Add(new ReinLevel(item.Value));
            }
        }
        return retValue;
    }

    public ReinLevel GetReinLevelByCopy(Sect.SectType sectType, bool isCopy)
    {
        ReinLevel retValue = null;
        if (mReinLevelCached.TryGetValue(sectType, out retValue))
        {
            if(isCopy)
            return new ReinLevel(retValue);
            return retValue;
        }
        else
        {
            TDebug.LogError(string.Format("ReinLevel没有此sectType:{0},{1},{2}", sectType, mReinLevelCached.Count, ConfigCount));
            if (mReinLevelCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }
    #endregion

    #region ReinTalentFetcher
    // Looks up by the layer/position key from ReinTalent.GetKey, the same one used when loading.
    public ReinTalent GetReinTalentByCopy(int layer, int pos, bool isCopy)
    {
        ReinTalent retValue = null;
        int key = ReinTalent.GetKey(layer, pos);
        if (mReinTalentKeyCached.TryGetValue(key, out retValue))
        {
            if (isCopy)
                return new ReinTalent(retValue);
            return retValue;
        }
        else
        {
            TDebug.LogError(string.Format("ReinTalent没有此key:{0},{1},{2}", key, mReinTalentKeyCached.Count, ConfigCount));
            if (mReinTalentKeyCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }

    public ReinTalent GetReinTalentByCopy(int idx, bool isCopy)
    {
        ReinTalent retValue = null;
        if (mReinTalentCached.TryGetValue(idx, out retValue))
        {
            if (isCopy)
                return new ReinTalent(retValue);
            return retValue;
        }
        else
        {
            TDebug.LogError(string.Format("ReinTalent没有此idx:{0},{1},{2}", idx, mReinTalentCached.Count, ConfigCount));
            if (mReinTalentCached.Count == 0)
            {
                AssetsLoader.ResetWhenMissGameData();
            }
            return null;
        }
    }

    // Scans the layer/position index. If a layer has no talents, the reset is requested even when
    // the table is loaded.
    public List<ReinTalent> GetReinTalentsByLayer(int layer, bool isCopy)
    {
        List<ReinTalent> retValue = new List<ReinTalent>();
        foreach (var item in mReinTalentKeyCached)
        {
            if (item.Value.Layer == layer)
            {
                if (isCopy)
                    retValue.Add(new ReinTalent(item.Value));
                else
                    retValue.Add(item.Value);
            }
        }
        if (retValue.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return retValue;
    }
    #endregion

    #region CreateLand
    public CreateLand GetCreateLandByCopy(int idx, bool isCopy)
    {
        if (mCreateLandCached.TryGetValue(idx, out CreateLand retValue))
        {
            if (isCopy)
                return new CreateLand(retValue);
            return retValue;
        }
        TDebug.LogError(string.Format("CreateLand:{0},{1},{2}", idx, mCreateLandCached.Count, ConfigCount));
        if (mCreateLandCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return null;
    }

    // A new list over the shared instances. Callers may change the list but not the records.
    public List<CreateLand> GetCreateLandAllNoCopy()
    {
        return new List<CreateLand>(mCreateLandCached.Values);
    }
    #endregion

    #region CreateBuilding
    public CreateBuilding GetCreateBuildingByCopy(int idx, bool isCopy)
    {
        if (mCreateBuildingCached.TryGetValue(idx, out CreateBuilding retValue))
        {
            if (isCopy)
                return new CreateBuilding(retValue);
            return retValue;
        }
        TDebug.LogError(string.Format("CreateBuilding:{0},{1},{2}", idx, mCreateBuildingCached.Count, ConfigCount));
        if (mCreateBuildingCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return null;
    }

    public List<CreateBuilding> GetCreateBuildingAllNoCopy()
    {
        return new List<CreateBuilding>(mCreateBuildingCached.Values);
    }
    #endregion

    #region SageLevel
    public SageLevel GetSageLevelBySortCopy(int sort, bool isCopy)
    {
        if (mSageLevelCached.TryGetValue(sort, out SageLevel retValue))
        {
            if (isCopy)
                return new SageLevel(retValue);
            return retValue;
        }
        TDebug.LogError(string.Format("SageLevel:{0},{1},{2}", sort, mSageLevelCached.Count, ConfigCount));
        if (mSageLevelCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return null;
    }

    // Sorts by Score ascending and scans from the top for the highest level whose Score is at or
    // below the given score. It then returns the level after that one, or that one itself when it
    // is the last. With scores 0, 100 and 200, a score of 150 returns the 200 level and a score of
    // 250 returns the 200 level. A score below every level returns null. Returns shared instances.
    public SageLevel GetSageLevelByCopy(int socre)
    {
        List<SageLevel> values = new List<SageLevel>(mSageLevelCached.Values);

        values.Sort((x, y) => { return x.Score.CompareTo(y.Score); });
        for (int i = values.Count - 1; i >= 0; i--)
        {
            if (socre >= values[i].Score)
            {
                if (i == values.Count - 1)
                {
                    return values[i];
                }
                else
                {
                    return values[i + 1];
                }
            }
        }
        return null;
    }

    static Comparison<SageLevel> ScoreComparison = new Comparison<SageLevel>((x, y) => { return x.Score.CompareTo(y.Score); });
    public List<SageLevel> GetSageLevelRewardAllNoCopy()
    {
        List<SageLevel> values = new List<SageLevel>(mSageLevelCached.Values);
        values.Sort(ScoreComparison);
        // Removal runs from the end, so removing an item never shifts an index still to be
        // visited.
        for (int i = values.Count - 1; i >= 0; i--)
        {
            if (values[i].Loot.Length <= 0)
            {
                values.RemoveAt(i);
            }
        }
        return values;
    }

    static Comparison<SageLevel> SortComparison = new Comparison<SageLevel>((x, y) => { return x.Sort.CompareTo(y.Sort); });
    // Checks the Sort values strictly between rewardSort and curSort, in ascending order, and
    // returns the first that has loot. With rewardSort 2 and curSort 5, it checks 3 and then 4.
    // Returns null when none has loot or the range is empty.
    public SageLevel GetCanRewarderSageLevelNoCopy(int rewardSort, int curSort)
    {
        List<SageLevel> values = new List<SageLevel>(mSageLevelCached.Values);
        values.Sort(SortComparison);
        for (int i = rewardSort + 1; i < curSort; i++)
        {
            if (mSageLevelCached.TryGetValue(i, out SageLevel sl))
            {
                if (sl.Loot.Length > 0)
                {
                    return sl;
                }
            }
        }
        return null;
    }
    #endregion

    #region CompanionEvent
    public List<CompanionEvent> GetCompanionEventAllNoCopy()
    {
        return new List<CompanionEvent>(mCompanionEventCached.Values);
    }

    // Despite the name, returns the shared cached CompanionEvent.
    public CompanionEvent GetCompanionEventByCopy(int idx)
    {
        if (mCompanionEventCached.TryGetValue(idx, out CompanionEvent retValue))
        {
            return retValue;
        }
        TDebug.LogError(string.Format("CompanionEvent:{0},{1},{2}", idx, mCompanionEventCached.Count, ConfigCount));
        if (mCompanionEventCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return null;
    }      
    #endregion

    #region Companion
    public List<Companion> GetCompanionAllNoCopy()
    {
        return new List<Companion>(mCompanionCached.Values);
    }

    public Companion GetCompanionByCopy(int idx, bool isCopy)
    {
        if (mCompanionCached.TryGetValue(idx, out Companion retValue))
        {
            if (isCopy)
                return new Companion(retValue);
            return retValue;
        }
        TDebug.LogError(string.Format("Companion:{0},{1},{2}", idx, mCompanionCached.Count, ConfigCount));
        if (mCompanionCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return null;
    }
    #endregion

    #region CompanionLevel
    // A missing level returns null without logging. A reset is requested only when the table is
    // empty.
    public CompanionLevel GetCompanionLevelByCopy(int level ,bool isCopy)
    {
        if (mCompanionLevelCached.TryGetValue(level, out CompanionLevel retValue))
        {
            if (isCopy) return new CompanionLevel(retValue);
            return retValue;
        }
        if (mCompanionLevelCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return null;
    }

    // Finds the entry whose Exp equals the argument and returns the entry after it in dictionary
    // enumeration order. The last entry, or no match, gives null. Returns shared instances.
    public CompanionLevel GetTargetCompanionLevelByCopy(int Exp)
    {
        List<CompanionLevel> cas = new List<CompanionLevel>(mCompanionLevelCached.Values);
        for (int i = 0; i < cas.Count; i++)
        {
            if (cas[i].Exp == Exp)
            {
                if (i < cas.Count - 1)
                {
                    return cas[i + 1];
                }
            }
        }
        return null;
    }
    #endregion

    #region SageBoss
    public SageBoss GetSageBossByNoCopy(int idx)
    {
        if (mSageBossCached.TryGetValue(idx, out SageBoss retValue))
        {
            return retValue;
        }
        TDebug.LogError(string.Format("SageBoss:{0},{1},{2}", idx, mSageBossCached.Count, ConfigCount));
        if (mSageBossCached.Count == 0)
        {
            AssetsLoader.ResetWhenMissGameData();
        }
        return null;
    }
    
    public List<SageBoss> GetSageBossAllNoCopy()
    {
        return new List<SageBoss>(mSageBossCached.Values);
    }    
    #endregion
}
