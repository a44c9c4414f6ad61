using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The clan city of the cross-server map in its expedition stage: the tower reached, the revives
/// and the expedition's status, the expedition teams (Panel_CrossChildGroup) while open, and
/// BtnRank opening the tower ranking.
/// </summary>
public class Window_CrossChildExpedition : WindowBase
{
    private ViewObj mViewObj;
    private Panel_CrossChildGroup mPanelChildGroup;

    public void OpenWindow()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
            mPanelChildGroup = UIExtend.CheckAddComponent<Panel_CrossChildGroup>(mViewObj.Panel_CrossChildGroup);
        }
        OpenWin();
        CrossChildAccessor childAccessor = PlayerPrefsBridge.Instance.CrossChildAccessor;
        mViewObj.TextTower.text = string.Format("远征第{0}层", childAccessor.ChildExpeditionTower);
        mViewObj.TextReviveNum.text = string.Format("复活次数:{0}", childAccessor.ChildReviveNum);
        // The status is drawn now, then again on each SnapshotCrossChildExpedition snapshot while
        // the window is open.
        FreshStatus();
        // This pairs with the RemoveSnapShotHandler in CloseWindow, which must take the same
        // handler.
        PlayerPrefsBridge.Instance.RegisterSnapShotHandler(PrefsSnapShotEventType.SnapshotCrossChildExpedition, FreshStatus);
        // The group panel is set up on every open and closed in CloseWindow.
        mPanelChildGroup.InitPanel();
        UIExtend.SetOnAduioClick(mViewObj.BtnRank, () =>
        {
            UIRootMgr.Instance.OpenWindow<Window_CrossChildTowerRank>(WinName.Window_CrossChildTowerRank).OpenWindow();
        });
        UIExtend.SetOnAduioClick(mViewObj.BtnClose, () => CloseWindow(CloseActionType.None));
    }

    /// <summary>The expedition's status, on open and with each expedition snapshot.</summary>
    private void FreshStatus()
    {
        CrossChildAccessor childAccessor = PlayerPrefsBridge.Instance.CrossChildAccessor;
        // Any status other than Doing or Dead reads "未出征".
        mViewObj.TextStatus.text = childAccessor.ChildStatus == CrossChildAccessor.CrossChildStatus.Doing ? "远征中"
            : childAccessor.ChildStatus == CrossChildAccessor.CrossChildStatus.Dead ? "已阵亡" : "未出征";
    }

    /// <summary>
    /// The snapshot handler is removed first, so no snapshot redraws a closing window. The group
    /// panel is closed before the base close.
    /// </summary>
    public override void CloseWindow(CloseActionType actionType = CloseActionType.None)
    {
        PlayerPrefsBridge.Instance.RemoveSnapShotHandler(PrefsSnapShotEventType.SnapshotCrossChildExpedition, FreshStatus);
        mPanelChildGroup.ClosePanel();
        base.CloseWindow(actionType);
    }

    public class ViewObj
    {
        public Text TextTower;
        public Text TextReviveNum;
        public Text TextStatus;
        public GameObject Panel_CrossChildGroup;
        public Button BtnRank;
        public Button BtnClose;

        public ViewObj(UIViewBase view)
        {
            TextTower = view.GetCommon<Text>("TextTower");
            TextReviveNum = view.GetCommon<Text>("TextReviveNum");
            TextStatus = view.GetCommon<Text>("TextStatus");
            Panel_CrossChildGroup = view.GetCommon<GameObject>("Panel_CrossChildGroup");
            BtnRank = view.GetCommon<Button>("BtnRank");
            BtnClose = view.GetCommon<Button>("BtnClose");
        }
    }
}
