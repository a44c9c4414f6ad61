/*
 * Shows the cross-server child tower leaderboard: up to six RankItem rows are filled from the rank
 * list in PlayerPrefsBridge's CrossChildAccessor, and a footer shows the local player's name,
 * server, rank and tower score. OpenWindow looks up the ViewObj bindings once, opens the window,
 * wires the mask button to close it and then runs Init, so every open re-reads the accessor.
 * SelfRank is treated as a zero-based index: it picks the highlighted row, and plus one it is the
 * displayed rank.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Window_CrossChildTowerRank : WindowBase
{
    private ViewObj mViewObj;
    /// <summary>
    /// Row wrappers kept across opens; Init passes this list to AddViewInstantiate and keeps the
    /// list it returns, whose first RankCount entries are then filled.
    /// </summary>
    private List<RankItem> mRankItemList = new List<RankItem>();

    public Window_CrossChildTowerRank()
    {
    }
    public void OpenWindow()
    {
        // View lookups run only on the first open; later opens reuse the same bindings.
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }

        OpenWin();

        mViewObj.BtnMask.SetOnClick(() =>
        {
            CloseWindow();
        });

        Init();
    }

    private void Init()
    {
        var allCrossPlayer = PlayerPrefsBridge.Instance.CrossChildAccessor;
        List<CrossPlayerItem> crossRankList = allCrossPlayer.CrossChildRankList;
        // The empty-list text is shown only when the rank list has no entries at all.
        mViewObj.TextNull.SetActive(crossRankList.Count <= 0);

        if (mRankItemList == null)
        {
            mRankItemList = new List<RankItem>();
        }

        // At most six rows are shown: 10 entries give a RankCount of 6, 3 give 3, and 0 give 0, so
        // the loop below does nothing.
        var RankCount = Mathf.Min(6, crossRankList.Count);
        mRankItemList = TAppUtility.Instance.AddViewInstantiate<RankItem>(mRankItemList, mViewObj.Part_ItemCrossChildRank, mViewObj.RootFloorRank, RankCount, true);

        for (int i = 0; i < RankCount; i++)
        {
            mRankItemList[i].InitItem(allCrossPlayer, crossRankList[i], i + 1);
            // Every row's mark is hidden first, so a reused row never keeps a highlight from an
            // earlier open. Only the row whose index equals SelfRank is shown again; for example,
            // SelfRank 2 highlights the third row, which displays rank 3.
            mRankItemList[i].Mark.gameObject.SetActive(false);
            if (i == allCrossPlayer.SelfRank)
            {
                mRankItemList[i].Mark.color = new Color(124f / 255, 242 * 1f / 255, 164f / 255);
                mRankItemList[i].Mark.gameObject.SetActive(true);
            }
        }

        var gameplayer = PlayerPrefsBridge.Instance.PlayerData;
        mViewObj.TextSelfName.text = gameplayer.Name;
        mViewObj.TextSelfServer.text = ServerSetting.GetServerName(gameplayer.CurServerId);
        // SelfRank is zero-based, so 4 displays as 5, and values above 1000 display as 1000+.
        var strRank = allCrossPlayer.SelfRank > 1000 ? string.Format("1000+") : string.Format("{0}", allCrossPlayer.SelfRank + 1);
        // A tower score of 0 replaces the rank with a fixed text, whatever SelfRank holds.
        var rank = allCrossPlayer.ChildExpeditionTower == 0 ? "无" : strRank;
        mViewObj.TextSelfRank.text = string.Format("{0}", rank);
        mViewObj.TextSelfPoint.text = string.Format("{0}", allCrossPlayer.ChildExpeditionTower);
    }

    public class RankItem : SmallViewObj
    {
        public Text TextName;
        public Text TextPoint;
        public Text TextServer;
        public Text TextRank;
        public Image Mark;

        public override void Init(UIViewBase view)
        {
            // The lookups run once per item: after base.Init sets View, later calls return early.
            if (View != null)
            {
                return;
            }
            base.Init(view);
            this.TextName = view.GetCommon<Text>("TextName");
            this.TextPoint = view.GetCommon<Text>("TextPoint");
            this.TextServer = view.GetCommon<Text>("TextServer");
            this.TextRank = view.GetCommon<Text>("TextRank");
            this.Mark = view.GetCommon<Image>("Mark");
        }

        /// <summary>
        /// Fills one row from a rank entry. Here rank is the one-based position; ranks above 1000
        /// would show as 1000+, but the six rows built in this window never reach that.
        /// </summary>
        public void InitItem(CrossChildAccessor crossAccessor, CrossPlayerItem rankItem, int rank)
        {
            this.TextName.text = rankItem.PlayerName;
            this.TextPoint.text = string.Format("{0}", rankItem.Num);
            // The server name is resolved through the accessor from the entry's server index.
            this.TextServer.text = crossAccessor.GetServerNameByIdx(rankItem.ServerIdx);
            var strR = rank > 1000 ? string.Format("1000+") : rank.ToString();
            this.TextRank.text = string.Format("{0}", strR);
        }
    }

    public class ViewObj
    {
        public Button BtnMask;
        public Transform RootFloorRank;
        public GameObject Part_ItemCrossChildRank;

        public GameObject TextNull;
        public Text TextSelfName;
        public Text TextSelfServer;
        public Text TextSelfPoint;
        public Text TextSelfRank;
        public ViewObj(UIViewBase view)
        {
            if (this.BtnMask != null)
            {
                return;
            }
            BtnMask = view.GetCommon<Button>("BtnMask");
            RootFloorRank = view.GetCommon<Transform>("RootFloorRank");
            Part_ItemCrossChildRank = view.GetCommon<GameObject>("Part_ItemCrossChildRank");

            TextNull = view.GetCommon<GameObject>("TextNull");
            TextSelfName = view.GetCommon<Text>("TextSelfName");
            TextSelfServer = view.GetCommon<Text>("TextSelfServer");
            TextSelfPoint = view.GetCommon<Text>("TextSelfPoint");
            TextSelfRank = view.GetCommon<Text>("TextSelfRank");
        }
    }
}
