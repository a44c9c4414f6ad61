/*
 * Runs the cross-server race screen with four tabs (map, promotion, assembly and ranking), each
 * shown in a child window, plus a server info panel. OpenWindow hides the lobby's lower bar, wires
 * the tab buttons and picks the first tab from the race stage: after the competition only the
 * ranking tab stays. OpenChildWindow records the tab and, when that tab's data is missing or
 * stale, sends a request and returns; the matching S2C handler then opens the child window for the
 * recorded tab. The server info panel is refreshed on every cross gold snapshot between OpenWindow
 * and CloseWindow, and BtnEvt_Exit restores the lower bar and goes to the activity window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WindowBig_CrossRace : WindowBase
{
    private WindowBig_CrossRace.ViewObj mViewObj;
    private WindowBig_CrossRace.ChildTab mCurTab;
    private Panel_MyServerInfo mServerInfo;

    /// <summary>
    /// Values 0 to 3 are list indexes into BtnTabList, so the order of this enum and of that list
    /// must match.
    /// </summary>
    public enum ChildTab : byte
    {
        Main,
        Prom,
        Assem,
        Rank
    }

    public class ViewObj
    {
        public Button ButtonExit;
        public TextButton ButtonProm;
        public TextButton ButtonMain;
        public TextButton ButtonAssem;
        public TextButton BtnRank;
        public List<TextButton> BtnTabList;
        public GameObject PanelMyServerInfo;
        public GameObject BgMap;
        public ViewObj(UIViewBase view)
        {
            if (this.ButtonExit != null)
                return;
            this.ButtonExit = view.GetCommon<Button>("ButtonExit");
            this.ButtonProm = view.GetCommon<TextButton>("ButtonProm");
            this.ButtonMain = view.GetCommon<TextButton>("ButtonMain");
            this.ButtonAssem = view.GetCommon<TextButton>("ButtonAssem");
            this.BtnRank = view.GetCommon<TextButton>("BtnRank");
            this.PanelMyServerInfo = view.GetCommon<GameObject>("PanelMyServerInfo");
            this.BgMap = view.GetCommon<GameObject>("BgMap");
            // The list order Main, Prom, Assem, Rank matches the ChildTab values, which
            // SelectTabBtn relies on.
            if (this.BtnTabList != null)
                return;
            this.BtnTabList = new List<TextButton>();
            this.BtnTabList.Add(this.ButtonMain);
            this.BtnTabList.Add(this.ButtonProm);
            this.BtnTabList.Add(this.ButtonAssem);
            this.BtnTabList.Add(this.BtnRank);
        }

        /// <summary>
        /// Marks the button at the tab's index as selected and unclickable and resets all others.
        /// </summary>
        public void SelectTabBtn(WindowBig_CrossRace.ChildTab child)
        {
            if (this.BtnTabList == null)
                return;
            for (int index = 0, t = this.BtnTabList.Count; index < t; ++index)
            {
                if (child == (WindowBig_CrossRace.ChildTab)index)
                {
                    this.BtnTabList[index].TextBtn.color = TUtility.Color_Tab_Select;
                    this.BtnTabList[index].enabled = false;
                }
                else
                {
                    this.BtnTabList[index].TextBtn.color = Color.white;
                    this.BtnTabList[index].enabled = true;
                }
            }
        }
    }

    public WindowBig_CrossRace()
    {
    }

    public void OpenWindow(WindowBig_CrossRace.ChildTab child = WindowBig_CrossRace.ChildTab.Main)
    {
        if (this.mViewObj == null)
            this.mViewObj = new WindowBig_CrossRace.ViewObj(this.mViewBase);
        this.OpenWin();
        LobbySceneMainUIMgr.Instance.SetDownRoot(false);
        this.mViewObj.ButtonExit.SetOnAduioClick(() => this.BtnEvt_Exit());
        this.mViewObj.ButtonMain.SetOnAduioClick(() => this.OpenChildWindow(WindowBig_CrossRace.ChildTab.Main, false));
        this.mViewObj.ButtonAssem.SetOnAduioClick(() => this.OpenChildWindow(WindowBig_CrossRace.ChildTab.Assem, false));
        this.mViewObj.ButtonProm.SetOnAduioClick(() => this.OpenChildWindow(WindowBig_CrossRace.ChildTab.Prom, false));
        this.mViewObj.BtnRank.SetOnAduioClick(() => this.OpenChildWindow(WindowBig_CrossRace.ChildTab.Rank, false));
        CrossAccessor crossAccessor = PlayerPrefsBridge.Instance.CrossAccessor;
        // The race counts as finished when its stage is CompeteEnd or the current time lies
        // between the competition end and the overall end. Then only the ranking button is shown,
        // moved to another position, and the ranking tab opens first.
        if (crossAccessor.CurStep == CrossAccessor.RaceStageStep.CompeteEnd || AppTimer.CurTimeStampMsSecond > crossAccessor.CompeteEndTime && AppTimer.CurTimeStampMsSecond < crossAccessor.EndTime)
        {
            this.mViewObj.ButtonMain.gameObject.SetActive(false);
            this.mViewObj.ButtonAssem.gameObject.SetActive(false);
            this.mViewObj.ButtonProm.gameObject.SetActive(false);
            this.mViewObj.BtnRank.GetComponent<RectTransform>().anchoredPosition = new Vector2(-221f, -144f);
            this.OpenChildWindow(WindowBig_CrossRace.ChildTab.Rank, true);
        }
        else
        {
            this.mViewObj.ButtonMain.gameObject.SetActive(true);
            this.mViewObj.ButtonAssem.gameObject.SetActive(true);
            this.mViewObj.ButtonProm.gameObject.SetActive(true);
            this.mViewObj.BtnRank.GetComponent<RectTransform>().anchoredPosition = new Vector2(390f, -144f);
            this.OpenChildWindow(WindowBig_CrossRace.ChildTab.Main, true);
        }
        this.FreshServerInfo();
        // Keeps the server info panel current while the window is open; CloseWindow removes the
        // same handler.
        PlayerPrefsBridge.Instance.RegisterSnapShotHandler(PrefsSnapShotEventType.SnapshotCrossGold, new Action(this.FreshServerInfo));
    }

    public void FreshServerInfo()
    {
        if (this.mServerInfo == null)
            this.mServerInfo = UIExtend.CheckAddComponent<Panel_MyServerInfo>(this.mViewObj.PanelMyServerInfo);
        this.mServerInfo.InitPanel();
    }

    public void OpenChildWindow(WindowBig_CrossRace.ChildTab toTab, bool firstOpen = false)
    {
        // The tab is selected and stored before any request, so the reply handlers open the child
        // window for mCurTab.
        this.mViewObj.SelectTabBtn(toTab);
        this.mCurTab = toTab;
        if (toTab == WindowBig_CrossRace.ChildTab.Prom || toTab == WindowBig_CrossRace.ChildTab.Assem)
        {
            // The promotion and assembly tabs need cross role info; if it isn't loaded the request
            // is sent and S2C_PullInfo opens the tab.
            if (!PlayerPrefsBridge.Instance.CrossAccessor.IsRoleInfoInit)
            {
                UIRootMgr.Instance.IsLoading = true;
                this.RegisterNetCodeHandler(NetCode_S.PullInfo, new ServPacketHander(this.S2C_PullInfo));
                GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullInfo(PullInfoType.CrossRoleInfo, 0));
                return;
            }
        }
        if (toTab == WindowBig_CrossRace.ChildTab.Rank)
        {
            // Ranking data is pulled when never loaded or when the current time has passed its
            // next pull time.
            if (!PlayerPrefsBridge.Instance.CrossAccessor.IsStatisInit || AppTimer.CurTimeStampMsSecond > PlayerPrefsBridge.Instance.CrossAccessor.NextPullCrossStatisTime)
            {
                UIRootMgr.Instance.IsLoading = true;
                this.RegisterNetCodeHandler(NetCode_S.PullCrossStatis, new ServPacketHander(this.S2C_PullCrossStatis));
                GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullCrossStatis());
                // On the first open the background map stays hidden while the ranking data loads.
                if (firstOpen)
                    this.mViewObj.BgMap.SetActive(false);
                return;
            }
        }
        // The background map is shown only behind the main map tab.
        this.mViewObj.BgMap.SetActive(toTab == WindowBig_CrossRace.ChildTab.Main);
        switch (toTab)
        {
            case WindowBig_CrossRace.ChildTab.Main:
                this.OpenChildTabWindow<Window_CrossMap>(WinName.Window_CrossMap, CloseUIEvent.None).OpenWindow();
                break;
            case WindowBig_CrossRace.ChildTab.Assem:
                this.OpenChildTabWindow<Window_CrossAssem>(WinName.Window_CrossAssem, CloseUIEvent.None).OpenWindow();
                break;
            case WindowBig_CrossRace.ChildTab.Prom:
                this.OpenChildTabWindow<Window_CrossRoleInfo>(WinName.Window_CrossRoleInfo, CloseUIEvent.None).OpenWindow();
                break;
            case WindowBig_CrossRace.ChildTab.Rank:
                this.OpenChildTabWindow<Window_CrossStatis>(WinName.Window_CrossStatis, CloseUIEvent.None).OpenWindow();
                break;
        }
    }

    /// <summary>
    /// Reply to the role info request: opens the assembly or promotion child window for the stored
    /// tab. For any other tab it only clears loading and sets the map background.
    /// </summary>
    private void S2C_PullInfo(System.IO.BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        this.RegisterNetCodeHandler(NetCode_S.PullInfo, null);
        this.mViewObj.BgMap.SetActive(this.mCurTab == WindowBig_CrossRace.ChildTab.Main);
        if (this.mCurTab == WindowBig_CrossRace.ChildTab.Assem)
        {
            this.OpenChildTabWindow<Window_CrossAssem>(WinName.Window_CrossAssem, CloseUIEvent.None).OpenWindow();
        }
        else
        {
            if (this.mCurTab != WindowBig_CrossRace.ChildTab.Prom)
                return;
            this.OpenChildTabWindow<Window_CrossRoleInfo>(WinName.Window_CrossRoleInfo, CloseUIEvent.None).OpenWindow();
        }
    }

    /// <summary>
    /// Reply to the ranking request: clears loading, drops its handler and opens the ranking child
    /// window.
    /// </summary>
    private void S2C_PullCrossStatis(System.IO.BinaryReader ios)
    {
        this.mViewObj.BgMap.SetActive(this.mCurTab == WindowBig_CrossRace.ChildTab.Main);
        UIRootMgr.Instance.IsLoading = false;
        this.RegisterNetCodeHandler(NetCode_S.PullCrossStatis, null);
        this.OpenChildTabWindow<Window_CrossStatis>(WinName.Window_CrossStatis, CloseUIEvent.None).OpenWindow();
    }

    /// <summary>
    /// Closes this window, shows the lobby's lower bar again and opens the activity window on its
    /// daily tab.
    /// </summary>
    public void BtnEvt_Exit()
    {
        this.CloseWindow(CloseActionType.None);
        LobbySceneMainUIMgr.Instance.SetDownRoot(true);
        UIRootMgr.Instance.OpenWindow<WindowBig_Activity>(WinName.WindowBig_Activity, CloseUIEvent.None).OpenWindow(WindowBig_Activity.ChildTab.DailyActivity);
    }

    public override void CloseWindow(CloseActionType actionType = CloseActionType.None)
    {
        // Delegates compare equal by target and method, so this new Action removes the handler
        // added in OpenWindow.
        PlayerPrefsBridge.Instance.RemoveSnapShotHandler(PrefsSnapShotEventType.SnapshotCrossGold, new Action(this.FreshServerInfo));
        base.CloseWindow(actionType);
    }
}
