/*
 * Shows one row per rein level from a copied level table, each filled from the player's saved
 * progress stored under that level's Sect key, plus buttons to close the window or go back to a
 * main entry. OpenWindow creates the ViewObj once, opens the window and then runs Init, which
 * rewires both buttons and rebuilds the rows on every open. Each ItemObj turns a progress record
 * and its level into text, clamping the progress index to the level's data.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 副修行界面
/// </summary>
public class Window_ViceRein : WindowBase
{
    ViewObj mViewObj;
    List<ItemObj> mItemObjList = new List<ItemObj>();

    public Window_ViceRein()
    {
    }

    public void OpenWindow()
    {
        if(mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }
        OpenWin();
        Init();
    }

    private void Init()
    {
        UIExtend.SetOnAduioClick(mViewObj.BtnBack,()=>
        {
            CloseWindow();
        });

        // The accessor itself is captured rather than its MainUid, so the lambda reads MainUid
        // only when the button is clicked.
        ViceReinAccessor viceReinAccessor = PlayerPrefsBridge.Instance.ViceReinAccessor;
        UIExtend.SetOnAduioClick(mViewObj.BtnBackMain,()=>{
            BtnEvt_BackToMain(viceReinAccessor.MainUid);
        });

        var itemDic = viceReinAccessor.ReinProgressDic;
        var reinLevelList = ReinLevel.ReinLevelFetcher.GetReinLevelAllByCopy();

        if(mItemObjList == null)
        {
            mItemObjList = new List<ItemObj>();
        }
        // The returned list replaces the field and is indexed for every level in the loop below,
        // so it must hold at least reinLevelList.Count items.
        mItemObjList= TAppUtility.Instance.AddViewInstantiate(mItemObjList, mViewObj.Part_ItemRebirth, mViewObj.RootItem, reinLevelList.Count,true);

        ReinProgressItem item = null;

        for (int i = 0; i < reinLevelList.Count; i++)
        {
            ReinLevel reinLevel = reinLevelList[i];

            // A level with no saved progress gets a fresh ReinProgressItem, so its row shows that
            // default record instead of being skipped.
            if(!itemDic.TryGetValue(reinLevel.Sect,out item))
            {
                item = new ReinProgressItem();
            }

            mItemObjList[i].InitItem(item, reinLevel);
        }
    }

    /// <summary>
    /// Closes this window and the other open windows before opening the rein load view for the
    /// given index.
    /// </summary>
    private void BtnEvt_BackToMain(int idx)
    {
        CloseWindow();
        UIRootMgr.Instance.CloseAllOpenWin();
        UIRootMgr.Instance.ReinLoad.OpenReinLoad(idx);
     }

    #region add class
    //单个修行物体
    public class ItemObj: SmallViewObj
    {
        public Text TextSect;
        public Text TextTarget;
        public Text TextPoint;
        public Text TextTime;

        public override void Init(UIViewBase view)
        {
            // A view that is already bound makes Init do nothing, so a reused row keeps the Text
            // references it looked up before.
            if(View != null){
                return;
            }

            base.Init(view);
            TextSect = view.GetCommon<Text>("TextSect");
            TextTarget = view.GetCommon<Text>("TextTarget");
            TextPoint = view.GetCommon<Text>("TextPoint");
            TextTime = view.GetCommon<Text>("TextTime");
        }

        /// <summary>
        /// CurIndex is clamped to the last entry of Rein, and the same index also reads Level. For
        /// example, with a Rein array of length 3 and CurIndex 5, both arrays are read at index 2.
        /// </summary>
        public void InitItem(ReinProgressItem item,ReinLevel reinLevel)
        {
            TextSect.text = reinLevel.Name;
            //每阶成就字段
            int reinRewardDataIndex = Mathf.Min(reinLevel.Rein.Length - 1,item.CurIndex);
            //根据修行阶层获得阶级名称
            string stateName = HeroLevelUp.GetStateName(reinLevel.Level[reinRewardDataIndex]);
            TextTarget.text = stateName;
            //每阶的修心点
            TextPoint.text = reinLevel.Rein[reinRewardDataIndex].ToString();
            TextTime.text = TUtility.GetYearDayStr(item.CostTime);
        }
    }

    //The view Object of this window
    public class ViewObj
    {   
        public GameObject Part_ItemRebirth;
        public TextButton BtnBack;
        public TextButton BtnBackMain;
        public Transform RootItem;


        public ViewObj(UIViewBase view)
        {
             if(Part_ItemRebirth != null){
                return;
             }

            Part_ItemRebirth = view.GetCommon<GameObject>("Part_ItemRebirth");
            BtnBack = view.GetCommon<TextButton>("BtnBack");
            BtnBackMain = view.GetCommon<TextButton>("BtnBackMain");
            RootItem = view.GetCommon<Transform>("RootItem");
        }


    } //end class ViewObj

    #endregion
}
