/*
 * Hosts a compensation popup with two child tabs and a panel showing one champion player's
 * profile. OpenWindow binds the view widgets once and then calls Init, which wires the tab and
 * mask buttons, opens the compensation tab and fills the champion panel from the locally stored
 * compensate data. OpenChildWindow either opens the tab's child window directly or, for the
 * diamond tab, first requests data from the server; S2C_PullInfo then finishes opening the tab.
 * CurTab records the open tab so a repeated click on it is ignored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WindowBig_Compensate : WindowBase
{
    private WindowBig_Compensate.ChampionViewObj mChampionViewObj;
    private WindowBig_Compensate.ViewObj mViewObj;
    private WindowBig_Compensate.ChildTab CurTab;
    private Texture BG_SP_1;
    public enum ChildTab : sbyte
    {
        None = -1,
        Compenstate,
        Diamond
    }

    public class ViewObj
    {
        public Button BtnMask;
        public TextButton BtnCompensate;
        public TextButton BtnDiamond;
        public GameObject Champion;
        /// <summary>
        /// Tab buttons in the same order as the ChildTab values, so a list index cast to ChildTab
        /// names that button's tab.
        /// </summary>
        public List<TextButton> BtnTab;
        public ViewObj(UIViewBase view)
        {
            if (BtnMask != null)
                return;
            BtnMask = view.GetCommon<Button>("BtnMask");
            BtnCompensate = view.GetCommon<TextButton>("BtnCompensate");
            BtnDiamond = view.GetCommon<TextButton>("BtnDiamond");
            Champion = view.GetCommon<GameObject>("Champion");
            BtnTab = new List<TextButton>();
            BtnTab.Add(BtnCompensate);
            BtnTab.Add(BtnDiamond);
        }

        /// <summary>
        /// Marks the button whose index equals the tab's value as selected and makes it
        /// unclickable, and resets every other button. Passing None (-1) matches no index, so all
        /// buttons are reset and enabled.
        /// </summary>
        public void SelectTabBtn(WindowBig_Compensate.ChildTab child)
        {
            if (BtnTab == null)
                return;
            for (int index = 0, t = BtnTab.Count; index < t; ++index)
            {
                if (child == (WindowBig_Compensate.ChildTab)index)
                {
                    BtnTab[index].TextBtn.color = TUtility.Color_Tab_Select;
                    BtnTab[index].enabled = false;
                }
                else
                {
                    BtnTab[index].TextBtn.color = Color.white;
                    BtnTab[index].enabled = true;
                }
            }
        }
    }

    public class ChampionViewObj
    {
        public RawImage IconHead;
        public UnityEngine.UI.Text TextState;
        public Text TextAge;
        public UnityEngine.UI.Text TextSect;
        public Text TextName;
        public Text TextGod;
        public RawImage Bg_RoleTx;
        public ChampionViewObj(UIViewBase view)
        {
            IconHead = view.GetCommon<RawImage>("IconHead");
            TextState = view.GetCommon<Text>("TextState");
            TextAge = view.GetCommon<Text>("TextAge");
            TextSect = view.GetCommon<Text>("TextSect");
            TextName = view.GetCommon<Text>("TextName");
            TextGod = view.GetCommon<Text>("TextGod");
            Bg_RoleTx = view.GetCommon<RawImage>("Bg_RoleTx");
        }
    }

    public WindowBig_Compensate()
    {
    }

    public void OpenWindow()
    {
        if (this.mViewObj == null)
            this.mViewObj = new WindowBig_Compensate.ViewObj(this.mViewBase);
        this.OpenWin();
        this.Init();
    }

    private void Init()
    {
        // Resetting to None lets the OpenChildWindow call below go through even if the window was
        // last closed on the compensation tab.
        this.CurTab = WindowBig_Compensate.ChildTab.None;
        this.mViewObj.BtnCompensate.SetOnAduioClick(() => this.OpenChildWindow(WindowBig_Compensate.ChildTab.Compenstate));
        this.mViewObj.BtnDiamond.SetOnAduioClick(() => this.OpenChildWindow(WindowBig_Compensate.ChildTab.Diamond));
        this.mViewObj.BtnMask.SetOnClick(() => this.CloseWindow(CloseActionType.None));
        this.OpenChildWindow(WindowBig_Compensate.ChildTab.Compenstate);
        NetRankBotting.OtherRoleInfo championPlayer = PlayerPrefsBridge.Instance.CompensateAccessor.ChampionPlayer;
        this.InitChampionInfo(championPlayer);
    }

    private void OpenChildWindow(WindowBig_Compensate.ChildTab toTab)
    {
        // A click on the tab already open does nothing; while CurTab is None every tab request is
        // served.
        if (this.CurTab != WindowBig_Compensate.ChildTab.None && this.CurTab == toTab)
            return;
        switch (toTab)
        {
            case WindowBig_Compensate.ChildTab.Compenstate:
                this.OpenChildTabWindow<Window_Compensate>(WinName.Window_Compensate, CloseUIEvent.None).OpenWindow();
                break;
            case WindowBig_Compensate.ChildTab.Diamond:
                CompensateAccessor compensateAccessor = PlayerPrefsBridge.Instance.CompensateAccessor;
                // The diamond data is pulled again when it was never loaded or the current time in
                // milliseconds has passed its next refresh time. The tab button is still marked
                // and CurTab updated below, before the reply arrives.
                if (!compensateAccessor.IsDistributeInit || AppTimer.CurTimeStampMsSecond > compensateAccessor.NextFreshTime)
                {
                    // Shows the loading state until S2C_PullInfo clears it, and registers that
                    // handler for the reply.
                    UIRootMgr.Instance.IsLoading = true;
                    GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullInfo, new ServPacketHander(this.S2C_PullInfo));
                    GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullInfo(PullInfoType.DistributeDiamond, 0));
                    break;
                }
                this.OpenChildTabWindow<Window_GetDistributeDiamond>(WinName.Window_GetDistributeDiamond, CloseUIEvent.None).OpenWindow();
                break;
        }
        this.mViewObj.SelectTabBtn(toTab);
        this.CurTab = toTab;
    }

    /// <summary>
    /// Reply handler for the diamond pull: clears loading, reads the packet from the stream, drops
    /// itself as the handler so later PullInfo replies don't reopen this tab, then opens the
    /// diamond child window.
    /// </summary>
    private void S2C_PullInfo(System.IO.BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        NetPacket.S2C_PullInfo pullinfo = MessageBridge.Instance.S2C_PullInfo(ios);
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullInfo, null);
        this.OpenChildTabWindow<Window_GetDistributeDiamond>(WinName.Window_GetDistributeDiamond, CloseUIEvent.None).OpenWindow();
    }

    public override void CloseWindow(CloseActionType actionType = CloseActionType.None)
    {
        base.CloseWindow(actionType);
    }

    /// <summary>
    /// Fills the champion panel from one role record. Its view object is built on first use from
    /// the UIViewBase on the Champion object and reused on later opens.
    /// </summary>
    private void InitChampionInfo(NetRankBotting.OtherRoleInfo otherRole)
    {
        if (this.mChampionViewObj == null)
            this.mChampionViewObj = new WindowBig_Compensate.ChampionViewObj(this.mViewObj.Champion.GetComponent<UIViewBase>());
        this.mChampionViewObj.TextName.text = otherRole.Name;
        this.mChampionViewObj.TextGod.text = God.GetGodhoodName(otherRole.Godhood);
        // The background texture is loaded once and cached in BG_SP_1 for later opens.
        if (this.BG_SP_1 == null)
            this.BG_SP_1 = SharedAsset.Instance.LoadObjNoRelease<Texture>("BG_SP_1");
        this.mChampionViewObj.Bg_RoleTx.texture = this.BG_SP_1;
        // Default sect text, kept when the role has no sect or the sect lookup returns null.
        string sectName = "无";
        if (otherRole.Sect != Sect.SectType.None)
        {
            Sect sectByCopy = Sect.SectFetcher.GetSectByCopy(otherRole.Sect);
            if (sectByCopy != null)
                sectName = sectByCopy.Name;
        }
        // The head icon atlas is loaded before the icon name is resolved to a texture from it.
        SharedAsset.Instance.LoadSpritePrefabObj("HeadIconAtlas");
        string str = HeadIcon.GetHeadIcon(otherRole.IconHead, otherRole.Sex, true);
        this.mChampionViewObj.IconHead.texture = this.GetAsset<Texture>(SharedAsset.Instance.LoadSpritePart<Texture>(str));
        this.mChampionViewObj.TextSect.text = sectName;
        // For an Age of 25 the text becomes "25" followed by the age suffix.
        this.mChampionViewObj.TextAge.text = string.Format("{0}岁", otherRole.Age);
        // The realm name comes from the level table entry for the role's level, and the level is
        // shown after it in brackets.
        HeroLevelUp levelUpByCopy = HeroLevelUp.LevelUpFetcher.GetLevelUpByCopy(otherRole.Level);
        this.mChampionViewObj.TextState.text = string.Format("{0}（{1}级）", levelUpByCopy.Name, otherRole.Level);
    }
}
