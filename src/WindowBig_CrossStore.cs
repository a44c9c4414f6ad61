/*
 * Shows the cross-server shop as a single tab window with the server info panel. Init marks the
 * one tab button as selected, keeps the server info refreshed on cross gold snapshots, and opens
 * the shop child window with the cross shop id. The exit button closes this window and reopens the
 * cross race window on its main tab, and CloseWindow removes the snapshot handler.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class WindowBig_CrossStore : WindowBase
{
    private WindowBig_CrossStore.ViewObj mViewObj;
    private Panel_MyServerInfo mServerInfo;

    public class ViewObj
    {
        public Button BtnExit;
        public TextButton BtnMall;
        public GameObject PanelMyServerInfo;
        public ViewObj(UIViewBase view)
        {
            if (this.BtnExit != null)
                return;
            this.BtnExit = view.GetCommon<Button>("BtnExit");
            this.BtnMall = view.GetCommon<TextButton>("BtnMall");
            this.PanelMyServerInfo = view.GetCommon<GameObject>("PanelMyServerInfo");
        }
    }

    public WindowBig_CrossStore()
    {
    }

    public void OpenWindow()
    {
        if (this.mViewObj == null)
            this.mViewObj = new WindowBig_CrossStore.ViewObj(this.mViewBase);
        this.OpenWin();
        this.Init();
    }

    private void Init()
    {
        // The shop button is the only tab, so it is set to the selected color and disabled for as
        // long as the window is open.
        this.mViewObj.BtnMall.TextBtn.text = "战功商店";
        this.mViewObj.BtnMall.TextBtn.color = TUtility.Color_Tab_Select;
        this.mViewObj.BtnMall.enabled = false;
        this.FreshServerInfo();
        PlayerPrefsBridge.Instance.RegisterSnapShotHandler(PrefsSnapShotEventType.SnapshotCrossGold, new Action(this.FreshServerInfo));
        this.mViewObj.BtnExit.SetOnAduioClick(() =>
        {
            this.CloseWindow(CloseActionType.None);
            UIRootMgr.Instance.OpenWindow<WindowBig_CrossRace>(WinName.WindowBig_CrossRace, CloseUIEvent.CloseCurrent).OpenWindow(WindowBig_CrossRace.ChildTab.Main);
        });
        int shopId = GameConstUtils.id_cross_shop;
        this.OpenChildTabWindow<Window_CrossShop>(WinName.Window_CrossShop, CloseUIEvent.None).OpenWindow(shopId, Shop.ShopType.CrossShop);
    }

    private void FreshServerInfo()
    {
        if (this.mServerInfo == null)
            this.mServerInfo = UIExtend.CheckAddComponent<Panel_MyServerInfo>(this.mViewObj.PanelMyServerInfo);
        this.mServerInfo.InitPanel();
    }

    public override void CloseWindow(CloseActionType actionType = CloseActionType.None)
    {
        PlayerPrefsBridge.Instance.RemoveSnapShotHandler(PrefsSnapShotEventType.SnapshotCrossGold, new Action(this.FreshServerInfo));
        base.CloseWindow(actionType);
    }
}
