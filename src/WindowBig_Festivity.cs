/*
 * Builds a festivity hub window with up to four tab buttons, one for each sub-festivity of the
 * festivity whose id is stored in the player's festivity accessor. OpenWindow creates the view
 * wrapper once, opens the base window and calls Init. Init fills the title and buttons, then opens
 * a starting tab through OpenChildWindow. OpenChildWindow tracks the shown tab in CurTab and opens
 * the matching child tab window. For the world boss tab it may first request data from the server
 * and open the child in S2C_PullInfo once the reply arrives.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class WindowBig_Festivity : WindowBase
{
    /// <summary>
    /// Created on the first OpenWindow and reused on every later opening.
    /// </summary>
    private ViewObj mViewObj;
    /// <summary>
    /// Tab currently shown; None means nothing is shown yet, so the first OpenChildWindow call
    /// never short-circuits.
    /// </summary>
    private SubFestivity.SubFestivityType CurTab;
    /// <summary>
    /// Positions in this list match positions in TextBtnList, which is how a tab type is mapped
    /// back to its button index.
    /// </summary>
    private List<SubFestivity> mSubFestivitys;

    public WindowBig_Festivity()
    {
    }

    /// <summary>
    /// The argument picks the starting tab; None opens the first sub-festivity, if there is one.
    /// </summary>
    public void OpenWindow(SubFestivity.SubFestivityType subFestivityType = SubFestivity.SubFestivityType.None)
    {
        if (this.mViewObj == null)
        {
            // The wrapper must exist before Init, which reads its widgets.
            this.mViewObj = new ViewObj(this.mViewBase);
        }
        base.OpenWin();
        this.Init(subFestivityType);
    }

    private void Init(SubFestivity.SubFestivityType subFestivityType)
    {
        // When no festivity is found, only a message is shown; title, buttons and the shown tab
        // keep whatever a previous opening left.
        Festivity festivity = Festivity.FestivityFetcher.GetFestivityByCopy(PlayerPrefsBridge.Instance.FestivityAccessor.FestivityId);
        if (festivity == null)
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("本地数据丢失，请重新更新客户端", Color.black);
            return;
        }
        // Removes literal backslash-n character pairs from the name, not real newline characters.
        mViewObj.TextTitle.text = festivity.Name.Replace("\\n", string.Empty);
        mSubFestivitys = festivity.GetSubFestivityList();
        // Buttons are limited by TextBtnList (four), so sub-festivities past the fourth get no
        // button; with two sub-festivities, buttons 0 and 1 are shown and 2 and 3 hidden.
        for (int i = 0; i < mViewObj.TextBtnList.Count; i++)
        {
            if (i < mSubFestivitys.Count)
            {
                // Copied into a per-iteration local so each click handler captures its own type
                // instead of the shared loop counter.
                SubFestivity.SubFestivityType type = mSubFestivitys[i].Type;
                UIExtend.SetOnAduioClick(mViewObj.TextBtnList[i], () =>
                {
                    this.OpenChildWindow(type);
                });
                mViewObj.TextBtnList[i].TextBtn.text = mSubFestivitys[i].Name;
                mViewObj.TextBtnList[i].gameObject.SetActive(true);
            }
            else
            {
                mViewObj.TextBtnList[i].gameObject.SetActive(false);
            }
        }
        UIExtend.SetOnAduioClick(mViewObj.BtnExit, () =>
        {
            this.CloseWindow(CloseActionType.None);
        });

        // Reset so the starting tab opens even if it equals the tab shown at the previous opening.
        CurTab = SubFestivity.SubFestivityType.None;
        // A requested type is opened even if it is not in the list; GetFestivityIndex then
        // highlights button 0.
        if (subFestivityType != SubFestivity.SubFestivityType.None)
        {
            this.OpenChildWindow(subFestivityType);
        }
        else if (mSubFestivitys.Count > 0)
        {
            this.OpenChildWindow(mSubFestivitys[0].Type);
        }
    }

    private void OpenChildWindow(SubFestivity.SubFestivityType toTab)
    {
        // Clicking the tab that is already shown does nothing.
        if (CurTab != SubFestivity.SubFestivityType.None && CurTab == toTab)
            return;

        // A type without a case opens no child window, but the highlight and CurTab are still
        // updated below.
        switch (toTab)
        {
            case SubFestivity.SubFestivityType.DailyLogin:
                this.OpenChildTabWindow<Window_DailyLogin>(WinName.Window_DailyLogin, CloseUIEvent.None).OpenWindow();
                break;
            case SubFestivity.SubFestivityType.SearchMap:
                this.OpenChildTabWindow<Window_SearchMap>(WinName.Window_SearchMap, CloseUIEvent.None).OpenWindow();
                break;
            case SubFestivity.SubFestivityType.ChallengeSelf:
                this.OpenChildTabWindow<Window_ChallengeSelf>(WinName.Window_ChallengeSelf, CloseUIEvent.None).OpenWindow();
                break;
            case SubFestivity.SubFestivityType.ChildWorldBoss:
                FestivityAccessor accessor = PlayerPrefsBridge.Instance.FestivityAccessor;
                // Not yet loaded sends a pull with 1, loaded but past its refresh time
                // (milliseconds) sends a pull with 0, otherwise the child opens at once; both
                // pulls show loading until S2C_PullInfo runs.
                if (!accessor.IsWorldBossInit)
                {
                    UIRootMgr.Instance.IsLoading = true;
                    GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullInfo, this.S2C_PullInfo);
                    GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullInfo(PullInfoType.FestivityWorldBoss, 1));
                }
                else if (accessor.NextWorldBossFreshTime < AppTimer.CurTimeStampMsSecond)
                {
                    UIRootMgr.Instance.IsLoading = true;
                    GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullInfo, this.S2C_PullInfo);
                    GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullInfo(PullInfoType.FestivityWorldBoss, 0));
                }
                else
                {
                    this.OpenChildTabWindow<Window_ChildWorldBoss>(WinName.Window_ChildWorldBoss, CloseUIEvent.None).OpenWindow();
                }
                break;
        }
        // Highlight and CurTab change at once, even when the world boss child opens only after the
        // server reply.
        mViewObj.SelectTabBtn(this.GetFestivityIndex(toTab, mSubFestivitys));
        CurTab = toTab;
    }

    /// <summary>
    /// Clears loading and unregisters itself so later PullInfo replies do not reopen the child,
    /// lets MessageBridge read the reply, then opens the world boss child.
    /// </summary>
    private void S2C_PullInfo(BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullInfo, null);
        MessageBridge.Instance.S2C_PullInfo(ios);
        this.OpenChildTabWindow<Window_ChildWorldBoss>(WinName.Window_ChildWorldBoss, CloseUIEvent.None).OpenWindow();
    }

    /// <summary>
    /// Linear search; a type not in the list gives 0, so the first button is highlighted.
    /// </summary>
    private int GetFestivityIndex(SubFestivity.SubFestivityType type, List<SubFestivity> subFestivitys)
    {
        for (int i = 0, count = subFestivitys.Count; i < count; i++)
        {
            if (type == subFestivitys[i].Type)
                return i;
        }
        return 0;
    }

    public class ViewObj
    {
        public Button BtnExit;
        public Text TextTitle;
        public TextButton BtnFestivity0;
        public TextButton BtnFestivity1;
        public TextButton BtnFestivity2;
        public TextButton BtnFestivity3;

        public List<TextButton> TextBtnList;

        public ViewObj(UIViewBase view)
        {
            this.BtnExit = view.GetCommon<Button>("BtnExit");
            this.TextTitle = view.GetCommon<Text>("TextTitle");
            this.BtnFestivity0 = view.GetCommon<TextButton>("BtnFestivity0");
            this.BtnFestivity1 = view.GetCommon<TextButton>("BtnFestivity1");
            this.BtnFestivity2 = view.GetCommon<TextButton>("BtnFestivity2");
            this.BtnFestivity3 = view.GetCommon<TextButton>("BtnFestivity3");
            // Order sets the button index used by Init and SelectTabBtn.
            this.TextBtnList = new List<TextButton>() { BtnFestivity0, BtnFestivity1, BtnFestivity2, BtnFestivity3 };
        }

        /// <summary>
        /// The button at index gets the select color and its component disabled; all others turn
        /// white and enabled, so an out-of-range index leaves every button unselected.
        /// </summary>
        public void SelectTabBtn(int index)
        {
            if (TextBtnList == null)
                return;

            for (int i = 0, count = TextBtnList.Count; i < count; i++)
            {
                if (index == i)
                {
                    TextBtnList[i].TextBtn.color = TUtility.Color_Tab_Select;
                    TextBtnList[i].enabled = false;
                }
                else
                {
                    TextBtnList[i].TextBtn.color = Color.white;
                    TextBtnList[i].enabled = true;
                }
            }
        }
    }
}
