/*
 * Runs the king race window, with four tabs for the entry, grade, group and knockout stages.
 * OpenWindow hides the lobby's down root, wires the exit and tab buttons, and opens the tab for
 * the accessor's current stage. Each tab handler compares the current time with the previous
 * stage's end time, may show a not-open status, and pulls missing stage data before opening its
 * child. In that case it registers a one-shot reply handler, shows loading and sends the request,
 * and the child opens only when the reply arrives. BtnEvt_Exit restores the down root and moves to
 * the activity window.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class WindowBig_KingRace : WindowBase
{
    private ViewObj mViewObj;

    /// <summary>
    /// Values double as button indexes in SelectTabBtn, so their order must match BtnTab0 to
    /// BtnTab3.
    /// </summary>
    public enum ChildTab
    {
        EntryRace = 0,
        GradeRace,
        GroupRace,
        KnockoutRace
    }

    public WindowBig_KingRace()
    {
    }

    public void OpenWindow()
    {
        if (this.mViewObj == null)
        {
            this.mViewObj = new ViewObj(this.mViewBase);
        }
        base.OpenWin();
        // Hidden while this window is open; BtnEvt_Exit shows it again.
        LobbySceneMainUIMgr.Instance.SetDownRoot(false);
        KingRaceAccessor accessor = PlayerPrefsBridge.Instance.KingRaceAccessor;

        UIExtend.SetOnAduioClick(mViewObj.BtnExit, () =>
        {
            this.BtnEvt_Exit();
        });
        UIExtend.SetOnAduioClick(mViewObj.BtnTab0, this.OpenEntryWindow);
        UIExtend.SetOnAduioClick(mViewObj.BtnTab1, this.OpenGradeWindow);
        UIExtend.SetOnAduioClick(mViewObj.BtnTab2, this.OpenGroupWindow);
        UIExtend.SetOnAduioClick(mViewObj.BtnTab3, this.OpenKnockoutWindow);

        // Entry, Grade and Group open their child directly without pulling data, while Knockout
        // goes through OpenKnockoutWindow, which pulls missing rounds; any other stage opens no
        // tab.
        switch (accessor.KingRaceStage)
        {
            case KingRaceStage.Entry: this.OpenChildWindow(ChildTab.EntryRace); break;
            case KingRaceStage.Grade: this.OpenChildWindow(ChildTab.GradeRace); break;
            case KingRaceStage.Group: this.OpenChildWindow(ChildTab.GroupRace); break;
            case KingRaceStage.Knockout: this.OpenKnockoutWindow(); break;
        }
    }

    void OpenEntryWindow()
    {
        KingRaceAccessor accessor = PlayerPrefsBridge.Instance.KingRaceAccessor;

        if (!accessor.IsEntryInit)
        {
            // Registered before the request is sent, so the reply always finds a handler; the
            // handler opens the tab and then unregisters itself, and it does not read the reply
            // stream.
            RegisterNetCodeHandler(NetCode_S.PullKingRaceInfo, (BinaryReader ios) =>
            {
                UIRootMgr.Instance.IsLoading = false;
                OpenChildWindow(ChildTab.EntryRace);
                RegisterNetCodeHandler(NetCode_S.PullKingRaceInfo, null);
            });
            UIRootMgr.Instance.IsLoading = true;
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullKingRaceInfo(KingRaceStage.Entry));
        }
        else
        {
            OpenChildWindow(ChildTab.EntryRace);
        }
    }

    void OpenGradeWindow()
    {
        // Confirm if grade is open
        long curTimeStamp = AppTimer.CurTimeStampMsSecond;
        KingRaceAccessor accessor = PlayerPrefsBridge.Instance.KingRaceAccessor;
        // Before entry ends, a not-open status is shown; the method returns only if ShowStatus
        // returns true, otherwise it goes on as below.
        if (curTimeStamp < accessor.EntryEndTime)
        {
            if (UIRootMgr.Instance.MessageBox.ShowStatus(LobbyDialogue.GetDescStr("desc_king_race_grade_notopen"), null))
                return;
        }
        // Data is pulled only once the stage is past Grade or entry time is over and grade data is
        // not loaded; at exactly EntryEndTime only the stage test counts, and all other paths open
        // the child directly.
        if (accessor.KingRaceStage > KingRaceStage.Grade || curTimeStamp > accessor.EntryEndTime)
        {
            if (!accessor.IsGradeInit)
            {
                RegisterNetCodeHandler(NetCode_S.PullKingRaceInfo, (BinaryReader ios) =>
                {
                    UIRootMgr.Instance.IsLoading = false;
                    OpenChildWindow(ChildTab.GradeRace);
                    RegisterNetCodeHandler(NetCode_S.PullKingRaceInfo, null);
                });
                UIRootMgr.Instance.IsLoading = true;
                GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullKingRaceInfo(KingRaceStage.Grade));
                // Returning here leaves opening the child to the reply handler.
                return;
            }
        }

        OpenChildWindow(ChildTab.GradeRace);
    }

    void OpenGroupWindow()
    {
        long curTimeStamp = AppTimer.CurTimeStampMsSecond;
        KingRaceAccessor accessor = PlayerPrefsBridge.Instance.KingRaceAccessor;
        // Same gating as the grade tab, one stage later: GradeEndTime, the Group stage and group
        // data.
        if (curTimeStamp < accessor.GradeEndTime)
        {
            if (UIRootMgr.Instance.MessageBox.ShowStatus(LobbyDialogue.GetDescStr("desc_king_race_group_notopen"), null))
                return;
        }
        if (accessor.KingRaceStage > KingRaceStage.Group || curTimeStamp > accessor.GradeEndTime)
        {
            if (!accessor.IsGroupInit)
            {
                RegisterNetCodeHandler(NetCode_S.PullKingRaceInfo, (BinaryReader ios) =>
                {
                    UIRootMgr.Instance.IsLoading = false;
                    OpenChildWindow(ChildTab.GroupRace);
                    RegisterNetCodeHandler(NetCode_S.PullKingRaceInfo, null);
                });
                UIRootMgr.Instance.IsLoading = true;
                GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullKingRaceInfo(KingRaceStage.Group));
                return;
            }
        }
        OpenChildWindow(ChildTab.GroupRace);
    }

    void OpenKnockoutWindow()
    {
        long curTimeStamp = AppTimer.CurTimeStampMsSecond;
        KingRaceAccessor accessor = PlayerPrefsBridge.Instance.KingRaceAccessor;
        // Same not-open check as the other tabs, against the group stage's end time.
        if (curTimeStamp < accessor.GroupRaceEndTime)
        {
            if (UIRootMgr.Instance.MessageBox.ShowStatus(LobbyDialogue.GetDescStr("desc_king_race_knockout_notopen"), null))
                return;
        }

        // Builds the round window from the previous round to the current round, clamped to the
        // knockout time table of length L; with L = 5, round 2 gives rounds 1 and 2, round 0 gives
        // round 0 only, and round 6 gives rounds 3 and 4.
        int curRound = accessor.KnockoutRound;
        int curFirstIndex = Mathf.Max(0, curRound - 1);
        curFirstIndex = Mathf.Min(curFirstIndex, GameConstUtils.time_double_race_knockout_battle.Length - 2);
        int curLastIndex = Mathf.Min(curRound + 1, GameConstUtils.time_double_race_knockout_battle.Length);
        List<int> rounds = new List<int>();
        for (int i = curFirstIndex; i < curLastIndex; ++i)
        {
            rounds.Add(i);
        }
        // The accessor narrows the list to rounds that still need pulling; an empty result opens
        // the tab at once.
        rounds = accessor.GetKnockoutNeedPullRounds(rounds);
        if (rounds.Count > 0)
        {
            RegisterNetCodeHandler(NetCode_S.PullKingRaceDoubleKnockoutRound, (BinaryReader ios) =>
            {
                UIRootMgr.Instance.IsLoading = false;
                OpenChildWindow(ChildTab.KnockoutRace);
                RegisterNetCodeHandler(NetCode_S.PullKingRaceDoubleKnockoutRound, null);
            });
            UIRootMgr.Instance.IsLoading = true;
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullKingRaceDoubleKnockoutRound(rounds));
        }
        else
        {
            OpenChildWindow(ChildTab.KnockoutRace);
        }
    }

    private void OpenChildWindow(ChildTab toTab)
    {
        // The tab is highlighted before the child opens, using the enum value as the button index.
        mViewObj.SelectTabBtn((int)toTab);
        switch (toTab)
        {
            case ChildTab.EntryRace:
                Window_KingRaceEntry w_KingRaceEntry = this.OpenChildTabWindow<Window_KingRaceEntry>(WinName.Window_KingRaceEntry);
                w_KingRaceEntry.OpenWindow();
                break;
            case ChildTab.GradeRace:
                Window_KingRaceGrade w_KingRaceGrade = this.OpenChildTabWindow<Window_KingRaceGrade>(WinName.Window_KingRaceGrade);
                w_KingRaceGrade.OpenWindow();
                break;
            case ChildTab.GroupRace:
                Window_KingRaceGroup w_KingRaceGroup = this.OpenChildTabWindow<Window_KingRaceGroup>(WinName.Window_KingRaceGroup);
                w_KingRaceGroup.OpenWindow();
                break;
            case ChildTab.KnockoutRace:
                Window_KingRaceKnockout w_KingRaceKnockout = this.OpenChildTabWindow<Window_KingRaceKnockout>(WinName.Window_KingRaceKnockout);
                w_KingRaceKnockout.OpenWindow();
                break;
        }
    }

    private void BtnEvt_Exit()
    {
        LobbySceneMainUIMgr.Instance.SetDownRoot(true);

        // The activity window is opened with CloseAll on its daily activity tab; this method does
        // not close this window itself.
        UIRootMgr.Instance.OpenWindow<WindowBig_Activity>(WinName.WindowBig_Activity, CloseUIEvent.CloseAll).OpenWindow(WindowBig_Activity.ChildTab.DailyActivity);
    }

    /// <summary>
    /// Only forwards to the base close.
    /// </summary>
    public override void CloseWindow(CloseActionType actionType = CloseActionType.None)
    {
        base.CloseWindow(actionType);
    }

    public class ViewObj
    {
        public Button BtnExit;
        public TextButton BtnTab0;
        public TextButton BtnTab1;
        public TextButton BtnTab2;
        public TextButton BtnTab3;

        public List<TextButton> TextButtons;

        public ViewObj(UIViewBase view)
        {
            this.BtnExit = view.GetCommon<Button>("BtnExit");
            this.BtnTab0 = view.GetCommon<TextButton>("BtnTab0");
            this.BtnTab1 = view.GetCommon<TextButton>("BtnTab1");
            this.BtnTab2 = view.GetCommon<TextButton>("BtnTab2");
            this.BtnTab3 = view.GetCommon<TextButton>("BtnTab3");
            this.TextButtons = new List<TextButton>() { BtnTab0, BtnTab1, BtnTab2, BtnTab3 };
        }

        public void SelectTabBtn(int index)
        {
            // Highlighting is left to the shared utility, which receives the buttons in BtnTab0 to
            // BtnTab3 order.
            TAppUtility.Instance.SelectTabBtn(TextButtons, index);
        }
    }
}
