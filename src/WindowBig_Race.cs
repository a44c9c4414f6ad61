/*
 * Runs a three-tab race window. Each tab switch records the current tab, highlights and disables
 * the selected tab button, and shows the Race1 and Race2 buttons only when the race accessor
 * reports sessions for them. It then opens a child window chosen by tab and race stage. When the
 * accessor lacks the data that child needs, it registers a handler for the PullRaceInfo net code,
 * sets the UI loading flag and sends a pull request. That handler clears loading, unregisters
 * itself, reads the reply and opens the child window. OpenWindow must run first, because every
 * other method uses the mViewObj it creates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class WindowBig_Race : WindowBase
{
    private ViewObj mViewObj;
    /// <summary>
    /// Holds the tab that is shown. None means no tab is shown yet, and it is the only value that
    /// lets OpenChildWindow reopen the same tab.
    /// </summary>
    internal RaceType m_CurTab = RaceType.None;
    public WindowBig_Race() { }

    public class ViewObj
    {
        public Button BtnExit;
        public Button BtnRace1;
        public Button BtnRace2;
        public Button BtnRace0;

        public Text TextBtnRace1;
        public Text TextBtnRace2;
        public Text TextBtnRace0;
        /// <summary>
        /// 标签列表
        /// </summary>
        public List<Text> TextBtnList;
        public List<Button> BtnTab;

        public ViewObj(UIViewBase view)
        {
            BtnExit = view.GetCommon<Button>("BtnExit");
            BtnRace1 = view.GetCommon<Button>("BtnRace1");
            BtnRace2 = view.GetCommon<Button>("BtnRace2");
            BtnRace0 = view.GetCommon<Button>("BtnRace0");

            TextBtnRace1 = view.GetCommon<Text>("TextBtnRace1");
            TextBtnRace2 = view.GetCommon<Text>("TextBtnRace2");
            TextBtnRace0 = view.GetCommon<Text>("TextBtnRace0");

            // Both lists are ordered Race0, Race1, Race2. SelectTabBtn matches (int)child against
            // the list index, so this order must follow the RaceType integer values.
            if (TextBtnList == null)
            {
                TextBtnList = new List<Text>();
                TextBtnList.Add(TextBtnRace0);
                TextBtnList.Add(TextBtnRace1);
                TextBtnList.Add(TextBtnRace2);
            }
            if (BtnTab == null)
            {
                BtnTab = new List<Button>();
                BtnTab.Add(BtnRace0);
                BtnTab.Add(BtnRace1);
                BtnTab.Add(BtnRace2);
            }
        }

        /// <summary>
        /// 选中标签按钮
        /// </summary>
        public void SelectTabBtn(RaceType child)
        {
            if (TextBtnList == null) return;
            int nCount = TextBtnList.Count;

            // Example: a child whose integer value is 1 turns index 1 (TextBtnRace1) to the select
            // color and disables BtnRace1, while indexes 0 and 2 turn white and stay clickable.
            // Any value outside 0 to 2 matches no index, so all three tabs look unselected.
            for (int i = 0; i < nCount; i++)
            {
                if ((int)child == i)
                {
                    TextBtnList[i].color = TUtility.Color_Tab_Select;
                    // Disabling the selected button keeps the active tab from being clicked again.
                    BtnTab[i].enabled = false;
                }
                else
                {
                    TextBtnList[i].color = Color.white;
                    BtnTab[i].enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// 打开武道会
    /// </summary>
    public void OpenWindow(RaceType child)
    {
        // The ViewObj is built on the first open and reused on every later open.
        if (mViewObj == null) mViewObj = new ViewObj(mViewBase);
        OpenWin();
        OpenRace(child);
    }

    /// <summary>
    /// 打开武道会
    /// </summary>
    public void OpenRace(RaceType child)
    {
        mViewObj.BtnExit.SetOnAduioClick(() => { BtnEvt_Exit(); });
        mViewObj.BtnRace0.SetOnAduioClick(() => { OpenChildWindow(RaceType.Race0); });
        mViewObj.BtnRace1.SetOnAduioClick(() => { OpenChildWindow(RaceType.Race1); });
        mViewObj.BtnRace2.SetOnAduioClick(() => { OpenChildWindow(RaceType.Race2); });
        // The tab is reset so the early return in OpenChildWindow cannot skip the requested tab
        // when it equals the one shown last time.
        m_CurTab = RaceType.None;
        // BtnEvt_Exit passes true to the same call, restoring what this hides.
        LobbySceneMainUIMgr.Instance.SetDownRoot(false);
        OpenChildWindow(child);
    }

    public override void FreshBadge()
    {
        base.FreshBadge();
    }

    /// <summary>
    /// 打开子标签界面
    /// </summary>
    public void OpenChildWindow(RaceType toTab)
    {
        // The method returns early only when a tab is already set and it equals the requested one.
        if (m_CurTab != RaceType.None && m_CurTab == toTab) return;
        // The tab is recorded before any data check. While a pull is pending, clicking the same
        // tab does nothing, and the network handler opens the window later.
        m_CurTab = toTab;
        mViewObj.SelectTabBtn(toTab);
        var raceAccessor = PlayerPrefsBridge.Instance.RaceAccessor;
        // The visibility of the tab buttons is refreshed on every switch. A session count of zero
        // or less hides the button.
        mViewObj.BtnRace1.gameObject.SetActive(raceAccessor.BreakoutSessionNum > 0);
        mViewObj.BtnRace2.gameObject.SetActive(raceAccessor.EightRaceSession > 0);
        switch (toTab)
        {
            case RaceType.Race0:
                // In the RaceSect stage this tab shows sect positions. In any other stage it shows
                // the sect end ranking in the result window.
                if(raceAccessor.CurStage == RaceStage.RaceSect)
                {
                    var raceSectPosList = raceAccessor.RaceSectPosList;
                    if(raceSectPosList == null)
                    {
                        // The handler is registered before the request is sent, so the reply is
                        // routed to the handler that opens the matching window.
                        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullRaceInfo, S2C_PullRaceSectInfo);
                        GetPullRaceInfo(RaceInfoType.RaceSectPos);
                        return;
                    }
                    this.OpenChildTabWindow<Window_RaceSect>(WinName.Window_RaceSect, CloseUIEvent.None).OpenWindow();
                }
                else
                {
                    var endList = raceAccessor.RaceSectEndList;
                    if (endList == null)
                    {
                        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullRaceInfo, S2C_PullSectResult);
                        GetPullRaceInfo(RaceInfoType.RaceSectEndRank);
                        return;
                    }
                    this.OpenChildTabWindow<Window_RaceResult>(WinName.Window_RaceResult, CloseUIEvent.None).OpenWindow(RaceType.Race0);
                }
                break;
            case RaceType.Race1:
                if(raceAccessor.CurStage == RaceStage.RaceBreakout)
                {
                    this.OpenChildTabWindow<Window_RaceBreakout>(WinName.Window_RaceBreakout, CloseUIEvent.None).OpenWindow();
                }
                else
                {
                    var endList = PlayerPrefsBridge.Instance.RaceAccessor.BreakoutEndList;
                    if (endList == null)
                    {
                        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullRaceInfo, S2C_PullBreakOutResult);
                        GetPullRaceInfo(RaceInfoType.RaceBreakoutEndWinner);
                        return;
                    }
                    this.OpenChildTabWindow<Window_RaceResult>(WinName.Window_RaceResult, CloseUIEvent.None).OpenWindow(RaceType.Race1);
                }
                break;
            case RaceType.Race2:
                // Race2 does not check the stage. An empty player list triggers a pull just as a
                // null list does.
                var list = PlayerPrefsBridge.Instance.RaceAccessor.EightPlayerList;
                if (list == null || list.Count <= 0)
                {
                    GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullRaceInfo, S2C_PullEightRaceInfo);
                    GetPullRaceInfo(RaceInfoType.EightRaceEndWinner);
                    return;
                }
                this.OpenChildTabWindow<Window_RaceEight>(WinName.Window_RaceEight, CloseUIEvent.None).OpenWindow();
                break;
        }
    }

    /// <summary>
    /// Every call in this class keeps the default false for needSelfInfo. The loading flag set here
    /// is cleared only by the S2C handlers below.
    /// </summary>
    public void GetPullRaceInfo(RaceInfoType type, bool needSelfInfo = false)
    {
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullRaceInfo(type, needSelfInfo));
    }

    void S2C_PullEightRaceInfo(BinaryReader ios)
    {
        // Clearing the handler with null keeps a later PullRaceInfo reply from reopening this
        // window. The reply is read through MessageBridge before the child window opens.
        UIRootMgr.Instance.IsLoading = false;
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullRaceInfo, null);
        var result = MessageBridge.Instance.S2C_PullRaceInfo(ios);
        this.OpenChildTabWindow<Window_RaceEight>(WinName.Window_RaceEight, CloseUIEvent.None).OpenWindow();
    }

    /// <summary>
    /// This handler answers the RaceSectPos pull and opens the sect position window.
    /// </summary>
    void S2C_PullRaceSectInfo(BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullRaceInfo, null);
        var result = MessageBridge.Instance.S2C_PullRaceInfo(ios);
        this.OpenChildTabWindow<Window_RaceSect>(WinName.Window_RaceSect, CloseUIEvent.None).OpenWindow();
    }

    /// <summary>
    /// This handler answers the sect end rank pull and opens the result window for Race0.
    /// </summary>
    void S2C_PullSectResult(BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullRaceInfo, null);
        var result = MessageBridge.Instance.S2C_PullRaceInfo(ios);
        this.OpenChildTabWindow<Window_RaceResult>(WinName.Window_RaceResult, CloseUIEvent.None).OpenWindow(RaceType.Race0);
    }

    /// <summary>
    /// This handler answers the breakout winner pull and opens the result window for Race1.
    /// </summary>
    void S2C_PullBreakOutResult(BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullRaceInfo, null);
        var result = MessageBridge.Instance.S2C_PullRaceInfo(ios);
        this.OpenChildTabWindow<Window_RaceResult>(WinName.Window_RaceResult, CloseUIEvent.None).OpenWindow(RaceType.Race1);
    }

    /// <summary>
    /// Exit returns to the daily tab of the activity window, restores the lower root hidden by
    /// OpenRace, and then closes this window.
    /// </summary>
    public void BtnEvt_Exit()
    {
        UIRootMgr.Instance.OpenWindow<WindowBig_Activity>(WinName.WindowBig_Activity, CloseUIEvent.None).OpenWindow(WindowBig_Activity.ChildTab.DailyActivity);
        LobbySceneMainUIMgr.Instance.SetDownRoot(true);
        this.CloseWindow();
    }
}
