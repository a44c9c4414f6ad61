using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The disciples tab of the sect hub: a row per disciple of ChildAccessor; a row opens its details.
/// </summary>
public class Window_Child : WindowBase
{
    public class ChildObj : SmallViewObj
    {
        public Text TextName;
        public Button BtnChild;

        public override void Init(UIViewBase view)
        {
            if (View != null) return;

            base.Init(view);
            TextName = view.GetCommon<Text>("TextName");
            BtnChild = view.GetCommon<Button>("BtnChild");
        }
    }

    private GameObject mPartItemChild;
    private Transform mRootChild;
    private Text mTextNull;
    private List<ChildObj> mChildList;

    public void OpenWindow()
    {
        if (mPartItemChild == null)
        {
            mPartItemChild = mViewBase.GetCommon<GameObject>("Part_ItemChild");
            mRootChild = mViewBase.GetCommon<Transform>("RootChild");
            mTextNull = mViewBase.GetCommon<Text>("TextNull");
        }
        OpenWin();
        var children = new List<KeyValuePair<int, ChildData>>(PlayerPrefsBridge.Instance.ChildAccessor.ChildDic);
        mTextNull.text = "暂无弟子";
        mTextNull.gameObject.SetActive(children.Count == 0);
        mChildList = TAppUtility.Instance.AddViewInstantiate(mChildList, mPartItemChild, mRootChild, children.Count, true);
        for (int i = 0; i < children.Count; i++)
        {
            int childIdx = children[i].Key;
            mChildList[i].TextName.text = children[i].Value.Name;
            UIExtend.SetOnAduioClick(mChildList[i].BtnChild, () =>
            {
                UIRootMgr.Instance.GetOpenWindow<WindowBig_Sect>(WinName.WindowBig_Sect).OpenChildInfoWindow(childIdx);
            });
        }
    }
}
