/*
 * Drives a world-creator map window. It lays out 25 plot views from the player's stored site data,
 * binds each plot to a build, info or building-detail action, and shows resource totals with their
 * exchange buttons. OpenWindow must run first, because it creates the ViewObj that every other
 * method reads; InitMap then loads the sprite atlas and rebuilds the plots and the resource panel.
 * Build and exchange actions register a reply handler, raise the loading flag and send a request;
 * each reply clears the flag and re-runs InitMap or InitResource so the view follows the new
 * stored state. The free-exchange counter is copied into fields by InitResource and advanced on
 * screen every 30 frames by Update through FreshTime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Window_WorldCreatorMap : WindowBase
{
    /// <summary>
    /// Widget handles for one plot. Init returns at once when View is already set, so a plot view
    /// reused by a later InitMap keeps the handles it found the first time.
    /// </summary>
    public class MapItemObj : SmallViewObj
    {
        public Button IconLand;
        public Image IconBuilding;
        public Text TextName;
        public GameObject Mark;
        public override void Init(UIViewBase view)
        {
            if (View != null) return;
            base.Init(view);

            IconLand = view.GetCommon<Button>("IconLand");
            IconBuilding = view.GetCommon<Image>("IconBuilding");
            TextName = view.GetCommon<Text>("TextName");
            Mark = view.GetCommon<GameObject>("Mark");
        }
    }

    /// <summary>
    /// Named widgets of the window, looked up by name through GetCommon. OpenWindow builds this
    /// once and keeps it in mViewObj for all later refreshes.
    /// </summary>
    public class ViewObj
    {
        public GameObject Part_WorldCreatorMapItem;
        public RectTransform NodeRoot;

        public Text TextSource0;
        public Text TextSource1;
        public Text TextSource2;
        public TextButton BtnGold;
        public TextButton BtnDiamond;
        public TextButton BtnPotential;
        public TextButton BtnCrossGold;
        public TextButton BtnFreeExchange;
        public Text TextCostGold;
        public Text TextCostDiamond;
        public Text TextCostPotential;
        public Text TextCostCrossGold;
        public Text TextRemainTime;
        public Button BtnQA;
        public ViewObj(UIViewBase view)
        {
            if (Part_WorldCreatorMapItem != null) return;

            Part_WorldCreatorMapItem = view.GetCommon<GameObject>("Part_WorldCreatorMapItem");
            NodeRoot = view.GetCommon<RectTransform>("NodeRoot");

            TextSource0 = view.GetCommon<Text>("TextSource0");
            TextSource1 = view.GetCommon<Text>("TextSource1");
            TextSource2 = view.GetCommon<Text>("TextSource2");
            BtnGold = view.GetCommon<TextButton>("BtnGold");
            BtnDiamond = view.GetCommon<TextButton>("BtnDiamond");
            BtnPotential = view.GetCommon<TextButton>("BtnPotential");
            BtnCrossGold = view.GetCommon<TextButton>("BtnCrossGold");
            BtnFreeExchange = view.GetCommon<TextButton>("BtnFreeExchange");

            TextCostGold = view.GetCommon<Text>("TextCostGold");
            TextCostDiamond = view.GetCommon<Text>("TextCostDiamond");
            TextCostPotential = view.GetCommon<Text>("TextCostPotential");
            TextCostCrossGold = view.GetCommon<Text>("TextCostCrossGold");
            TextRemainTime = view.GetCommon<Text>("TextRemainTime");
            BtnQA = view.GetCommon<Button>("BtnQA");
        }
    }

    ViewObj mViewObj;
    SpritePrefab mMapSpritePrefab;
    /// <summary>
    /// Site data by plot position, replaced as a whole on each InitMap. OpenCompanionEventWindow
    /// searches it, so it stays empty until the first InitMap has run.
    /// </summary>
    Dictionary<int, CreatorSiteData> mMapItems = new Dictionary<int, CreatorSiteData>();
    /// <summary>
    /// One view per plot, where the list index equals the plot position passed to InitMapItemObj
    /// and the click callbacks.
    /// </summary>
    List<MapItemObj> mMapItemObjs = new List<MapItemObj>();

    /// <summary>
    /// Free-exchange state copied by InitResource and read by GetRecoverTime. mShowFreshTime gates
    /// the countdown, mFreeExchangeNum and mLastFreshTime are the stored count and the time it was
    /// last refilled, mFreshDelta is the refill interval, and mMaxExchangeNum is the cap.
    /// </summary>
    bool mShowFreshTime;
    int mFreeExchangeNum;
    long mLastFreshTime;
    int mFreshDelta;
    int mMaxExchangeNum;
    public Window_WorldCreatorMap()
    {
    }

    public void OpenWindow()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }
        // The window is opened before InitMap fills it, and InitMap needs the mViewObj created
        // just above.
        OpenWin();
        InitMap();
    }

    void InitMap()
    {
        if (mMapSpritePrefab == null)
        {
            // The atlas is loaded only on the first InitMap and cached; every plot and building
            // icon is then looked up in it by sprite name.
            var obj = SharedAsset.Instance.LoadSpritePrefabObj("SageMapAtlas");
            mMapSpritePrefab = obj.GetComponent<SpritePrefab>();
        }

        UIExtend.SetOnAduioClick(mViewObj.BtnQA, () => { UIRootMgr.Instance.Introduce.ShowIntroduce("desc_world_creator"); });

        // Plots are keyed by position 0..24. A position missing from the dictionary lies outside the
        // map's grid and is passed on as a locked empty plot.
        mMapItems = PlayerPrefsBridge.Instance.WorldCreatorAccessor.GetMapItems();

        if (mMapItemObjs == null)
        {
            mMapItemObjs = new List<MapItemObj>();
        }
        // Asks for 25 views under NodeRoot, passing the existing list so earlier views can be
        // kept. The returned list replaces the field, and the loop below walks its Count rather
        // than a fixed 25.
        mMapItemObjs = TAppUtility.Instance.AddViewInstantiate(mMapItemObjs, mViewObj.Part_WorldCreatorMapItem, mViewObj.NodeRoot.transform, 25, true) ;

        for (int i = 0; i < mMapItemObjs.Count; i++)
        {
            CreatorSiteData siteData;
            if (mMapItems.TryGetValue(i, out siteData))
            {
                InitMapItemObj(mMapItemObjs[i], siteData, i);
            }
            else
            {
                InitMapItemObj(mMapItemObjs[i], new CreatorSiteData { IsLock = true }, i);
            }
        }

        // The resource panel is rebuilt on every InitMap, so any child window that calls InitMap
        // back also refreshes the totals and exchange counters.
        InitResource();
    }

    void InitMapItemObj(MapItemObj obj, CreatorSiteData mapItem, int pos)
    {
        // Cleared first because the view may carry a mark from an earlier InitMap; only the
        // building switch below turns it back on.
        obj.Mark.SetActive(false);
        // A plot without land shows the empty-plot sprite and no name or building. A locked plot
        // only shows a message box when clicked, while an open one opens the create window in land
        // mode.
        if (mapItem.Land <= 0)
        {
            obj.TextName.text = string.Empty;
            obj.IconLand.image.overrideSprite = mMapSpritePrefab.GetSprite("csdx999");
            obj.IconBuilding.gameObject.SetActive(false);
            if (mapItem.IsLock)
            {
                UIExtend.SetOnClick(obj.IconLand, () =>
                {
                    UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("该区域无法建造", Color.black);
                });
            }
            else
            {
                UIExtend.SetOnClick(obj.IconLand, () =>
                {
                    BtnEvt_OpenCreateWindow(pos, true);
                });
            }
        }
        else
        {
            CreateLand land = CreateLand.CreateLandFetcher.GetCreateLandByCopy(mapItem.Land);
            obj.IconLand.image.overrideSprite = mMapSpritePrefab.GetSprite(land.Icon);

            CreateBuilding building = null;
            int buildingCen = mapItem.Building;
            // When a building index is set but the fetcher returns null, this call binds no click
            // handler and shows no building icon for the plot.
            if (buildingCen > 0)
            {
                building = CreateBuilding.CreateBuildingFetcher.GetCreateBuildingByCopy(buildingCen);
                if (building != null)
                {
                    UIExtend.SetOnClick(obj.IconLand, () =>
                    {
                        BtnEvt_OpenBuildingWindow(pos, mapItem, building.Type);
                    });

                    // The mark flags a building with something to collect. Types not listed here,
                    // such as DaoLvShiJian and JingYanJiaCheng, never get one.
                    switch (building.Type)
                    {
                        case CreateBuilding.FuncEnum.JingYanShouHuo:
                            {
                                var accessor = PlayerPrefsBridge.Instance.WorldCreatorAccessor;
                                if (AppTimer.CurTimeStampMsSecond - accessor.LastSageRewardTime > GameConstUtils.sage_reward_min_time)
                                {
                                    obj.Mark.SetActive(true);
                                }
                            }
                            break;
                        case CreateBuilding.FuncEnum.DaoLvZhaoMu:
                            {
                                var accessor = PlayerPrefsBridge.Instance.CompanionAccessor;
                                var isVip = PlayerPrefsBridge.Instance.PlayerData.IsVip();
                                int interval = isVip ? GameConstUtils.companion_recruit_time_interval_vip : GameConstUtils.companion_recruit_time_interval;
                                // Whole refill intervals since the last recruit refresh. For
                                // example, 90000 elapsed with an interval of 60000 gives a count
                                // of 1, which sets the mark even when RecruitNum is 0.
                                int count = (int)((AppTimer.CurTimeStampMsSecond - accessor.LastRecruitFreshTime) / interval);
                                if (count + accessor.RecruitNum > 0)
                                {
                                    obj.Mark.SetActive(true);
                                }
                            }
                            break;
                        case CreateBuilding.FuncEnum.DaoLvCaiJi:
                            {
                                var accessor = PlayerPrefsBridge.Instance.CompanionAccessor;
                                // Same elapsed-time test as the reward case above, but against the
                                // reward time stored for this building index.
                                if (AppTimer.CurTimeStampMsSecond - accessor.GetLastCompanionRewardTime(buildingCen) > GameConstUtils.sage_reward_min_time)
                                {
                                    obj.Mark.SetActive(true);
                                }
                            }
                            break;
                        default:
                            break;
                    }

                }
            }
            else
            {
                // Land without a building opens the create window in building mode for this
                // position.
                UIExtend.SetOnClick(obj.IconLand, () =>
                {
                    BtnEvt_OpenCreateWindow(pos, false);
                });
            }

            if (building != null)
            {
                // The level is clamped into the icon array. With Level 3, a BuildingLevel of 5
                // uses index 2 and a BuildingLevel of -1 uses index 0.
                string icon = building.Icon[Mathf.Clamp(mapItem.BuildingLevel, 0, building.Level - 1)];
                obj.IconBuilding.overrideSprite = mMapSpritePrefab.GetSprite(icon);
                obj.TextName.text = building.Name;
                obj.IconBuilding.gameObject.SetActive(true);
            }
            else
            {
                obj.IconBuilding.gameObject.SetActive(false);
                obj.TextName.text = string.Empty;
            }
        }
    }

    void InitResource()
    {
        var accessor = PlayerPrefsBridge.Instance.WorldCreatorAccessor;
        // Each label shows the resource description and the count the accessor holds for it.
        mViewObj.TextSource0.text = string.Format("{0}:{1}", CreateResourceEnum.XuanBing.GetDesc(), accessor.GetCreateResourceNum(CreateResourceEnum.XuanBing));
        mViewObj.TextSource1.text = string.Format("{0}:{1}", CreateResourceEnum.YangLei.GetDesc(), accessor.GetCreateResourceNum(CreateResourceEnum.YangLei));
        mViewObj.TextSource2.text = string.Format("{0}:{1}", CreateResourceEnum.BiHuo.GetDesc(), accessor.GetCreateResourceNum(CreateResourceEnum.BiHuo));
        // Diamond and cross-gold pass through a selection window before the request is sent, while
        // gold, potential and the free button send a request at once.
        UIExtend.SetOnAduioClick(mViewObj.BtnDiamond, () => { BtnEvt_ExchangeResource(GamePlayer.WealthType.Diamond); });
        UIExtend.SetOnAduioClick(mViewObj.BtnCrossGold, () => { BtnEvt_ExchangeResource(GamePlayer.WealthType.CrossGold); });
        UIExtend.SetOnAduioClick(mViewObj.BtnGold, () => { BtnEvt_ExchangeResource(GamePlayer.WealthType.Gold); });
        UIExtend.SetOnAduioClick(mViewObj.BtnPotential, () => { BtnEvt_ExchangeResource(GamePlayer.WealthType.Potentail); });

        mViewObj.TextCostGold.text = string.Format("每次消耗{0}灵石", TUtility.GetLargerNumStr(GameConstUtils.world_creator_need_gold));
        mViewObj.TextCostPotential.text = string.Format("每次消耗{0}潜能", TUtility.GetLargerNumStr(GameConstUtils.world_creator_need_potential));

        bool isVip = PlayerPrefsBridge.Instance.PlayerData.IsVip();
        // These two costs come from the accessor and depend on VIP status, so they can change
        // after each exchange. Gold and potential use fixed constants.
        mViewObj.TextCostDiamond.text = string.Format("本次消耗{0}仙玉", accessor.GetDiamondExchangeCost(isVip));
        mViewObj.TextCostCrossGold.text = string.Format("本次消耗{0}战功", accessor.GetCrossGoldExchangeCost(isVip));
        int diamondNum = accessor.GetExchangeNum(GamePlayer.WealthType.Diamond);
        var maxDimondExchange = VipAdditionExt.getValueByVip(VipAddition.MAX_CREATOR_EXCHANGE_DIAMOND_NUM,isVip);
        // The label shows remaining over maximum. A VIP maximum of 5 with 2 already used reads
        // (3/5).
        mViewObj.BtnDiamond.TextBtn.text = string.Format("仙玉兑换({0}/{1})", maxDimondExchange - diamondNum, maxDimondExchange);
        int crossGoldNum = accessor.GetExchangeNum(GamePlayer.WealthType.CrossGold);
        var maxcrossGoldExchange = VipAdditionExt.getValueByVip(VipAddition.MAX_CREATOR_EXCHANGE_CROSSGOLD_NUM,isVip);
        mViewObj.BtnCrossGold.TextBtn.text = string.Format("战功兑换({0}/{1})", maxcrossGoldExchange - crossGoldNum, maxcrossGoldExchange);

        mLastFreshTime = accessor.LastFreeExchangeFreshTime;
        mFreeExchangeNum = accessor.FreeExchangeNum;

        mFreshDelta = isVip ? GameConstUtils.time_world_creator_exchange_free_vip : GameConstUtils.time_world_creator_exchange_free;
        mMaxExchangeNum = GameConstUtils.world_creator_exchange_free_max;
        // Counts the whole intervals passed since the last refill. With mLastFreshTime 0, a delta
        // of 3600000 and the current time at 7200000, deltaCount is 2.
        int deltaCount = (int)((AppTimer.CurTimeStampMsSecond - mLastFreshTime) / mFreshDelta);

        int showNum = mFreeExchangeNum;
        if (deltaCount > 0)
        {
            // The shown count is the stored count plus the refills, capped at the maximum. A
            // stored count of 1 plus 2 refills with a cap of 3 shows 3, while a cap of 5 shows 3
            // and keeps the countdown visible.
            showNum = mFreeExchangeNum + deltaCount > mMaxExchangeNum ? mMaxExchangeNum : mFreeExchangeNum + deltaCount;
        }
        // The countdown only shows while the count is below the cap, and FreshTime does nothing
        // while this is false.
        mShowFreshTime = showNum < mMaxExchangeNum;

        mViewObj.TextRemainTime.gameObject.SetActive(mShowFreshTime);

        mViewObj.BtnFreeExchange.TextBtn.text = string.Format("盘古开天（{0}）", showNum);
        UIExtend.SetOnAduioClick(mViewObj.BtnFreeExchange, () => { BtnEvt_ExchangeResource(GamePlayer.WealthType.None); });

        // With nothing left, the button is disabled and greyed out. GetRecoverTime enables it
        // again once a refill arrives.
        if (showNum <= 0)
        {
            mViewObj.BtnFreeExchange.enabled = false;
            mViewObj.BtnFreeExchange.TextBtn.color = TUtility.Color_Btn_Disable;
        }
        else
        {
            mViewObj.BtnFreeExchange.enabled = true;
            mViewObj.BtnFreeExchange.TextBtn.color = Color.white;
        }

        // Fills the countdown text right away instead of waiting for the next 30-frame tick of
        // Update.
        FreshTime();
    }

    void BtnEvt_OpenCreateWindow(int pos, bool isBuildLand)
    {
        // Captures pos and the mode, so the index chosen in the create window is sent for the
        // right plot as either land or a building.
        Action<int> callback = (idx) =>
        {
            if (isBuildLand)
            {
                CallBack_CreateLand(idx, pos);
            }
            else
            {
                CallBack_CreateBuilding(idx, pos);
            }
        };
        var win = UIRootMgr.Instance.OpenWindow<Window_WorldCreatorCreate>(WinName.Window_WorldCreatorCreate);
        win.OpenWindow(mMapSpritePrefab, isBuildLand, pos, callback);
    }

    void CallBack_CreateLand(int idx, int pos)
    {
        // The handler is registered before the request is sent so the reply is caught. It clears
        // the loading flag, closes the create window if it is still open, and rebuilds the map
        // from the updated site data.
        RegisterNetCodeHandler(NetCode_S.WorldCreatorNewLand, (ios) =>
        {
            UIRootMgr.Instance.IsLoading = false;
            var win = UIRootMgr.Instance.GetOpenWindow<Window_WorldCreatorCreate>(WinName.Window_WorldCreatorCreate);
            if (win != null)
            {
                win.CloseWindow(CloseActionType.None);
            }

            InitMap();
        });
        // The loading flag stays raised from here until the reply handler clears it.
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_WorldCreatorNewLand(pos, idx));
    }

    void CallBack_CreateBuilding(int idx, int pos)
    {
        RegisterNetCodeHandler(NetCode_S.WorldCreatorNewBuilding, (ios) =>
        {
            UIRootMgr.Instance.IsLoading = false;
            var win = UIRootMgr.Instance.GetOpenWindow<Window_WorldCreatorCreate>(WinName.Window_WorldCreatorCreate);
            if (win != null)
            {
                win.CloseWindow(CloseActionType.None);
            }
            InitMap();
        });
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_WorldCreatorNewBuilding(pos, idx));
    }

    /// <summary>
    /// Opens the detail window that matches the building type. Each child receives InitMap so it
    /// can refresh this map, and a type not listed opens nothing.
    /// </summary>
    void BtnEvt_OpenBuildingWindow(int pos, CreatorSiteData siteData, CreateBuilding.FuncEnum funcEnum)
    {
        switch (funcEnum)
        {
            case CreateBuilding.FuncEnum.JingYanShouHuo:
                {
                    var win = UIRootMgr.Instance.OpenWindow<Window_WorldCreatorKaiTianTai>(WinName.Window_WorldCreatorKaiTianTai);
                    win.OpenWindow(siteData.Building, pos, InitMap);
                }
                break;
            case CreateBuilding.FuncEnum.DaoLvZhaoMu:
                {
                    var win = UIRootMgr.Instance.OpenWindow<Window_WorldCreatorCompanion>(WinName.Window_WorldCreatorCompanion);
                    win.OpenWindow(pos, InitMap);
                }
                break;
            case CreateBuilding.FuncEnum.DaoLvCaiJi:
                {
                    var win = UIRootMgr.Instance.OpenWindow<Window_WorldCreatorCompanionMat>(WinName.Window_WorldCreatorCompanionMat);
                    win.OpenWindow(pos, InitMap);
                }
                break;
            case CreateBuilding.FuncEnum.DaoLvShiJian:
                {
                    var win = UIRootMgr.Instance.OpenWindow<Window_WorldCreatorCompanionEvent>(WinName.Window_WorldCreatorCompanionEvent);
                    win.OpenWindow(pos, siteData.Building, InitMap);
                }
                break;
            case CreateBuilding.FuncEnum.JingYanJiaCheng:
                {
                    var win = UIRootMgr.Instance.OpenWindow<Window_WorldCreatorSageAddtion>(WinName.Window_WorldCreatorSageAddtion);
                    win.OpenWindow(pos, InitMap);
                }
                break;
        }
    }

    public void OpenCompanionEventWindow(int buildingIdx)
    {
        int pos = -1;
        // Takes the first plot found whose building equals buildingIdx. If more than one plot
        // holds it, the result depends on the dictionary's enumeration order.
        foreach (var value in mMapItems)
        {
            if (value.Value.Building == buildingIdx)
            {
                pos = value.Key;
                break;
            }
        }
        // No match, including the case where InitMap has not yet filled mMapItems, shows an error
        // box and opens nothing.
        if (pos < 0)
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("打开建筑失败，数据异常", Color.black);
            return;
        }
        var win = UIRootMgr.Instance.OpenWindow<Window_WorldCreatorCompanionEvent>(WinName.Window_WorldCreatorCompanionEvent);
        win.OpenWindow(pos, buildingIdx, InitMap);
    }

    void BtnEvt_ExchangeResource(GamePlayer.WealthType type)
    {
        var data = PlayerPrefsBridge.Instance.PlayerData;
        var accessor = PlayerPrefsBridge.Instance.WorldCreatorAccessor;
        switch (type)
        {
            // The free exchange skips any balance check and sends no specific resource.
            case GamePlayer.WealthType.None:
                {
                    ExchangResource(type, CreateResourceEnum.None);
                }
                break;
            case GamePlayer.WealthType.Gold:
                {
                    int needGold = GameConstUtils.world_creator_need_gold;
                    // The request is skipped only when the balance is short and ShowStatus returns
                    // true. Otherwise it goes ahead with no specific resource chosen.
                    if (data.Gold < needGold && UIRootMgr.Instance.MessageBox.ShowStatus(ServerStatusCode.GLOBAL_WARN_CODE_JIN_BI_BU_ZU)) return;
                    ExchangResource(type, CreateResourceEnum.None);
                }
                break;
            case GamePlayer.WealthType.Diamond:
                {
                    int needDiamond = accessor.GetDiamondExchangeCost(data.IsVip());
                    if (data.Diamond < needDiamond && UIRootMgr.Instance.MessageBox.ShowStatus("仙玉不足")) return;
                    // The selection window later calls ExchangResource with the resource the
                    // player picks, and that call sends the request.
                    var win = UIRootMgr.Instance.OpenWindow<Window_ExchangeCreatorSource>(WinName.Window_ExchangeCreatorSource);
                    win.OpenWindow(type, ExchangResource);
                }
                break;
            case GamePlayer.WealthType.Potentail:
                {
                    int needPotential = GameConstUtils.world_creator_need_potential;
                    if (data.Potential < needPotential && UIRootMgr.Instance.MessageBox.ShowStatus(ServerStatusCode.GLOBAL_WARN_CODE_QIAN_NENG_BU_ZU)) return;
                    ExchangResource(type, CreateResourceEnum.None);
                }
                break;
            case GamePlayer.WealthType.CrossGold:
                {
                    int needCrossGold = accessor.GetCrossGoldExchangeCost(data.IsVip());
                    if (data.CrossGold < needCrossGold && UIRootMgr.Instance.MessageBox.ShowStatus("战功不足")) return;

                    var win = UIRootMgr.Instance.OpenWindow<Window_ExchangeCreatorSource>(WinName.Window_ExchangeCreatorSource);
                    win.OpenWindow(type, ExchangResource);
                }
                break;
        }
    }

    void ExchangResource(GamePlayer.WealthType type, CreateResourceEnum resourceEnum)
    {
        // Every exchange path ends here, with a single reply handler shared for all wealth types.
        RegisterNetCodeHandler(NetCode_S.WorldCreatorExchange, S2C_ExchangeResource);
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_WorldCreatorExchange(type, resourceEnum));
    }

    void S2C_ExchangeResource(System.IO.BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        NetPacket.S2C_WorldCreatorExchange rec = MessageBridge.Instance.S2C_WorldCreatorExchange(ios);
        LobbySceneMainUIMgr.Instance.ShowDropInfo(rec.CreateResourceEnum.GetDesc(), rec.Num.ToString());
        // Re-reads totals, costs, counters and the free-exchange fields, and binds the buttons
        // again.
        InitResource();

        // Lets an open selection window update its own exchange count after the reply.
        var win = UIRootMgr.Instance.GetOpenWindow<Window_ExchangeCreatorSource>(WinName.Window_ExchangeCreatorSource);
        if (win != null)
        {
            win.FreshExcahgeNum();
        }
    }

    private void Update()
    {
        // Refreshes the countdown about every 30 rendered frames, so its speed follows the frame
        // rate.
        if (Time.frameCount % 30 == 0)
        {
            FreshTime();
        }
    }
    void FreshTime()
    {
        // Once the cap is reached, GetRecoverTime clears this flag and the countdown stops until
        // InitResource computes it again.
        if (!mShowFreshTime)
        {
            return;
        }
        var recoverTime = GetRecoverTime(mLastFreshTime);
        mViewObj.TextRemainTime.text = string.Format("下次恢复时间：{0}", (recoverTime.ToInt_1000()).TimeSecondsToDayStr_LCD());
    }

    long GetRecoverTime(long lastFreshTime)
    {
        // Besides returning the time left, this updates the free button's text and state whenever
        // at least one interval has passed since mLastFreshTime.
        int deltaCount = (int)((AppTimer.CurTimeStampMsSecond - lastFreshTime) / mFreshDelta);

        if (deltaCount > 0)
        {
            mViewObj.BtnFreeExchange.TextBtn.text = string.Format("盘古开天（{0}）", Math.Min(mMaxExchangeNum, mFreeExchangeNum + deltaCount));
            if (mFreeExchangeNum + deltaCount > 0)
            {
                mViewObj.BtnFreeExchange.enabled = true;
                mViewObj.BtnFreeExchange.TextBtn.color = Color.white;
            }
        }
        // Time until the next interval boundary, floored at 0. With mLastFreshTime 0, a delta of
        // 3600000 and the current time at 5000000, deltaCount is 1 and the result is 7200000 minus
        // 5000000, which is 2200000.
        var time = lastFreshTime + mFreshDelta * (deltaCount + 1) - AppTimer.CurTimeStampMsSecond;
        if (time < 0)
            time = 0;

        // Reaching the cap hides the countdown, stops further FreshTime updates and leaves the
        // free button enabled.
        if (mFreeExchangeNum + deltaCount >= mMaxExchangeNum)
        {
            mShowFreshTime = false;
            mViewObj.TextRemainTime.gameObject.SetActive(false);
            mViewObj.BtnFreeExchange.enabled = true;
            mViewObj.BtnFreeExchange.TextBtn.color = Color.white;
        }
        return time;
    }
}
