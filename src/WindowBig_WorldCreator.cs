/*
 * Implements a tabbed window with four tabs, each of which opens a child tab window inside it.
 * `ViewObj` looks up the exit button, the four tab buttons, the message panel and the text
 * scroller from the view. `OpenWindow` creates `ViewObj` on first use, wires the button clicks and
 * opens the first tab. The two sage tabs may first send a request to the server and open their
 * child window only when the registered reply handler runs. Exit shows the lobby's bottom root
 * again and opens the cave window with `CloseAll`.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// class 创世界
/// </summary>
public class WindowBig_WorldCreator : WindowBase
{
    /// <summary>
    /// Stays null until the first `OpenWindow`; every other method dereferences it, so `OpenWindow`
    /// must run before any of them.
    /// </summary>
    private ViewObj mViewObj;
    /// <summary>
    /// The numeric values double as indices into `TextButtons`, so their order must match
    /// `ButtonTab0` through `ButtonTab3`.
    /// </summary>
    public enum ChildTab
    {
        WorldCreate = 0,
        SageReward = 1,
        SagePVE = 2,
        Rank = 3,
    }

    public class ViewObj
    {
        public Button ButtonExit = null;
        public List<TextButton> TextButtons;
        public TextButton ButtonTab0;
        public TextButton ButtonTab1;
        public TextButton ButtonTab2;
        public TextButton ButtonTab3;

        public GameObject MsgWindow;
        public TextScroller TextScrollView;

        public ViewObj(UIViewBase view)
        {
            if (ButtonExit != null)
                return;
            ButtonExit = view.GetCommon<Button>("ButtonExit");
            ButtonTab0 = view.GetCommon<TextButton>("ButtonTab0");
            ButtonTab1 = view.GetCommon<TextButton>("ButtonTab1");
            ButtonTab2 = view.GetCommon<TextButton>("ButtonTab2");
            ButtonTab3 = view.GetCommon<TextButton>("ButtonTab3");
            MsgWindow = view.GetCommon<GameObject>("MsgWindow");
            TextScrollView = view.GetCommon<TextScroller>("TextScrollView");
            // Adding the buttons in tab order lets `SelectTabBtn` treat a `ChildTab` value as a
            // list index, e.g. `Rank` = 3 selects `ButtonTab3`.
            TextButtons = new List<TextButton>();
            TextButtons.Add(ButtonTab0);
            TextButtons.Add(ButtonTab1);
            TextButtons.Add(ButtonTab2);
            TextButtons.Add(ButtonTab3);
        }

        public void SelectTabBtn(int index)
        {
            TAppUtility.Instance.SelectTabBtn(TextButtons, index); 
        }
    }

    public WindowBig_WorldCreator()
    {

    }

    public void OpenWindow()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }
        OpenWin();
        // 关掉上面的资源条
        LobbySceneMainUIMgr.Instance.SetDownRoot(false);
        UIExtend.SetOnAduioClick(mViewObj.ButtonExit, BtnEvt_Exit);
        UIExtend.SetOnAduioClick(mViewObj.ButtonTab0, () => { OpenChildWindow(ChildTab.WorldCreate); });
        UIExtend.SetOnAduioClick(mViewObj.ButtonTab1, () => { OpenChildWindow(ChildTab.SageReward); });
        UIExtend.SetOnAduioClick(mViewObj.ButtonTab2, () => { OpenChildWindow(ChildTab.SagePVE); });
        UIExtend.SetOnAduioClick(mViewObj.ButtonTab3, () => { OpenChildWindow(ChildTab.Rank); });
        // Every open starts on the world-create tab, whichever tab was shown last time.
        OpenChildWindow(ChildTab.WorldCreate);
    }

    private void OpenChildWindow(ChildTab toTab)
    {
        // The tab highlight changes at once, even for the sage tabs, whose content may appear only
        // after a server reply.
        mViewObj.SelectTabBtn((int)toTab);
        switch (toTab)
        {
            case ChildTab.WorldCreate:
                // The message panel is hidden for the map and rank tabs and shown for the two sage
                // tabs.
                mViewObj.MsgWindow.SetActive(false);
                OpenChildTabWindow<Window_WorldCreatorMap>(WinName.Window_WorldCreatorMap, CloseUIEvent.None)
                    .OpenWindow();
                break;
            case ChildTab.SageReward:
                OpenSageReward();
                break;
            case ChildTab.SagePVE:
                OpenSagePVE();
                break;
            case ChildTab.Rank:
                mViewObj.MsgWindow.SetActive(false);
                OpenChildTabWindow<Window_WorldCreatorRank>(WinName.Window_WorldCreatorRank, CloseUIEvent.None)
                    .OpenWindow();
                break;
        }
    }

    private void OpenSageReward()
    {
        // The rank is requested only while this flag is false; once a reply sets it, later visits
        // open the reward window straight away.
        if (PlayerPrefsBridge.Instance.WorldCreatorAccessor.IsPullSagePointRank)
        {
            mViewObj.MsgWindow.SetActive(true);
            OpenChildTabWindow<Window_WorldSageReward>(WinName.Window_WorldSageReward, CloseUIEvent.None)
                    .OpenWindow();
        }
        else
        {
            // The handler is registered before the request is sent so the reply has a receiver. It
            // clears the loading state, stores the player's own rank, sets the cache flag and then
            // opens the window.
            RegisterNetCodeHandler(NetCode_S.PullSagePointRank, delegate (BinaryReader ios)
            {
                UIRootMgr.Instance.IsLoading = false;
                NetPacket.S2C_PullSagePointRank pak = MessageBridge.Instance.S2C_PullSagePointRank(ios);
                PlayerPrefsBridge.Instance.WorldCreatorAccessor.SagePointRank = pak.SelfRank;
                PlayerPrefsBridge.Instance.WorldCreatorAccessor.IsPullSagePointRank = true;
                mViewObj.MsgWindow.SetActive(true);
                OpenChildTabWindow<Window_WorldSageReward>(WinName.Window_WorldSageReward, CloseUIEvent.None)
                    .OpenWindow();
                return;
            });
            // Loading stays on until the reply handler turns it off.
            UIRootMgr.Instance.IsLoading = true;
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullSagePointRank());
        }
    }

    private void OpenSagePVE()
    {
        var crossGroup = CrossGroup.CrossGroupFetcher.GetCurServerCrossGroup(PlayerPrefsBridge.Instance.PlayerData.CurServerId);
        // Because of `&&`, the status box is shown only when the server has no cross group, and
        // the method returns only if `ShowStatus` returns true; otherwise the request is still
        // sent.
        if(crossGroup == null &&
            UIRootMgr.Instance.MessageBox.ShowStatus("暂未开放"))
        {
            return;
        }

        // Unlike the reward tab, nothing here is cached, so each selection of this tab sends a
        // fresh request.
        RegisterNetCodeHandler(NetCode_S.PullCrossSageInfo, delegate (BinaryReader ios)
        {
            UIRootMgr.Instance.IsLoading = false;
            mViewObj.MsgWindow.SetActive(true);
            OpenChildTabWindow<Window_WorldSagePVE>(WinName.Window_WorldSagePVE, CloseUIEvent.None)
                .OpenWindow();
        });
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullCrossSageInfo());
    }

    private void BtnEvt_Exit()
    {
        // Shows the bottom root again, undoing the hide done in `OpenWindow`.
        LobbySceneMainUIMgr.Instance.SetDownRoot(true);
        UIRootMgr.Instance.OpenWindow<WindowBig_CaveChoose>(WinName.WindowBig_CaveChoose, CloseUIEvent.CloseAll)
          .OpenWindow(WindowBig_CaveChoose.ChildTab.CaveInfo, false);
    }

    public void AppendTextNewLine(string str, bool isClear = false)
    {
        // With `isClear`, an empty line carrying the clear flag goes first, then `str` is added
        // without clearing and the view scrolls to the bottom.
        if (isClear)
        {
            mViewObj.TextScrollView.AddNewTextLine(string.Empty, isClear);
        }
        mViewObj.TextScrollView.AddNewTextLine(str, false);
        mViewObj.TextScrollView.MoveBottom();
    }
}
