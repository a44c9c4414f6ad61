/*
 * Lets the player pick another sect to visit. OpenWindow builds the ViewObj once, opens the
 * window, binds the background mask to CloseWin and calls Init, which fills six fixed slots with
 * sect ids 1 to 7 minus the sect the player is staying in. Each slot shows the sect's icon, color
 * and name and marks the player's own sect. On click it opens Window_SectMap with the limited map
 * for the player's own sect or the free map for any other. CloseWin hides every slot, so after the
 * next Init only the slots it fills again are visible.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 宗门选择界面
/// </summary>
public class Window_VisitOtherSect : WindowBase
{
    ViewObj mViewObj;

    public Window_VisitOtherSect()
    {
    }

    public void OpenWindow(Sect.SectType curStaySect)
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }
        OpenWin();

        UIExtend.SetOnClick(mViewObj.BtnMask,()=>{
            CloseWin();
        });
        

        Init(curStaySect);
    }

    /// <summary>
    /// Every slot is hidden before closing with OpenHide, and Init reactivates only the slots it
    /// fills.
    /// </summary>
    public void CloseWin()
    {
        for (int i = 0, max = mViewObj.ListSect.Count; i < max; i++)
        {
            mViewObj.ListSect[i].gameobject.SetActive(false);
        }
        base.CloseWindow(CloseActionType.OpenHide);
    }

    #region Private Method
    /// <summary>
    /// The slot index trails the sect id by one, and skipping the current sect decrements it so the
    /// next sect takes the freed slot. For example, when staying in sect 3, sects 1 and 2 fill
    /// slots 0 and 1, sect 3 is skipped, and sects 4 to 7 fill slots 2 to 5.
    /// </summary>
    private void Init(Sect.SectType sectType)
    {
        int iIndex = 1;
        int index = 0;
        // nNum is an exclusive bound, so sect ids 1 to 7 are visited.
        int nNum = 8;
        while (iIndex < nNum)
        {
            if (iIndex == (int)sectType)//不显示当前所在的宗门
            {
                index--;
            }
            else
            {
                Sect sect = Sect.SectFetcher.GetSectByCopy((Sect.SectType)iIndex);
                Sprite sp = this.GetAsset<Sprite>(SharedAsset.Instance.LoadSpritePart<Sprite>(sect.Icon));
                SectObj item = mViewObj.ListSect[index];
                item.BtnBg.GetComponent<Image>().sprite = sp;
                // The mark is shown only on the slot of the player's own sect.
                item.Mark.SetActive(sect.Type == PlayerPrefsBridge.Instance.PlayerData.MySect);
                item.BtnBg.GetComponent<Image>().color = TUtility.Switch16ToColor(sect.Color);
                item.TextName.text = Sect.GetSectName((Sect.SectType)iIndex);
                item.gameobject.SetActive(true);
                // A per-iteration copy is captured because iIndex is declared outside the loop.
                // Capturing iIndex directly would make every handler see its final value, 8.
                Sect.SectType tempSect = (Sect.SectType)iIndex;
                UIExtend.SetOnClick(item.BtnBg, () =>
                {

                    BtnEvt_VisitOtherSect(tempSect);
                });
            }
            iIndex++;
            index++;
        }
    }

    private void BtnEvt_VisitOtherSect(Sect.SectType sectType)
    {
        var sect = Sect.SectFetcher.GetSectByCopy(sectType);
        // A failed lookup is logged and the click is ignored.
        if(sect == null)
        {
            TDebug.Log(string.Format("获取宗门信息失败Sect:{0}",sectType));
            return;
        }
        // Visiting your own sect opens its limited map, while visiting any other sect opens its
        // free map.
        if(sectType == PlayerPrefsBridge.Instance.PlayerData.MySect)
        {

            UIRootMgr.Instance.OpenWindow<Window_SectMap>(WinName.Window_SectMap,CloseUIEvent.CloseCurrent).OpenWindow(sect.LimitMap,sectType);
        }
        else
        {
            UIRootMgr.Instance.OpenWindow<Window_SectMap>(WinName.Window_SectMap, CloseUIEvent.CloseCurrent).OpenWindow(sect.FreeMap, sectType);
        }
    }
    #endregion Private Method

    #region add class

    //The view Object of this window
    public class ViewObj
    {
        public Button BtnMask;
        public SectObj ItemVisitSect0;
        public SectObj ItemVisitSect1;
        public SectObj ItemVisitSect2;
        public SectObj ItemVisitSect3;
        public SectObj ItemVisitSect4;
        public SectObj ItemVisitSect5;
        public List<SectObj> ListSect;

        /// <summary>
        /// Fetches the mask button and the six slot views by name and collects the slots in order,
        /// so ListSect[n] is ItemVisitSectn, which is the order Init fills them in.
        /// </summary>
        public ViewObj(UIViewBase view)
        {
            if (BtnMask == null)
            {
                BtnMask = view.GetCommon<Button>("BtnMask");
            }
            if (ItemVisitSect0 == null)
            {
                ItemVisitSect0 = new SectObj(view.GetCommon<UIViewBase>("ItemVisitSect0"));
            }
            if (ItemVisitSect1 == null)
            {
                ItemVisitSect1 = new SectObj(view.GetCommon<UIViewBase>("ItemVisitSect1"));
            }
            if (ItemVisitSect2 == null)
            {
                ItemVisitSect2 = new SectObj(view.GetCommon<UIViewBase>("ItemVisitSect2"));
            }
            if (ItemVisitSect3 == null)
            {
                ItemVisitSect3 = new SectObj(view.GetCommon<UIViewBase>("ItemVisitSect3"));
            }
            if (ItemVisitSect4 == null)
            {
                ItemVisitSect4 = new SectObj(view.GetCommon<UIViewBase>("ItemVisitSect4"));
            }
            if (ItemVisitSect5 == null)
            {
                ItemVisitSect5 = new SectObj(view.GetCommon<UIViewBase>("ItemVisitSect5"));
            }
            if (ListSect == null)
            {
                ListSect = new List<SectObj>();
                ListSect.Add(ItemVisitSect0);
                ListSect.Add(ItemVisitSect1);
                ListSect.Add(ItemVisitSect2);
                ListSect.Add(ItemVisitSect3);
                ListSect.Add(ItemVisitSect4);
                ListSect.Add(ItemVisitSect5);
            }
        }

    } //end class ViewObj

    public class SectObj
    {
        public Button BtnBg;
        public Text TextName;
        public GameObject Mark;

        /// <summary>
        /// This is the slot's root object, so CloseWin and Init can show or hide the whole slot at
        /// once.
        /// </summary>
        public GameObject gameobject;
        public SectObj(UIViewBase view)
        {
            if (BtnBg == null)
                BtnBg = view.GetCommon<Button>("BtnBg");
            if (TextName == null)
                TextName = view.GetCommon<Text>("TextName");
            if (Mark == null)
                Mark = view.GetCommon<GameObject>("Mark");
            if (gameobject == null)
                gameobject = view.gameObject;
        }
    }
    #endregion
}
