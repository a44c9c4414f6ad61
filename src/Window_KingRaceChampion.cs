/*
 * Shows a paged list of past champions in a popup window. OpenWindow builds the view wrapper once,
 * opens the window and resets to page one. The page buttons move curPage and call TurnPage.
 * TurnPage fills rows from entries the accessor already holds; otherwise it registers a reply
 * handler and sends a pull request, and that handler recomputes the page count and fills the rows.
 * Row widgets are reused across pages through ChampionItemObj.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;

public class Window_KingRaceChampion : WindowBase
{
    List<KingRaceChampionPlayer> mChampionList = null;
    ViewObj mViewObj = null;

    List<ChampionItemObj> mChampionItemList = new List<ChampionItemObj>();
    /// <summary>
    /// Page size used for slicing the list and for the pull request.
    /// </summary>
    int mMaxNumOnePage = 8;
    int curPage = 1, maxPage = 1, numOnePage = 6;

    public void OpenWindow()
    {
        if (mViewObj == null) {
            mViewObj = new ViewObj(mViewBase);
        }
        OpenWin();
        InitChampion();
    }

    void InitChampion()
    {
        curPage = 1;

        UIExtend.SetOnClick(mViewObj.BtnMask, () => {
            CloseWindow(CloseActionType.None);
        });
        UIExtend.SetOnClick(mViewObj.BtnPre, () => {
            BtnEvt_TurnPage(-1);
        });
        UIExtend.SetOnClick(mViewObj.BtnNext, () => {
            BtnEvt_TurnPage(1);
        });
        InitTurnPage();
        TurnPage(curPage);
    }

    void InitTurnPage()
    {
        KingRaceAccessor accessor = PlayerPrefsBridge.Instance.KingRaceAccessor;
        mChampionList = accessor.RaceChampionList;

        // With 8 per page, a count of 10 gives 2 pages, 16 gives 3, and 0 still gives 1.
        maxPage = accessor.RaceChampionCount / mMaxNumOnePage + 1;
        mViewObj.BtnPre.enabled = curPage > 1;
        // Next is enabled whenever there is more than one page, whatever the current page is.
        mViewObj.BtnNext.enabled = maxPage > 1;

        mViewObj.TextPageNum.text = string.Format("{0}/{1}", curPage, maxPage);
    }

    void TurnPage(int curPage)
    {
        // Fetches when the locally held list does not reach the first index of the requested page;
        // for example, page 2 needs more than 8 entries already held.
        if (mChampionList.Count <= (curPage - 1) * mMaxNumOnePage) {
            // The handler clears the loading flag, re-reads the count and list, then fills the
            // rows for the page captured from the parameter.
            RegisterNetCodeHandler(NetCode_S.PullKingRaceDoubleChampion, (BinaryReader ios) => {
                UIRootMgr.Instance.IsLoading = false;
                InitTurnPage();
                FreshChampionList(curPage);
            });
            // Skip stays -1 when no count is known yet. Otherwise it is the count minus the
            // entries before this page, floored at 0; for example, a count of 20 on page 2 gives
            // 12. The last argument is true only when the count is zero or less.
            int skip = -1;
            KingRaceAccessor accessor = PlayerPrefsBridge.Instance.KingRaceAccessor;
            if (accessor.RaceChampionCount > 0)
            {
                skip = Mathf.Max(0, accessor.RaceChampionCount - (curPage - 1) * mMaxNumOnePage);
            }
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullKingRaceDoubleChampion(
                skip, mMaxNumOnePage,accessor.RaceChampionCount <= 0));
        }
        else {
            FreshChampionList(curPage);
        }
    }

    void FreshChampionList(int page)
    {
        KingRaceAccessor accessor = PlayerPrefsBridge.Instance.KingRaceAccessor;
        // Takes up to 8 entries starting at (page-1)*8. The empty-state text is shown when nothing
        // comes back.
        List<KingRaceChampionPlayer> list = accessor.GetKnockoutChampionList((page - 1) * mMaxNumOnePage, mMaxNumOnePage);
        mViewObj.TextNull.gameObject.SetActive(list.Count <= 0);

        if(mChampionItemList == null)
        {
            mChampionItemList = new List<ChampionItemObj>();
        }
        // Rows are created or reused from the template under RootItem for list.Count entries. The
        // loop below indexes them up to list.Count.
        mChampionItemList = TAppUtility.Instance.AddViewInstantiate<ChampionItemObj>(
            mChampionItemList, mViewObj.Part_KingRaceChampionHis, mViewObj.RootItem,list.Count, true);

        // The head icon atlas is loaded on each refresh and shared by every row.
        GameObject iconHeadRes = (GameObject)SharedAsset.Instance.LoadSpritePrefabObj("HeadIconAtlas");
        SpritePrefab spri = iconHeadRes.GetComponent<SpritePrefab>();

        for (int i = 0; i < list.Count; i++)
        {
            KingRaceChampionPlayer item = list[i];
            mChampionItemList[i].InitItem(item, spri);
        }

    }

    void BtnEvt_TurnPage(int num)
    {
        curPage += num;
        // Clamping keeps curPage within 1..maxPage. Pressing Pre on page 1 stays on page 1 but
        // still calls TurnPage.
        curPage = Mathf.Clamp(curPage, 1, maxPage);
        mViewObj.BtnPre.enabled = curPage > 1;
        mViewObj.BtnNext.enabled = curPage < maxPage;

        mViewObj.TextPageNum.text = string.Format("{0}/{1}", curPage, maxPage);
        TurnPage(curPage);
    }

    public class ViewObj
    {
        public GameObject Part_KingRaceChampionHis;
        public Transform RootItem;
        public Button BtnMask;
        public Text TextTitleName;
        public Button BtnPre;
        public Text TextPageNum;
        public Button BtnNext;

        public Text TextNull;

        public ViewObj(UIViewBase view)
        {
            // Controls are looked up by name, so these names must match the window prefab.
            Part_KingRaceChampionHis = view.GetCommon<GameObject>("Part_KingRaceChampionHis");
            RootItem = view.GetCommon<Transform>("RootItem");
            BtnMask = view.GetCommon<Button>("BtnMask");
            TextTitleName = view.GetCommon<Text>("TextTitleName");
            BtnPre = view.GetCommon<Button>("BtnPre");
            TextPageNum = view.GetCommon<Text>("TextPageNum");
            BtnNext = view.GetCommon<Button>("BtnNext");

            TextNull = view.GetCommon<Text>("TextNull");
        }
    }

    public class ChampionItemObj : SmallViewObj
    {
        public Image IconHead;
        public Text TextName;
        public Text TextSect;
        public Text TextSession;
        public Text TextServer;
        public Image IconHeadFrame;
        public Image BgHead;

        public ChampionItemObj()
        {
        }

        public override void Init(UIViewBase view)
        {
            // Returns early once bound, so a reused row keeps its control references.
            if (View != null) return;
            base.Init(view);
            IconHead = view.GetCommon<Image>("IconHead");
            TextName = view.GetCommon<Text>("TextName");
            TextSect = view.GetCommon<Text>("TextSect");
            TextSession = view.GetCommon<Text>("TextSession");
            TextServer = view.GetCommon<Text>("TextServer");
            IconHeadFrame = view.GetCommon<Image>("IconHeadFrame");
            BgHead = view.GetCommon<Image>("BgHead");
        }

        public void InitItem(KingRaceChampionPlayer playerItem, SpritePrefab sprite)
        {
            TextName.text = playerItem.GetName();
            TextSession.text = string.Format("第{0}届", playerItem.Session);
            TextSect.text = Sect.GetSectName(playerItem.SectType);
            IconHead.sprite = sprite.GetSprite(HeadIcon.GetHeadIcon(playerItem.PlayerIcon, playerItem.Sex, false));
            // VIP players get the _2 background and frame sprites, and all other players get _1.
            BgHead.sprite = sprite.GetSprite(playerItem.IsVIP ? "Bg_txdi_2" : "Bg_txdi_1");
            IconHeadFrame.sprite = sprite.GetSprite(playerItem.IsVIP ? "Bg_txkuang_2" : "Bg_txkuang_1");
            TextServer.text = ServerSetting.GetServerName(playerItem.ServerIdx);
        }

    }
}
