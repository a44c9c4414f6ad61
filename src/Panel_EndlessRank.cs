/*
 * Lists the endless road ranking for the parent window's road in a recycling scroller, plus a
 * fixed row for the player's own standing. Init builds the bindings and the own-rank row once and
 * loads the head icon atlas once. It then builds the own row from local player data and the
 * accessor's self rank, resets the scroll position and passes the list size to Scroller.Init. The
 * scroller calls FreshScrollItem for each index it needs, and that method reuses a pooled row when
 * one is queued. mRankObjDic maps each filled index to the row now showing it and is cleared on
 * every Init.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using NetPacket;

public class Panel_EndlessRank : MonoBehaviour
{
    /// <summary>
    /// One rank row: Init binds its widgets by name, and InitItem fills them from a CrossPlayerItem
    /// and its zero-based rank index.
    /// </summary>
    public class RankItemObj : ItemIndexObj
    {
        public Image IconHead;
        public Image BgHead;
        public Image IconHeadFrame;
        public Text TextName;
        public Text TextSect;
        public Text TextRank;
        public Text TextLevel;
        public Text TextFloor;
        public Image Mark;

        public override void Init(UIViewBase view)
        {
            base.Init(view);

            this.IconHead = view.GetCommon<Image>("IconHead");
            this.BgHead = view.GetCommon<Image>("BgHead");
            this.IconHeadFrame = view.GetCommon<Image>("IconHeadFrame");
            this.TextName = view.GetCommon<Text>("TextName");
            this.TextSect = view.GetCommon<Text>("TextSect");
            this.TextRank = view.GetCommon<Text>("TextRank");
            this.TextLevel = view.GetCommon<Text>("TextLevel");
            this.TextFloor = view.GetCommon<Text>("TextFloor");
            this.TextRank = view.GetCommon<Text>("TextRank");
            this.Mark = view.GetCommon<Image>("Mark");
        }

        public void InitItem(CrossPlayerItem rankItem, int index, SpritePrefab headIconAtlas)
        {
            CampLevel campLevel = null;
            // A prestige of 0 skips the lookup; the camp level's display name is used when found,
            // otherwise the state name for the player's level.
            if (rankItem.CurCampPrestige != 0)
            {
                campLevel = CampLevel.CampLevelFetcher.GetCampLevelByCopy(rankItem.CurCampPrestige);
            }

            if (campLevel != null)
            {
                this.TextLevel.text = campLevel.ShowName;
            }
            else
            {
                this.TextLevel.text = HeroLevelUp.GetStateName(rankItem.PlayerLevel);
            }
            this.TextName.text = rankItem.PlayerName;
            this.TextSect.text = ServerSetting.GetServerName(rankItem.ServerIdx);
            // Num is shown plus one. For the own row Num is TowerIndex - 1, so the shown floor
            // equals TowerIndex, and a missing endless item gives -1, shown as 0.
            this.TextFloor.text = (rankItem.Num + 1).ToString();
            // Rank is shown one-based: index 0 shows 1, 999 shows 1000, and any index above 999
            // shows 999+.
            this.TextRank.text = index > 999 ? "999+" : (index + 1).ToString();
            this.IconHead.sprite = headIconAtlas.GetSprite(HeadIcon.GetHeadIcon(rankItem.PlayerIcon, rankItem.Sex, false));
            // VIP status chooses between two background sprites and two frame sprites from the
            // same atlas.
            this.BgHead.sprite = headIconAtlas.GetSprite(rankItem.IsVip ? "Bg_txdi_2" : "Bg_txdi_1");
            this.IconHeadFrame.sprite = headIconAtlas.GetSprite(rankItem.IsVip ? "Bg_txkuang_2" : "Bg_txkuang_1");
            // Mark is shown only on a row whose uid equals the local player's uid.
            if (rankItem.PlayerUid == PlayerPrefsBridge.Instance.PlayerData.PlayerUid)
            {
                Mark.gameObject.SetActive(true);
            }
            else
            {
                Mark.gameObject.SetActive(false);
            }
        }
    }

    public class ViewObj
    {
        public GameObject Part_ItemEndlessRank;
        public Transform ItemRoot;
        public UIScroller Scroller;
        public Text TextTitleName;
        public Text TextNull;

        public UIViewBase MyRankItem;
        public ViewObj(UIViewBase view)
        {
            this.Part_ItemEndlessRank = view.GetCommon<GameObject>("Part_ItemEndlessRank");
            this.ItemRoot = view.GetCommon<Transform>("ItemRoot");
            TextTitleName = view.GetCommon<Text>("TextTitleName");
            TextNull = view.GetCommon<Text>("TextNull");

            Scroller = view.GetCommon<UIScroller>("Scroller");

            MyRankItem = view.GetCommon<UIViewBase>("MyRankItem");
        }

        /// <summary>
        /// Stops scroll inertia, moves the content root back to y 0 and calls OnValueChange with a
        /// zero vector so the scroller re-evaluates its rows from the top.
        /// </summary>
        public void ResetSiteScroll()
        {
            Scroller.ScrollView.StopMovement();
            var temp = ItemRoot.localPosition;
            ItemRoot.localPosition = new Vector3(temp.x, 0, temp.z);
            Scroller.OnValueChange(Vector2.zero);
        }
    }

    private ViewObj mViewObj;
    private List<CrossPlayerItem> mRankList;
    private SpritePrefab mHeadIconAtlas;
    private Window_EndlessRoad mParentWin;
    private EndlessRoad mEndlessRoad;
    private RankItemObj mMyRankItem;
    private Dictionary<int, RankItemObj> mRankObjDic = new Dictionary<int, RankItemObj>();

    public void Init(Window_EndlessRoad win)
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(this.GetComponent<UIViewBase>());
            mMyRankItem = new RankItemObj();
            mMyRankItem.Init(mViewObj.MyRankItem);
        }
        // The scroller is set to 8 visible rows.
        mViewObj.Scroller.viewCount = 8;

        mParentWin = win;
        this.gameObject.SetActive(true);

        // The atlas is loaded once and kept for later Init calls.
        if (mHeadIconAtlas == null)
        {
            GameObject obj = SharedAsset.Instance.LoadSpritePrefabObj("HeadIconAtlas") as GameObject;
            mHeadIconAtlas = obj.GetComponent<SpritePrefab>();
        }

        mEndlessRoad = EndlessRoad.EndlessRoadFetcher.GetEndlessRoadNoCopy(win.CurRoadIdx);

        mViewObj.TextTitleName.text = string.Format("{0}高手榜", mEndlessRoad.Name);

        mRankList = PlayerPrefsBridge.Instance.EndlessAccessor.GetEndlessRankList(win.CurRoadIdx);
        var tempSelfRank = PlayerPrefsBridge.Instance.EndlessAccessor.GetEndlessSelfRank(win.CurRoadIdx);
        var playerData = PlayerPrefsBridge.Instance.PlayerData;
        var tempEndlessItem = PlayerPrefsBridge.Instance.EndlessAccessor.GetEndlessItem(win.CurRoadIdx);

        // The own row is built from local data with PlayerUid set to -1 rather than the player's
        // uid; that value is what InitItem compares when setting Mark.
        var mySelfRankItem = new CrossPlayerItem
        {
            Sex = playerData.Hero.MyHero.MySex,
            Num = tempEndlessItem != null ? tempEndlessItem.TowerIndex - 1 : -1,
            PlayerLevel = playerData.Level,
            PlayerUid = -1,
            PlayerIcon = playerData.GetCurHeradIconIdx(),
            ServerIdx = playerData.CurServerId,
            CurCampPrestige = playerData.CurCampPrestigeIdx,
            mVipTime = playerData.VipTime,
            PlayerName = playerData.Name
        };

        // Without a self rank, index 1000 is passed, which InitItem shows as 999+.
        mMyRankItem.InitItem(mySelfRankItem, tempSelfRank != null ? tempSelfRank.Rank : 1000, mHeadIconAtlas);
        // The scroll reset and the dictionary clear run before Scroller.Init, so the new list
        // starts at the top with no stale index entries.
        mViewObj.ResetSiteScroll();
        Reset();
        mViewObj.Scroller.Init((n) =>
        {
            FreshScrollItem(n);
        }, mRankList.Count);
        // The empty-list text shows only when the rank list has no entries.
        mViewObj.TextNull.gameObject.SetActive(mRankList.Count <= 0);
    }

    public void FreshScrollItem(int index)
    {
        // An index past the list, or one pointing at a null entry, is logged and skipped, leaving
        // no row for that index.
        if (index >= mRankList.Count || mRankList[index] == null)
        {
            TDebug.LogError(string.Format("Item不存在；index:{0}", index));
            return;
        }

        RankItemObj item;
        // Rows waiting in the scroller's unused queue are reused; only when the queue is empty is
        // a new row instantiated from the item prefab under ItemRoot.
        if (mViewObj.Scroller._unUsedQueue.Count > 0)
        {
            item = (RankItemObj)mViewObj.Scroller._unUsedQueue.Dequeue();
        }
        else
        {
            item = new RankItemObj();
            item.Init(mViewObj.Scroller.GetNewObj(mViewObj.ItemRoot, mViewObj.Part_ItemEndlessRank));
        }
        // The row is tagged with its scroller and index and added to the scroller's active list
        // before it is filled.
        item.Scroller = mViewObj.Scroller;
        item.Index = index;
        mViewObj.Scroller._itemList.Add(item);
        item.InitItem(mRankList[index], index, mHeadIconAtlas);

        // Leaves the index mapped to the newest row object, replacing any earlier entry.
        if (!mRankObjDic.ContainsKey(index))
        {
            mRankObjDic.Add(index, item);
        }
        else
        {
            mRankObjDic[index] = item;
        }
    }

    /// <summary>
    /// Empties the index-to-row map; Init calls it before re-initialising the scroller.
    /// </summary>
    public void Reset()
    {
        mRankObjDic.Clear();
    }
}
