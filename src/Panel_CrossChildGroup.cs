/*
 * Shows the player's six cross-server child-expedition slots, each with the assigned child's name
 * and a button that opens the expedition list for that slot. InitPanel binds the widgets and the
 * six slot views once, draws them, and registers InitChildGroup as a snapshot handler so the slots
 * redraw when expedition data changes. ClosePanel removes that handler. A negative knockout score
 * hides the group and shows the empty label instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Panel_CrossChildGroup : MonoBehaviour
{
    public class ViewObj
    {
        public UIViewBase Child0;
        public UIViewBase Child1;
        public UIViewBase Child2;
        public UIViewBase Child3;
        public UIViewBase Child4;
        public UIViewBase Child5;

        public Text TextNull;
        public GameObject Group;

        public ViewObj(UIViewBase view)
        {
            if (Child0 != null)
                return;

            Child0 = view.GetCommon<UIViewBase>("Child0");
            Child1 = view.GetCommon<UIViewBase>("Child1");
            Child2 = view.GetCommon<UIViewBase>("Child2");
            Child3 = view.GetCommon<UIViewBase>("Child3");
            Child4 = view.GetCommon<UIViewBase>("Child4");
            Child5 = view.GetCommon<UIViewBase>("Child5");

            TextNull = view.GetCommon<Text>("TextNull");
            Group = view.GetCommon<GameObject>("Group");
        }
    }

    public class ChildObj
    {
        public Text TextName;
        public TextButton BtnSet;

        public ChildObj(UIViewBase view)
        {
            this.TextName = view.GetCommon<Text>("TextName");
            this.BtnSet = view.GetCommon<TextButton>("BtnSet");
        }
    }

    ViewObj mViewObj;
    /// <summary>
    /// Filled in Child0 to Child5 order, so a list index equals the slot key used in ChildTeamDic
    /// and the index passed to the list window.
    /// </summary>
    List<ChildObj> mChildObjList;

    public void InitPanel()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(gameObject.GetComponent<UIViewBase>());
            mChildObjList = new List<ChildObj>();
            mChildObjList.Add(new ChildObj(mViewObj.Child0));
            mChildObjList.Add(new ChildObj(mViewObj.Child1));
            mChildObjList.Add(new ChildObj(mViewObj.Child2));
            mChildObjList.Add(new ChildObj(mViewObj.Child3));
            mChildObjList.Add(new ChildObj(mViewObj.Child4));
            mChildObjList.Add(new ChildObj(mViewObj.Child5));
        }

        InitChildGroup();

        // Stays registered until ClosePanel removes the same delegate.
        PlayerPrefsBridge.Instance.RegisterSnapShotHandler(PrefsSnapShotEventType.SnapshotCrossChildExpedition, InitChildGroup);
    }

    void InitChildGroup()
    {
        var accessor = PlayerPrefsBridge.Instance.CrossChildAccessor;

        var teamDic = accessor.ChildTeamDic;

        // A negative score shows only the empty label and skips the slot loop.
        if (accessor.MyKnockoutScore < 0)
        {
            mViewObj.TextNull.gameObject.SetActive(true);
            mViewObj.Group.SetActive(false);
            return;
        }
        else
        {
            mViewObj.TextNull.gameObject.SetActive(false);
            mViewObj.Group.SetActive(true);
        }

        for (int i = 0; i < mChildObjList.Count; i++)
        {
            ChildTowerData data = null;
            if (teamDic.ContainsKey(i))
            {
                data = teamDic[i];
            }

            // A missing entry or an Id of 0 or less is an empty slot ("未配置", button "上阵");
            // otherwise the child's name is shown, or "获取失败" if the lookup returns null, with the
            // button "更换".
            if (data == null || data.Id <= 0)
            {
                mChildObjList[i].TextName.text = "未配置";
                mChildObjList[i].BtnSet.TextBtn.text = "上阵";
            }
            else
            {
                Child child = Child.ChildFetcher.GetChildByCopy(data.Id);
                if (child != null)
                {
                    mChildObjList[i].TextName.text = child.Name;
                }
                else
                {
                    mChildObjList[i].TextName.text = "获取失败";
                }
                mChildObjList[i].BtnSet.TextBtn.text = "更换";
            }
            // Copied so each button's closure opens its own slot instead of the final loop value.
            int tempIndex = i;
            UIExtend.SetOnAduioClick(mChildObjList[i].BtnSet, () =>
            {
                BtnEvt_OpenGroupSet(tempIndex);
            });
        }
    }

    void BtnEvt_OpenGroupSet(int index)
    {
        // Opens the expedition list window and tells it which slot to fill.
        UIRootMgr.Instance.OpenWindow<Window_CrossChildExpeditionList>(WinName.Window_CrossChildExpeditionList, CloseUIEvent.None).OpenWindow(index);
    }

    public void ClosePanel()
    {
        // Must be given the same method as InitPanel's registration so that handler is removed.
        PlayerPrefsBridge.Instance.RemoveSnapShotHandler(PrefsSnapShotEventType.SnapshotCrossChildExpedition, InitChildGroup);
    }

}
