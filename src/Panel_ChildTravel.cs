/*
 * Drives the two-site companion expedition panel for a child expedition: it fills two cloned list
 * items with per-minute experience and potential yields, sends start and finish requests to the
 * server, and rebuilds the whole view in Init whenever a start or finish reply arrives. OpenPanel
 * must run first, because it binds the widgets and registers the two reply handlers that
 * ClosePanel later clears with null. A running trip is recognised by a positive start timestamp,
 * in milliseconds, from the child accessor. Its item is kept in mCurTravelItem, and Update polls
 * FreshTravelItem to count down both the full duration and the earlier can-finish threshold.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;
using NetPacket;

/// <summary>
/// 盟友探险
/// </summary>
public class Panel_ChildTravel : MonoBehaviour
{

    /// <summary>
    /// Looks up the panel-level widgets by name from the UIViewBase attached to this GameObject.
    /// </summary>
    public class ViewObj
    {
        public Text TextTime;
        public Text TextRule;
        public Transform RootTravelItem;
        public GameObject Part_ItemChildTravel;
        public ViewObj(UIViewBase view)
        {
            if (this.TextTime != null)
                return;
            TextTime = view.GetCommon<Text>("TextTime");
            TextRule = view.GetCommon<Text>("TextRule");
            RootTravelItem = view.GetCommon<Transform>("RootTravelItem");
            Part_ItemChildTravel = view.GetCommon<GameObject>("Part_ItemChildTravel"); }
    }

    /// <summary>
    /// One expedition site row. The same prefab serves the free site at index 0 and the diamond
    /// site at index 1, and Init toggles the parts that differ.
    /// </summary>
    public class ChildTravelItem : SmallViewObj
    {
        public Text TextSiteName;
        public Text TextExp;
        public Text TextPotential;
        public GameObject RemainTime;
        public GameObject TravelStart;
        public Text TextTime;
        public TextButton BtnStart;
        public Text TextNull;
        public Image IconDiamond;
        public Text TextDiamondCost;
        public TextButton BtnFinish;
        public GameObject FinishTime;//探险完成时间
        public Text TextFinishTime;

        public override void Init(UIViewBase view)
        {
            // Skips rebinding when View is already set, so calling Init again on a reused clone
            // keeps its existing widget references.
            if (this.View != null)
                return;
            base.Init(view);
            TextSiteName = view.GetCommon<Text>("TextSiteName");
            TextExp = view.GetCommon<Text>("TextExp");
            TextPotential = view.GetCommon<Text>("TextPotential");
            RemainTime = view.GetCommon<GameObject>("RemainTime");
            TravelStart = view.GetCommon<GameObject>("TravelStart");
            TextTime = view.GetCommon<Text>("TextTime");
            BtnStart = view.GetCommon<TextButton>("BtnStart");
            TextNull = view.GetCommon<Text>("TextNull");
            IconDiamond = view.GetCommon<Image>("IconDiamond");
            TextDiamondCost = view.GetCommon<Text>("TextDiamondCost");
            BtnFinish = view.GetCommon<TextButton>("BtnFinish");
            FinishTime = view.GetCommon<GameObject>("FinishTime");
            TextFinishTime = view.GetCommon<Text>("TextFinishTime");
        }

    }

    /// <summary>
    /// Expedition rows are rebuilt to a count of two in Init. Index 0 is the free site and index 1
    /// is the diamond-cost site.
    /// </summary>
    List<ChildTravelItem> mTravelItemList;

    ViewObj mViewObj;
    /// <summary>
    /// Row of the trip in progress, or null when the start timestamp is not positive.
    /// FreshTravelItem and FreshBadge do nothing while this is null.
    /// </summary>
    ChildTravelItem mCurTravelItem;
    /// <summary>
    /// Millisecond timestamp from ChildAccessor at which the current trip began. A value of 0 or
    /// less means no trip is running.
    /// </summary>
    long mTravelStartTime;
    bool mCanTravel;

    public void OpenPanel()
    {
        this.gameObject.SetActive(true);
        if (this.mViewObj == null)
        {
            this.mViewObj = new ViewObj(this.gameObject.GetComponent<UIViewBase>());
        }
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.StartChildTravel, new ServPacketHander(this.S2C_StartChildTravel));
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.FinishChildTravel, new ServPacketHander(this.S2C_FinishChildTravel));
        Init();
    }

    public void ClosePanel()
    {
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.StartChildTravel, null);
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.FinishChildTravel, null);
        this.gameObject.SetActive(false);
    }

    private void Init()
    {
        // The cost is a duration in milliseconds, so dividing by 3600000 gives whole hours with
        // truncation: 7200000 shows 2, and 5400000 shows 1.
        int timeHour = GameConstUtils.num_time_child_travel_cost / 3600000;
        mViewObj.TextTime.text = string.Format("探险时间：{0}小时/次", timeHour);
        mViewObj.TextRule.text = LobbyDialogue.GetDescStr("desc_child_travel");
        ChildAccessor ca = PlayerPrefsBridge.Instance.ChildAccessor;
        int travelItemIndex = -1;
        mCurTravelItem = null;
        string[] sitNames = new string[] { "枯木林", "万兽山" };
        if (mTravelItemList == null)
        {
            mTravelItemList = new List<ChildTravelItem>();
        }
        // Reuses the existing clones where possible and makes sure there are two rows under
        // RootTravelItem. Later code indexes [0] and [1] directly.
        mTravelItemList = TAppUtility.Instance.AddViewInstantiate<ChildTravelItem>(mTravelItemList
            , mViewObj.Part_ItemChildTravel, mViewObj.RootTravelItem, 2);
        mTravelStartTime = ca.getChildTravelStartTime();
        if (mTravelStartTime > 0)
        {
            // A running diamond trip maps to row 1 and a free trip to row 0. This index both
            // selects mCurTravelItem and decides which row shows the locked-in yields.
            travelItemIndex = ca.TravelCostDiamond ? 1 : 0;
            mCurTravelItem = mTravelItemList[travelItemIndex];
        }
        GamePlayer player = PlayerPrefsBridge.Instance.PlayerData;
        int luk = PlayerPrefsBridge.Instance.GetHeroLuk();
        int baseIncomeExp = ca.GetTravelIncom(0);
        int baseIncomePotential = ca.GetTravelIncom(1);
        // Yields are computed for both rows with the same base income and luck. The flag (i == 1)
        // applies the diamond-site modifier, and VIP status is passed through as well.
        for (int i = 0; i < 2; i++)
        {
            ChildTravelItem item = mTravelItemList[i];
            item.TextSiteName.text = sitNames[i];
            int exp = GameUtils.GetChildTravelIncome(baseIncomeExp, luk, (i == 1), player.IsVip());
            int potential = GameUtils.GetChildTravelIncome(baseIncomePotential, luk, (i == 1), player.IsVip());
            item.TextDiamondCost.text = GameConstUtils.num_diamond_child_travel_cost.ToString();
            // A zero experience or zero potential yield for this row disables its start button
            // further down. This runs after the running/idle enable logic, so it can override it.
            mCanTravel = !(exp == 0 || potential == 0);

            // The running row shows the yields stored when the trip started, not freshly computed
            // ones. The start confirmation tells the player that yields stay fixed once a trip
            // begins.
            if (travelItemIndex == i)
            {
                item.TextExp.text = string.Format("经验：{0}/分钟", ca.TravelIncomeExp);
                item.TextPotential.text = string.Format("潜能：{0}/分钟", ca.TravelIncomPotential);
            }
            else
            {
                item.TextExp.text = string.Format("经验：{0}/分钟", exp);
                item.TextPotential.text = string.Format("潜能：{0}/分钟", potential);
            }
            // The diamond icon and cost appear only on row 1. Row 0 shows its TextNull placeholder
            // instead.
            item.TextNull.gameObject.SetActive(i != 1);
            item.TextDiamondCost.gameObject.SetActive(i == 1);
            item.IconDiamond.gameObject.SetActive(i == 1);
            // Every row is first reset to the idle layout. The countdown block below and
            // FreshTravelItem then switch the running row to its timer or finish layout.
            item.RemainTime.SetActive(false);
            item.TravelStart.SetActive(true);
            item.BtnStart.gameObject.SetActive(true);
            item.BtnFinish.gameObject.SetActive(false);
            item.FinishTime.SetActive(false);
            // While a trip is running, the other site's start button is disabled and greyed out,
            // so only one trip can run at a time.
            if (travelItemIndex != -1 && i != travelItemIndex)
            {
                item.BtnStart.enabled = false;
                item.BtnStart.TextBtn.color = TUtility.Color_Btn_Disable;
            }
            else
            {
                item.BtnStart.enabled = true;
                item.BtnStart.TextBtn.color = Color.white;
            }
            if (!mCanTravel)
            {
                item.BtnStart.enabled = false;
                item.BtnStart.TextBtn.color = TUtility.Color_Btn_Disable;
            }
            // Copies the loop index, because a C# for-loop variable is shared by all iterations.
            // Without the copy, every click handler would see the final value 2.
            int tempidx = i;
            UIExtend.SetOnAduioClick(item.BtnStart, delegate
            {
                BtnEvt_StartTravel(tempidx);
            });
            UIExtend.SetOnAduioClick(item.BtnFinish, delegate
            {
                BtnEvt_FinishTravel();
            });

        }
        // Sets up the running row once. If the full duration has already passed, or the can-finish
        // threshold has been reached, the finish button appears right away. remainTime and
        // finishTime are also stored here, and FreshTravelItem's guard reads them.
        if (mTravelStartTime > 0)
        {
            remainTime = mTravelStartTime + GameConstUtils.num_time_child_travel_cost - AppTimer.CurTimeStampMsSecond;
            if (remainTime <= 0)
            {
                mCurTravelItem.RemainTime.SetActive(false);
                mCurTravelItem.TravelStart.SetActive(false);
                mCurTravelItem.BtnFinish.gameObject.SetActive(true);
            }
            finishTime = mTravelStartTime + GameConstUtils.time_child_travel_can_finish - AppTimer.CurTimeStampMsSecond;
            if (finishTime <= 0)
            {
                mCurTravelItem.FinishTime.SetActive(false);
                mCurTravelItem.TravelStart.SetActive(false);
                mCurTravelItem.BtnFinish.gameObject.SetActive(true);
            }
        }
        FreshTravelItem();
        FreshBadge();
    }

    /// <summary>
    /// Row 1 costs diamonds. It checks the balance, asks for a cost confirmation, and then goes
    /// through the same start confirmation as row 0, so a diamond start takes two confirmations.
    /// </summary>
    public void BtnEvt_StartTravel(int index)
    {
        if (index == 1)
        {
            if ((int)PlayerPrefsBridge.Instance.PlayerData.Diamond < GameConstUtils.num_diamond_child_travel_cost)
            {
                UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("仙玉不足", Color.black);
                return;
            }
            UIRootMgr.Instance.MessageBox.ShowInfo_HaveCancel(string.Format("是否花费{0}仙玉开始盟友探险?", GameConstUtils.num_diamond_child_travel_cost)
                , delegate
                {
                    EnsureStart(true);
                });
        }
        else
        {
            EnsureStart();
        }

    }

    /// <summary>
    /// The format argument is not referenced by the message text. The confirmation only passes the
    /// diamond flag through to CallBack_StartTravel.
    /// </summary>
    void EnsureStart(bool useDiamond = false)
    {
        UIRootMgr.Instance.MessageBox.ShowInfo_HaveCancel(string.Format("开始探险后收益不会变化，是否开始探险?", GameConstUtils.num_diamond_child_travel_cost)
                , delegate
                {
                    CallBack_StartTravel(useDiamond);
                });
    }

    void CallBack_StartTravel(bool useDiamond)
    {
        // Turns on the loading state before sending. S2C_StartChildTravel turns it off when the
        // reply arrives.
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_StartChildTravel(useDiamond));
    }

    public void BtnEvt_FinishTravel()
    {
        // When the trip is finished before the full duration has elapsed, a confirmation is shown
        // first. After the duration, it goes straight to the capacity check in Ensure_finish.
        long remain_time = mTravelStartTime + GameConstUtils.num_time_child_travel_cost - AppTimer.CurTimeStampMsSecond;
        if (remain_time > 0)
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_HaveCancel("是否提前结束探险？", Ensure_finish);
            return;
        }
            
        Ensure_finish();
    }

    void CallBack_FinishTravel()
    {
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_FinishChildTravel());
    }

    private void Ensure_finish()
    {

        //领取时，经验和潜能有上限检测
        //领取前，如果经验或者潜能会满，提醒玩家
        string full = string.Empty;
        GamePlayer player = PlayerPrefsBridge.Instance.PlayerData;
        // Experience counts as full once the current-level experience reaches twice the amount
        // returned for the player's level. For example, if that amount is 500, any value of 1000
        // or more triggers the warning.
        if (player.CurLevelExp >= HeroLevelUp.GetCurLevelExp((int)player.Level) * 2 )
        {
            full = "经验";
        }
        if ((int)player.Potential >= GameConstUtils.max_potential )
        {
            // Builds a single label. It is the experience text alone, the potential text alone, or
            // both joined when both are full.
            full = full == string.Empty ? "潜能" : "经验、潜能";
        }
        // If either resource is full, the claim request is sent only after the player confirms.
        // Otherwise it is sent immediately.
        if (full != string.Empty)
        {
            full = string.Format("{0}已满，是否继续领取？", full);
            UIRootMgr.Instance.MessageBox.ShowInfo_HaveCancel(full, CallBack_FinishTravel);

        }
        else
        {
            CallBack_FinishTravel();
        }
    }

    public void S2C_StartChildTravel(BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        S2C_StartChildTravel st = MessageBridge.Instance.S2C_StartChildTravel(ios);
        // Reads the reply so the stream is consumed, then rebuilds the view. The started trip now
        // shows up through the start timestamp in ChildAccessor.
        Init();
    }

    public void S2C_FinishChildTravel(BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        S2C_FinishChildTravel st = MessageBridge.Instance.S2C_FinishChildTravel(ios);
        string tips = string.Format("获得 经验×{0}", st.Exp);
        LobbySceneMainUIMgr.Instance.AppendLobbyTips(tips);
        //玩家弹窗消息
        //玩家经验是否已经满了
        if(PlayerPrefsBridge.Instance.PlayerData.CurLevelExp >= HeroLevelUp.GetCurLevelExp((int)PlayerPrefsBridge.Instance.PlayerData.Level) * 2)
        {
            LobbySceneMainUIMgr.Instance.ShowSystemMsg("经验已满，无法继续获得", LobbyUIMsgType.System);
            LobbySceneMainUIMgr.Instance.ShowSystemMsg(string.Format("实际获得 经验×{0}", st.Exp), LobbyUIMsgType.System);
        }
        else
        {
            LobbySceneMainUIMgr.Instance.ShowSystemMsg(tips, LobbyUIMsgType.System);
        }
        tips = string.Format("获得 潜能×{0}", st.Potential);
        LobbySceneMainUIMgr.Instance.AppendLobbyTips(tips);
        //玩家潜能是否已经满了
        if ((int)PlayerPrefsBridge.Instance.PlayerData.Potential >= GameConstUtils.max_potential)
        {
            LobbySceneMainUIMgr.Instance.ShowSystemMsg("潜能已满，无法继续获得", LobbyUIMsgType.System);
            LobbySceneMainUIMgr.Instance.ShowSystemMsg(string.Format("实际获得 潜能×{0}", st.Potential), LobbyUIMsgType.System);
        }
        else
        {
            LobbySceneMainUIMgr.Instance.ShowSystemMsg(tips, LobbyUIMsgType.System);
        }
        // Refreshes the badges of open windows before Init redraws this panel from the updated
        // accessor state.
        UIRootMgr.Instance.FreshBadgeInOpenWindow();
        Init();
    }

    /// <summary>
    /// Millisecond countdowns to the full duration and to the can-finish threshold. They are first
    /// set in Init and updated by FreshTravelItem.
    /// </summary>
    long remainTime;
    long finishTime;
    void FreshTravelItem()//倒计时
    {
        // Only runs while the last known remainTime was positive. Once it reaches zero here, later
        // polls skip all updates until Init sets it again.
        if (mCurTravelItem != null && remainTime > 0)
        {
            remainTime = mTravelStartTime + GameConstUtils.num_time_child_travel_cost - AppTimer.CurTimeStampMsSecond;
            if (remainTime > 0)
            {
                mCurTravelItem.RemainTime.SetActive(true);
                mCurTravelItem.TravelStart.SetActive(false);
                mCurTravelItem.BtnFinish.gameObject.SetActive(false);
                // Shows the remaining time while the full duration is still running and hides the
                // finish button for now.
                mCurTravelItem.TextTime.text = TUtility.TimeSecondsToDayStr_LCD(remainTime.ToInt_1000());
            }
            else
            {
                mCurTravelItem.RemainTime.SetActive(false);
                mCurTravelItem.TravelStart.SetActive(false);
                mCurTravelItem.BtnFinish.gameObject.SetActive(true);
            }
            // Evaluated after the full-duration block, so this threshold decides the final state
            // of the finish button. While the threshold is pending, the button is hidden even if
            // the duration has ended; once the threshold is reached, it is shown even during the
            // countdown.
            finishTime = mTravelStartTime + GameConstUtils.time_child_travel_can_finish - AppTimer.CurTimeStampMsSecond;
            if (finishTime > 0)
            {
                mCurTravelItem.FinishTime.SetActive(true);
                mCurTravelItem.BtnFinish.gameObject.SetActive(false);
                mCurTravelItem.TextFinishTime.text = TUtility.TimeSecondsToDayStr_LCD(finishTime.ToInt_1000());
            }
            else
            {
                mCurTravelItem.FinishTime.SetActive(false);
                mCurTravelItem.BtnFinish.gameObject.SetActive(true);
            }

        }
    }

    /// <summary>
    /// Clears the red-dot badge on the running row's finish button, then adds it again at offset
    /// (-15, -25) only once the full duration has elapsed.
    /// </summary>
    public void FreshBadge()
    {
        if (mCurTravelItem != null && mCurTravelItem.BtnFinish != null)
        {
            BadgeTips.SetBadgeViewFalse(mCurTravelItem.BtnFinish.transform);
            long delaytime = mTravelStartTime + GameConstUtils.num_time_child_travel_cost - AppTimer.CurTimeStampMsSecond;
            if (delaytime <= 0)
            {
                BadgeTips.SetBadgeView(mCurTravelItem.BtnFinish.transform, -15, -25);
            }
        }
    }

    void Update()
    {
        // Polls the countdown on every 30th frame instead of every frame, which is about twice a
        // second at 60 frames per second.
        if (Time.frameCount % 30 == 0)
        {
            FreshTravelItem();
        }
    }
}
