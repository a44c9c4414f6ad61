/*
 * Shows the rebirth ranking as a recycled scroll list, plus a fixed row for the player's own rank.
 * OpenWindow creates the view bindings, the own-rank row and the head icon atlas once, and then
 * runs Init on every open. Init fills the own row from live player and accessor data, scrolls back
 * to the top, clears the index map, and hands FreshScrollItem and the list size to the scroller.
 * The scroller calls FreshScrollItem for each index it needs, and that method takes a pooled row
 * or creates a new one.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class Window_ReinRank : WindowBase
{
    public class ViewObj
    {
        public Text TextTitleName;

        public GameObject Part_ItemRebirthRank;
        public UIScroller Scroller;
        public Text TextNull;

        public Text TextTitleMyRank;
        public UIViewBase MyRankItem;

        public ViewObj(UIViewBase view)
        {
            this.TextTitleName = view.GetCommon<Text>("TextTitleName");
            this.Part_ItemRebirthRank = view.GetCommon<GameObject>("Part_ItemRebirthRank");
            this.Scroller = view.GetCommon<UIScroller>("Scroller");
            this.TextNull = view.GetCommon<Text>("TextNull");

            this.TextTitleMyRank = view.GetCommon<Text>("TextTitleMyRank");
            this.MyRankItem = view.GetCommon<UIViewBase>("MyRankItem");
        }

        /// <summary>
        /// The scroll's motion is halted, the content's y is reset to 0 while x and z are kept, and
        /// OnValueChange with a zero offset is called so the scroller recomputes its visible rows.
        /// </summary>
        public void ResetScroll()
        {
            Scroller.ScrollView.StopMovement();
            Vector3 tempV3 = Scroller.ScrollView.content.localPosition;
            Scroller.ScrollView.content.localPosition = new Vector3(tempV3.x, 0, tempV3.z);
            Scroller.OnValueChange(Vector2.zero);
        }
    }

    public class RankItemObj : ItemIndexObj
    {
        public Image IconHead;
        public Text TextName;
        public Text TextServer;
        public Text TextRank;
        public Text TextPoint;
        public Text TextTime;

        public Image IconHeadFrame;
        public Image BgHead;
        public GameObject Mark;

        public RankItemObj()
        {
        }

        public override void Init(UIViewBase view)
        {
            // A bound View means the row is already set up, so a pooled row keeps its lookups.
            if (View != null) return;
            base.Init(view);

            this.IconHead = view.GetCommon<Image>("IconHead");
            this.TextName = view.GetCommon<Text>("TextName");
            this.TextServer = view.GetCommon<Text>("TextServer");
            this.TextRank = view.GetCommon<Text>("TextRank");
            this.TextPoint = view.GetCommon<Text>("TextPoint");
            this.TextTime = view.GetCommon<Text>("TextTime");
            this.IconHeadFrame = view.GetCommon<Image>("IconHeadFrame");
            this.BgHead = view.GetCommon<Image>("BgHead");
            this.Mark = view.GetCommon<GameObject>("Mark");
        }

        public void InitItem(ReinRankItem rankItem, int rank, bool isSelf, SpritePrefab headIconAtlas)
        {
            TextPoint.text = rankItem.ReinPointNum.ToString();
            TextName.text = rankItem.PlayerName;
            TextServer.text = ServerSetting.GetServerName(rankItem.ServerIdx);
            TextTime.text = TUtility.GetYearDayStr(rankItem.ReinUseTime);
            // rank is zero-based, and a negative value shows "999+". Index 0 shows 1.
            TextRank.text = rank < 0 ? "999+" : (rank + 1).ToString();
            IconHead.sprite = headIconAtlas.GetSprite(HeadIcon.GetHeadIcon(rankItem.PlayerIcon, rankItem.Sex, false));
            // The background and frame each switch between two sprites on IsVip.
            BgHead.sprite = headIconAtlas.GetSprite(rankItem.IsVip ? "Bg_txdi_2" : "Bg_txdi_1");
            IconHeadFrame.sprite = headIconAtlas.GetSprite(rankItem.IsVip ? "Bg_txkuang_2" : "Bg_txkuang_1");

            Mark.gameObject.SetActive(isSelf);
        }
    }

    private ViewObj mViewObj = null;
    private List<ReinRankItem> mRankList;
    private SpritePrefab mHeadIconAtlas;
    private RankItemObj mMyRankItem;
    /// <summary>
    /// Maps each list index to the row currently showing it. Init clears it on every open.
    /// </summary>
    private Dictionary<int, RankItemObj> mRankObjDic = new Dictionary<int, RankItemObj>();
    public Window_ReinRank()
    { }

    public void OpenWindow()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(GetComponent<UIViewBase>());
        }
        if (mMyRankItem == null)
        {
            mMyRankItem = new RankItemObj();
            mMyRankItem.Init(mViewObj.MyRankItem);
        }

        if (mHeadIconAtlas == null)
        {
            GameObject prefabObj = (GameObject)SharedAsset.Instance.LoadSpritePrefabObj("HeadIconAtlas");
            this.mHeadIconAtlas = prefabObj.GetComponent<SpritePrefab>();
        }

        OpenWin();
        Init();
    }

    private void Init()
    {
        // The visible count is set before Scroller.Init runs below.
        mViewObj.Scroller.viewCount = 8;
        ReinAccessor reinAccessor = PlayerPrefsBridge.Instance.ReinAccessor;
        mRankList = reinAccessor.ReginRankItems;

        GamePlayer player = PlayerPrefsBridge.Instance.PlayerData;
        ReinRankItem rankItem = new ReinRankItem();
        rankItem.Sex = player.Hero.MyHero.MySex;                            // cahche中无性别，rankitem中需要性别来判断头像信息
        // The own row's points match the list window's total of ReinPoint plus ReinConsume, and
        // its time comes from GetCostTimAll.
        rankItem.ReinPointNum = reinAccessor.ReinPoint + reinAccessor.ReinConsume; rankItem.PlayerLevel = (int)player.Level; rankItem.PlayerUid = (int)player.PlayerUid; rankItem.PlayerIcon = player.GetCurHeradIconIdx(); rankItem.ServerIdx = player.CurServerId; rankItem.ReinUseTime = reinAccessor.GetCostTimAll(); rankItem.VipTime = player.VipTime; rankItem.PlayerName = player.Name;
        // The pinned row passes isSelf false, so its Mark is hidden. Its rank comes from ReinRank.
        mMyRankItem.InitItem(rankItem, reinAccessor.ReinRank, false, mHeadIconAtlas);

        // Scrolling to the top and clearing the index map before Scroller.Init leaves no stale
        // rows mapped.
        mViewObj.ResetScroll();
        Reset();
        mViewObj.Scroller.Init(new Action<int>((int n) =>
        {
            FreshScrollItem(n);
        }), mRankList.Count);

        // The empty-list text shows only when there are no rank entries.
        mViewObj.TextNull.gameObject.SetActive(mRankList.Count <= 0);
    }

    public void FreshScrollItem(int index)
    {
        // An index past the list or a null entry logs an error and creates no row.
        if (index >= mRankList.Count || mRankList[index] == null)
        {
            TDebug.LogError(String.Format("Item不存在；index:{0}", index));
            return;
        }

        RankItemObj item;
        // Rows come from the scroller's pool when it has any. The cast relies on the pool holding
        // only RankItemObj.
        if (mViewObj.Scroller._unUsedQueue.Count > 0)
        {
            item = (RankItemObj)mViewObj.Scroller._unUsedQueue.Dequeue();
        }
        else
        {
            item = new RankItemObj();
            item.Init(mViewObj.Scroller.GetNewObj(mViewObj.Scroller.ScrollView.content, mViewObj.Part_ItemRebirthRank));
        }

        // A pooled row may have shown another index, so its scroller and index are set again on
        // every refresh.
        item.Scroller = mViewObj.Scroller;
        item.Index = index;
        mViewObj.Scroller._itemList.Add(item);

        // Rows whose uid matches the logged-in player show the Mark.
        bool isSelf = mRankList[index].PlayerUid == PlayerPrefsBridge.Instance.PlayerData.PlayerUid;
        item.InitItem(mRankList[index], index, isSelf, mHeadIconAtlas);

        // If an index is shown again, the map entry is replaced with the row now showing it.
        if (!mRankObjDic.ContainsKey(index))
        {
            mRankObjDic.Add(index, item);
        }
        else
        {
            mRankObjDic[index] = item;
        }
    }

    public void Reset()
    {
        mRankObjDic.Clear();
    }
}
