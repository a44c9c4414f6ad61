/*
 * Shows the player's career statistics and a scrollable list of saved battle records, with a
 * detail panel to replay or delete a record. OpenWindow builds the widget cache once, loads
 * RecordList from BattleSave, fills the statistics and calls Init. Init gives the scroller a
 * callback that FreshScrollItem answers for each index, taking items from the scroller's unused
 * queue when it can. Clicking an item opens the detail panel, whose buttons are rebound to that
 * record's index each time. A confirmed delete removes the save and its list entry, then runs Init
 * again so the list is rebuilt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using NetPacket;

/// <summary>
/// 战斗记录
/// </summary>
public class Window_BattleRecord : WindowBase
{

    /// <summary>
    /// Created on the first OpenWindow and reused on later openings, so widget lookups happen once.
    /// </summary>
    private ViewObj mViewObj;

    public Window_BattleRecord()
    {

    }

    /// <summary>
    /// Widgets looked up by name from the window's view; every other method reads them through
    /// mViewObj.
    /// </summary>
    public class ViewObj
    {
        public Text TextBattleCount;
        public Text TextPlotDead;
        public Text TextRankHit;
        public Text TextRetreatCount;
        public Text TextLoseXinMo;
        public Text TextRace;
        public Text TextWinRate;
        public Text TextHangDead;
        public Text TextHitWinRate;
        public Text TextRetreatLose;
        public Text TextLoseLeiJi;
        public Text TextChampion;
        public Text TextRecordCount;
        public UIScroller Scroller;
        public Transform RootBattleItem;
        public GameObject Part_BattleRecord;

        public GameObject RecordDetial;
        public Button BtnMask;
        public Button BtnPlay;
        public Button BtnDelete;
        public Text TextName0;
        public Text TextName1;

        public GameObject TextNull;
        public ViewObj(UIViewBase view)
        {
            TextBattleCount = view.GetCommon<Text>("TextBattleCount");
            TextPlotDead = view.GetCommon<Text>("TextPlotDead");
            TextRankHit = view.GetCommon<Text>("TextRankHit");
            TextRetreatCount = view.GetCommon<Text>("TextRetreatCount");
            TextLoseXinMo = view.GetCommon<Text>("TextLoseXinMo");
            TextRace = view.GetCommon<Text>("TextRace");
            TextWinRate = view.GetCommon<Text>("TextWinRate");
            TextHangDead = view.GetCommon<Text>("TextHangDead");
            TextHitWinRate = view.GetCommon<Text>("TextHitWinRate");
            TextRetreatLose = view.GetCommon<Text>("TextRetreatLose");
            TextLoseLeiJi = view.GetCommon<Text>("TextLoseLeiJi");
            TextChampion = view.GetCommon<Text>("TextChampion");
            TextRecordCount = view.GetCommon<Text>("TextRecordCount");

            Scroller = view.GetCommon<UIScroller>("Scroller");
            RootBattleItem = view.GetCommon<Transform>("RootBattleItem");
            Part_BattleRecord = view.GetCommon<GameObject>("Part_BattleRecord");

            RecordDetial = view.GetCommon<GameObject>("RecordDetial");
            BtnMask = view.GetCommon<Button>("BtnMask");
            BtnPlay = view.GetCommon<Button>("BtnPlay");
            BtnDelete = view.GetCommon<Button>("BtnDelete");
            TextName0 = view.GetCommon<Text>("TextName0");
            TextName1 = view.GetCommon<Text>("TextName1");
            TextNull = view.GetCommon<GameObject>("TextNull");
        }
    }

    /// <summary>
    /// Reloaded on each OpenWindow; the indices used by the scroller, the item buttons and the
    /// detail buttons are all positions in this list.
    /// </summary>
    List<BattleSaveItem> RecordList;
    /// <summary>
    /// Keyed by list index; drawing the same index again replaces the entry, and Reset empties it
    /// whenever Init rebuilds the list.
    /// </summary>
    Dictionary<int, BattleRecordItem> mBattleRecordList = new Dictionary<int, BattleRecordItem>();
    /// <summary>
    /// Called by the scroller callback set in Init for each index it needs drawn; an index past the
    /// end or a null entry is logged and nothing is drawn.
    /// </summary>
    public void FreshScrollItem(int index)
    {
        if (index >= RecordList.Count || RecordList[index] == null)
        {
            TDebug.LogError(string.Format("Item不存在；index:{0}", index));
            return;
        }

        BattleRecordItem scrollItemObj = null;

        // Takes a pooled item from the scroller if one is queued; otherwise creates one from the
        // Part_BattleRecord template under RootBattleItem.
        if (mViewObj.Scroller._unUsedQueue.Count > 0)
            scrollItemObj = (BattleRecordItem)mViewObj.Scroller._unUsedQueue.Dequeue();
        else
        {
            scrollItemObj = new BattleRecordItem();
            scrollItemObj.Init(mViewObj.Scroller.GetNewObj(mViewObj.RootBattleItem, mViewObj.Part_BattleRecord));
        }
        // Scroller and Index are set before the item joins the scroller's _itemList, so the item
        // is tagged with the index it now shows.
        scrollItemObj.Scroller = mViewObj.Scroller;
        scrollItemObj.Index = index;

        mViewObj.Scroller._itemList.Add(scrollItemObj);
        scrollItemObj.InitItem(RecordList[index]);


        // The handler is bound on every refresh because pooled items move between indices; the
        // captured index opens the record this item currently shows.
        UIExtend.SetOnAduioClick(scrollItemObj.BtnDetial, () => { Btn_OpenItemDetial(index); });

        // Adds the index or overwrites the item already stored for it.
        if (!mBattleRecordList.ContainsKey(index)) mBattleRecordList.Add(index, scrollItemObj);
        else mBattleRecordList[index] = scrollItemObj;

    }
    public void Reset()
    {
        mBattleRecordList.Clear();
    }

    /// <summary>
    /// Fills both names for the record at index, shows the detail panel and binds its mask, delete
    /// and play buttons to that same index.
    /// </summary>
    void Btn_OpenItemDetial(int index)
    {
        if (index >= RecordList.Count)
        {
            TDebug.LogErrorFormat("数组越界,{0}", index);
            return;
        }
        mViewObj.RecordDetial.SetActive(true);
        mViewObj.TextName0.text = RecordList[index].ChallengerName;
        mViewObj.TextName1.text = RecordList[index].DefierName;

        UIRootMgr.Instance.SetRootInTopLobby(WinName.Window_BattleRecord, mViewObj.RecordDetial.transform, false);

        // The mask only hides the panel; nothing is deleted or played.
        UIExtend.SetOnClick(mViewObj.BtnMask, () => { mViewObj.RecordDetial.SetActive(false); });
        UIExtend.SetOnAduioClick(mViewObj.BtnDelete, () => { Btn_DeleteRecord(index); });
        UIExtend.SetOnAduioClick(mViewObj.BtnPlay, () => { Btn_PlayBack(index); });
    }



    /// <summary>
    /// item显示对象
    /// </summary>
    public class BattleRecordItem : ItemIndexObj
    {
        public Text TextTime;
        public Text TextBattleTitle;
        public Text TextBattleResult;

        public Button BtnDetial;
        /// <summary>
        /// Returns at once if View is already set, so a reused item keeps its first widgets;
        /// otherwise base.Init stores the view before its child widgets are looked up.
        /// </summary>
        public override void Init(UIViewBase view)
        {
            if (View != null)
                return;
            base.Init(view);
            TextTime = view.GetCommon<Text>("TextTime");
            TextBattleTitle = view.GetCommon<Text>("TextBattleTitle");
            TextBattleResult = view.GetCommon<Text>("TextBattleResult");
            BtnDetial = view.GetCommon<Button>("BtnDetial");
        }

        public void InitItem(BattleSaveItem record)
        {
            // SaveTime is multiplied by 1000 before conversion; only the month and day are shown.
            var time = TUtility.ConvertToDateTime(record.SaveTime * 1000);
            TextTime.text = string.Format("{0}月{1}号", time.Month, time.Day);
            // The result is from the challenger's side: 胜 when the challenger won, 负 otherwise.
            TextBattleResult.text = record.IsChallengerWin ? "胜" : "负";
            TextBattleTitle.text = string.Format("{0}决战{1}", record.ChallengerName, record.DefierName);
        }
    }


    /// <summary>
    /// The ViewObj must exist before InitCareer and Init touch widgets, and RecordList must be
    /// loaded before Init reads its count.
    /// </summary>
    public void OpenWindow()
    {
        if (mViewObj == null)
            mViewObj = new ViewObj(mViewBase);
        OpenWin();
        RecordList = BattleSave.GetSaveBattleList();
        InitCareer();
        Init();
    }

    void InitCareer()
    {
        var acc = PlayerPrefsBridge.Instance.CareerAccessor;
        mViewObj.TextBattleCount.text = string.Format("战斗总场次：{0}场", acc.BattleCount);
        mViewObj.TextPlotDead.text = string.Format("秘境死亡数：{0}次", acc.PlotBattleLose);
        mViewObj.TextRetreatCount.text = string.Format("闭关总次数：{0}次", acc.RetreatCount);
        mViewObj.TextLoseXinMo.text = string.Format("被心魔击败：{0}次", acc.XinMoLose);

        // With no battles the rate stays 0 instead of dividing by zero; e.g. 7 wins of 20 gives
        // 0.35, shown as 35, and "f0" rounds 2 of 3 to 67.
        float winRate = 0;
        if (acc.BattleCount > 0)
            winRate = (float)acc.BattleWinCount / (float)acc.BattleCount;
        mViewObj.TextWinRate.text = string.Format("战斗总胜率：{0}%", (winRate * 100).ToString("f0"));

        mViewObj.TextHangDead.text = string.Format("游历死亡数：{0}次", acc.TravelBattleLose);
        mViewObj.TextRetreatLose.text = string.Format("闭关失败数：{0}次", acc.RetreatLose);
        mViewObj.TextLoseLeiJi.text = string.Format("被雷劫击败：{0}次", acc.LeiJieLose);

        mViewObj.TextChampion.text = string.Format("精英赛冠军：{0}次", acc.RaceChampion);
        mViewObj.TextRace.text = string.Format("精英赛入围：{0}次", acc.RaceCount);
    }

    /// <summary>
    /// Also run after every delete: updates the count text, clears the index map and reinitialises
    /// the scroller with the new count.
    /// </summary>
    void Init()
    {
        // The limit 50 is the number of records BattleSave keeps (BattleSave.MaxCount).
        mViewObj.TextRecordCount.text = string.Format("{0}/{1}", RecordList.Count, 50);
        Reset();
        // An empty list hides the scroller and shows TextNull instead.
        mViewObj.Scroller.gameObject.SetActive(RecordList.Count > 0);
        mViewObj.TextNull.SetActive(RecordList.Count <= 0);
        mViewObj.Scroller.Init((n) =>
        {
            FreshScrollItem(n);
        }, RecordList.Count);
    }


    /// <summary>
    /// Hides the detail panel, then hands the record's BattleIdx to BattleMgr for replay.
    /// </summary>
    void Btn_PlayBack(int index)
    {
        if(index >= RecordList.Count)
        {
            TDebug.LogErrorFormat("数组越界,{0}", index);
            return;
        }
        mViewObj.RecordDetial.SetActive(false);
        BattleMgr.Instance.ReplayBattle(RecordList[index].BattleIdx, false);
        
        TDebug.LogFormat("Btn_PlayBack=={0}", RecordList[index].BattleIdx);
    }

    /// <summary>
    /// Nothing is deleted unless the player confirms the message box.
    /// </summary>
    void Btn_DeleteRecord(int index)
    {
        UIRootMgr.Instance.MessageBox.ShowInfo_HaveCancel("是否删除该对战记录?",
            () => { CallBack_DeleteRecord(index); });
    }
    /// <summary>
    /// Deletes the save by BattleIdx, then removes the entry; Init then redraws, so later records
    /// move down one index and their buttons are rebound.
    /// </summary>
    void CallBack_DeleteRecord(int index)
    {
        mViewObj.RecordDetial.SetActive(false);
        BattleSave.DeleteBattleSave(RecordList[index].BattleIdx);
        RecordList.RemoveAt(index);
        Init();
    }

}
