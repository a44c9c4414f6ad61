/*
 * Runs a rebirth window with three tabs: list, talent and rank. OpenWindow builds the view once,
 * wires the help, exit and tab buttons, and then opens the list tab. The rank tab asks the server
 * for fresh ranking only after the time stored in ReinAccessor.NextPullRankTime has passed.
 * Otherwise it opens with the data it already has. Each tab switch hides the background only for
 * the rank tab, highlights the chosen button by index and opens the matching child window.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class WindowBig_Rein : WindowBase
{
    private ViewObj mViewObj;
    public WindowBig_Rein() { }

    public class ViewObj
    {
        public Button BtnQA;
        public Button BtnExit;
        public TextButton BtnTab0;
        public TextButton BtnTab1;
        public TextButton BtnTab2;
        public GameObject Bg;
        public List<TextButton> TextButtons;
        public ViewObj(UIViewBase view)
        {
            BtnQA = view.GetCommon<Button>("BtnQA");
            BtnExit = view.GetCommon<Button>("BtnExit");

            BtnTab0 = view.GetCommon<TextButton>("BtnTab0");
            BtnTab1 = view.GetCommon<TextButton>("BtnTab1");
            BtnTab2 = view.GetCommon<TextButton>("BtnTab2");
            Bg = view.GetCommon<GameObject>("Bg");
            // The list order follows the ChildTab values 0, 1 and 2, because OpenChildWindow
            // passes (int)toTab as the index.
            TextButtons = new List<TextButton>() { BtnTab0,BtnTab1,BtnTab2};
        }
        /// <summary>
        /// 选中标签按钮
        /// </summary>
        public void SelectTabBtn(int index)
        {
            TAppUtility.Instance.SelectTabBtn(TextButtons, index);
        }
    }
    /// <summary>
    /// The shown code never passes None. The switch in OpenChildWindow has no case for it, so None
    /// would open no child window.
    /// </summary>
    public enum ChildTab : sbyte
    {
        None = -1,
        RebirthList = 0,
        RebirthTalent = 1,
        RebirthRank = 2
    }

    public void OpenWindow()
    {
        if (mViewObj == null) mViewObj = new ViewObj(mViewBase);
        OpenWin();
        mViewObj.BtnQA.SetOnAduioClick(() =>
        {
            UIRootMgr.Instance.Introduce.ShowIntroduce("desc_rein");
        });
        mViewObj.BtnExit.SetOnAduioClick(() => { BtnEvt_Exit(); });

        mViewObj.BtnTab0.SetOnAduioClick(() => { OpenChildWindow(ChildTab.RebirthList); });
        mViewObj.BtnTab1.SetOnAduioClick(() => { OpenChildWindow(ChildTab.RebirthTalent); });
        mViewObj.BtnTab2.SetOnAduioClick(() => {
            // The ranking is fetched only when the current timestamp is strictly greater than
            // NextPullRankTime. At an equal or earlier time, the tab opens without a request.
            if(AppTimer.CurTimeStampMsSecond>PlayerPrefsBridge.Instance.ReinAccessor.NextPullRankTime)
            {
                UIRootMgr.Instance.IsLoading = true;
                // The handler is registered before the request is sent. It clears the loading flag
                // set above and then opens the rank tab.
                RegisterNetCodeHandler(NetCode_S.PullReinRank, (BinaryReader ios) =>
                {
                    UIRootMgr.Instance.IsLoading = false;
                    OpenChildWindow(ChildTab.RebirthRank);
                });
                GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullReinRank());
            }
            else
            {
                OpenChildWindow(ChildTab.RebirthRank);
            }
        });
        OpenChildWindow(ChildTab.RebirthList);
    }

    /// <summary>
    /// 打开子标签界面
    /// </summary>
    private void OpenChildWindow(ChildTab toTab)
    {
        // The shared background is shown for the list and talent tabs and hidden for the rank tab.
        mViewObj.Bg.SetActive(toTab!=ChildTab.RebirthRank);
        mViewObj.SelectTabBtn((int)toTab);
        switch (toTab)
        {
            case ChildTab.RebirthList:
                this.OpenChildTabWindow<Window_ReinList>(WinName.Window_ReinList, CloseUIEvent.None).OpenWindow();
                break;
            case ChildTab.RebirthTalent:
                this.OpenChildTabWindow<Window_ReinTalent>(WinName.Window_ReinTalent, CloseUIEvent.None).OpenWindow();
                break;
            case ChildTab.RebirthRank:
                this.OpenChildTabWindow<Window_ReinRank>(WinName.Window_ReinRank, CloseUIEvent.None).OpenWindow();
                break;
        }
    }

    /// <summary>
    /// Exit opens the cave choose window on its CaveInfo tab with CloseUIEvent.CloseAll. This
    /// method does not call CloseWindow itself.
    /// </summary>
    void BtnEvt_Exit()
    {
        UIRootMgr.Instance.OpenWindow<WindowBig_CaveChoose>(WinName.WindowBig_CaveChoose, CloseUIEvent.CloseAll).OpenWindow(WindowBig_CaveChoose.ChildTab.CaveInfo, false);
    }

    /// <summary>
    /// This override only forwards actionType to the base close.
    /// </summary>
    public override void CloseWindow(CloseActionType actionType = CloseActionType.None)
    {
        base.CloseWindow(actionType);
    }
}
