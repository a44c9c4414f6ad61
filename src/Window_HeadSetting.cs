/*
 * Lets the player pick a new head icon from the owned icons, shown eight per page, and asks the
 * server to apply it. Init counts the pages and jumps to the page that holds the current icon.
 * Each page turn and each server reply go through FreshHead, which redraws the current icon,
 * clears any pending choice and rebuilds the grid. Clicking a grid item stores it in
 * mCurChooseHead and reveals a preview and the change button, which sends the choice.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;

public class Window_HeadSetting : WindowBase
{
    ViewObj mViewObj;
    // 当前选取得头像
    int mCurChooseHead = 0;
    List<HeadItemObj> mHeadItemList = new List<HeadItemObj>();
    /// <summary>
    /// Page size used for the page count, the page lookup and slicing mOwnIcon.
    /// </summary>
    int mItemmNumOnePage = 8;
    /// <summary>
    /// Owned icon ids in display order; page p shows the entries from (p - 1) * 8 onward.
    /// </summary>
    List<int> mOwnIcon = new List<int>();

    int curPage = 1;
    int maxPage = 1;
    public Window_HeadSetting()
    {

    }

    public void OpenWindow()
    {
        if (mViewObj == null)
            mViewObj = new ViewObj(mViewBase);

        OpenWin();

        Init();
    }

    void Init()
    {
        UIExtend.SetOnAduioClick(mViewObj.BtnChange, BtnEvt_SwitchHeadIcon);
        mViewObj.BtnChange.gameObject.SetActive(false);
        UIExtend.SetOnAduioClick(mViewObj.BtnPre, () => { BtnEvt_TurnPage(-1); });
        UIExtend.SetOnAduioClick(mViewObj.BtnNext, () => { BtnEvt_TurnPage(1); });

        RegisterNetCodeHandler(NetCode_S.SetIcon, S2C_SetIcon);

        GamePlayer player = PlayerPrefsBridge.Instance.PlayerData;
        // Set to 0 so the relative step in BtnEvt_TurnPage lands exactly on the target page: an
        // icon on page 2 gives 0 + 2 = 2.
        curPage = 0;
        mOwnIcon = player.IconList;
        // Rounds up with at least one page: 17 icons give (17 + 7) / 8 = 3, and no icons give 1.
        maxPage = Mathf.Max(1, (mOwnIcon.Count + mItemmNumOnePage - 1) / mItemmNumOnePage);
        // These label and button states are overwritten at once by the BtnEvt_TurnPage call below.
        mViewObj.TextPageNum.text = string.Format("{0}/{1}", curPage, maxPage);
        mViewObj.BtnPre.enabled = false;
        mViewObj.BtnNext.enabled = curPage < maxPage;

        BtnEvt_TurnPage(GetCurHeadPageIndex(player.GetCurHeradIconIdx(), player.IconList));
    }

    int GetCurHeadPageIndex(int curHead, List<int> iconList)
    {
        // Page 1 is used when the current icon is not in the list.
        int page = 1;
        for (int index = 0; index < iconList.Count; index++)
        {
            if (iconList[index] == curHead)
            {
                // Same as index / 8 + 1: position 7 is on page 1, position 8 on page 2.
                page = Mathf.Max(1, (index + mItemmNumOnePage) / mItemmNumOnePage);
                break;
            }
        }

        return page;
    }

    void FreshHead(int page = 1)
    {
        GamePlayer player = PlayerPrefsBridge.Instance.PlayerData;
        var curHeadIconId = player.GetCurHeradIconIdx();
        HeadIcon headIcon = HeadIcon.HeadIconFetcher.GetHeadIconByCopy(curHeadIconId);
        // With no config for the current icon it stops before the grid is rebuilt, leaving the
        // grid as it was.
        if (headIcon == null) {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("头像数据异常，请重新登录", Color.black);
            return;
        }
        var remainTime = PlayerPrefsBridge.Instance.PlayerData.GetHeadIconRemainTimeString(curHeadIconId);
        mViewObj.TextCurHead.text = headIcon.Name + remainTime;
        mViewObj.CurHead.gameObject.CheckAddComponent<Part_NpcTex>().Init(this, curHeadIconId, player.Sex, player.MySect, 0);
        mViewObj.TextCurHead.gameObject.SetActive(true);
        mViewObj.CurHead.gameObject.SetActive(true);
        // Any pending choice is discarded, so after a page turn or a server reply the change
        // button stays hidden until a new item is clicked.
        mCurChooseHead = 0;
        mViewObj.BtnChange.gameObject.SetActive(false);
        mViewObj.TextChosedHead.gameObject.SetActive(false);
        mViewObj.ChosedHead.gameObject.SetActive(false);

        InitHeadIcon(page);

    }
    //  初始化头像
    void InitHeadIcon(int page)
    {
        GameObject asset = (GameObject)SharedAsset.Instance.LoadSpritePrefabObj("HeadIconAtlas");
        SpritePrefab iconAtlas = asset.GetComponent<SpritePrefab>();
        GamePlayer player = PlayerPrefsBridge.Instance.PlayerData;
        // Item count for this page: with 17 icons, page 3 gets Min(8, 17 - 16) = 1 item; an empty
        // list gives 0.
        int headItemNum = Mathf.Min(mItemmNumOnePage, mOwnIcon.Count - (page - 1) * mItemmNumOnePage);

        mHeadItemList = TAppUtility.Instance.AddViewInstantiate<HeadItemObj>(mHeadItemList, mViewObj.Part_ItemHeadIcon, mViewObj.RootHeadItem, headItemNum, true);
        HeadIcon headIcon = null;
        HeadItemObj headObj = null;
        int curIconId = player.GetCurHeradIconIdx();
        for (int index = 0; index < headItemNum; index++)
        {
            headIcon = HeadIcon.HeadIconFetcher.GetHeadIconByCopy(mOwnIcon[(page - 1) * mItemmNumOnePage + index]);
            headObj = mHeadItemList[index];
            headObj.IconHead.sprite = iconAtlas.GetSprite(HeadIcon.GetHeadIcon(headIcon.Idx, player.Sex, false));
            // The current icon's button is disabled and carries the Mark, so it can't be chosen
            // again.
            headObj.BtnHeadIcon.enabled = headIcon.Idx != curIconId;
            headObj.BtnHeadIcon.image.color = Color.white;
            headObj.BtnHeadIcon.image.sprite = iconAtlas.GetSprite(player.IsVip() ? "Bg_txdi_2" : "Bg_txdi_1");
            // Size is reset to 100 because BtnEvt_HeadItemClick enlarges the clicked item to 120.
            headObj.BtnHeadIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(100,100);
            headObj.IconHeadFrame.sprite = iconAtlas.GetSprite(player.IsVip() ? "Bg_txkuang_2" : "Bg_txkuang_1");
            headObj.Mark.SetActive(headIcon.Idx == curIconId);
            headObj.headIdx = headIcon.Idx;
            // Copies for the lambda: a for-loop variable is one variable shared by all iterations,
            // so capturing index directly would give every handler its final value.
            int tempId = index;
            int tempHead = headIcon.Idx;
            UIExtend.SetOnClick(headObj.BtnHeadIcon, () => {
                BtnEvt_HeadItemClick(tempId, tempHead);
            });
        }
    }

    void BtnEvt_HeadItemClick(int index, int headId)
    {
        mCurChooseHead = headId;
        GamePlayer player = PlayerPrefsBridge.Instance.PlayerData;
        int curIconId = player.GetCurHeradIconIdx();
        for (int i = 0, imax = mHeadItemList.Count; i < imax; i++)
        {
            // The current icon's item is skipped, so it stays disabled; every other item is
            // re-enabled at 100 except the clicked one, which is disabled and grown to 120.
            if(mHeadItemList[i].headIdx != curIconId)
            {
                mHeadItemList[i].BtnHeadIcon.enabled = index != i;
                mHeadItemList[i].BtnHeadIcon.GetComponent<RectTransform>().sizeDelta = index == i ? new Vector2(120, 120) : new Vector2(100, 100);
            }
        }

        HeadIcon headIcon = HeadIcon.HeadIconFetcher.GetHeadIconByCopy(headId);
        mViewObj.ChosedHead.gameObject.CheckAddComponent<Part_NpcTex>().Init(this, headId, player.Sex, player.MySect, 0);
        var remainTime = PlayerPrefsBridge.Instance.PlayerData.GetHeadIconRemainTimeString(headId);
        mViewObj.TextChosedHead.text = headIcon.Name + remainTime;
        mViewObj.ChosedHead.gameObject.SetActive(true);
        mViewObj.TextChosedHead.gameObject.SetActive(true);
        mViewObj.BtnChange.gameObject.SetActive(true);

    }

    void BtnEvt_SwitchHeadIcon()
    {
        var remainTime = PlayerPrefsBridge.Instance.PlayerData.GetHeadIconRemainTime(mCurChooseHead);
        // An expired icon (remaining time below 0) aborts the request only when ShowStatus also
        // returns true.
        if (remainTime < 0 && UIRootMgr.Instance.MessageBox.ShowStatus("此头像已过期"))
            return;
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_SetIcon(mCurChooseHead));
    }

    void S2C_SetIcon(BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        NetPacket.S2C_SetIcon proto = MessageBridge.Instance.S2C_SetIcon(ios);
        // Redraws the same page so the new current icon gets its Mark and disabled button.
        FreshHead(curPage);
    }

    void BtnEvt_TurnPage(int num)
    {
        // num is a step, not a page number; a step past either end is clamped, e.g. Pre on page 1
        // gives 0, which is clamped to 1.
        curPage += num;
        curPage = Mathf.Clamp(curPage, 1, maxPage);

        mViewObj.BtnPre.enabled = curPage > 1;
        mViewObj.BtnNext.enabled = curPage < maxPage;
        mViewObj.TextPageNum.text = string.Format("{0}/{1}", curPage, maxPage);
        FreshHead(curPage);
    }

    public class ViewObj
    {
        public GameObject Part_ItemHeadIcon;
        public Transform RootHeadItem;
        public RawImage CurHead;
        public Text TextCurHead;
        public RawImage ChosedHead;
        public Text TextChosedHead;
        public Button BtnPre;
        public Button BtnNext;
        public Button BtnChange;
        public Text TextPageNum;

        public ViewObj(UIViewBase view)
        {

            if (Part_ItemHeadIcon == null)
            {
                Part_ItemHeadIcon = view.GetCommon<GameObject>("Part_ItemHeadIcon");
            }
            if (RootHeadItem == null)
            {
                RootHeadItem = view.GetCommon<Transform>("RootHeadItem");
            }
            if (CurHead == null)
            {
                CurHead = view.GetCommon<RawImage>("CurHead");
            }
            if (TextCurHead == null)
            {
                TextCurHead = view.GetCommon<Text>("TextCurHead");
            }
            if (ChosedHead == null)
            {
                ChosedHead = view.GetCommon<RawImage>("ChosedHead");
            }
            if (TextChosedHead == null)
            {
                TextChosedHead = view.GetCommon<Text>("TextChosedHead");
            }
            if (BtnPre == null)
            {
                BtnPre = view.GetCommon<Button>("BtnPre");
            }
            if (BtnNext == null)
            {
                BtnNext = view.GetCommon<Button>("BtnNext");
            }
            if (BtnChange == null)
            {
                BtnChange = view.GetCommon<Button>("BtnChange");
            }
            if (TextPageNum == null)
            {
                TextPageNum = view.GetCommon<Text>("TextPageNum");
            }
        }
    }

    public class HeadItemObj:SmallViewObj
    {
        /// <summary>
        /// Icon id shown by this item, written by InitHeadIcon and compared by BtnEvt_HeadItemClick
        /// to skip the current icon.
        /// </summary>
        public int headIdx;
        public Button BtnHeadIcon;
        public Image IconHead;
        public Image IconHeadFrame;
        public GameObject Mark;

        public override void Init(UIViewBase view)
        {
            // An item that already has a View is reused as it is, without looking up its parts
            // again.
            if (View != null)
                return;

            base.Init(view);
            BtnHeadIcon = view.GetCommon<Button>("BtnHeadIcon");
            IconHead = view.GetCommon<Image>("IconHead");
            IconHeadFrame = view.GetCommon<Image>("IconHeadFrame");
            Mark = view.GetCommon<GameObject>("Mark");
        }
    }
}
