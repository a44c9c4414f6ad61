/*
 * Drives a world-creator window for one map site that lists companions, runs the companion
 * recruitment flow and shows the site's building level. OpenWindow lazily builds the view wrapper
 * and the two sub-panels, then Init reads the site, companion and recruit state from
 * PlayerPrefsBridge and wires every button. Each server action (delete, level up, visit) registers
 * a NetCode handler, sets the loading flag and sends a message; the handler clears the flag and
 * refreshes the view. Update polls FreshTime, which recomputes the recruit count and countdown
 * from the snapshot Init stored in the recruit fields.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 道侣(Window_WorldCreatorCompanion)
/// </summary>
public class Window_WorldCreatorCompanion : WindowBase
{
    private ViewObj mViewObj;
    /// <summary>
    /// Item views whose slot i is paired by position with entry i of
    /// Companion.CompanionFetcher.GetCompanionAllNoCopy().
    /// </summary>
    private List<CompanionObj> mCompanionObjs = new List<CompanionObj>();
    private Panel_CompanionRecruit mPanelRecuit;
    private Panel_CompanionInfo mPanelComPanionInfo;
    private CreatorSiteData mCreatorSiteData;
    /// <summary>
    /// Callback from the opener, invoked after a delete or level-up succeeds so the caller can
    /// redraw its map.
    /// </summary>
    private System.Action mFreshMapDel;
    private int mSitePos;
    private bool mShowFreshTime;
    private int mRecruitNum;
    /// <summary>
    /// Recruit snapshot taken in Init; GetRecoverTime recomputes from these on every tick rather
    /// than accumulating, so they go stale until Init runs again.
    /// </summary>
    private long mLastFreshTime;
    /// <summary>
    /// Length of one recovery interval, on the same clock as AppTimer.CurTimeStampMsSecond; the VIP
    /// and normal values come from GameConstUtils.
    /// </summary>
    private int mFreshDelta;
    private int mMaxRecruitNum;

    /// <summary>
    /// The view wrapper and panels are created once and reused when the window is reopened; Init
    /// runs after OpenWin so all widgets exist when it rebinds them.
    /// </summary>
    public void OpenWindow(int sitePos, System.Action del)
    {
        if (mViewObj == null) mViewObj = new ViewObj(mViewBase);
        if (mPanelComPanionInfo == null)
        {
            mPanelComPanionInfo = new Panel_CompanionInfo();
            mPanelComPanionInfo.InitPanel(mViewObj.PanelCompanion);
        }
        if (mPanelRecuit == null)
        {
            mPanelRecuit = new Panel_CompanionRecruit();
            mPanelRecuit.InitPanel(mViewObj.PanelCompanionRecruit);
            // Hidden until a visitor comes, as the prefab has it.
            mViewObj.PanelCompanionRecruit.gameObject.SetActive(false);
        }
        OpenWin();
        mFreshMapDel = del;
        Init(sitePos);
    }

    /// <summary>
    /// Rebuilds the whole window for site pos; it is re-run after a recruit finishes or a visit is
    /// requested, so every click handler is reassigned each time.
    /// </summary>
    private void Init(int pos)
    {
        var siteData = PlayerPrefsBridge.Instance.WorldCreatorAccessor.GetMapItems()[pos];
        mSitePos = pos;
        mViewObj.Mask.SetOnClick(() =>
        {
            CloseWindow();
        });

        mViewObj.BtnDestory.SetOnAduioClick(() =>
        {
            BtnEvt_Destory(pos);
        });

        mViewObj.BtnQA.SetOnAduioClick(() =>
        {
            UIRootMgr.Instance.Introduce.ShowIntroduce("desc_companion_recruit");
        });

        var createBuilding = CreateBuilding.CreateBuildingFetcher.GetCreateBuildingByCopy(siteData.Building);
        mViewObj.TextTitle.text = createBuilding.Name;

        //道侣列表
        var companionAccessor = PlayerPrefsBridge.Instance.CompanionAccessor;
        // A chosen visitor (RecruitSelectIdx above zero) or a non-empty visitor list means a
        // recruitment is still pending, so the recruit panel replaces the companion panel.
        if (companionAccessor.RecruitSelectIdx > 0 || companionAccessor.RecruitCompanions.Count > 0)
        {
            //招募中
            OpenRecruitPanel(companionAccessor);
        }

        if (mCompanionObjs == null) mCompanionObjs = new List<CompanionObj>();
        // Sizes the item list to the full companion table, so unowned companions still get a slot
        // and show as locked.
        mCompanionObjs = TAppUtility.Instance.AddViewInstantiate(mCompanionObjs, mViewObj.Part_ItemCompanion,mViewObj.RootCompanion.transform, Companion.CompanionFetcher.GetCompanionAllNoCopy().Count, ignoreViewInit: true);
        var companions = Companion.CompanionFetcher.GetCompanionAllNoCopy();
        int firstCompanionIndex = -1;
        int selecPos = -1;
        for (int i = 0; i < mCompanionObjs.Count; i++)
        {
            if (companionAccessor.HaveCompanion(companions[i].Idx))
            {
                if (firstCompanionIndex == -1)
                {
                    // Stores the first owned companion's Idx and its slot, so that companion opens
                    // selected by default.
                    firstCompanionIndex = companions[i].Idx;
                    selecPos = i;
                }
                mCompanionObjs[i].BtnCompanion.TextBtn.text = companionAccessor.GetCompanionData((companions[i].Idx)).GetCompanionName() ;
                mCompanionObjs[i].BtnCompanion.enabled = true;
                mCompanionObjs[i].IsLock = false;
                // Copied into locals so each click closure keeps its own companion and slot
                // instead of the shared loop variable.
                var companionIdx = companions[i].Idx;
                var tempIndex = i;
                mCompanionObjs[i].BtnCompanion.SetOnAduioClick(() =>
                {
                    BtnEvt_SelectCompanion(companionIdx, tempIndex);
                });
            }
            else
            {
                mCompanionObjs[i].BtnCompanion.TextBtn.text = "???";
                mCompanionObjs[i].BtnCompanion.enabled = false;
                mCompanionObjs[i].IsLock = true;
            }
        }

        // With no owned companion, the (-1, -1) call skips the info panel and only resets the tab
        // buttons, leaving none highlighted.
        if (firstCompanionIndex > 0)
        {
            BtnEvt_SelectCompanion(firstCompanionIndex, selecPos, true);
            mViewObj.PanelNull.SetActive(false);
        }
        else
        {
            BtnEvt_SelectCompanion(-1, -1);
        }

        //招募
        var isVip = PlayerPrefsBridge.Instance.PlayerData.IsVip();
        mLastFreshTime = companionAccessor.LastRecruitFreshTime;
        mRecruitNum = companionAccessor.RecruitNum;
        mFreshDelta = isVip ? GameConstUtils.companion_recruit_time_interval_vip : GameConstUtils.companion_recruit_time_interval;
        mMaxRecruitNum = GameConstUtils.companion_recruit_max_num;
        // Whole intervals elapsed since the last refresh are added to the stored count and capped;
        // e.g. RecruitNum 1, delta 600000, 1500000 elapsed gives diff 2 and num 3 if the max is at
        // least 3.
        var diff = (int)((AppTimer.CurTimeStampMsSecond - mLastFreshTime) / mFreshDelta);
        var num = companionAccessor.RecruitNum;
        if (diff > 0)
        {
            num = num + diff > mMaxRecruitNum ? mMaxRecruitNum : num + diff;
        }
        // The countdown is shown only while the count is below the cap.
        mShowFreshTime = num < mMaxRecruitNum;
        mViewObj.TextTime.gameObject.SetActive(mShowFreshTime);
        mViewObj.BtnRecruit.TextBtn.text = $"招募（{num}）";
        mViewObj.BtnRecruit.SetOnAduioClick(BtnEvt_RecruitCompanion);
        if (num <= 0)
        {
            mViewObj.BtnRecruit.enabled = false;
            mViewObj.BtnRecruit.TextBtn.color = TUtility.Color_Btn_Disable;
        }
        else
        {
            mViewObj.BtnRecruit.enabled = true;
            mViewObj.BtnRecruit.TextBtn.color = Color.white;
        }
        FreshTime();

        //建筑
        InitBuildingLevel();
    }

    private void BtnEvt_Destory(int pos)
    {
        UIRootMgr.Instance.MessageBox.ShowInfo_HaveCancel(
            "是否将此地形及建筑全部销毁？销毁后将不返还任何资源，建筑等级清零。",
            () =>
            {
                DestoryBuilding(pos);
            });
    }

    private void DestoryBuilding(int pos)
    {
        // The handler closes the window and lets the opener redraw its map; IsLoading stays on
        // from the send until this reply arrives.
        RegisterNetCodeHandler(NetCode_S.WorldCreatorDelete, (BinaryReader ios) =>
        {
            UIRootMgr.Instance.IsLoading = false;
            CloseWindow();
            if (mFreshMapDel != null)
            {
                mFreshMapDel.Invoke();
            }
        });
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_WorldCreatorDelete(pos));
    }

    private void InitBuildingLevel()
    {
        // Re-reads the site so a refresh after a level-up shows the new BuildingLevel; the stored
        // data is kept for the level-up reply's message.
        mCreatorSiteData = PlayerPrefsBridge.Instance.WorldCreatorAccessor.GetMapItems()[mSitePos];
        var createBuilding = CreateBuilding.CreateBuildingFetcher.GetCreateBuildingByCopy(mCreatorSiteData.Building);
        // BuildingLevel is zero-based, so level 0 is shown as level 1.
        mViewObj.TextLevel.text = $"{createBuilding.Name}{mCreatorSiteData.BuildingLevel + 1}级";
        mViewObj.TextCondition.text = createBuilding.GetLevelUpSource(mCreatorSiteData.BuildingLevel);
        // Levels run from 0 to createBuilding.Level - 1; at the top the button shows Max and is
        // disabled, and no click handler is set.
        if (mCreatorSiteData.BuildingLevel >= createBuilding.Level - 1)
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

    private void BtnEvt_buildingLevelUp()
    {
        RegisterNetCodeHandler(NetCode_S.WorldCreatorBuildingLevelUp, (BinaryReader ios) =>
        {
            UIRootMgr.Instance.IsLoading = false;
            // Passing null for the same code clears this handler once the reply is handled.
            RegisterNetCodeHandler(NetCode_S.WorldCreatorBuildingLevelUp, null);
            InitBuildingLevel();
            if (mFreshMapDel != null)
            {
                mFreshMapDel.Invoke();
            }
            // If the big world-creator window is open, a system line naming the building is
            // appended to its log.
            var worldCreator = UIRootMgr.Instance.GetOpenWindow<WindowBig_WorldCreator>(WinName.WindowBig_WorldCreator);
            if (worldCreator != null)
            {
                var createBuilding = CreateBuilding.CreateBuildingFetcher.GetCreateBuildingByCopy(mCreatorSiteData.Building);

                worldCreator.AppendTextNewLine(WorldCreatorAccessor.GetSystemMsg(CreatroSystemMsg.NewBuilding, createBuilding.Name));
            }
        });
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_WorldCreatorBuildingLevelUp(mSitePos));
    }

    private void OpenRecruitPanel(CompanionAccessor companionAccessor)
    {
        mViewObj.PanelCompanion.gameObject.SetActive(false);
        mViewObj.PanelNull.gameObject.SetActive(false);
        mViewObj.PanelCompanionRecruit.gameObject.SetActive(true);
        // A visitor already chosen takes priority over the visitor list; either path gets a
        // callback that restores the companion panel and re-runs Init once recruitment ends.
        if (companionAccessor.RecruitSelectIdx > 0)
        {
            mPanelRecuit.InitRecruitInfo(companionAccessor.RecruitSelectIdx, () =>
            {
                mViewObj.PanelCompanion.gameObject.SetActive(true);
                mViewObj.PanelCompanionRecruit.gameObject.SetActive(false);
                Init(mSitePos);
            });
        }
        else if (companionAccessor.RecruitCompanions.Count > 0)
        {
            mPanelRecuit.InitRecuritInfo(companionAccessor.RecruitCompanions, () =>
            {
                mViewObj.PanelCompanion.gameObject.SetActive(true);
                mViewObj.PanelCompanionRecruit.gameObject.SetActive(false);
                Init(mSitePos);
            });
        }
    }

    private void BtnEvt_SelectCompanion(int companionIdx, int selectIndex, bool resetTab = false)
    {
        // Read before any panel change, so the tab buttons stay disabled while the recruit panel
        // is showing.
        var isRecruitPanel = mViewObj.PanelCompanionRecruit.gameObject.activeInHierarchy;
        // A negative companionIdx skips the info panel and only refreshes the tab buttons.
        if (companionIdx >= 0)
        {
            if (!isRecruitPanel)
            {
                mViewObj.PanelCompanion.gameObject.SetActive(true);
            }
            mViewObj.PanelNull.gameObject.SetActive(false);
            mPanelComPanionInfo.InitCompanionInfo(companionIdx,resetTab);
        }

        for (int i = 0; i < mCompanionObjs.Count; i++)
        {
            // A tab is clickable only if it is unlocked, not already selected and no recruitment
            // is open; the selected slot also gets the tab highlight colour.
            mCompanionObjs[i].BtnCompanion.enabled = !mCompanionObjs[i].IsLock && selectIndex != i && !isRecruitPanel;
            mCompanionObjs[i].BtnCompanion.image.color = selectIndex == i ? TUtility.Color_Tab_Select : Color.white;
        }
    }

    private void BtnEvt_RecruitCompanion()
    {
        var companionAccessor = PlayerPrefsBridge.Instance.CompanionAccessor;
        // A new visit is refused while an earlier visitor is still pending.
        if (companionAccessor.RecruitSelectIdx > 0 || companionAccessor.RecruitCompanions.Count > 0)
        {
            //还有没有结识的道侣
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("请先结识已来访道侣", Color.black);
            return;
        }
        RegisterNetCodeHandler(NetCode_S.CompanionVisit, (BinaryReader ios) =>
        {
            UIRootMgr.Instance.IsLoading = false;
            // Init reloads the recruit count, then the recruit panel opens on the visitor data
            // from the reply.
            Init(mSitePos);
            var companion = PlayerPrefsBridge.Instance.CompanionAccessor;
            OpenRecruitPanel(companion);
        });
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_CompanionVisit());
    }

    void Update()
    {
        // Refreshes the countdown once every 30 frames rather than every frame.
        if (Time.frameCount % 30 == 0)
        {
            FreshTime();
        }
    }

    private void FreshTime()
    {
        // Once the count reaches the cap, GetRecoverTime clears this flag, so ticking stops until
        // Init sets it again.
        if (!mShowFreshTime)
        {
            return;
        }
        var recoverTime = GetRecoverTime(mLastFreshTime);
        mViewObj.TextTime.text = $"下次恢复时间：{TUtility.TimeSecondsToDayStr_LCD(recoverTime.ToInt_1000())}";
    }

    /// <summary>
    /// Besides returning the time left, this refreshes the recruit button text and enabled state
    /// from whole elapsed intervals and hides the countdown once the cap is reached.
    /// </summary>
    private long GetRecoverTime(long lastFreshTime)
    {
        var diff = (int)((AppTimer.CurTimeStampMsSecond - lastFreshTime) / mFreshDelta);
        if (diff > 0)
        {
            mViewObj.BtnRecruit.TextBtn.text = $"招募（{System.Math.Min(mMaxRecruitNum, mRecruitNum + diff)}）";
            if (mRecruitNum + diff > 0)
            {
                mViewObj.BtnRecruit.enabled = true;
                mViewObj.BtnRecruit.TextBtn.color = Color.white;
            }
        }
        // Time until the next interval ends; e.g. lastFreshTime 0, delta 100000, now 250000 gives
        // diff 2 and 0 + 100000 * 3 - 250000 = 50000.
        var recoverTime = lastFreshTime + mFreshDelta * (diff + 1) - AppTimer.CurTimeStampMsSecond;
        if (recoverTime < 0)
        {
            recoverTime = 0;
        }
        // E.g. RecruitNum 3, diff 2 and a max of 4 reach the cap, so the timer is hidden and the
        // button enabled.
        if (mRecruitNum + diff >= mMaxRecruitNum)
        {
            //满了
            mShowFreshTime = false;
            mViewObj.TextTime.gameObject.SetActive(false);
            mViewObj.BtnRecruit.enabled = true;
            mViewObj.BtnRecruit.TextBtn.color = Color.white;
        }
        return recoverTime;
    }

    public class CompanionObj : SmallViewObj
    {
        public TextButton BtnCompanion;
        public bool IsLock;

        public override void Init(UIViewBase view)
        {
            // Returns early if already initialised, so reused item views don't look up their
            // button again.
            if (View != null) return;
            base.Init(view);
            BtnCompanion = view.GetCommon<TextButton>("BtnCompanion");
        }
    }

    public class ViewObj
    {
        public GameObject Part_ItemCompanion;
        public Button Mask;
        public Text TextTitle;
        public Text TextLevel;
        public Text TextCondition;
        public TextButton BtnLevelUp;
        public RectTransform RootCompanion;
        public TextButton BtnRecruit;
        public Text TextTime;
        public UIViewBase PanelCompanion;
        public UIViewBase PanelCompanionRecruit;
        public GameObject PanelNull;
        public Text TextNull;
        public Button BtnQA;
        public TextButton BtnDestory;

        /// <summary>
        /// Looks each widget up by its name in the view; these names have to match the objects in
        /// the window's prefab.
        /// </summary>
        public ViewObj(UIViewBase view)
        {
            if (Part_ItemCompanion != null) return;
            Part_ItemCompanion = view.GetCommon<GameObject>("Part_ItemCompanion");
            Mask = view.GetCommon<Button>("Mask");
            TextTitle = view.GetCommon<Text>("TextTitle");
            TextLevel = view.GetCommon<Text>("TextLevel");
            TextCondition = view.GetCommon<Text>("TextCondition");
            BtnLevelUp = view.GetCommon<TextButton>("BtnLevelUp");
            RootCompanion = view.GetCommon<RectTransform>("RootCompanion");
            BtnRecruit = view.GetCommon<TextButton>("BtnRecruit");
            TextTime = view.GetCommon<Text>("TextTime");
            PanelCompanion = view.GetCommon<UIViewBase>("PanelCompanion");
            PanelCompanionRecruit = view.GetCommon<UIViewBase>("PanelCompanionRecruit");
            PanelNull = view.GetCommon<GameObject>("PanelNull");
            TextNull = view.GetCommon<Text>("TextNull");
            BtnQA = view.GetCommon<Button>("BtnQA");
            BtnDestory = view.GetCommon<TextButton>("BtnDestory");
        }
    }
}
