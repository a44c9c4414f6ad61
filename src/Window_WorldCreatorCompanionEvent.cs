/*
 * Shows one building's companion commissions (委托), its level and its search charges, and lets the
 * player search for new ones, complete one, upgrade or destroy the building. OpenWindow stores the
 * map-refresh callback and runs Init. Init reads the saved search count and last refresh time,
 * then fills the search button, the event list and the level panel. Each server action registers a
 * handler for its reply code, raises UIRootMgr's loading flag and sends the request. The reply
 * handler clears the flag and rebuilds the affected panels. Update refreshes the recovery
 * countdown every 30 frames, using fields that Init sets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class Window_WorldCreatorCompanionEvent : WindowBase
{
    /// <summary>
    /// Holds the child widgets of the window's view. They are looked up by name once, when
    /// OpenWindow builds this object the first time.
    /// </summary>
    public class ViewObj
    {
        public Text TextDesc;
        public Button Mask;
        public Text TextTitle;
        public Text TextLevel;
        public TextButton BtnLevelUp;
        public TextButton BtnDestory;
        public Text TextCondition;
        public TextButton BtnReciveQuest;
        public TextButton BtnSearch;
        public Text TextTime;
        public UIScroller Scroller;
        public GameObject Part_ItemCompanionEvent;
        public Text TextNull;
        public Button BtnQA;
        public GameObject TextTitleEvents;

        public ViewObj(UIViewBase view)
        {
            if (TextDesc != null) return;

            TextDesc = view.GetCommon<Text>("TextDesc");
            Mask = view.GetCommon<Button>("Mask");
            TextTitle = view.GetCommon<Text>("TextTitle");
            TextLevel = view.GetCommon<Text>("TextLevel");
            BtnLevelUp = view.GetCommon<TextButton>("BtnLevelUp");
            BtnDestory = view.GetCommon<TextButton>("BtnDestory");
            TextCondition = view.GetCommon<Text>("TextCondition");          
            BtnReciveQuest = view.GetCommon<TextButton>("BtnReciveQuest");
            BtnSearch = view.GetCommon<TextButton>("BtnSearch");
            TextTime = view.GetCommon<Text>("TextTime");
            Scroller = view.GetCommon<UIScroller>("Scroller");
            Part_ItemCompanionEvent = view.GetCommon<GameObject>("Part_ItemCompanionEvent");
            TextNull = view.GetCommon<Text>("TextNull");
            BtnQA = view.GetCommon<Button>("BtnQA");
            TextTitleEvents = view.GetCommon<GameObject>("TextTitleEvents");
        }
    }
    /// <summary>
    /// Created lazily by OpenWindow and kept for the window's lifetime, so Init can run again
    /// without fetching the widgets again.
    /// </summary>
    private ViewObj mViewObj;
	public Window_WorldCreatorCompanionEvent() { }
    /// <summary>
    /// Map-refresh callback from the caller. It is invoked after a level-up or a destroy succeeds.
    /// </summary>
    private Action mFreshMapDel;
    /// <summary>
    /// Maps list index to the pooled row now showing it. BtnEvt_SelectEvent uses it to move the
    /// selection mark on visible rows only.
    /// </summary>
    private Dictionary<int, EventObj> mEventObjDic = new Dictionary<int, EventObj>();

    private int mSitePos;
    private int mBuildingIdx;
    /// <summary>
    /// Events for this building, with finishable ones sorted first. Scroller indices and
    /// mSelectIndex refer to this order.
    /// </summary>
    private List<CompanionEvent> mCompanionEvents = new List<CompanionEvent>();
    /// <summary>
    /// Ids (Idx) of the events that can be finished now, filled by GetCompanionEvents as an out
    /// list.
    /// </summary>
    private List<int> mCanFinishEvents = new List<int>();
    /// <summary>
    /// True while the search count is below the cap. While false, FreshTime skips the countdown.
    /// </summary>
    private bool mShowFreshTime;
    /// <summary>
    /// Index of the selected event. Rows built later by FreshScrollItem read it to decide whether
    /// to show their mark.
    /// </summary>
    private int mSelectIndex;

    /// <summary>
    /// Search count saved at the last refresh, before adding the charges recovered since then.
    /// </summary>
    private int mSearchNum; 
    private long mLastFreshTime;
    /// <summary>
    /// Length of one recovery interval, in the same units as the millisecond timestamp. It is
    /// shorter or longer depending on VIP status.
    /// </summary>
    private int mFreshDelta; 
    private int mMaxSearchNum;
    /// <summary>
    /// Entry point. The ViewObj must exist before Init, because Init binds handlers and writes text
    /// through it.
    /// </summary>
    public void OpenWindow(int pos,int buildingIdx,Action del)
    {
        if (mViewObj == null)
            mViewObj = new ViewObj(mViewBase);
        OpenWin();
        mFreshMapDel = del;
        Init(pos,buildingIdx);
    }

    /// <summary>
    /// Sets up or refreshes the whole window. It also runs again after every search reply, so it
    /// rebinds every click handler and rereads all saved values.
    /// </summary>
    private void Init(int pos,int buildingIdx)
    {
        mSitePos = pos;
        mBuildingIdx = buildingIdx;
        mViewObj.Mask.SetOnClick(delegate
        {
            CloseWindow();
        });
        mViewObj.BtnQA.SetOnAduioClick(delegate
        {
            UIRootMgr.Instance.Introduce.ShowIntroduce("desc_companion_event_rule");
        });
        CreateBuilding building = CreateBuilding.CreateBuildingFetcher.GetCreateBuildingByCopy(buildingIdx);
        mViewObj.TextTitle.text = building.Name;
        mViewObj.TextDesc.text = building.Desc;
        mViewObj.BtnDestory.SetOnAduioClick(delegate
        {
            BtnEvt_Destory(pos);
        });

        bool vip = PlayerPrefsBridge.Instance.PlayerData.IsVip();
        CompanionAccessor accessor = PlayerPrefsBridge.Instance.CompanionAccessor;
        mSearchNum = accessor.CompanionEventSearchNum;
        mLastFreshTime = accessor.LastCompanionEventFreshTime;
        mFreshDelta = vip ? GameConstUtils.companion_event_time_interval_vip : GameConstUtils.companion_event_time_interval;
        mMaxSearchNum =  GameConstUtils.companion_event_max_num;
        mViewObj.BtnSearch.SetOnAduioClick(BtnEvt_SearchQuest);
        // Counts whole intervals since the last refresh, truncated by integer division. Example:
        // with a delta of 600000 and 1500000 elapsed, dis is 2. A saved count of 1 then shows 3,
        // capped at mMaxSearchNum.
        int dis = (int)((AppTimer.CurTimeStampMsSecond - mLastFreshTime) / mFreshDelta);
        int searchNum = accessor.CompanionEventSearchNum;
        if (dis > 0)
        {
            searchNum = (searchNum + dis) > mMaxSearchNum ? mMaxSearchNum : (searchNum + dis);    
        }
        mViewObj.BtnSearch.TextBtn.text = string.Format("搜寻委托（{0}）", searchNum);
        // At the cap no more charges recover, so the countdown text is hidden.
        mShowFreshTime = searchNum < mMaxSearchNum;
        mViewObj.TextTime.gameObject.SetActive(mShowFreshTime);
        // With no charges left the button is disabled and greyed. GetRecoverTime enables it again
        // once an interval passes.
        if(searchNum <= 0)
        {
            mViewObj.BtnSearch.enabled = false;
            mViewObj.BtnSearch.TextBtn.color = TUtility.Color_Btn_Disable;

        }
        else
        {
            mViewObj.BtnSearch.enabled = true;
            mViewObj.BtnSearch.TextBtn.color = Color.white;
        }

        // FreshTime must run after mShowFreshTime and mFreshDelta are set above, because it reads
        // both.
        FreshTime();
        InitEventList();
        InitBuildingLevel();
    }

   
    /// <summary>
    /// Reloads the events and rebuilds the list. It selects the first event when the list is not
    /// empty. When it is empty it shows the empty hint and hides the detail panel.
    /// </summary>
    private void InitEventList()
    {
        CompanionAccessor accessor = PlayerPrefsBridge.Instance.CompanionAccessor;
        mCompanionEvents = accessor.GetCompanionEvents(mBuildingIdx,out mCanFinishEvents);
        // Stable sort with a 0/1 key, so finishable events come first and each group keeps the
        // order the accessor returned.
        mCompanionEvents.SortStable((x, y) =>
        {
            var cx = mCanFinishEvents.Contains(x.Idx) ? 0 : 1;
            var cy = mCanFinishEvents.Contains(y.Idx) ? 0 : 1;
            return cx.CompareTo(cy);
        });
        // Cleared before Scroller.Init rebuilds the rows, so no entry from the old list keeps
        // receiving selection marks.
        mEventObjDic.Clear();
        mViewObj.Scroller.Init(n =>
        {
            FreshScrollItem(n);
        }, mCompanionEvents.Count);
        if (mCompanionEvents.Count > 0)
        {
            mViewObj.TextTitleEvents.SetActive(true);
            mViewObj.TextNull.gameObject.SetActive(false);
            BtnEvt_SelectEvent(0);
            
        }
        else
        {
            mViewObj.TextTitleEvents.SetActive(false);
            mViewObj.TextNull.gameObject.SetActive(true);
            mViewObj.TextNull.text = LobbyDialogue.GetDescStr("desc_companion_event_search");
            InitSelectEvent(null);
        }
    }

    /// <summary>
    /// Row callback for the scroller. It binds the row for one index, reusing a pooled row when the
    /// queue has one.
    /// </summary>
    public void FreshScrollItem(int index)
    {
        if (index >= mCompanionEvents.Count || mCompanionEvents[index] == null)
        {
            TDebug.LogError(string.Format("Item不存在；index:{0}", index));
            return;
        }
        EventObj itemObj;
        // A recycled row may still be registered under its old index. That entry is removed only
        // if it still points to this same object, because another row may already have taken that
        // index.
        if (mViewObj.Scroller._unUsedQueue.Count > 0)
        {
            itemObj = mViewObj.Scroller._unUsedQueue.Dequeue() as EventObj;
            EventObj oldObj;
            if (mEventObjDic.TryGetValue(itemObj.Index, out oldObj) && oldObj == itemObj)
                mEventObjDic.Remove(itemObj.Index);
        }
        else
        {
            //新创建ItemObj
            itemObj = new EventObj();
            itemObj.Init(mViewObj.Scroller.GetNewObj(mViewObj.Scroller._content, mViewObj.Part_ItemCompanionEvent));
        }
        // Scroller, Index and the _itemList entry are set on every bind, for new and recycled rows
        // alike.
        itemObj.Scroller = mViewObj.Scroller;
        itemObj.Index = index;
        mViewObj.Scroller._itemList.Add(itemObj);
        CompanionAccessor accessor = PlayerPrefsBridge.Instance.CompanionAccessor;
        itemObj.InitItem(mCompanionEvents[index], accessor.GetCompanionData(mCompanionEvents[index].Companion),mCanFinishEvents.Contains(mCompanionEvents[index].Idx));
        // The lambda captures index, so each click selects the row's position in the sorted list.
        itemObj.BtnBg.SetOnAduioClick(delegate
        {
            BtnEvt_SelectEvent(index);
        });
        itemObj.Mark.gameObject.SetActive(index == mSelectIndex);
        mEventObjDic[index] = itemObj;
    }

    /// <summary>
    /// Updates the level text, the upgrade cost text and the upgrade button from the site's current
    /// data. BuildingLevel is zero-based and is shown plus one.
    /// </summary>
    private void InitBuildingLevel()
    {
        CreatorSiteData siteData = PlayerPrefsBridge.Instance.WorldCreatorAccessor.GetMapItems()[mSitePos];
        CreateBuilding curBuilding = CreateBuilding.CreateBuildingFetcher.GetCreateBuildingByCopy(siteData.Building);

        mViewObj.TextLevel.text = string.Format("{0}{1}级", curBuilding.Name, siteData.BuildingLevel + 1);
        mViewObj.TextCondition.text = curBuilding.GetLevelUpSource(siteData.BuildingLevel);

        // Level is the number of levels, so the last valid BuildingLevel is Level - 1. Example:
        // Level 5 with BuildingLevel 4 shows Max and disables the button.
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
    /// Asks the server to upgrade the building at mSitePos. The reply handler unregisters itself,
    /// redraws the level panel, refreshes the map and posts a message to the world-creator window
    /// if that window is open.
    /// </summary>
    private void BtnEvt_buildingLevelUp()
    {
        RegisterNetCodeHandler(NetCode_S.WorldCreatorBuildingLevelUp, (BinaryReader ios) =>
        {
            UIRootMgr.Instance.IsLoading = false;
            RegisterNetCodeHandler(NetCode_S.WorldCreatorBuildingLevelUp, null);

            InitBuildingLevel();
            if (mFreshMapDel != null)
                mFreshMapDel();

            WindowBig_WorldCreator building = UIRootMgr.Instance.GetOpenWindow<WindowBig_WorldCreator>(WinName.WindowBig_WorldCreator);
            if (building != null)
            {
                CreateBuilding curBuilding = CreateBuilding.CreateBuildingFetcher.GetCreateBuildingByCopy(mBuildingIdx);
                building.AppendTextNewLine(WorldCreatorAccessor.GetSystemMsg(CreatroSystemMsg.NewBuilding, curBuilding.Name));
            }
        });

        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_WorldCreatorBuildingLevelUp(mSitePos));

    }

    /// <summary>
    /// Sends a finish request for event idx. The reply gives the companion whose affection rose.
    /// The handler shows that companion's new level name, reloads the list because the event is
    /// gone, and logs a message to the world-creator window if that window is open.
    /// </summary>
    private void BtnEvt_FinishEvent(int idx)
    {
        RegisterNetCodeHandler(NetCode_S.CompanionEventFinish, (BinaryReader ios) =>
        {
            UIRootMgr.Instance.IsLoading = false;
            var received = MessageBridge.Instance.S2C_CompanionEventFinish(ios);
            var companion = PlayerPrefsBridge.Instance.CompanionAccessor.GetCompanionData(received.CompanionIdx);
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk(string.Format("{0}好感度提升至{1}", companion.GetCompanionName(), CompanionLevel.GetCompanionLevelName(companion.Level)));

            InitEventList();

            var window = UIRootMgr.Instance.GetOpenWindow<WindowBig_WorldCreator>(WinName.WindowBig_WorldCreator);
            if (window != null)
            {
                window.AppendTextNewLine(WorldCreatorAccessor.GetSystemMsg(CreatroSystemMsg.CompanionScoreUp, companion.GetCompanionName()));
            }
            
        });
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_CompanionEventFinish(idx));
    }

    /// <summary>
    /// Moves the mark only on rows bound at this moment. Rows bound later get their mark from
    /// mSelectIndex. index must be within mCompanionEvents.
    /// </summary>
    private void BtnEvt_SelectEvent(int index)
    {
        mSelectIndex = index;
        foreach (var item in mEventObjDic)
        {
            item.Value.Mark.gameObject.SetActive(index == item.Key);
        }
        InitSelectEvent(mCompanionEvents[index]);
    }

    /// <summary>
    /// Fills the detail panel for one event, or hides the description and accept button when given
    /// null (the empty-list case).
    /// </summary>
    private void InitSelectEvent(CompanionEvent companionEvent)
    {
        if (companionEvent != null)
        {
            mViewObj.TextDesc.gameObject.SetActive(true);
            mViewObj.BtnReciveQuest.gameObject.SetActive(true);
            mViewObj.TextDesc.text = companionEvent.Desc;
            mViewObj.BtnReciveQuest.TextBtn.text = companionEvent.BtnName;
            // Copied into a local so the click delegate keeps this event's id rather than reading
            // companionEvent later.
            var eventId = companionEvent.Idx;
            mViewObj.BtnReciveQuest.SetOnAduioClick(delegate{ BtnEvt_FinishEvent(eventId); });
        }
        else
        {
            mViewObj.TextDesc.gameObject.SetActive(false);
            mViewObj.BtnReciveQuest.gameObject.SetActive(false);
        }

    }
    /// <summary>
    /// Spends one search on this building. Whatever the result, the reply reruns Init, so the
    /// charge count, countdown and list are rebuilt from saved data. An empty result also shows a
    /// notice.
    /// </summary>
    private void BtnEvt_SearchQuest()
    {
        RegisterNetCodeHandler(NetCode_S.CompanionEventSearch, (BinaryReader ios) =>
        {
            var received = MessageBridge.Instance.S2C_CompanionEventSearch(ios);
            UIRootMgr.Instance.IsLoading = false;
            if (received.EventCount <= 0)
            {
                UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk(LobbyDialogue.GetDescStr("desc_no_companionevent_search"));    
            }
            Init(mSitePos, mBuildingIdx);           
        });
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_CompanionEventSearch(mBuildingIdx));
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
    /// On the delete reply the window closes and the map refreshes, since this site no longer has a
    /// building.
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
    /// Refreshes the countdown every 30 frames instead of every frame.
    /// </summary>
    private void Update()
    {
        if (Time.frameCount % 30 == 0)
            FreshTime();
    }

    /// <summary>
    /// Writes the time left until the next charge. The value from GetRecoverTime goes through
    /// ToInt_1000 before being formatted.
    /// </summary>
    private void FreshTime()
    {
        if (!mShowFreshTime)
            return;

        long time = GetRecoverTime(mLastFreshTime);
        mViewObj.TextTime.text = string.Format("下次恢复时间：{0}", TUtility.TimeSecondsToDayStr_LCD(time.ToInt_1000()));
    }

    /// <summary>
    /// Returns the time until the next whole interval after lastFreshTime. It also updates the
    /// search button and stops the countdown at the cap. Example: delta 600000 and 1500000 elapsed
    /// give dis 2 and leftTime 1800000 - 1500000 = 300000.
    /// </summary>
    private long GetRecoverTime(long lastFreshTime)
    {

        var dis = (int)((AppTimer.CurTimeStampMsSecond - lastFreshTime) / mFreshDelta);
        if(dis > 0)
        {
            mViewObj.BtnSearch.TextBtn.text = string.Format("搜寻委托（{0}）", Math.Min(mMaxSearchNum,mSearchNum + dis));
            if(mSearchNum + dis > 0)
            {
                mViewObj.BtnSearch.enabled = true;
                mViewObj.BtnSearch.TextBtn.color = Color.white;
            }
        }
        // Clamped to zero below so the countdown never shows a negative time.
        long leftTime = lastFreshTime + mFreshDelta * (dis + 1) - AppTimer.CurTimeStampMsSecond;
        if (leftTime < 0)
        {
            leftTime = 0;
        }
        // Once recovered charges reach the cap, the countdown flag and text are turned off, so
        // later FreshTime calls return at once.
        if(mSearchNum + dis >= mMaxSearchNum)
        {
            mShowFreshTime = false;
            mViewObj.TextTime.gameObject.SetActive(false);
            mViewObj.BtnSearch.enabled = true;
            mViewObj.BtnSearch.TextBtn.color = Color.white;
        }
        return leftTime;
    }


    /// <summary>
    /// One pooled list row: the companion's name, the affection level the event grants, a selection
    /// mark and a can-finish marker.
    /// </summary>
    public class EventObj : ItemIndexObj
    {
        public Text TextName;
        public Text TextReward;
        public Button BtnBg;
        public Image Mark;
        public GameObject CanFinish;

        public override void Init(UIViewBase view)
        {
            // Skips setup when View is already set, so a recycled row does not look up its
            // children again.
            if (View != null) return;
            base.Init(view);
            TextName = view.GetCommon<Text>("TextName");
            TextReward = view.GetCommon<Text>("TextReward");
            BtnBg = view.GetCommon<Button>("BtnBg");
            Mark = view.GetCommon<Image>("Mark");
            CanFinish = view.GetCommon<GameObject>("CanFinish");
        }

        public void InitItem(CompanionEvent companionEvent, CompanionData companionData, bool canFinish)
        {
            TextName.text = string.Format("{0}的委托",companionData.GetCompanionName());        
            // The target level template is looked up by the event's Sensibility. The reward text
            // falls back to 未知 when no template is found.
            var template = CompanionLevel.CompanionLevelFetcher.GetTargetCompanionLevelByCopy(companionEvent.Sensibility);
            TextReward.text = string.Format("完成委托好感度提升至{0}",template != null ? template.Name : "未知");
            CanFinish.SetActive(canFinish);
            
        }
    }
}
