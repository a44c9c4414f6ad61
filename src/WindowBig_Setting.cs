/*
 * Runs the settings popup with head setting, mail and system tabs. OpenWindow builds the widget
 * wrapper once, binds the mask and tab buttons, resets the current tab to None, opens the head
 * setting tab and refreshes the mail badge. The system tab needs the phone reward time; if the
 * player data lacks it, a PullInfo request goes out and the reply handler opens the system view.
 * Closing through the mask unregisters that handler first.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class WindowBig_Setting : WindowBase
{
    /// <summary>
    /// None (-1) means no tab; the other members (0 to 2) index TextBtnList and BtnTabList in the
    /// same order.
    /// </summary>
    public enum ChildTab : sbyte
    {
        None = -1,
        HeadSetting,
        Mail,
        System,     //系统
    }

    public class ViewObj
    {
        public Button  BtnMask;
        public Button  BtnHeadSetting;
        public Button  BtnMail;
        public Button  BtnSystem;

        public Text    TextBtnHeadSetting;
        public Text   TextBtnMail;
        public Text    TextBtnSystem;


        public List<Text>   TextBtnList;
        public List<Button> BtnTabList;

        public ViewObj(UIViewBase view)
        {
            if (BtnMask == null)
                BtnMask = view.GetCommon<Button>("BtnMask");
            if (BtnHeadSetting == null)
           
                BtnHeadSetting = view.GetCommon<Button>("BtnHeadSetting");
            if (BtnMail == null)
            
                BtnMail = view.GetCommon<Button>("BtnMail");
           
            if (BtnSystem == null)
                BtnSystem = view.GetCommon<Button>("BtnSystem");

            if (TextBtnHeadSetting == null)
                TextBtnHeadSetting = view.GetCommon<Text>("TextBtnHeadSetting");
            
            if (TextBtnMail == null)
                TextBtnMail = view.GetCommon<Text>("TextBtnMail");
            if (TextBtnSystem == null)
                TextBtnSystem = view.GetCommon<Text>("TextBtnSystem");
            if (TextBtnList == null)
            {
                TextBtnList = new List<Text>();
                TextBtnList.Add(TextBtnHeadSetting);
                TextBtnList.Add(TextBtnMail);
                TextBtnList.Add(TextBtnSystem);
            }

            if (BtnTabList == null)
            {
                BtnTabList = new List<Button>();
                BtnTabList.Add(BtnHeadSetting);
                BtnTabList.Add(BtnMail);
                BtnTabList.Add(BtnSystem);
            }
        }

        /// <summary>
        /// The selected tab gets the select color and a disabled button; the rest get white text
        /// and enabled buttons. Example: Mail (1) highlights index 1 and re-enables 0 and 2.
        /// </summary>
        public void SelectTabBtn(ChildTab child)
        {
            if (TextBtnList == null) return;

            for (int i = 0, iMax = TextBtnList.Count; i < iMax; i++)
            {
                if (child == (ChildTab)i)
                {
                    TextBtnList[i].color = TUtility.Color_Tab_Select;
                    BtnTabList[i].enabled = false;
                }
                else
                {
                    TextBtnList[i].color = Color.white;
                    BtnTabList[i].enabled = true;
                }
            }
        }
    }

    internal ChildTab m_CurTab;

    private ViewObj mViewObj;


    public void OpenWindow()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }

        OpenWin();

        UIExtend.SetOnClick(mViewObj.BtnMask, CloseWin);
        UIExtend.SetOnAduioClick(mViewObj.BtnHeadSetting, () => { OpenChildWindow(ChildTab.HeadSetting); });
        UIExtend.SetOnAduioClick(mViewObj.BtnMail, () => { OpenChildWindow(ChildTab.Mail); });
        UIExtend.SetOnAduioClick(mViewObj.BtnSystem, () => { OpenChildWindow(ChildTab.System); });
        // Reset before the first OpenChildWindow so its same-tab guard doesn't skip the head
        // setting tab when HeadSetting was the current tab at the last close.
        m_CurTab = ChildTab.None;
        OpenChildWindow(ChildTab.HeadSetting);
        FreshBadge();
    }

    /// <summary>
    /// Clears the mail badge, then shows it at offset (-15, -25) only when HaveMailNoOpened reports
    /// unopened mail.
    /// </summary>
    public override void FreshBadge()
    {
        base.FreshBadge();
        BadgeTips.SetBadgeViewFalse(mViewObj.BtnMail.transform);
        if (PlayerPrefsBridge.Instance.HaveMailNoOpened())
        {
            BadgeTips.SetBadgeView(mViewObj.BtnMail.transform, -15, -25);
        }
    }

    /// <summary>
    /// Ignores a repeat of the current tab; otherwise it highlights first and then opens. m_CurTab
    /// becomes toTab even while the System tab is still waiting for its reply.
    /// </summary>
    public void OpenChildWindow(ChildTab toTab)
    {
        if (m_CurTab != ChildTab.None && m_CurTab == toTab) return;
        mViewObj.SelectTabBtn(toTab);

        switch (toTab)
        {
            case ChildTab.HeadSetting:
                OpenChildTabWindow<Window_HeadSetting>(WinName.Window_HeadSetting).OpenWindow();
                break;
            case ChildTab.Mail:
                    OpenChildTabWindow<Window_Mail>(WinName.Window_Mail).OpenWindow();
                break;
            case ChildTab.System:
                    CheckAndOpenSystemWindow();
                break;
            default:
                break;
        }

        m_CurTab = toTab;
    }

    /// <summary>
    /// Reply to the phone reward time request. It returns early if the window or its gameObject
    /// compares equal to null, as Unity objects do once destroyed; otherwise it clears loading and
    /// unregisters itself. The system view opens only if IsHavePhoneRewardTime is now set; if not,
    /// the System tab stays highlighted with no view open.
    /// </summary>
    private void S2C_PullInfo(BinaryReader ios)
    {
        if (this == null || gameObject == null) return;
        UIRootMgr.Instance.IsLoading = false;
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullInfo, null);
        if (PlayerPrefsBridge.Instance.PlayerData.IsHavePhoneRewardTime)
        {
            OpenChildTabWindow<Window_System>(WinName.Window_System).OpenWindow();
        }
    }

    /// <summary>
    /// Opens the system view at once when the phone reward time is known. Otherwise it shows
    /// loading, requests NextPhoneRewardTime and leaves the open to S2C_PullInfo.
    /// </summary>
    private void CheckAndOpenSystemWindow()
    {
        if (PlayerPrefsBridge.Instance.PlayerData.IsHavePhoneRewardTime)
        {
            OpenChildTabWindow<Window_System>(WinName.Window_System).OpenWindow();
        }
        else
        {
            UIRootMgr.Instance.IsLoading = true;
            GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullInfo, S2C_PullInfo);
            IPacket packet = MessageBridge.Instance.C2S_PullInfo(PullInfoType.NextPhoneRewardTime, 0);
            GameClient.Instance.SendMessage(packet);
        }
    }

    /// <summary>
    /// Unregistering before closing keeps a late PullInfo reply from reaching S2C_PullInfo after
    /// the window is gone.
    /// </summary>
    private void CloseWin()
    {
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullInfo, null);
        CloseWindow();
    }
}
