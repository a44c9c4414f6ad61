/*
 * Shows one building that produces a companion material over time, and lets the player collect the
 * output, upgrade the building or destroy it. Init reads the site's building and level, and the
 * hourly rate comes from the building's Prom table at that level. Time is measured from the last
 * collection and capped at sage_reward_max_time. Pending output is that time's whole hours
 * multiplied by the hourly rate. Update calls FreshTime every 30 frames. FreshTime advances the
 * elapsed time, refreshes the pending amount when the hour changes, and enables collection once
 * the minimum time has passed.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class Window_WorldCreatorCompanionMat : WindowBase
{
    /// <summary>
    /// Holds the child widgets of the window's view. They are looked up by name once, when
    /// OpenWindow builds this object the first time.
    /// </summary>
    public class ViewObj
    {
        public Button Mask;
        public Text TextTitle;
        public Text TextLevel;
        public Text TextCondition;
        public TextButton BtnLevelUp;
        public Text TextDesc;
        public Text TextMatName;
        public Text TextMatDesc;
        public Text TextMatNum;
        public Text TextMatGetNum;
        public Text TextSourcePerHour;
        public Text TextTime;
        public TextButton BtnDestory;
        public TextButton BtnGetReward;
        public Button BtnQA;

        public ViewObj(UIViewBase view)
        {
            if (Mask != null) return;

            Mask = view.GetCommon<Button>("Mask");
            TextTitle = view.GetCommon<Text>("TextTitle");
            TextLevel = view.GetCommon<Text>("TextLevel");
            TextCondition = view.GetCommon<Text>("TextCondition");
            BtnLevelUp = view.GetCommon<TextButton>("BtnLevelUp");
            TextDesc = view.GetCommon<Text>("TextDesc");
            TextMatName = view.GetCommon<Text>("TextMatName");
            TextMatDesc = view.GetCommon<Text>("TextMatDesc");
            TextMatNum = view.GetCommon<Text>("TextMatNum");
            TextMatGetNum = view.GetCommon<Text>("TextMatGetNum");
            TextSourcePerHour = view.GetCommon<Text>("TextSourcePerHour");
            TextTime = view.GetCommon<Text>("TextTime");
            BtnDestory = view.GetCommon<TextButton>("BtnDestory");
            BtnGetReward = view.GetCommon<TextButton>("BtnGetReward");
            BtnQA = view.GetCommon<Button>("BtnQA");
        }
    }

    private ViewObj mViewObj;
	public Window_WorldCreatorCompanionMat() { }

    private Action mFreshMapDel;

    private int mSitePos;
    private int mBuildingIdx;
    /// <summary>
    /// Material produced per hour at the current level, taken from building.Prom.
    /// </summary>
    private int mSourceRatio;
    /// <summary>
    /// Whole hours counted so far. FreshCurSource is called only when this value changes.
    /// </summary>
    private int mCurHour;
    private int mItemIdx;

    /// <summary>
    /// Time of the last collection for this building. Zero means none is recorded: the counter
    /// shows zero and collection stays disabled.
    /// </summary>
    private long mStartTime; 
    /// <summary>
    /// Elapsed time since mStartTime, capped at mMaxGetRewardTime.
    /// </summary>
    private long mOffestTime;
    private long mMinGetRewardTime;
    private long mMaxGetRewardTime;
    private bool mIsCanGetReward;

    

    /// <summary>
    /// Entry point. The ViewObj must exist before Init, which binds handlers and writes text
    /// through it.
    /// </summary>
    public void OpenWindow(int pos,Action del)
    {
        if (mViewObj == null)
            mViewObj = new ViewObj(mViewBase);
        OpenWin();
        mFreshMapDel = del;
        Init(pos);
    }

    /// <summary>
    /// Rebuilds the window from the site's current data. It also runs after a level-up, because the
    /// rate and level text depend on BuildingLevel.
    /// </summary>
    private void Init(int pos)
    {
        mSitePos = pos;
        CreatorSiteData siteData = PlayerPrefsBridge.Instance.WorldCreatorAccessor.GetMapItems()[mSitePos];
        mBuildingIdx = siteData.Building;
        
        mViewObj.Mask.SetOnClick(delegate
        {
            CloseWindow();
        });
        mViewObj.BtnQA.SetOnAduioClick(delegate
        {
            UIRootMgr.Instance.Introduce.ShowIntroduce("desc_companion_source");
        });
        CreateBuilding building = CreateBuilding.CreateBuildingFetcher.GetCreateBuildingByCopy(mBuildingIdx);
        mViewObj.TextDesc.text = building.Desc;
        mViewObj.TextTitle.text = building.Name;
        mViewObj.TextLevel.text = string.Format("{0}{1}级", building.Name, siteData.BuildingLevel + 1);
        mItemIdx = building.ItemId;
        Item item = Item.ItemFetcher.GetItemByCopy(building.ItemId);
        mViewObj.TextMatName.text = item.Name;
        mViewObj.TextMatDesc.text = item.Desc;
        // The level is clamped to the last Prom entry. Example: with a Prom length of 3 and level
        // 5, Prom[2] is used.
        mSourceRatio = building.Prom[Mathf.Min(building.Prom.Length - 1, siteData.BuildingLevel)];
        mViewObj.TextSourcePerHour.text = string.Format("产出效率：{0}/小时", mSourceRatio);

        mViewObj.BtnGetReward.SetOnAduioClick(delegate { BtnEvt_GetCompanionMat(mBuildingIdx); });
        mViewObj.BtnDestory.SetOnAduioClick(delegate
        {
            BtnEvt_Destory(pos);
        });
        InitRewardTime();
        FreshCurSource();
        InitBuildingLevel();
    }

    /// <summary>
    /// Requests collection of this building's output. The reply shows the dropped items, then
    /// reloads the start time and redraws the amounts, which resets the counter.
    /// </summary>
    private void BtnEvt_GetCompanionMat(int idx)
    {
        RegisterNetCodeHandler(NetCode_S.CompanionResReward, (BinaryReader ios) =>
        {
            UIRootMgr.Instance.IsLoading = false;
            var received = MessageBridge.Instance.S2C_CompanionResReward(ios);
            LobbySceneMainUIMgr.Instance.ShowDropInfo(received.Drops);
            InitRewardTime();
            FreshCurSource();
        });

        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_CompanionResReward(idx));
    }

    /// <summary>
    /// Shows how much the player owns and how much is pending, against the cap. Example: a max time
    /// of 28800000 ms is 8 whole hours, so the cap is 8 times mSourceRatio.
    /// </summary>
    private void FreshCurSource()
    {
        mViewObj.TextMatNum.text = string.Format("已拥有数量：{0}", PlayerPrefsBridge.Instance.GetItemNum(mItemIdx));
        mViewObj.TextMatGetNum.text = string.Format("待收取数量：{0}/{1}", mCurHour * mSourceRatio,GameConstUtils.sage_reward_max_time / 3600000 * mSourceRatio); 
    }

    /// <summary>
    /// Asks for confirmation first. Only the confirm delegate sends the delete request.
    /// </summary>
    private void BtnEvt_Destory(int pos)
    {
        UIRootMgr.Instance.MessageBox.ShowInfo_HaveCancel("是否将此地形及建筑全部销毁？销毁后将不返还任何资源，建筑等级清零。", delegate
        {
            DestoryBuilding(pos);
        });
    }
    /// <summary>
    /// On the delete reply the window closes and the map refreshes.
    /// </summary>
    private void DestoryBuilding(int pos)
    {
        RegisterNetCodeHandler(NetCode_S.WorldCreatorDelete, (BinaryReader ios) =>
        {
            UIRootMgr.Instance.IsLoading = false;
            CloseWindow();
            if (mFreshMapDel != null)
                mFreshMapDel();
        });

        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_WorldCreatorDelete(pos));
    }

    /// <summary>
    /// Updates the level text, the upgrade cost text and the upgrade button. BuildingLevel is
    /// zero-based, and the last valid level is curBuilding.Level - 1, where the button shows Max
    /// and is disabled.
    /// </summary>
    private void InitBuildingLevel()
    {
        CreatorSiteData siteData = PlayerPrefsBridge.Instance.WorldCreatorAccessor.GetMapItems()[mSitePos];
        CreateBuilding curBuilding = CreateBuilding.CreateBuildingFetcher.GetCreateBuildingByCopy(siteData.Building);
        
        mViewObj.TextLevel.text = string.Format("{0}{1}级", curBuilding.Name, siteData.BuildingLevel + 1);
        mViewObj.TextCondition.text = curBuilding.GetLevelUpSource(siteData.BuildingLevel);

        if (siteData.BuildingLevel >= curBuilding.Level - 1)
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
            mViewObj.BtnLevelUp.SetOnAduioClick(BtnEvt_buildingLevelUp);
        }
    }

    /// <summary>
    /// The reply handler unregisters itself, then reruns Init so the new level's rate applies,
    /// refreshes the map and posts a message to the world-creator window if that window is open.
    /// </summary>
    private void BtnEvt_buildingLevelUp()
    {
        RegisterNetCodeHandler(NetCode_S.WorldCreatorBuildingLevelUp, (BinaryReader ios) =>
        {
            UIRootMgr.Instance.IsLoading = false;
            RegisterNetCodeHandler(NetCode_S.WorldCreatorBuildingLevelUp, null);

            Init(mSitePos);
            if (mFreshMapDel != null)
                mFreshMapDel();

            WindowBig_WorldCreator building = UIRootMgr.Instance.GetOpenWindow<WindowBig_WorldCreator>(WinName.WindowBig_WorldCreator);
            if (building != null)
            {
                CreatorSiteData siteData = PlayerPrefsBridge.Instance.WorldCreatorAccessor.GetMapItems()[mSitePos];
                CreateBuilding curBuilding = CreateBuilding.CreateBuildingFetcher.GetCreateBuildingByCopy(siteData.Building);
                building.AppendTextNewLine(WorldCreatorAccessor.GetSystemMsg(CreatroSystemMsg.NewBuilding, curBuilding.Name));
            }
        });

        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_WorldCreatorBuildingLevelUp(mSitePos));
    }

    /// <summary>
    /// Reloads the last collection time and limits, and sets the collect button. The button is
    /// disabled when no time is recorded or less than the minimum has passed.
    /// </summary>
    private void InitRewardTime()
    {
        CompanionAccessor accessor = PlayerPrefsBridge.Instance.CompanionAccessor;
        mStartTime = accessor.GetLastCompanionRewardTime(mBuildingIdx);
        mMinGetRewardTime = GameConstUtils.sage_reward_min_time;
        mMaxGetRewardTime = GameConstUtils.sage_reward_max_time;

        if (mStartTime == 0 || AppTimer.CurTimeStampMsSecond - mStartTime < mMinGetRewardTime)
        {
            mIsCanGetReward = false;
            mViewObj.BtnGetReward.TextBtn.color = Color.grey;
            mViewObj.BtnGetReward.enabled = false;
        }
        else
        {
            mIsCanGetReward = true;
            mViewObj.BtnGetReward.TextBtn.color = Color.white;
            mViewObj.BtnGetReward.enabled = true;
        }

        FreshTime();
    }

    /// <summary>
    /// Refreshes the counter every 30 frames instead of every frame.
    /// </summary>
    private void Update()
    {
        if (Time.frameCount % 30 == 0)
            FreshTime();    
    }

    /// <summary>
    /// Advances the displayed elapsed time, capped at the maximum, and recomputes the whole hours,
    /// which the integer division truncates.
    /// </summary>
    private void FreshTime()
    {
        if (mStartTime == 0)
        {
            mViewObj.TextTime.text = "累计时间：00:00:00";
            return;
        }

        mOffestTime = AppTimer.CurTimeStampMsSecond - mStartTime;
        if(mOffestTime > mMaxGetRewardTime)
        {
            mOffestTime = mMaxGetRewardTime;
        }

        mViewObj.TextTime.text = string.Format("累计时间：{0}", TUtility.TimeSecondsToDayStr_LCD(mOffestTime.ToInt_1000()));
        int curHour = (int)mOffestTime / 3600000;

        // Redraws the amounts only when the hour changes, not on every tick.
        if (mCurHour != curHour)
        {
            mCurHour = curHour;
            FreshCurSource();
        }

        // Enables collection once the window has been open past the minimum time, so it does not
        // have to be reopened.
        if (!mIsCanGetReward && mOffestTime > mMinGetRewardTime)
        {
            mIsCanGetReward = true;
            mViewObj.BtnGetReward.TextBtn.color = Color.white;
            mViewObj.BtnGetReward.enabled = true;
        }
    }
}
