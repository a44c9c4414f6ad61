/*
 * Shows the nimbus window. Init highlights and disables the single tab, wires the exit button and
 * passes this window to Panel_ChallengeWorm. OpenWormDetail moves the detail overlay to the top
 * lobby root and rebuilds mWorms from the NimbusWorm record for id_nimbus_worm_san_shi. It then
 * starts the UIScroller, which calls FreshScrollItem for each index it needs. Each row lists its
 * worm's spell attributes and shows whether its index is below the player's NimbusWormIndex. Exit
 * closes the window, clears the NimbusLevelUp net handler and opens the cave chooser.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Window_Nimbus : WindowBase
{
    #region 组件定义

    /// <summary>
    /// Caches widget references; Panel_ChallengeWorm is attached to its GameObject through
    /// CheckAddComponent.
    /// </summary>
    public class ViewObj
    {
        public Button BtnExit;
        public TextButton BtnTab0;

        public Panel_ChallengeWorm Panel_ChallengeWorm;

        public GameObject RootDetailProm;
        public UIScroller Scroller;
        public Transform ItemRoot;
        public GameObject Part_ItemBugProm;
        public Button WormDetailMask;

        public ViewObj(UIViewBase view)
        {
            if (BtnExit != null)
                return;

            this.BtnExit = view.GetCommon<Button>("BtnExit");
            this.BtnTab0 = view.GetCommon<TextButton>("BtnTab0");

            this.Panel_ChallengeWorm = UIExtend.CheckAddComponent<Panel_ChallengeWorm>(view.GetCommon<GameObject>("Panel_ChallengeWorm"));

            this.RootDetailProm = view.GetCommon<GameObject>("RootDetailProm");
            this.Scroller = view.GetCommon<UIScroller>("Scroller");
            this.ItemRoot = view.GetCommon<Transform>("ItemRoot");
            this.Part_ItemBugProm = view.GetCommon<GameObject>("Part_ItemBugProm");
            this.WormDetailMask = view.GetCommon<Button>("WormDetailMask");
        }

        /// <summary>
        /// Stops the scroll movement before setting the root's local y to 0, so leftover motion
        /// does not shift the list again.
        /// </summary>
        public void ResetScroll()
        {
            Scroller.ScrollView.StopMovement();
            Vector3 itemPos = ItemRoot.localPosition;
            ItemRoot.localPosition = new Vector3(itemPos.x, 0, itemPos.z);
        }
    }

    /// <summary>
    /// One pooled scroller row showing a worm's name, its spell's attribute list and whether it has
    /// been slain.
    /// </summary>
    public class Part_ItemBugProm : ItemIndexObj
    {
        public Text NameText;
        public Text PromText;
        public Text ConditionText;

        public Part_ItemBugProm()
        {

        }

        /// <summary>
        /// Does nothing when View is already non-null, so a recycled row skips the widget lookups.
        /// </summary>
        public override void Init(UIViewBase view)
        {
            if (View != null)
                return;

            base.Init(view);

            NameText = view.GetCommon<Text>("NameText");
            PromText = view.GetCommon<Text>("PromText");
            ConditionText = view.GetCommon<Text>("ConditionText");
        }

        /// <summary>
        /// curNimbusIdx is the player's current worm index, and rows with a lower idx count as
        /// slain; for example, 3 marks rows 0 to 2 slain and rows 3 onward not slain.
        /// </summary>
        public void InitItem(Worm worm, int idx, int curNimbusIdx)
        {
            NameText.text = worm.Des;
            BookSpell book = BookSpell.BookSpellFetcher.GetBookSpellByNoCopy(worm.BookSpell);

            PromText.text = string.Empty;
            // Joins each BaseAttType and BaseAttVal pair as "name:value" with "、" between pairs;
            // the empty check decides whether a separator is needed, so two pairs give "A:x、B:y".
            for (int i = 0; i < book.BaseAttType.Length; i++)
            {
                PromType promType = book.BaseAttType[i];
                int promVal = book.BaseAttVal[i];

                if (PromText.text != string.Empty)
                {
                    PromText.text += "、" + string.Format("{0}:{1}", TUtility.TryGetAttrTypeStr(promType), TUtility.TryGetValOfAttr(promType, promVal));
                }
                else
                {
                    PromText.text = string.Format("{0}:{1}", TUtility.TryGetAttrTypeStr(promType), TUtility.TryGetValOfAttr(promType, promVal));
                }
            }

            //异兽斩除判断
            if (idx < curNimbusIdx)//小于当前兽索引，表示已经斩除
            {
                ConditionText.color = TUtility.Switch16ToColor("00451EFF");
                ConditionText.text = "已斩除";
            }
            else
            {
                ConditionText.color = TUtility.Switch16ToColor("AC0000FF");
                ConditionText.text = "未斩除";
            }

        }
    }

    #endregion

    #region 事件定义

    #endregion

    #region main

    private ViewObj mViewObj = null;
    /// <summary>
    /// Maps a scroller index to the row last filled for it; Reset clears it before each rebuild.
    /// </summary>
    private Dictionary<int, Part_ItemBugProm> mPart_ItemBugPromObj = new Dictionary<int, Part_ItemBugProm>();
    /// <summary>
    /// Row data, rebuilt from the nimbus config by FreshItem each time the detail overlay opens.
    /// </summary>
    private List<Worm> mWorms = new List<Worm>();

    public Window_Nimbus() { }

    #endregion  

    #region  接口

    public void OpenWindow()
    {
        if (this.mViewObj == null)
        {
            this.mViewObj = new ViewObj(this.mViewBase);
        }

        this.OpenWin();
        Init();
    }

    /// <summary>
    /// Tab 0 is shown in yellow and disabled, and the detail overlay starts hidden; the challenge
    /// panel receives this window instance.
    /// </summary>
    private void Init()
    {
        mViewObj.BtnTab0.TextBtn.color = Color.yellow;
        mViewObj.BtnTab0.enabled = false;

        UIExtend.SetOnAduioClick(mViewObj.BtnExit, BtnEvt_Exit);

        mViewObj.RootDetailProm.SetActive(false);

        mViewObj.Panel_ChallengeWorm.Init(this);
    }

    /// <summary>
    /// The scroller calls this for each index it needs. A row is reused from _unUsedQueue when one
    /// is queued, otherwise created from the Part_ItemBugProm template under ItemRoot, then added
    /// to _itemList and filled.
    /// </summary>
    public void FreshScrollItem(int index)
    {
        int nimbuswormIndex = PlayerPrefsBridge.Instance.FormatAccessor.NimbusWormIndex;
        //空数据时，不需进行初始化显示
        if (index >= mWorms.Count || mWorms[index] == null)
        {
            // An out-of-range index is logged and the method returns before any row is taken from
            // the queue.
            TDebug.LogError("Item不存在；index:" + index);
            return;
        }

        Part_ItemBugProm item;
        if (mViewObj.Scroller._unUsedQueue.Count > 0)
        {
            item = (Part_ItemBugProm)mViewObj.Scroller._unUsedQueue.Dequeue();
        }
        else
        {
            item = new Part_ItemBugProm();
            item.Init(mViewObj.Scroller.GetNewObj(mViewObj.ItemRoot, mViewObj.Part_ItemBugProm));
        }

        item.Scroller = mViewObj.Scroller;
        item.Index = index;

        mViewObj.Scroller._itemList.Add(item);

        item.InitItem(mWorms[index], index, nimbuswormIndex);

        // A later fill of the same index replaces the stored row instead of throwing on a
        // duplicate key.
        if (!mPart_ItemBugPromObj.ContainsKey(index))
            mPart_ItemBugPromObj.Add(index, item);
        else
            mPart_ItemBugPromObj[index] = item;
    }

    public void Reset()
    {
        mPart_ItemBugPromObj.Clear();
    }

    private void FreshItem()
    {
        NimbusWorm nimbusworm = NimbusWorm.NimbusWormFetcher.GetNimbusWormByCopy(GameConstUtils.id_nimbus_worm_san_shi);
        mWorms.Clear();

        // Desc and BookSpell are parallel arrays read with the same index; the length of Desc sets
        // the worm count.
        for (int i = 0; i < nimbusworm.Desc.Length; i++)
        {
            Worm worm = new Worm();
            worm.Des = nimbusworm.Desc[i];
            worm.BookSpell = nimbusworm.BookSpell[i];
            
            if (mWorms != null)
                mWorms.Add(worm);
        }

        // Clears the index map before the scroller is initialised again with the new count.
        this.Reset();
        mViewObj.Scroller.Init(
        (int n) =>
        {
            FreshScrollItem(n);
        }, mWorms.Count);
    }

    public void OpenWormDetail()
    {
        // Moves the detail root into the top lobby layer before filling and showing it; clicking
        // WormDetailMask hides it again.
        UIRootMgr.Instance.SetRootInTopLobby(WinName.Window_Nimbus, mViewObj.RootDetailProm.transform);
        FreshItem();
        UIExtend.SetOnClick(mViewObj.WormDetailMask, CloseWormDetail);
        mViewObj.RootDetailProm.SetActive(true);
    }

    public void CloseWormDetail()
    {
        // Only hides the overlay; the rows and mWorms stay until the next OpenWormDetail.
        mViewObj.RootDetailProm.SetActive(false);
    }

    #endregion

    #region  逻辑


    public void BtnEvt_Exit()
    {
        CloseWindow();

        // Registering null removes the NimbusLevelUp handler after the window closes; the cave
        // chooser then opens with CloseAll on its CaveInfo tab.
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.NimbusLevelUp, null);
        UIRootMgr.Instance.OpenWindow<WindowBig_CaveChoose>(WinName.WindowBig_CaveChoose, CloseUIEvent.CloseAll)
            .OpenWindow(WindowBig_CaveChoose.ChildTab.CaveInfo);
    }
    #endregion
    public override void CloseWindow(CloseActionType actionType = CloseActionType.None)
    {
        base.CloseWindow(actionType);
    }

    /// <summary>
    /// Pairs a description with a BookSpell id, which InitItem looks up through
    /// GetBookSpellByNoCopy.
    /// </summary>
    public class Worm
    {
        public string Des;
        public int BookSpell;
        public Worm() { }
    }
}
