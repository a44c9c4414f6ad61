/*
 * Fills a rebirth summary window with values read from PlayerPrefsBridge.Instance.ReinAccessor,
 * and builds one row per ReinLevel entry showing the progress stored for that entry's sect.
 * OpenWindow builds the ViewObj bindings once, opens the window, and then runs Init on every open.
 * Init sets the labels, binds the two buttons and sizes the ItemObj row list before filling it.
 * The rebirth button either hands an existing rebirth character to the ReinLoad screen or opens
 * role creation in rebirth mode.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class Window_ReinList : WindowBase
{
    public class ViewObj
    {
        public Transform RootItem;
        public GameObject Part_ItemRebirth;

        public Text TextCurSect;
        public Text TextLevel;
        public Text TextDiamond;
        public Text TextPoint;

        public Text TextTime;
        public Text TextRank;

        public TextButton BtnDiamond;
        public TextButton BtnRebirth;


        public ViewObj(UIViewBase view)
        {
            this.RootItem = view.GetCommon<Transform>("RootItem");
            this.Part_ItemRebirth = view.GetCommon<GameObject>("Part_ItemRebirth");
            this.TextCurSect = view.GetCommon<Text>("TextCurSect");
            this.TextLevel = view.GetCommon<Text>("TextLevel");
            this.TextDiamond = view.GetCommon<Text>("TextDiamond");
            this.TextPoint = view.GetCommon<Text>("TextPoint");
            this.TextTime = view.GetCommon<Text>("TextTime");
            this.TextRank = view.GetCommon<Text>("TextRank");
            this.BtnDiamond = view.GetCommon<TextButton>("BtnDiamond");
            this.BtnRebirth = view.GetCommon<TextButton>("BtnRebirth");

        }
    }
    private ViewObj mViewObj = null;
    private List<ItemObj> mItemObjList = new List<ItemObj>();
    public Window_ReinList()
    { }

    public void OpenWindow()
    {
        // The view bindings are looked up only on the first open and reused after that.
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }

        OpenWin();
        // Init runs on every open, so the labels and rows show the accessor's values at the moment
        // the window is shown.
        Init();
    }

    private void Init()
    {
        ReinAccessor reinAccessor = PlayerPrefsBridge.Instance.ReinAccessor;
        // A ReinUid of zero or less means there is no rebirth character, so a placeholder is shown
        // and ReinSect is not looked up.
        mViewObj.TextCurSect.text = string.Format("转世宗门：{0}", reinAccessor.ReinUid <= 0 ? "无" : Sect.GetSectName(reinAccessor.ReinSect));
        mViewObj.TextLevel.text = string.Format("转世境界：{0}", reinAccessor.ReinLevel > 0 ? HeroLevelUp.GetStateName(reinAccessor.ReinLevel) : "无");
        mViewObj.TextDiamond.text = string.Format("传承仙玉：{0}", reinAccessor.ReinDiamond);
        // The total is the sum of the two counters. For example, a ReinPoint of 120 and a
        // ReinConsume of 30 show 150.
        mViewObj.TextPoint.text = string.Format("总轮回点：{0}", reinAccessor.ReinPoint + reinAccessor.ReinConsume);
        mViewObj.TextTime.text = string.Format("轮回时间：{0}", TUtility.GetYearDayStr(reinAccessor.ReinTime));
        // ReinRank is zero-based, and a negative value means unranked. A value of 0 shows 1, and
        // -1 shows "999+".
        mViewObj.TextRank.text = string.Format("我的排名：{0}", reinAccessor.ReinRank < 0 ? "999+" : (reinAccessor.ReinRank + 1).ToString());

        UIExtend.SetOnAduioClick(mViewObj.BtnDiamond, BtnEvt_SetReinDiamond);
        UIExtend.SetOnAduioClick(mViewObj.BtnRebirth, BtnEvt_ReinStart);

        Dictionary<Sect.SectType, ReinProgressItem> dic = reinAccessor.ReinProgressDic;
        List<ReinLevel> reinLevelList = ReinLevel.ReinLevelFetcher.GetReinLevelAllByCopy(false);

        if (mItemObjList == null)
        {
            mItemObjList = new List<ItemObj>();
        }

        // The loop below indexes the returned list in step with reinLevelList, so it must hold at
        // least reinLevelList.Count items.
        mItemObjList = TAppUtility.Instance.AddViewInstantiate(mItemObjList, mViewObj.Part_ItemRebirth, mViewObj.RootItem, reinLevelList.Count, true);
        {
            ReinProgressItem reinProgressItem;
            for (int i = 0; i < reinLevelList.Count; i++)
            {
                // A sect with no progress entry still gets a row, filled from a default
                // ReinProgressItem.
                if (!dic.TryGetValue(reinLevelList[i].Sect, out reinProgressItem))
                {
                    reinProgressItem = new ReinProgressItem();
                }

                mItemObjList[i].InitItem(reinProgressItem, reinLevelList[i]);
            }
        }
    }

    private void BtnEvt_ReinStart()
    {
        ReinAccessor reinAccessor = PlayerPrefsBridge.Instance.ReinAccessor;
        int mainUid = (int)PlayerPrefsBridge.Instance.PlayerData.PlayerUid;
        // An existing rebirth character is loaded through ReinLoad, and every open window is
        // closed. Without one, role creation opens instead.
        if (reinAccessor.ReinUid > 0)
        {
            UIRootMgr.Instance.ReinLoad.OpenReinLoad(reinAccessor.ReinProgressDic, mainUid, reinAccessor.ReinUid);
            UIRootMgr.Instance.CloseAllOpenWin();
        }
        else
        {
            Window_CreateRole parentWindow = UIRootMgr.Instance.OpenWindow<Window_CreateRole>(WinName.Window_CreateRole, CloseUIEvent.CloseAll);
            parentWindow.OpenWindow(CreatRoleEnum.ReinBirth);
        }
    }

    private void BtnEvt_SetReinDiamond()
    {
        Window_SetReinDiamond parentWindow = UIRootMgr.Instance.OpenWindow<Window_SetReinDiamond>(WinName.Window_SetReinDiamond, CloseUIEvent.None);
        parentWindow.OpenWindow();
    }

    public class ItemObj : SmallViewObj
    {
        public Text TextSect;
        public Text TextTarget;

        public Text TextPoint;
        public Text TextTime;



        public ItemObj()
        {
        }

        public override void Init(UIViewBase view)
        {
            // A bound View means Init has already run, so repeated calls keep the first lookups.
            if (View != null) return;
            base.Init(view);

            this.TextSect = view.GetCommon<Text>("TextSect");
            this.TextTarget = view.GetCommon<Text>("TextTarget");
            this.TextPoint = view.GetCommon<Text>("TextPoint");
            this.TextTime = view.GetCommon<Text>("TextTime");
        }

        public void InitItem(ReinProgressItem item, ReinLevel reinLevel)
        {
            TextSect.text = reinLevel.Name;
            // CurIndex is capped at the last Rein entry. With 3 entries and a CurIndex of 5, index
            // is 2. Level is read with the same index, so it needs at least as many entries as
            // Rein.
            int index = Mathf.Min(reinLevel.Rein.Length - 1, item.CurIndex);
            TextTarget.text = HeroLevelUp.GetStateName(reinLevel.Level[index]);
            TextPoint.text = reinLevel.Rein[index].ToString();
            TextTime.text = TUtility.GetYearDayStr(item.CostTime);
        }
    }
}
