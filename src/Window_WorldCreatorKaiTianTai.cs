/*
 * Panel for a building placed on the world-creator map. It summarizes land and building counts
 * over the whole map, shows hourly power from experience buildings, and offers a timed reward
 * claim and an upgrade for the building at the opened site. OpenWindow stores a map-refresh
 * delegate and calls Init, which reads the accessor's current map, fills the rows, resizes the
 * background, then runs InitSageRewardTime and InitBuildingLevel. The claim and upgrade buttons
 * register a reply handler and send a request, showing loading until it arrives. Update refreshes
 * the elapsed-time text every 30 frames.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 创造者之窗 开天台
/// </summary>
public class Window_WorldCreatorKaiTianTai : WindowBase
{
    #region 变量
    private ViewObj mViewObj = null;
    private int mSitePos;
    private int mBuildingIdx;
    System.Action mFreshMapDel = null;
    /// <summary>
    /// mStartTime is the accessor's last reward time in milliseconds; mOffestTime is the time
    /// elapsed since then, capped at mMaxGetPointTime by FreshTime.
    /// </summary>
    private long mStartTime, mOffestTime;
    /// <summary>
    /// These values are compared directly with AppTimer.CurTimeStampMsSecond differences, so they
    /// use the same millisecond scale.
    /// </summary>
    private long mMinGetPointTime, mMaxGetPointTime;
    private List<TextObj> mLandTextList = new List<TextObj>();
    private List<TextObj> mBuildingTextList = new List<TextObj>();
    /// <summary>
    /// Only InitSageRewardTime sets this false; FreshTime flips it to true once, when the elapsed
    /// time passes the minimum.
    /// </summary>
    private bool mIsCanGetSagePoint;
    #endregion

    #region 打开窗体
    public void OpenWindow(int buildingIdx,int pos, System.Action del)
    {
        if (this.mViewObj == null)
        {
            this.mViewObj = new ViewObj(base.mViewBase);
        }
        OpenWin();
        mFreshMapDel = del;
        Init(buildingIdx, pos);
    }

    /// <summary>
    /// 计时领取
    /// </summary>
    void InitSageRewardTime()
    {
        WorldCreatorAccessor accessor = PlayerPrefsBridge.Instance.WorldCreatorAccessor;
        mStartTime = accessor.LastSageRewardTime;
        mMinGetPointTime = GameConstUtils.sage_reward_min_time;
        mMaxGetPointTime = GameConstUtils.sage_reward_max_time;
        // Under the minimum wait the claim button is greyed and disabled; otherwise it is enabled.
        // For example, with a minimum of 3600000 and 1200000 elapsed, the button starts disabled
        // and a later FreshTime enables it.
        if ((AppTimer.CurTimeStampMsSecond - mStartTime) < mMinGetPointTime)
        {
            mIsCanGetSagePoint = false;
            mViewObj.BtnGet.TextBtn.color = Color.grey;
            mViewObj.BtnGet.enabled = false;
        }
        else
        {
            mIsCanGetSagePoint = true;
            mViewObj.BtnGet.TextBtn.color = Color.white;
            mViewObj.BtnGet.enabled = true;
        }
        FreshTime();
    }

    /// <summary>
    /// Also rerun after a level-up reply, so every handler and list below is rebuilt from the
    /// accessor's current map.
    /// </summary>
    void Init(int buildingIdx, int pos)
    {
        mSitePos = pos;
        mBuildingIdx = buildingIdx;
        mViewObj.Mask.SetOnClick(() =>
        {
            this.CloseWindow(CloseActionType.None);
        });
        mViewObj.BtnQA.SetOnAduioClick(() =>
        {
            UIRootMgr.Instance.Introduce.ShowIntroduce("desc_sage_point_rewarded");
        });
        WorldCreatorAccessor accessor = PlayerPrefsBridge.Instance.WorldCreatorAccessor;
        mViewObj.BtnGet.SetOnAduioClick(BtnEvt_GetSagePoint);
        CreateBuilding cBuilding = CreateBuilding.CreateBuildingFetcher.GetCreateBuildingByCopy(buildingIdx);
        mViewObj.TextDesc.text = cBuilding.Desc;
        Dictionary<int, CreatorSiteData> mapItemDic = accessor.CurMapItemDic;
        Dictionary<int, int> landCounts = new Dictionary<int, int>();
        Dictionary<int, List<int>> buildingLevelNum = new Dictionary<int, List<int>>();
        int sageExpPerHour = 0;
        int unKnownCount = 0;
        //循环map中所有数据
        foreach (CreatorSiteData data in mapItemDic.Values)
        {
            // A site with no land counts as unknown and is skipped entirely, so its building, if
            // any, is not counted either.
            if (data.Land <= 0)
            {
                unKnownCount++;
                continue;
            }
            int count = 0;
            if (!landCounts.TryGetValue(data.Land, out count))
            {
                count = 0;
            }
            count++;
            landCounts[data.Land] = count;
            if (data.Building <= 0)
                continue;
            // Each building Idx gathers one level entry per site that holds it, so two sites with
            // the same building give two entries.
            List<int> levels = null;
            if (!buildingLevelNum.TryGetValue(data.Building, out levels))
            {
                levels = new List<int>();
            }
            levels.Add(data.BuildingLevel);
            buildingLevelNum[data.Building] = levels;
            CreateBuilding building = CreateBuilding.CreateBuildingFetcher.GetCreateBuildingByCopy(data.Building);
            if (building != null)
            {
                if (building.Type == CreateBuilding.FuncEnum.JingYanJiaCheng
                    || building.Type == CreateBuilding.FuncEnum.JingYanShouHuo)
                {
                    // Only the two experience-type buildings add to the hourly total, using their
                    // value at the current level index, clamped to the last entry of Prom.
                    sageExpPerHour += building.Prom[Mathf.Min(building.Prom.Length - 1, data.BuildingLevel)];
                }
            }
        }
        mViewObj.TextExpPerHour.text = string.Format("圣域之力：{0}/小时", sageExpPerHour);
        if (mLandTextList == null)
        {
            mLandTextList = new List<TextObj>();
        }
        //根据数量 生成text
        mLandTextList = TAppUtility.Instance.AddViewInstantiate<TextObj>(mLandTextList, mViewObj.Part_ItemBuildingLevel, mViewObj.RootLand.transform, unKnownCount > 0 ? landCounts.Count + 1 : landCounts.Count, true);
        //初始化每个text的数据
        int posIndex = 0;
        // Land rows follow the dictionary's enumeration order. When unknown sites exist, one extra
        // row was created and is filled last.
        foreach (KeyValuePair<int, int> kvp in landCounts)
        {
            mLandTextList[posIndex].Text.text = string.Format("{0}:{1}", CreateLand.GetLandName(kvp.Key), kvp.Value);
            posIndex ++;
        }
        if (unKnownCount > 0)
        {
            mLandTextList[mLandTextList.Count - 1].Text.text = string.Format("未知:{0}", unKnownCount);
        }
        //刷新建筑
        List<string> itemStrs = new List<string>();
        // Every defined building gets a line: one per placed instance with its level, or a single
        // not-built line when none is placed.
        List<CreateBuilding> buildings = CreateBuilding.CreateBuildingFetcher.GetCreateBuildingAllNoCopy();
        for (int i = 0; i < buildings.Count; i++)
        {
            if (buildingLevelNum.ContainsKey(buildings[i].Idx))
            {
                // GetBuildingLevelStrs appends to the given list and returns that same list.
                itemStrs = GetBuildingLevelStrs(buildings[i], itemStrs, buildingLevelNum[buildings[i].Idx]);
            }
            else
            {
                itemStrs.Add(string.Format("{0}:{1}",buildings[i].Name, "未建造"));
            }
        }
        if (mBuildingTextList == null)
        {
            mBuildingTextList = new List<TextObj>();
        }
        //根据数量 生成text
        mBuildingTextList = TAppUtility.Instance.AddViewInstantiate<TextObj>(mBuildingTextList, mViewObj.Part_ItemBuildingLevel, mViewObj.RootBuilding.transform, itemStrs.Count, true);
        //初始化每个text的数据
        for (int i = 0; i < itemStrs.Count; i++)
        {
            mBuildingTextList[i].Text.text = itemStrs[i];
        }
        // The height grows with the row count as count/3×70, rounded up once at the end. For
        // example, 7 rows give ceil(163.3)=164, so the height is 909+164=1073; the width stays
        // 977.
        mViewObj.Bg.sizeDelta = new Vector2(977, 909+Mathf.CeilToInt(itemStrs.Count/3f*70));
        InitSageRewardTime();
        InitBuildingLevel();
    }

    /// <summary>
    /// Levels are stored zero-based, so each is shown plus one.
    /// </summary>
    private List<string> GetBuildingLevelStrs(CreateBuilding building, List<string> strList, List<int> levels)
    {
        for (int i = 0; i < levels.Count; i++)
        {
            strList.Add(string.Format("{0}:{1}级", building.Name, levels[i] + 1));
        }
        return strList;
    }
    #endregion

    void BtnEvt_GetSagePoint()
    {
        // The handler is registered before the request is sent. On reply it clears loading, shows
        // the points gained, rereads the reward time, refreshes the map and logs a message in the
        // main creator window if that window is open.
        RegisterNetCodeHandler(NetCode_S.CreatorSageReward, (ios) =>
        {
            UIRootMgr.Instance.IsLoading = false;
            NetPacket.S2C_CreatorSageReward rsp = MessageBridge.Instance.S2C_CreatorSageReward(ios);
            LobbySceneMainUIMgr.Instance.ShowAddWealth(GamePlayer.WealthType.SagePoint, rsp.SagePoint);
            InitSageRewardTime();
            if (mFreshMapDel != null)
            {
                mFreshMapDel();
            }
            WindowBig_WorldCreator mainWindow = UIRootMgr.Instance.GetOpenWindow<WindowBig_WorldCreator>(WinName.WindowBig_WorldCreator);
            if (mainWindow != null)
            {
                mainWindow.AppendTextNewLine(WorldCreatorAccessor.GetSystemMsg(CreatroSystemMsg.RewardedSagePoint, rsp.SagePoint.ToString()));
            }
        });
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_CreatorSageReward());
    }

    /// <summary>
    /// Reads the site at mSitePos, not the buildingIdx passed in, to show its level and upgrade
    /// cost.
    /// </summary>
    void InitBuildingLevel()
    {
        WorldCreatorAccessor accessor = PlayerPrefsBridge.Instance.WorldCreatorAccessor;
        CreatorSiteData siteData = accessor.GetMapItems()[mSitePos];
        CreateBuilding building = CreateBuilding.CreateBuildingFetcher.GetCreateBuildingByCopy(siteData.Building);
        mViewObj.TextLevel.text = string.Format("{0}{1}级",building.Name, siteData.BuildingLevel+1);
        mViewObj.TextCondition.text = building.GetLevelUpSource(siteData.BuildingLevel);
        // BuildingLevel is zero-based, so with a Level of 5 the index 4 counts as max and the
        // button shows "Max" and is disabled.
        if (siteData.BuildingLevel >= building.Level - 1)
        {
            mViewObj.BtnLevelUp.TextBtn.text = "Max";
            mViewObj.BtnLevelUp.enabled = false;
            mViewObj.BtnLevelUp.TextBtn.color = Color.gray;
        }
        else
        {
            mViewObj.BtnLevelUp.TextBtn.text = "升级";
            mViewObj.BtnLevelUp.enabled = true;
            mViewObj.BtnLevelUp.TextBtn.color = Color.white;
            // A click handler is bound only in this branch.
            mViewObj.BtnLevelUp.SetOnAduioClick(BtnEvt_buildingLevelUp);
        }
    }

    void BtnEvt_buildingLevelUp()
    {
        RegisterNetCodeHandler(NetCode_S.WorldCreatorBuildingLevelUp, (ios) =>
        {
            UIRootMgr.Instance.IsLoading = false;
            // The handler unregisters itself before Init rebuilds the panel with the upgraded
            // level.
            RegisterNetCodeHandler(NetCode_S.WorldCreatorBuildingLevelUp, null);
            Init(mBuildingIdx, mSitePos);
            if (mFreshMapDel != null)
            {
                mFreshMapDel();
            }
            WindowBig_WorldCreator mainWindow = UIRootMgr.Instance.GetOpenWindow<WindowBig_WorldCreator>(WinName.WindowBig_WorldCreator);
            if (mainWindow != null)
            {
                CreateBuilding building = CreateBuilding.CreateBuildingFetcher.GetCreateBuildingByCopy(mBuildingIdx);
                mainWindow.AppendTextNewLine(WorldCreatorAccessor.GetSystemMsg(CreatroSystemMsg.NewBuilding, building.Name));
            }
        });
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_WorldCreatorBuildingLevelUp(mSitePos));
    }
    void Update()
    {
        // Refreshes only on every 30th frame.
        if (Time.frameCount % 30 == 0)
        {
            FreshTime();
        }
    }

    void FreshTime()
    {
        // Elapsed time is capped at the maximum, so the displayed time stops growing there.
        mOffestTime = AppTimer.CurTimeStampMsSecond - mStartTime;
        if (mOffestTime > mMaxGetPointTime)
        {
            mOffestTime = mMaxGetPointTime;
        }
        mViewObj.TextTime.text = string.Format("已祈祷时间：{0}", TUtility.TimeSecondsToDayStr_LCD(mOffestTime.ToInt_1000()));
        // This test is strict, while InitSageRewardTime enables the button at exactly the minimum;
        // between them, the button becomes enabled as soon as the wait is over.
        if (mIsCanGetSagePoint == false && mOffestTime > mMinGetPointTime)
        {
            mIsCanGetSagePoint = true;
            mViewObj.BtnGet.TextBtn.color = Color.white;
            mViewObj.BtnGet.enabled = true;
        }
    }

    #region 子对象
    public class ViewObj
    {
        public Text TextDesc;
        public Button Mask;
        public Text TextTitle;
        public RectTransform RootBuilding;
        public GameObject Part_ItemBuildingLevel;
        public Text TextExpPerHour;
        public TextButton BtnLevelUp;
        public TextButton BtnGet;
        public Text TextTime;
        public Text TextLevel;
        public Text TextCondition;
        public RectTransform Bg;
        public RectTransform RootLand;
        public Button BtnQA;
        /// <summary>
        /// Looks up each widget by its object name in the window view.
        /// </summary>
        public ViewObj(UIViewBase view)
        {
            if (TextDesc != null)
            {
                return;
            }
            TextDesc = view.GetCommon<Text>("TextDesc");
            Mask = view.GetCommon<Button>("Mask");
            TextTitle = view.GetCommon<Text>("TextTitle");
            RootBuilding = view.GetCommon<RectTransform>("RootBuilding");
            Part_ItemBuildingLevel = view.GetCommon<GameObject>("Part_ItemBuildingLevel");
            TextExpPerHour = view.GetCommon<Text>("TextExpPerHour");
            BtnLevelUp = view.GetCommon<TextButton>("BtnLevelUp");
            BtnGet = view.GetCommon<TextButton>("BtnGet");
            TextTime = view.GetCommon<Text>("TextTime");
            TextLevel = view.GetCommon<Text>("TextLevel");
            TextCondition = view.GetCommon<Text>("TextCondition");
            Bg = view.GetCommon<RectTransform>("Bg");
            RootLand = view.GetCommon<RectTransform>("RootLand");
            BtnQA = view.GetCommon<Button>("BtnQA");
        }
    }

    public class TextObj : SmallViewObj
    {
        public Text Text;
        public TextObj()
        {
        }
        /// <summary>
        /// Inside each cloned row, the Text component is found under the name
        /// "Part_ItemBuildingLevel".
        /// </summary>
        public override void Init(UIViewBase view)
        {
            if (View != null)
            {
                return;
            }
            base.Init(view);
            Text = view.GetCommon<Text>("Part_ItemBuildingLevel");
        }
    }
    #endregion
}
