/*
 * Drives the cross-server map screen, where clickable city nodes are built from the current cross
 * map's data, tinted by owning server and tagged with activity marks. OpenWindow loads the map and
 * calls Init, which builds nodes, places the marks, colours owners and marks the joined city. A
 * node click is sent by city type to a child window, often after a server request whose handler
 * unregisters itself, clears IsLoading and opens the window. Update polls every 30 frames to
 * refresh stale city-battle and boss timing and to toggle the mark visibility. The flags
 * canPullCrossInfo and canPullCrossBossInfo keep at most one such poll of each kind in flight.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Window_CrossMap : WindowBase
{
    /// <summary>
    /// Map layout for the current server's cross map, rebuilt on each OpenWindow; Init compares its
    /// Idx with mLastMapIdx to decide whether the nodes must be rebuilt.
    /// </summary>
    public DungeonMapData MyMapData;

    /// <summary>
    /// Static, so it is shared by every instance; it records which map the nodes in mNodeItemList
    /// were built for.
    /// </summary>
    static int mLastMapIdx = 0;

    private ViewObj mViewObj;

    private MindTreeNode mCurNpcNode;

    private Window_NpcInteract mInteractWindow;

    public class ViewObj
    {
        public GameObject Part_CrossMapBtnItem;
        public Transform NodeRoot;
        public Transform MapRoot;
        public GameObject Part_MapNpcItem;

        public Transform CityMark;
        public Transform BossMark0;
        public Transform BossMark1;
        public Transform SoloMark;
        public Transform ChampionMark;
        public Transform ChildMark;

        public ViewObj(UIViewBase view)
        {
            if (Part_CrossMapBtnItem != null)
            {
                return;
            }
            Part_CrossMapBtnItem = view.GetCommon<GameObject>("Part_CrossMapBtnItem");
            NodeRoot = view.GetCommon<Transform>("NodeRoot");
            MapRoot = view.GetCommon<Transform>("MapRoot");
            Part_MapNpcItem = view.GetCommon<GameObject>("Part_MapNpcItem");
            CityMark = view.GetCommon<Transform>("CityMark");
            BossMark0 = view.GetCommon<Transform>("BossMark0");
            BossMark1 = view.GetCommon<Transform>("BossMark1");
            SoloMark = view.GetCommon<Transform>("SoloMark");
            ChampionMark = view.GetCommon<Transform>("ChampionMark");
            ChildMark = view.GetCommon<Transform>("ChildMark");
        }
    }

    /// <summary>
    /// One entry per map city; a city's index in the cross map's Type array, in CityMap and in
    /// HistroyMatchList is also its index here.
    /// </summary>
    internal List<Window_DungeonMap.NodeItemObj> mNodeItemList = new List<Window_DungeonMap.NodeItemObj>();

    /// <summary>
    /// Owner colours indexed by server index, parsed once on the first Init and kept for the
    /// window's lifetime.
    /// </summary>
    private Color[] mColors;

    /// <summary>
    /// True when the BOSS1 node was chosen and false for BOSS2; the boss request, rank request and
    /// their handlers all read it, so it must be set before any of them run.
    /// </summary>
    private bool isAtkBoss;
    /// <summary>
    /// True only while the current time is strictly between the chosen boss's start and end times;
    /// it is passed to Window_CrossBoss.
    /// </summary>
    private bool isBossExist;

    public Window_CrossMap()
    {

    }

    /// <summary>
    /// OpenWin runs before the ViewObj is built, so mViewBase is in place when its parts are looked
    /// up; the ViewObj is then created once and reused.
    /// </summary>
    public void OpenWindow()
    {
        OpenWin();
        AudioMgr.Instance.SwitchBgAudio(BgName.AudioBg_Map);
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }
        // Re-enables the city-battle poll in Update, which a previous response may have left off.
        canPullCrossInfo = true;
        MyMapData = new DungeonMapData(CrossGroup.GetCurCrossMapId(PlayerPrefsBridge.Instance.PlayerData.CurServerId), true);
        Init();
        System.GC.Collect();
    }

    public override void FreshInfo()
    {
        base.FreshInfo();
    }

    /// <summary>
    /// Waits 1.2 seconds, then a frame at a time until loading ends, and only then hides the load
    /// bar.
    /// </summary>
    public IEnumerator StartAnimation()
    {
        yield return new WaitForSeconds(1.2f);
        while (UIRootMgr.Instance.IsLoading)
        {
            yield return null;
        }
        UIRootMgr.Instance.Window_LoadBar.SetFalse();
    }

    private void Init()
    {
        // The colour list is one '|'-separated string of hex colours; each piece becomes one
        // entry, in the same order.
        if (mColors == null)
        {
            string[] cs = LobbyDialogue.GetDescStr("color_cross_city").Split('|');
            mColors = new Color[cs.Length];
            for (int i = 0; i < mColors.Length; i++)
            {
                mColors[i] = TUtility.Switch16ToColor(cs[i]);
            }
        }
        // Nodes are rebuilt only on the first open or when the map changed, so reopening the same
        // map keeps the existing nodes and their click handlers.
        if (mNodeItemList.Count == 0 || MyMapData.Idx != mLastMapIdx)
        {
            mLastMapIdx = MyMapData.Idx;
            bool result = MapBaseCtrl.Init(true, MyMapData, mNodeItemList, mViewObj.Part_CrossMapBtnItem, mViewObj.NodeRoot);
            for (int i = 0; i < mNodeItemList.Count; i++)
            {
                // A fresh copy per pass is needed because the C# for variable is shared by all
                // passes; a lambda capturing i would see its final value, so with 5 nodes every
                // click would call BtnEvt_Open(5).
                int tempIndex = i;
                UIExtend.SetOnClick(mNodeItemList[i].IconImage.GetComponent<Button>(), delegate
                {
                    BtnEvt_Open(tempIndex);
                });
            }
        }
        CrossMap crossMapInfo = CrossMap.CrossMapFetcher.GetCrossMapByNoCopy(CrossGroup.GetCurCrossMapId(PlayerPrefsBridge.Instance.PlayerData.CurServerId));
        if (crossMapInfo != null)
        {
            //标记标签
            for (int i = 0; i < crossMapInfo.Type.Length; i++)
            {
                // Player main cities show the owner's name instead of the node's own text.
                if (crossMapInfo.Type[i] == CrossMap.CrossCityEnum.PlayerMain && i < mNodeItemList.Count)
                {
                    mNodeItemList[i].NameText.text = PlayerPrefsBridge.Instance.CrossAccessor.GetCityOwnerName(i);
                }
                // Each special city type moves its single mark 40 units above that node; a node at
                // (100, 200, 0) puts the mark at (100, 240, 0). Only one mark exists per type, so
                // for a type that appears twice the later index wins.
                if (crossMapInfo.Type[i] == CrossMap.CrossCityEnum.PVPCity)
                {
                    Vector3 pos = mNodeItemList[i].View.transform.localPosition;
                    mViewObj.SoloMark.localPosition = new Vector3(pos.x, pos.y + 40, pos.z);
                }
                else if (crossMapInfo.Type[i] == CrossMap.CrossCityEnum.ChampionCity)
                {
                    Vector3 pos = mNodeItemList[i].View.transform.localPosition;
                    mViewObj.ChampionMark.localPosition = new Vector3(pos.x, pos.y + 40, pos.z);
                }
                else if (crossMapInfo.Type[i] == CrossMap.CrossCityEnum.BOSS1)
                {
                    Vector3 pos = mNodeItemList[i].View.transform.localPosition;
                    mViewObj.BossMark0.localPosition = new Vector3(pos.x, pos.y + 40, pos.z);
                }
                else if (crossMapInfo.Type[i] == CrossMap.CrossCityEnum.BOSS2)
                {
                    Vector3 pos = mNodeItemList[i].View.transform.localPosition;
                    mViewObj.BossMark1.localPosition = new Vector3(pos.x, pos.y + 40, pos.z);
                }
                else if (crossMapInfo.Type[i] == CrossMap.CrossCityEnum.CrossChild)
                {
                    Vector3 pos = mNodeItemList[i].View.transform.localPosition;
                    mViewObj.ChildMark.localPosition = new Vector3(pos.x, pos.y + 40, pos.z);
                }
            }
        }
        // Runs on every Init, including the one from S2C_PullCrossInfo, so new owners and the
        // joined city show after each refresh.
        FreshCityOwner();
        MarkMyJoinCity();
    }

    /// <summary>
    /// Tints each node name by its owner: the city's owning server is turned into a server index,
    /// and that index picks a colour from mColors.
    /// </summary>
    private void FreshCityOwner()
    {
        Dictionary<int, CrossCityItem> cityDic = PlayerPrefsBridge.Instance.CrossAccessor.CityMap;
        for (int i = 0; i < mNodeItemList.Count; i++)
        {
            if (cityDic.ContainsKey(i))
            {
                int idx = PlayerPrefsBridge.Instance.CrossAccessor.GetServerIndex(cityDic[i].OwnServerIdx);
                // An index of -1 or at least mColors.Length leaves the name's current colour
                // unchanged.
                if (idx >= 0 && idx < mColors.Length)
                {
                    mNodeItemList[i].NameText.color = mColors[idx];
                }
            }
        }
    }

    /// <summary>
    /// Hides the CityMark first, so it stays hidden unless the joined city index is from 1 to the
    /// node count minus one; then it sits 40 units above that node.
    /// </summary>
    public void MarkMyJoinCity()
    {
        int joinidx = PlayerPrefsBridge.Instance.CrossAccessor.MyJoinTeamInfo.CurJoinCity;
        mViewObj.CityMark.gameObject.SetActive(false);
        if (joinidx > 0 && joinidx < mNodeItemList.Count)
        {
            Vector3 pos = mNodeItemList[joinidx].View.transform.localPosition;
            mViewObj.CityMark.gameObject.SetActive(true);
            mViewObj.CityMark.localPosition = new Vector3(pos.x, pos.y + 40, pos.z);
        }
    }

    private void FreshNodeName()
    {
    }

    /// <summary>
    /// Routes a node click by the city's type in the current cross map; pos is both the index into
    /// Type and into mNodeItemList.
    /// </summary>
    public void BtnEvt_Open(int pos)
    {
        CrossMap crossMapInfo = CrossMap.CrossMapFetcher.GetCrossMapByNoCopy(CrossGroup.GetCurCrossMapId(PlayerPrefsBridge.Instance.PlayerData.CurServerId));
        switch (crossMapInfo.Type[pos])
        {
            case CrossMap.CrossCityEnum.None:
                break;
            case CrossMap.CrossCityEnum.PlayerMain:
            case CrossMap.CrossCityEnum.NpcCity:
                // Stored before any check, because the team and battle-report handlers open
                // WindowBig_CrossCity with this value after their replies arrive.
                mCurChooseCity = pos;
                CrossAccessor crossAccessor = PlayerPrefsBridge.Instance.CrossAccessor;
                GamePlayer player = PlayerPrefsBridge.Instance.PlayerData;
                CrossCityItem city = PlayerPrefsBridge.Instance.CrossAccessor.GetCrossCityItem(pos);
                if (city == null)
                {
                    UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("城池信息获取失败", Color.black);
                    return;
                }
                if (!city.IsActive)
                {
                    UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("该城池尚未开启", Color.black);
                    return;
                }
                // The city view opens only when the server may open this city, the player may
                // enter cross cities and the city is not ruins; otherwise the battle report is
                // shown.
                if (crossAccessor.IsServerCanOpen(player.CurServerId, pos) && player.isCanEnterCrossCity() && !city.IsRuins)
                {
                    OpenCity(pos);
                    return;
                }
                else
                {
                    // The battle report is requested from the server only the first time; once the
                    // history holds this city it opens at once.
                    if (!crossAccessor.HistroyMatchList.ContainsKey(pos))
                    {
                        PullBattleReport(pos);
                    }
                    else
                    {
                        OpenBattleReport();
                    }
                }
                break;
            case CrossMap.CrossCityEnum.ChampionCity:
                OpenCrossChampion();
                break;
            case CrossMap.CrossCityEnum.PVPCity:
                PullSoloInfo();
                break;
            case CrossMap.CrossCityEnum.BOSS1:
                OpenCrossBoss(CrossMap.CrossCityEnum.BOSS1);
                break;
            case CrossMap.CrossCityEnum.BOSS2:
                OpenCrossBoss(CrossMap.CrossCityEnum.BOSS2);
                break;
            case CrossMap.CrossCityEnum.CrossChild:
                OpenCrossChild();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Asks the server for child-contest data when none is loaded yet, or when the current stage is
    /// Expedition or Knockout and that stage's end time has passed; otherwise the cached stage is
    /// opened at once.
    /// </summary>
    private void OpenCrossChild()
    {
        CrossChildAccessor childAccessor = PlayerPrefsBridge.Instance.CrossChildAccessor;
        // && binds tighter than ||, so this reads as three alternatives: not initialised,
        // Expedition past ExpeditionEndTime, or Knockout past KnockoutEndTime.
        if (!childAccessor.IsInit
            || childAccessor.CurStage == CrossChildAccessor.CrossChildStage.Expedition
            && AppTimer.CurTimeStampMsSecond > childAccessor.ExpeditionEndTime
            || childAccessor.CurStage == CrossChildAccessor.CrossChildStage.Knockout
            && AppTimer.CurTimeStampMsSecond > childAccessor.KnockoutEndTime)
        {
            UIRootMgr.Instance.IsLoading = true;
            // The anonymous handler removes itself before opening, so a later reply with the same
            // code is not handled twice.
            RegisterNetCodeHandler(NetCode_S.PullCrossChild, delegate (BinaryReader ios)
            {
                UIRootMgr.Instance.IsLoading = false;
                RegisterNetCodeHandler(NetCode_S.PullCrossChild, null);
                OpenCorssChildWindow();
            });
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullCrossChild());
        }
        else
        {
            OpenCorssChildWindow();
        }
    }

    /// <summary>
    /// Opens the window for the current stage with CloseAll; for the None stage nothing opens.
    /// </summary>
    private void OpenCorssChildWindow()
    {
        CrossChildAccessor childAccessor = PlayerPrefsBridge.Instance.CrossChildAccessor;
        switch (childAccessor.CurStage)
        {
            case CrossChildAccessor.CrossChildStage.None:
                break;
            case CrossChildAccessor.CrossChildStage.Expedition:
                UIRootMgr.Instance.OpenWindow<Window_CrossChildExpedition>(WinName.Window_CrossChildExpedition, CloseUIEvent.CloseAll)
                    .OpenWindow();
                break;
            case CrossChildAccessor.CrossChildStage.Knockout:
                UIRootMgr.Instance.OpenWindow<Window_CrossChildKnockout>(WinName.Window_CrossChildKnockout, CloseUIEvent.CloseAll)
                    .OpenWindow();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Uses the cached champion data unless it was never loaded or the data itself reports that it
    /// needs pulling again.
    /// </summary>
    private void OpenCrossChampion()
    {
        CrossAccessor crossAccessor = PlayerPrefsBridge.Instance.CrossAccessor;
        if (!crossAccessor.IsCrossChampionInit || crossAccessor.CrossChampionInfo.IsNeedPullChampionInfo())
        {
            UIRootMgr.Instance.IsLoading = true;
            RegisterNetCodeHandler(NetCode_S.PullCrossChampionInfo, S2C_PullCrossChampionInfo);
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullCrossChampionInfo());
        }
        else
        {
            UIRootMgr.Instance.OpenWindow<Window_CrossChampion>(WinName.Window_CrossChampion, CloseUIEvent.None)
                .OpenWindow();
        }
    }

    /// <summary>
    /// Reply to the champion request: ends loading, unregisters itself, then opens the champion
    /// window.
    /// </summary>
    private void S2C_PullCrossChampionInfo(BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        RegisterNetCodeHandler(NetCode_S.PullCrossChampionInfo, null);
        UIRootMgr.Instance.OpenWindow<Window_CrossChampion>(WinName.Window_CrossChampion, CloseUIEvent.None)
            .OpenWindow();
    }

    /// <summary>
    /// Requests boss info for the chosen side when it was never loaded or when either its refresh
    /// time or its rank-pull time is already in the past; otherwise opens from cache.
    /// </summary>
    private void OpenCrossBoss(CrossMap.CrossCityEnum type)
    {
        isAtkBoss = type == CrossMap.CrossCityEnum.BOSS1;
        CrossAccessor crossAccessor = PlayerPrefsBridge.Instance.CrossAccessor;
        if (isAtkBoss && (!crossAccessor.IsCrossAtkBossInit
            || crossAccessor.CrossBossInfo.NextAtkBossFreshTime < AppTimer.CurTimeStampMsSecond
            || crossAccessor.CrossBossInfo.NextPullAtkBossRank < AppTimer.CurTimeStampMsSecond) ||
            !isAtkBoss && (!crossAccessor.IsCrossDefBossInit ||
            crossAccessor.CrossBossInfo.NextDefBossFreshTime < AppTimer.CurTimeStampMsSecond
            || crossAccessor.CrossBossInfo.NextPullDefBossRank < AppTimer.CurTimeStampMsSecond))
        {
            UIRootMgr.Instance.IsLoading = true;
            RegisterNetCodeHandler(NetCode_S.PullCrossBossInfo, S2C_PullCrossBossInfo);
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullCrossBossInfo(isAtkBoss));
        }
        else
        {
            OpenCrossBoss();
        }
    }

    /// <summary>
    /// After the boss info reply the same checks as a cached open run, and they may still chain a
    /// rank request.
    /// </summary>
    private void S2C_PullCrossBossInfo(BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        RegisterNetCodeHandler(NetCode_S.PullCrossBossInfo, null);
        OpenCrossBoss();
    }

    /// <summary>
    /// Decides whether the chosen boss is live and whether ranks must be fetched first: a live boss
    /// whose rank-pull time has passed, or an inactive boss with no server scores, triggers
    /// PullCrossBossRank and returns.
    /// </summary>
    private void OpenCrossBoss()
    {
        CrossBossInfo bossInfo = PlayerPrefsBridge.Instance.CrossAccessor.CrossBossInfo;
        isBossExist = false;
        if (isAtkBoss)
        {
            if (AppTimer.CurTimeStampMsSecond > bossInfo.AtkBossStartTime
                && AppTimer.CurTimeStampMsSecond < bossInfo.AtkBossEndTime)
            {
                isBossExist = true;
            }
            if (isBossExist && AppTimer.CurTimeStampMsSecond > bossInfo.NextPullAtkBossRank
                || !isBossExist && bossInfo.AtkServerScoreDic.Count == 0)
            {
                PullCrossBossRank(true);
                return;
            }
        }
        else
        {
            if (AppTimer.CurTimeStampMsSecond > bossInfo.DefBossStartTime
                && AppTimer.CurTimeStampMsSecond < bossInfo.DefBossEndTime)
            {
                isBossExist = true;
            }
            if (isBossExist && AppTimer.CurTimeStampMsSecond > bossInfo.NextPullDefBossRank
                || !isBossExist && bossInfo.DefServerScoreDic.Count == 0)
            {
                PullCrossBossRank(false);
                return;
            }
        }
        UIRootMgr.Instance.OpenWindow<Window_CrossBoss>(WinName.Window_CrossBoss, CloseUIEvent.None)
            .OpenWindow(isAtkBoss, isBossExist);
    }

    /// <summary>
    /// Marks loading and asks for ranks on one side; the reply lands in S2C_PullCrossBossRank.
    /// </summary>
    private void PullCrossBossRank(bool isAtkBoss)
    {
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullCrossBossRank(isAtkBoss));
        RegisterNetCodeHandler(NetCode_S.PullCrossBossRank, S2C_PullCrossBossRank);
    }

    /// <summary>
    /// Recomputes isBossExist from the newly received times before opening the boss window.
    /// </summary>
    private void S2C_PullCrossBossRank(BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        RegisterNetCodeHandler(NetCode_S.PullCrossBossRank, null);
        CrossBossInfo bossInfo = PlayerPrefsBridge.Instance.CrossAccessor.CrossBossInfo;
        isBossExist = false;
        if (isAtkBoss)
        {
            if (AppTimer.CurTimeStampMsSecond > bossInfo.AtkBossStartTime
                && AppTimer.CurTimeStampMsSecond < bossInfo.AtkBossEndTime)
            {
                isBossExist = true;
            }
        }
        else
        {
            if (AppTimer.CurTimeStampMsSecond > bossInfo.DefBossStartTime
                && AppTimer.CurTimeStampMsSecond < bossInfo.DefBossEndTime)
            {
                isBossExist = true;
            }
        }
        UIRootMgr.Instance.OpenWindow<Window_CrossBoss>(WinName.Window_CrossBoss, CloseUIEvent.None)
            .OpenWindow(isAtkBoss, isBossExist);
    }

    /// <summary>
    /// City index of the last player-main or NPC city clicked, kept for the asynchronous replies.
    /// </summary>
    private int mCurChooseCity;
    /// <summary>
    /// Asks for the city's teams; the reply opens the city window on its Team tab.
    /// </summary>
    private void OpenCity(int cityIdx)
    {
        RegisterNetCodeHandler(NetCode_S.PullCrossCityTeamers, S2C_PullCossCityTeam);
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullCrossCityTeamers(cityIdx));
    }

    private void S2C_PullCossCityTeam(BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        RegisterNetCodeHandler(NetCode_S.PullCrossCityTeamers, null);
        UIRootMgr.Instance.OpenWindow<WindowBig_CrossCity>(WinName.WindowBig_CrossCity, CloseUIEvent.None)
            .OpenWindow(mCurChooseCity, WindowBig_CrossCity.ChildTab.Team);
    }

    private void S2C_PullCrossCityBattle(BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        RegisterNetCodeHandler(NetCode_S.PullCrossCityBattle, null);
        OpenBattleReport();
    }

    private void OpenBattleReport()
    {
        UIRootMgr.Instance.OpenWindow<WindowBig_CrossCity>(WinName.WindowBig_CrossCity, CloseUIEvent.None)
            .OpenWindow(mCurChooseCity, WindowBig_CrossCity.ChildTab.BattleReport);
    }

    /// <summary>
    /// Gate for the city-battle poll in Update: cleared when a request goes out, set again only
    /// when the reply carries a future battle time.
    /// </summary>
    private bool canPullCrossInfo = true;
    /// <summary>
    /// Gate for the boss-time poll in Update, cleared when a request goes out and set again only
    /// when the reply pushes that side's refresh time into the future.
    /// </summary>
    private bool canPullCrossBossInfo = true;
    /// <summary>
    /// The handler is registered before any branch, and every reply lands in S2C_PullCrossSoloInfo.
    /// A stage past its end time, missing reward champions or no loaded data pull CrossSoloInfo; a
    /// reward period with champions opens the reward window directly; any other case pulls
    /// CrossSoloPosList.
    /// </summary>
    private void PullSoloInfo()
    {
        RegisterNetCodeHandler(NetCode_S.PullInfo, S2C_PullCrossSoloInfo);
        CrossAccessor crossAccessor = PlayerPrefsBridge.Instance.CrossAccessor;
        if (crossAccessor.IsSoloInfoInit)
        {
            // An expired stage comes first: SoloReward after its reward end time, or SoloBattle
            // after its battle end time, means the cached stage is stale.
            if (crossAccessor.CrossSoloInfo.CurSoloStage == CrossSoloInfo.CrossSoloStage.SoloReward
                && AppTimer.CurTimeStampMsSecond > crossAccessor.CrossSoloInfo.CrossSoloRewardEndTime
                || crossAccessor.CrossSoloInfo.CurSoloStage == CrossSoloInfo.CrossSoloStage.SoloBattle
                && AppTimer.CurTimeStampMsSecond > crossAccessor.CrossSoloInfo.CrossSoloBattleEndTime)
            {
                UIRootMgr.Instance.IsLoading = true;
                GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullInfo(PullInfoType.CrossSoloInfo, 0));
                return;
            }
            else if (crossAccessor.CrossSoloInfo.CurSoloStage == CrossSoloInfo.CrossSoloStage.SoloReward
                || (AppTimer.CurTimeStampMsSecond > crossAccessor.CrossSoloInfo.CrossSoloRewardStartTime
                && AppTimer.CurTimeStampMsSecond < crossAccessor.CrossSoloInfo.CrossSoloRewardEndTime))
            {
                if (crossAccessor.CrossSoloInfo.SoloAreaChampoin == null
                    || crossAccessor.CrossSoloInfo.SoloAreaChampoin.Count == 0)
                {
                    UIRootMgr.Instance.IsLoading = true;
                    GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullInfo(PullInfoType.CrossSoloInfo, 0));
                    return;
                }
                else
                {
                    UIRootMgr.Instance.OpenWindow<Window_CrossSoloReward>(WinName.Window_CrossSoloReward,
                        CloseUIEvent.None)
                    .OpenWindow();
                    return;
                }
            }
            else
            {
                UIRootMgr.Instance.IsLoading = true;
                GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullInfo(PullInfoType.CrossSoloPosList, 0));
            }
        }
        else
        {
            UIRootMgr.Instance.IsLoading = true;
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullInfo(PullInfoType.CrossSoloInfo, 0));
        }
    }

    private void PullBattleReport(int cityIndex)
    {
        UIRootMgr.Instance.IsLoading = true;
        RegisterNetCodeHandler(NetCode_S.PullCrossCityBattle, S2C_PullCrossCityBattle);
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullCrossCityBattle(cityIndex));
    }

    /// <summary>
    /// Chooses the reward window when the stage is SoloReward or the current time lies strictly
    /// inside the reward window, and the solo window in every other case.
    /// </summary>
    private void S2C_PullCrossSoloInfo(BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        RegisterNetCodeHandler(NetCode_S.PullInfo, null);

        CrossAccessor crossAccessor = PlayerPrefsBridge.Instance.CrossAccessor;
        if (crossAccessor.CrossSoloInfo.CurSoloStage == CrossSoloInfo.CrossSoloStage.SoloReward
            || AppTimer.CurTimeStampMsSecond > crossAccessor.CrossSoloInfo.CrossSoloRewardStartTime
            && AppTimer.CurTimeStampMsSecond < crossAccessor.CrossSoloInfo.CrossSoloRewardEndTime)
        {
            UIRootMgr.Instance.OpenWindow<Window_CrossSoloReward>(WinName.Window_CrossSoloReward, CloseUIEvent.None)
                .OpenWindow();
        }
        else
        {
            UIRootMgr.Instance.OpenWindow<Window_CrossSolo>(WinName.Window_CrossSolo, CloseUIEvent.None)
                .OpenWindow();
        }
    }

    /// <summary>
    /// Closes the map and returns to the sect window with CloseAll.
    /// </summary>
    public void CloseWin()
    {
        CloseWindow();
        UIRootMgr.Instance.OpenWindow<WindowBig_Sect>(WinName.WindowBig_Sect, CloseUIEvent.CloseAll)
            .OpenWindow();
    }

    /// <summary>
    /// Clears the PVP-resources-map flag before the base close runs, on every path that closes this
    /// window.
    /// </summary>
    public override void CloseWindow(CloseActionType actionType = CloseActionType.None)
    {
        PlayerPrefsBridge.Instance.IsInPVPResourcesMap = false;
        base.CloseWindow(actionType);
    }


    /// <summary>
    /// Time.frameCount % 30 makes the body run once every 30 frames, about twice a second at 60
    /// fps.
    /// </summary>
    private void Update()
    {
        if (Time.frameCount % 30 == 0)
        {
            CrossAccessor crossAccessor = PlayerPrefsBridge.Instance.CrossAccessor;
            // Polls one minute after the scheduled city battle: with a battle time of 1,000,000
            // ms, the first request goes out once the clock passes 1,060,000.
            if (canPullCrossInfo && crossAccessor.NextCrossCityBattleTime + 60000 < AppTimer.CurTimeStampMsSecond)
            {
                canPullCrossInfo = false;
                UIRootMgr.Instance.IsLoading = true;
                RegisterNetCodeHandler(NetCode_S.PullCrossInfo, S2C_PullCrossInfo);
                GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullCrossInfo(true));
            }
            if (canPullCrossBossInfo)
            {
                // Each side gets a 30-second grace after its refresh time; the attack side is
                // checked first, so when both are due the defence side waits for a later poll
                // after the attack reply re-enables the gate.
                bool atkFresh = crossAccessor.CrossBossInfo.NextAtkBossFreshTime + 30000
                    < AppTimer.CurTimeStampMsSecond;
                bool defFresh = crossAccessor.CrossBossInfo.NextDefBossFreshTime + 30000
                    < AppTimer.CurTimeStampMsSecond;
                if (atkFresh)
                {
                    UIRootMgr.Instance.IsLoading = true;
                    canPullCrossBossInfo = false;
                    mPullAtkBoss = true;
                    RegisterNetCodeHandler(NetCode_S.PullCrossBossInfo, S2C_PullCrossBossTime);
                    GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullCrossBossInfo(true));
                }
                else if(defFresh)
                {
                    UIRootMgr.Instance.IsLoading = true;
                    canPullCrossBossInfo = false;
                    mPullAtkBoss = false;
                    RegisterNetCodeHandler(NetCode_S.PullCrossBossInfo, S2C_PullCrossBossTime);
                    GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullCrossBossInfo(false));
                }
            }
            FeshSubActStateMark(crossAccessor);
        }
    }

    /// <summary>
    /// Side of the last poll-driven boss request, read by S2C_PullCrossBossTime to choose which
    /// refresh time to check.
    /// </summary>
    private bool mPullAtkBoss;

    /// <summary>
    /// Re-enables boss polling only if the reply moved that side's refresh time into the future;
    /// otherwise the gate stays closed, so a stale time is not requested on every poll.
    /// </summary>
    private void S2C_PullCrossBossTime(BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        RegisterNetCodeHandler(NetCode_S.PullCrossBossInfo, null);
        CrossBossInfo bossInfo = PlayerPrefsBridge.Instance.CrossAccessor.CrossBossInfo;
        if (mPullAtkBoss && AppTimer.CurTimeStampMsSecond < bossInfo.NextAtkBossFreshTime)
        {
            canPullCrossBossInfo = true;
        }
        else if (!mPullAtkBoss && AppTimer.CurTimeStampMsSecond < bossInfo.NextDefBossFreshTime)
        {
            canPullCrossBossInfo = true;
        }
    }

    /// <summary>
    /// Shows each activity mark only strictly between that activity's start and end times; the
    /// child mark stays visible until CompeteEndTime passes.
    /// </summary>
    private void FeshSubActStateMark(CrossAccessor crossAccessor)
    {
        long timestamp = AppTimer.CurTimeStampMsSecond;
        if (timestamp > crossAccessor.CrossSoloInfo.CrossSoloBattleStartTime
            && timestamp < crossAccessor.CrossSoloInfo.CrossSoloBattleEndTime)
        {
            mViewObj.SoloMark.gameObject.SetActive(true);
        }
        else
        {
            mViewObj.SoloMark.gameObject.SetActive(false);
        }

        if (timestamp > crossAccessor.CrossBossInfo.AtkBossStartTime 
            && timestamp < crossAccessor.CrossBossInfo.AtkBossEndTime)
        {
            mViewObj.BossMark0.gameObject.SetActive(true);
        }
        else
        {
            mViewObj.BossMark0.gameObject.SetActive(false);
        }
        if (timestamp > crossAccessor.CrossBossInfo.DefBossStartTime
            && timestamp < crossAccessor.CrossBossInfo.DefBossEndTime)
        {
            mViewObj.BossMark1.gameObject.SetActive(true);
        }
        else
        {
            mViewObj.BossMark1.gameObject.SetActive(false);
        }

        if (timestamp > crossAccessor.CrossChampionInfo.NextBattleStartTime
            && timestamp < crossAccessor.CrossChampionInfo.NextBattleEndTime)
        {
            mViewObj.ChampionMark.gameObject.SetActive(true);
        }
        else
        {
            mViewObj.ChampionMark.gameObject.SetActive(false);
        }

        if (timestamp > crossAccessor.CompeteEndTime)
        {
            mViewObj.ChildMark.gameObject.SetActive(false);
        }
        else
        {
            mViewObj.ChildMark.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Reply to the city-battle poll: polling resumes only when the next battle time lies in the
    /// future, and Init reapplies the map with the new data.
    /// </summary>
    public void S2C_PullCrossInfo(BinaryReader ios)
    {
        if (PlayerPrefsBridge.Instance.CrossAccessor.NextCrossCityBattleTime > AppTimer.CurTimeStampMsSecond)
        {
            canPullCrossInfo = true;
        }
        UIRootMgr.Instance.IsLoading = false;
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullCrossInfo, null);
        Init();
    }
}
