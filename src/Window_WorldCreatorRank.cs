/*
 * Shows a ranking window with five tabs, two of which (SagePoint and Companion) load rankings from
 * the server. OpenWindow builds the view wrappers once, opens the window and calls Init. Init
 * clears both cached rank lists, loads the head icon atlas on first use, wires each tab button and
 * selects tab 0. Selecting a tab either sends a pull request and returns, leaving the response
 * handler to call InitRank later, or calls InitRank directly when that list is already cached.
 * InitRank caps the list at ten and fills one row view per entry. For SagePoint it also fills the
 * local player's own row from player data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Window_WorldCreatorRank : WindowBase
{
    /// <summary>
    /// Values match button positions in BtnTabList, because the clicked index is cast straight to
    /// ChildTab: BtnTab0 is SagePoint and BtnTab1 is Companion.
    /// </summary>
    public enum ChildTab
    {
        SagePoint = 0,
        Companion,
        Other0,
        Other1,
        Other2,
    }

    public class ViewObj
    {
        public GameObject Part_ItemRanking;
        public TextButton BtnTab0;
        public TextButton BtnTab1;
        public TextButton BtnTab2;
        public TextButton BtnTab3;
        public TextButton BtnTab4;

        public RectTransform ItemRoot;
        public Text TextTitleName;
        public Text TextTitle0;
        public Text TextTitle1;
        public Text TextTitleRank;

        public UIViewBase MyRankItem;
        public Text TextNull;

        public List<TextButton> BtnTabList = new List<TextButton>();

        public ViewObj(UIViewBase view)
        {
            if (Part_ItemRanking != null)
                return;
            Part_ItemRanking = view.GetCommon<GameObject>("Part_ItemRanking");
            BtnTab0 = view.GetCommon<TextButton>("BtnTab0");
            BtnTab1 = view.GetCommon<TextButton>("BtnTab1");
            BtnTab2 = view.GetCommon<TextButton>("BtnTab2");
            BtnTab3 = view.GetCommon<TextButton>("BtnTab3");
            BtnTab4 = view.GetCommon<TextButton>("BtnTab4");
            ItemRoot = view.GetCommon<RectTransform>("ItemRoot");
            TextTitleName = view.GetCommon<Text>("TextTitleName");
            TextTitle0 = view.GetCommon<Text>("TextTitle0");
            TextTitle1 = view.GetCommon<Text>("TextTitle1");
            TextTitleRank = view.GetCommon<Text>("TextTitleRank");
            MyRankItem = view.GetCommon<UIViewBase>("MyRankItem");
            TextNull = view.GetCommon<Text>("TextNull");

            // This order sets the index each button reports in its click handler and the index
            // SelectTabBtn highlights.
            BtnTabList = new List<TextButton>
            {
                BtnTab0, BtnTab1, BtnTab2, BtnTab3, BtnTab4
            };
        }

        public void SelectTabBtn(int index)
        {
            TAppUtility.Instance.SelectTabBtn(BtnTabList, index);
        }
    }

    /// <summary>
    /// One ranking row. Init returns early once View is set, so calling it again on an already
    /// bound row does nothing.
    /// </summary>
    public class RankObj : SmallViewObj
    {
        public Image IconHead;
        public Text TextName;
        public Text TextContent0;
        public Text TextContent1;
        public Text TextRank;
        public Image IconHeadFrame;
        public Image BgHead;
        public GameObject Mark;

        public override void Init(UIViewBase view)
        {
            if(this.View!=null)
                return;
            base.Init(view);
            IconHead = view.GetCommon<Image>("IconHead");
            TextName = view.GetCommon<Text>("TextName");
            TextContent0 = view.GetCommon<Text>("TextContent0");
            TextContent1 = view.GetCommon<Text>("TextContent1");
            TextRank = view.GetCommon<Text>("TextRank");
            IconHeadFrame = view.GetCommon<Image>("IconHeadFrame");
            BgHead = view.GetCommon<Image>("BgHead");
            Mark = view.GetCommon<GameObject>("Mark");
        }
    }



    private ViewObj mViewObj;
    /// <summary>
    /// Pool of list rows, reassigned by AddViewInstantiate, which is asked for exactly as many rows
    /// as there are entries to show.
    /// </summary>
    private List<RankObj> mRankObjs = new List<RankObj>();
    /// <summary>
    /// Null means not fetched since the last Init, and selecting the tab then triggers a pull.
    /// </summary>
    List<WorldCreatorRankItem> mSagePointRankItems;
    /// <summary>
    /// Zero-based position from the server; InitSagePointItem shows it plus one, or "999+" when it
    /// is negative.
    /// </summary>
    int mSelfSagePointRank;
    List<WorldCreatorRankItem> mCompanionRankItems;
    SpritePrefab mHeadIconAtlas;
    /// <summary>
    /// Row bound to MyRankItem, created once per window instance and reused for the local player's
    /// entry.
    /// </summary>
    RankObj mSelfRankObj;

    public void OpenWindow()
    {
        if (mViewObj == null)
            mViewObj = new ViewObj(mViewBase);
        if (mSelfRankObj == null)
        {
            mSelfRankObj = new RankObj();
            mSelfRankObj.Init(mViewObj.MyRankItem);
        }

        OpenWin();
        Init();
    }

    void Init()
    {
        // Clearing both caches makes each opening fetch fresh data the first time each tab is
        // shown.
        mSagePointRankItems = null;
        mCompanionRankItems = null;
        if(mHeadIconAtlas==null)
        {
            var headIcon = SharedAsset.Instance.LoadSpritePrefabObj("HeadIconAtlas");
            mHeadIconAtlas = headIcon.GetComponent<SpritePrefab>();
        }

        for (int i = 0; i < mViewObj.BtnTabList.Count; i++)
        {
            // The for loop's variable is shared across iterations, so each closure needs its own
            // copy; capturing i directly would give every button the final value 5.
            var tempIndex = i;
            mViewObj.BtnTabList[i].SetOnAduioClick(()=>{BtnEvt_SelectRankTab(tempIndex); });
        }

        BtnEvt_SelectRankTab(0);
    }

    void BtnEvt_SelectRankTab(int index)
    {
        // Rows stay hidden while a pull is pending; InitRank turns the root back on once data is
        // ready.
        mViewObj.ItemRoot.gameObject.SetActive(false);
        mViewObj.SelectTabBtn(index);
        var worldCreatorData = PlayerPrefsBridge.Instance.WorldCreatorAccessor;
        // Tabs other than SagePoint and Companion fall through to InitRank with an empty list.
        ChildTab tab = (ChildTab)index;
        // With no cached list, this sends the request and returns; the response handler calls
        // InitRank itself.
        if (tab == ChildTab.Companion && mCompanionRankItems == null)
        {
            PullChampionRankInfo();
            return;
        }
        else if (tab == ChildTab.SagePoint && mSagePointRankItems == null)
        {
            PullSagePointRank();
            return;
        }
        InitRank(tab);
    }

    void PullChampionRankInfo()
    {
        // The handler is registered before the request is sent so the response finds it; it clears
        // the loading flag set just below.
        this.RegisterNetCodeHandler(NetCode_S.PullCompanionRank, (ios) =>
        {
            UIRootMgr.Instance.IsLoading = false;
            var packet = MessageBridge.Instance.S2C_PullCompanionRank(ios);

            mCompanionRankItems = packet.RankItems;
            // Sorts descending by Num, and stable, so ties keep server order: 5, 9a, 9b becomes
            // 9a, 9b, 5.
            mCompanionRankItems.SortStable((x, y) => { return y.Num.CompareTo(x.Num); });
            InitRank(ChildTab.Companion);
        });
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullCompanionRank());
    }

    void PullSagePointRank()
    {
        this.RegisterNetCodeHandler(NetCode_S.PullSagePointRank, (ios) =>
        {
            UIRootMgr.Instance.IsLoading = false;
            var packet = MessageBridge.Instance.S2C_PullSagePointRank(ios);

            mSagePointRankItems = packet.RankItems;
            mSagePointRankItems.SortStable((x, y) => { return y.Num.CompareTo(x.Num); });
            mSelfSagePointRank = packet.SelfRank;
            // The self rank and a pulled flag are also stored on WorldCreatorAccessor for use
            // outside this window.
            PlayerPrefsBridge.Instance.WorldCreatorAccessor.SagePointRank = packet.SelfRank;
            PlayerPrefsBridge.Instance.WorldCreatorAccessor.IsPullSagePointRank = true;
            InitRank(ChildTab.SagePoint);
        });
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullSagePointRank());
    }

    void InitRank(ChildTab childTab)
    {
        var curData = PlayerPrefsBridge.Instance.WorldCreatorAccessor;
        // For the other tabs this empty list stays in use, so no rows appear and TextNull shows;
        // the titles and MyRankItem keep whatever the previous tab set.
        List<WorldCreatorRankItem> rankItems = new List<WorldCreatorRankItem>();
        if (childTab == ChildTab.SagePoint)
        {
            rankItems = mSagePointRankItems;
            mViewObj.TextTitle0.text = "服务器";
            mViewObj.TextTitle1.text = "圣域之力";
        }
        else if (childTab == ChildTab.Companion)
        {
            mViewObj.TextTitle0.text = "道侣名称";
            mViewObj.TextTitle1.text = "资质";
            rankItems = mCompanionRankItems;
        }

        // Trailing entries are dropped from the cached list until at most 10 are left.
        while(rankItems.Count > 10)
        {
            rankItems.RemoveAt(rankItems.Count-1);
        }
        // Example: 12 server entries are trimmed to 10 above, so 10 rows are requested here.
        mRankObjs = TAppUtility.Instance.AddViewInstantiate(mRankObjs, mViewObj.Part_ItemRanking, mViewObj.ItemRoot.transform, rankItems.Count, true);
        mViewObj.ItemRoot.gameObject.SetActive(true);
        mViewObj.TextNull.gameObject.SetActive(rankItems.Count <= 0);


        // Rows are filled only for the two data tabs.
        for (int i = 0; i < rankItems.Count; i++)
        {
            if (childTab == ChildTab.Companion)
            {
                InitCompanionItem(mRankObjs[i], rankItems[i], i);
            }
            else if(childTab == ChildTab.SagePoint)
            {
                InitSagePointItem(mRankObjs[i], rankItems[i], i);
            }
        }

        if(childTab == ChildTab.Companion)
        {
            mViewObj.MyRankItem.gameObject.SetActive(false);
        }
        else if (childTab == ChildTab.SagePoint)
        {
            mViewObj.MyRankItem.gameObject.SetActive(true);
            var player = PlayerPrefsBridge.Instance.PlayerData;
            // Built from current player data rather than taken from the list, so Num is the
            // player's present SagePoint; the rank comes from the server's self rank.
            var myRank = new WorldCreatorRankItem()
            {
                Sex = player.Hero.MyHero.MySex,
                Num = player.SagePoint,
                PlayerIcon = player.GetCurHeradIconIdx(),
                ServerIdx = player.CurServerId,
                VipTime = player.VipTime,
                PlayerName = player.Name
            };
            InitSagePointItem(mSelfRankObj, myRank, mSelfSagePointRank);
        }
    }

    /// <summary>
    /// rank is a zero-based position: 0 shows "1", and -1 shows "999+". Content0 shows the server
    /// name for ServerIdx, and IsVip picks the "_2" background and frame sprites instead of "_1".
    /// </summary>
    public void InitSagePointItem(RankObj rankObj, WorldCreatorRankItem rankItem, int rank)
    {
        rankObj.TextName.text = rankItem.PlayerName;
        rankObj.TextContent0.text = ServerSetting.GetServerName(rankItem.ServerIdx);
        rankObj.TextContent1.text = rankItem.Num.ToString();
        rankObj.TextRank.text = rank<0?"999+":(rank+1).ToString();
        rankObj.IconHead.sprite = mHeadIconAtlas.GetSprite(HeadIcon.GetHeadIcon(rankItem.PlayerIcon, rankItem.Sex, false));
        rankObj.BgHead.sprite = mHeadIconAtlas.GetSprite(rankItem.IsVip? "Bg_txdi_2": "Bg_txdi_1");
        rankObj.IconHeadFrame.sprite = mHeadIconAtlas.GetSprite(rankItem.IsVip ? "Bg_txkuang_2" : "Bg_txkuang_1");
        // The marker shows only on the row whose uid, cast to Eint, equals the local player's uid.
        rankObj.Mark.gameObject.SetActive((Eint)rankItem.PlayerUid == PlayerPrefsBridge.Instance.PlayerData.PlayerUid);
    }

    /// <summary>
    /// Same as InitSagePointItem, except Content0 shows the companion name instead of a server
    /// name.
    /// </summary>
    public void InitCompanionItem(RankObj rankObj, WorldCreatorRankItem rankItem, int rank)
    {
        rankObj.TextName.text = rankItem.PlayerName;
        rankObj.TextContent0.text = rankItem.CompanionName;
        rankObj.TextContent1.text = rankItem.Num.ToString();
        rankObj.TextRank.text = rank < 0 ? "999+" : (rank + 1).ToString();
        rankObj.IconHead.sprite = mHeadIconAtlas.GetSprite(HeadIcon.GetHeadIcon(rankItem.PlayerIcon, rankItem.Sex, false));
        rankObj.BgHead.sprite = mHeadIconAtlas.GetSprite(rankItem.IsVip ? "Bg_txdi_2" : "Bg_txdi_1");
        rankObj.IconHeadFrame.sprite = mHeadIconAtlas.GetSprite(rankItem.IsVip ? "Bg_txkuang_2" : "Bg_txkuang_1");
        rankObj.Mark.gameObject.SetActive((Eint)rankItem.PlayerUid == PlayerPrefsBridge.Instance.PlayerData.PlayerUid);
    }
}
