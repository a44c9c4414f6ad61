/*
 * Runs the cave hub window: four tabs (cave info, zazen, retreat, life skill) each open a child
 * window inside it, and extra buttons lead to other feature windows. OpenWindow builds the cached
 * view references once, shows the window, picks the cave picture, then Init wires the buttons,
 * refreshes badges, opens the requested tab and may start a guide step. OpenChildWindow records
 * the current tab in m_CurTab, highlights its button, sets both background layers and picks a
 * detail or overview child window from the stored zazen or retreat start time. Several feature
 * buttons check a level gate, then either open their window at once or register a net handler, set
 * the loading flag, send a pull request and open the window when the reply arrives.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class WindowBig_CaveChoose : WindowBase
{
    /// <summary>
    /// Tab values 0 to 3 are also the indexes into ViewObj's TextBtnList and BtnTab, so
    /// SelectTabBtn can cast a loop index straight to ChildTab; None (-1) matches no index.
    /// </summary>
    public enum ChildTab:sbyte
    {
        None = -1,
        CaveInfo = 0,
        Zazen,
        Retreat,
        LifeSkill,
        Max,
    }
    /// <summary>
    /// Holds the UI references found by name on the view, plus two lists that give tab-indexed
    /// access to the tab buttons and their labels.
    /// </summary>
    public class ViewObj
    {
        public GameObject CaveBg;
        public GameObject Bg;
        public Button BtnCaveInfo;
        public Button BtnZazen;
        public Button BtnRetreat;
        public Button BtnLifeSkill;
        public Button BtnExit;
        public Text TextBtnCave;
        public Text TextBtnZazen;
        public Text TextBtnRetreat;
        public Text TextBtnLifeSkill;
        public Text TextCaveLv;
        public Texture Cj_dongfu_0;
        public Texture Cj_dongfu_1;
        public RawImage CaveTexture;
        public TextButton BtnEnterNimbus;
        public TextButton BtnGodhood;
        public List<Text> TextBtnList;
        public List<Button> BtnTab;
        public TextButton BtnCompensate;
        public TextButton BtnCamp;
        public TextButton BtnRebirth;
        public TextButton BtnWorldCreator;
        

        public ViewObj(UIViewBase view)
        {
            CaveBg = view.GetCommon<GameObject>("CaveBg");
            Bg  = view.GetCommon<GameObject>("Bg");
            BtnCaveInfo = view.GetCommon<Button>("BtnCaveInfo");
            BtnZazen = view.GetCommon<Button>("BtnZazen");
            BtnRetreat = view.GetCommon<Button>("BtnRetreat");
            BtnLifeSkill = view.GetCommon<Button>("BtnLifeSkill");
            BtnExit = view.GetCommon<Button>("BtnExit");
            TextBtnCave = view.GetCommon<Text>("TextBtnCave");
            TextBtnZazen = view.GetCommon<Text>("TextBtnZazen");
            TextBtnRetreat = view.GetCommon<Text>("TextBtnRetreat");
            TextBtnLifeSkill = view.GetCommon<Text>("TextBtnLifeSkill");
            TextCaveLv = view.GetCommon<Text>("TextCaveLv");
            Cj_dongfu_0 = view.GetCommon<Texture>("Cj_dongfu_0");
            Cj_dongfu_1 = view.GetCommon<Texture>("Cj_dongfu_1");
            CaveTexture = view.GetCommon<RawImage>("CaveTexture");
            BtnEnterNimbus = view.GetCommon<TextButton>("BtnEnterNimbus");
            BtnGodhood = view.GetCommon<TextButton>("BtnGodhood");
            BtnCompensate = view.GetCommon<TextButton>("BtnCompensate");
            BtnCamp = view.GetCommon<TextButton>("BtnCamp");
            BtnRebirth = view.GetCommon<TextButton>("BtnRebirth");
            BtnWorldCreator = view.GetCommon<TextButton>("BtnWorldCreator");

            // The Add order must follow the ChildTab numbering (CaveInfo, Zazen, Retreat,
            // LifeSkill), or SelectTabBtn will highlight the wrong button.
            if (TextBtnList == null)
            {
                TextBtnList = new List<Text>();
                TextBtnList.Add(TextBtnCave);
                TextBtnList.Add(TextBtnZazen);
                TextBtnList.Add(TextBtnRetreat);
                TextBtnList.Add(TextBtnLifeSkill);
            }
            
            if (BtnTab == null)
            {
                BtnTab = new List<Button>();
                BtnTab.Add(BtnCaveInfo);
                BtnTab.Add(BtnZazen);
                BtnTab.Add(BtnRetreat);
                BtnTab.Add(BtnLifeSkill);
            }
          
        }

        /// <summary>
        /// Walks the label list by index, so both lists must have at least as many entries as
        /// TextBtnList. For Retreat (2), index 2 gets the select colour and a disabled button,
        /// while indexes 0, 1 and 3 turn white and are enabled again. Passing None leaves every tab
        /// unselected.
        /// </summary>
        public void SelectTabBtn(ChildTab child)
        {
            if (TextBtnList == null)
                return;

            for (int i = 0, iMax = TextBtnList.Count; i < iMax; i++)
            {
                if ((ChildTab)i == child)
                {
                    TextBtnList[i].color = TUtility.Color_Tab_Select;
                    // Disabling the selected button keeps it from firing OpenChildWindow for the
                    // tab that is already open.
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
    /// Built on the first OpenWindow call and reused on later opens of the same window.
    /// </summary>
    private ViewObj mViewObj;
    /// <summary>
    /// None means no tab is open, which lets OpenChildWindow skip its "already on this tab" early
    /// return.
    /// </summary>
    internal ChildTab m_CurTab = ChildTab.None;

    /// <summary>
    /// LifeSkill maps to Window_Recipe; None, Max or any other value falls back to Window_CaveInfo.
    /// </summary>
    private WinName GetWinName(ChildTab t)
    {
        switch (t)
        {
            case ChildTab.CaveInfo: return WinName.Window_CaveInfo;
            case ChildTab.Zazen: return WinName.Window_Zazen;
            case ChildTab.Retreat: return WinName.Window_Retreat;
            case ChildTab.LifeSkill: return WinName.Window_Recipe;
        }
        return WinName.Window_CaveInfo;
    }

    /// <summary>
    /// The window is opened before CheckEvolute and Init, so the picture, buttons and child tab are
    /// set on a window already shown. isOrigin is passed through only to the zazen and retreat
    /// detail windows.
    /// </summary>
    public void OpenWindow(ChildTab child= ChildTab.CaveInfo,bool isOrigin = false)
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);          
        }

        OpenWin();
        CheckEvolute();
        Init(child, isOrigin);
        
    }

    public void CheckEvolute()
    {
        // If the PlayerPrefsBridge instance is null, the Cj_dongfu_0 picture is used.
        if (PlayerPrefsBridge.Instance != null && PlayerPrefsBridge.Instance.IsEvolute)
        {
            mViewObj.CaveTexture.texture = mViewObj.Cj_dongfu_1;
        }
        else
        {
            mViewObj.CaveTexture.texture = mViewObj.Cj_dongfu_0;
        }
    }

    private void Init(ChildTab child, bool isOrigin)
    {
        GamePlayer player = PlayerPrefsBridge.Instance.PlayerData;
        // CaveLevel is clamped to at least 1, so a level of 0 still looks up cave copy 1 and gives
        // a name to show.
        int CaveCopyId = Mathf.Max(1, (int)player.CaveLevel);
        Cave curCaveData = Cave.CaveFetcher.GetCaveByCopy(CaveCopyId);
        mViewObj.TextCaveLv.text = curCaveData.Name;
        // 按钮事件
        mViewObj.BtnExit.SetOnAduioClick(() => { BtnEvt_Exit(); });
        mViewObj.BtnCaveInfo.SetOnAduioClick(() => { OpenChildWindow(ChildTab.CaveInfo); });
        mViewObj.BtnZazen.SetOnAduioClick(() => { OpenChildWindow(ChildTab.Zazen); });
        mViewObj.BtnRetreat.SetOnAduioClick(() => { OpenChildWindow(ChildTab.Retreat); });
        mViewObj.BtnLifeSkill.SetOnAduioClick(() => { OpenChildWindow(ChildTab.LifeSkill); });

        mViewObj.BtnEnterNimbus.SetOnAduioClick(BtnEvt_EnterNimbusWindow);
        mViewObj.BtnGodhood.SetOnAduioClick(BtnEvt_EnterGodhood);
        mViewObj.BtnCompensate.SetOnAduioClick(BtnEvt_EnterCompensate);
        mViewObj.BtnCamp.SetOnAduioClick(BtnEvt_OpenCampPresitge);
        mViewObj.BtnRebirth.SetOnAduioClick(BtnEvt_OpenRebirth);
        mViewObj.BtnWorldCreator.SetOnAduioClick(BtnEvt_OpenWorldCreator);

        // Reset so that the OpenChildWindow call below runs even when the requested tab is the
        // same one left open from an earlier visit.
        m_CurTab = ChildTab.None;
        // Badges are refreshed before the child tab opens; opening LifeSkill can call FreshBadge
        // again through the guide status callback.
        FreshBadge();

        OpenChildWindow(child,isOrigin);

        //引导
        if (!Window_Guide.IsStepFinished((int)GuideStepNum._14) && PlayerPrefsBridge.Instance.PlayerData.CanRetreat())
        {
            // Guide step 14 points at the retreat button only while that step is unfinished and
            // the player can retreat; its callback opens the retreat tab.
            Window_Guide.CheckGuide((int)GuideStepNum._14, mViewObj.BtnRetreat.transform, mViewObj.BtnRetreat, ()=>
            {
                OpenChildWindow(ChildTab.Retreat);
            }, 0);
        }
        else if (!Window_Guide.IsStepFinished((int)GuideStepNum._20)
          && !Window_Guide.IsStepFinished((int)GuideStepNum._23)
          && Window_Guide.IsStepFinished((int)GuideStepNum._19)
          && !UIRootMgr.Instance.IsAnyWindowInOpen(new WinName[] { WinName.Window_RetreatResult, WinName.Window_Retreat, WinName.Window_RetreatDetial })
          && (int)PlayerPrefsBridge.Instance.PlayerData.Level >= 11)
        {
            // Guide step 20 runs only when step 19 is done, steps 20 and 23 are not, no
            // retreat-related window is open and the player level is 11 or more; it leads to the
            // zazen tab.
            Window_Guide.CheckGuide((int)GuideStepNum._20, mViewObj.BtnZazen.transform, mViewObj.BtnZazen, () =>
            {
                OpenChildWindow(ChildTab.Zazen);
            }, 0);
        }
    }

    /// <summary>
    /// Each block clears a tab's badge first and then sets it again only if its condition holds, so
    /// calling this again brings the badges up to date. It also registers listeners for
    /// ProductFinish and LevelUp on every call.
    /// </summary>
    public override void FreshBadge()
    {
        base.FreshBadge();
        //生活
        BadgeTips.SetBadgeViewFalse(mViewObj.BtnLifeSkill.transform);
        AppEvtMgr.Instance.Register(new EvtItemData(EvtType.ProductFinish, string.Empty), EvtListenerType.ProductFinish, (object o) =>
        {
            // A finished product lights the life skill badge later, even after the clear above.
            BadgeTips.SetBadgeView(mViewObj.BtnLifeSkill.transform);
        }, true);

        if(GuideMgr.Instance.GetUIStatus(GuidePointUI.Cave_AuxSkillTab) == BadgeStatus.ShowBadge)
        {
            BadgeTips.SetBadgeView(mViewObj.BtnLifeSkill.transform);
        }

        //打坐
        BadgeTips.SetBadgeViewFalse(mViewObj.BtnZazen.transform);
        // A sit start time of 0 means no zazen session is stored, so the badge invites the player
        // to start one.
        if (PlayerPrefsBridge.Instance.GetCurSitStartTime() == 0)
        {
            BadgeTips.SetBadgeView(mViewObj.BtnZazen.transform);
        }
        //洞府升级
        BadgeTips.SetBadgeViewFalse(mViewObj.BtnCaveInfo.transform);
        if (PlayerPrefsBridge.Instance.GetCaveCanLevelUp())
        {
            BadgeTips.SetBadgeView(mViewObj.BtnCaveInfo.transform);
        }
        //闭关
        BadgeTips.SetBadgeViewFalse(mViewObj.BtnRetreat.transform);
        if (PlayerPrefsBridge.Instance.RetreatFinish())
        {
            BadgeTips.SetBadgeView(mViewObj.BtnRetreat.transform);
        }

        // Sets the retreat badge but never clears it, so it adds to the RetreatFinish check above.
        // It runs once now with the current level and again on each LevelUp event.
        Action<object> freshRetreat = (e) =>
        {
            if (PlayerPrefsBridge.Instance.PlayerData.CanRetreat())
            {
                BadgeTips.SetBadgeView(mViewObj.BtnRetreat.transform);
            }
        };
        freshRetreat(PlayerPrefsBridge.Instance.PlayerData.Level);
        AppEvtMgr.Instance.Register(new EvtItemData(EvtType.LevelUp, string.Empty), EvtListenerType.CanRetreat, freshRetreat, true);

        //神位挑战
        BadgeTips.SetBadgeViewFalse(mViewObj.BtnGodhood.transform);
        if (PlayerPrefsBridge.Instance.GodhoodAccessor.IsGodChallenge)
        {
            // An open god challenge also marks the cave info tab. It runs after that tab's badge
            // was cleared, so the mark stays.
            BadgeTips.SetBadgeView(mViewObj.BtnCaveInfo.transform);
            BadgeTips.SetBadgeView(mViewObj.BtnGodhood.transform);
        }
    }

    /// <summary>
    /// active shows or hides the cave scene layer and activeBg shows or hides the plain background
    /// layer.
    /// </summary>
    public void SetCaveBg(bool active, bool activeBg = true)
    {
        mViewObj.CaveBg.SetActive(active);
        mViewObj.Bg.SetActive(activeBg);
    }
    public void OpenChildWindow(ChildTab toTab, bool isOrigin = false)
    {
        // Asking for the tab that is already open does nothing, unless the current tab is None.
        if (m_CurTab != ChildTab.None&&m_CurTab == toTab)
            return;
        m_CurTab = toTab;

        mViewObj.SelectTabBtn(toTab);

        // Default backgrounds: the cave scene for every tab except LifeSkill. Each case below then
        // sets both layers for its own child window.
        SetCaveBg(m_CurTab != ChildTab.LifeSkill, true);
        switch (toTab)
        {
            case ChildTab.CaveInfo:
                SetCaveBg(true, true);
                this.OpenChildTabWindow<Window_CaveInfo>(WinName.Window_CaveInfo).OpenWindow();
                break;
            case ChildTab.Zazen:
                // The session still runs while start time + max_zazen_time is later than now. For
                // example, start 1000, max 500 and now 1200 gives 300 > 0, so the detail window
                // opens with both backgrounds hidden. With a start time of 0 the sum is just
                // max_zazen_time, so the detail window shows only if now is smaller than that.
                if (PlayerPrefsBridge.Instance.GetCurSitStartTime() + GameConstUtils.max_zazen_time - AppTimer.CurTimeStampMsSecond > 0)
                {
                    SetCaveBg(false, false);
                    this.OpenChildTabWindow<Window_ZazenDetial>(WinName.Window_ZazenDetial).OpenWindow(isOrigin);
                }
                else
                {
                    SetCaveBg(true, true);
                    this.OpenChildTabWindow<Window_Zazen>(WinName.Window_Zazen).OpenWindow();
                }
                break;
            case ChildTab.Retreat:
                // A positive retreat start time means a retreat is under way, so its detail window
                // replaces the choice window.
                if (PlayerPrefsBridge.Instance.GetCurRetreatStartTime() > 0)
                {
                    SetCaveBg(false, false);
                    this.OpenChildTabWindow<Window_RetreatDetial>(WinName.Window_RetreatDetial).OpenWindow(isOrigin);
                }
                else
                {
                    SetCaveBg(true, true);
                    this.OpenChildTabWindow<Window_Retreat>(WinName.Window_Retreat).OpenWindow();
                }
                break;
            case ChildTab.LifeSkill:
                SetCaveBg(false, true);
                // Opening the life skill tab sets the guide status for this tab back to Normal and
                // refreshes badges in the callback, which removes the guide's badge on this
                // button.
                GuideMgr.Instance.SetUIStatus(GuidePointUI.Cave_AuxSkillTab, BadgeStatus.Normal, () => { FreshBadge(); });
                this.OpenChildTabWindow<Window_Recipe>(WinName.Window_Recipe).OpenWindow();
                break;
            default:
                break;
        }
    }

    public void BtnEvt_Exit()
    {
        CloseWindow();
    }

    /// <summary>
    /// Only forwards to the base close with the same action type.
    /// </summary>
    public override void CloseWindow(CloseActionType actionType = CloseActionType.None)
    {
        base.CloseWindow(actionType);
    }

    private void BtnEvt_EnterNimbusWindow()
    {
        // Opens the nimbus window with CloseAll, unlike the compensate and vice rein windows,
        // which use None.
        UIRootMgr.Instance.OpenWindow<Window_Nimbus>(WinName.Window_Nimbus, CloseUIEvent.CloseAll).OpenWindow();
    }

    private void BtnEvt_EnterGodhood()
    {
        // The level gate shows the stage name for the needed level and stops; no request is sent.
        if ((int)PlayerPrefsBridge.Instance.PlayerData.Level < GameConstUtils.module_godhood)
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk(string.Format("神位挑战{0}开放", HeroLevelUp.GetStateName(GameConstUtils.module_godhood)));
            return;
        }

        GodhoodAccessor godhoodAccessor = PlayerPrefsBridge.Instance.GodhoodAccessor;
        int illPos = PlayerPrefsBridge.Instance.PlayerData.Godhood;

        // First visit: pull the full godhood info. Later visits pull only the counts, and only
        // when the player holds a position (illPos > 0) and NextGetNumsTime has passed; otherwise
        // the window opens from cached data.
        if (!PlayerPrefsBridge.Instance.GodhoodAccessor.IsGodhoodInit)
        {
            // The loading flag set here is cleared by the matching S2C handler when the reply
            // arrives.
            UIRootMgr.Instance.IsLoading = true;
            GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullGodhoodInfo, S2C_PullGodhoodInfo);
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullGodhoodInfo(illPos));
        }
        else if (illPos > 0 && AppTimer.CurTimeStampMsSecond > godhoodAccessor.NextGetNumsTime)
        {
            UIRootMgr.Instance.IsLoading = true;
            GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullInfo, S2C_PullGodhoodNums);
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullInfo(PullInfoType.GodhoodNums, illPos));
        }
        else
        {
            UIRootMgr.Instance.OpenWindow<Window_Godhood>(WinName.Window_Godhood, CloseUIEvent.CloseAll).OpenWindow();
        }
    }

    private void BtnEvt_EnterCompensate()
    {
        // A vice rein character is blocked before the level check.
        if (PlayerPrefsBridge.Instance.IsViceRein)
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("转世分神无法使用该功能");
            return;
        }
        if ((int)PlayerPrefsBridge.Instance.PlayerData.Level < GameConstUtils.module_compensate)
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk(string.Format("至尊传道{0}开放", HeroLevelUp.GetStateName(GameConstUtils.module_compensate)));
            return;
        }
        CompensateAccessor compensateAccessor = PlayerPrefsBridge.Instance.CompensateAccessor;
        //拉取
        if (!compensateAccessor.IsInit)
        {
            RegisterNetCodeHandler(NetCode_S.PullInfo, S2C_GetCompensate);
            UIRootMgr.Instance.IsLoading = true;
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullInfo(PullInfoType.RaceChampionMsg, 1));//init_pull
        }
        else if (compensateAccessor.NextRefreshTime < AppTimer.CurTimeStampMsSecond)
        {
            RegisterNetCodeHandler(NetCode_S.PullInfo, S2C_GetCompensate);
            UIRootMgr.Instance.IsLoading = true;
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullInfo(PullInfoType.RaceChampionMsg, 0));// Refresh
        }
        else
        {
            // A champion sect of 0 means no champion yet, so the cached path shows a message
            // instead of an empty window.
            if ((int)PlayerPrefsBridge.Instance.CompensateAccessor.ChampionPlayer.Sect == 0)
            {
                UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("当前未产生至尊");
                return;
            }
            UIRootMgr.Instance.OpenWindow<WindowBig_Compensate>(WinName.WindowBig_Compensate, CloseUIEvent.None).OpenWindow();
        }
    }

    /// <summary>
    /// Reads nothing from the stream; it clears loading, checks the champion sect in the accessor
    /// and then opens the window or shows a message.
    /// </summary>
    private void S2C_GetCompensate(BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        if ((int)PlayerPrefsBridge.Instance.CompensateAccessor.ChampionPlayer.Sect == 0)
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("精英争霸赛至尊暂未产生");
            return;
        }
        UIRootMgr.Instance.OpenWindow<WindowBig_Compensate>(WinName.WindowBig_Compensate, CloseUIEvent.None).OpenWindow();

    }

    private void S2C_PullGodhoodNums(BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        // The PullInfo handler is removed after the reply, so later PullInfo replies do not reopen
        // the godhood window.
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullInfo, null);
        UIRootMgr.Instance.OpenWindow<Window_Godhood>(WinName.Window_Godhood, CloseUIEvent.CloseAll).OpenWindow();
    }

    private void S2C_PullGodhoodInfo(BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        // The PullGodhoodInfo handler is removed in the same way once the reply is handled.
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullGodhoodInfo, null);
        UIRootMgr.Instance.OpenWindow<Window_Godhood>(WinName.Window_Godhood, CloseUIEvent.CloseAll).OpenWindow();
    }

    private void BtnEvt_OpenCampPresitge()
    {
        if((int)PlayerPrefsBridge.Instance.PlayerData.Level < GameConstUtils.module_camp_prestige)
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk(string.Format("阵营声望{0}开放", HeroLevelUp.GetStateName(GameConstUtils.module_camp_prestige)));
            return;
        }
        UIRootMgr.Instance.OpenWindow<Window_CampPrestige>(WinName.Window_CampPrestige, CloseUIEvent.CloseAll).OpenWindow();
    }

    private void BtnEvt_OpenRebirth()
    {
        // A vice rein character goes straight to the vice rein window with no level gate; other
        // characters are checked against the rebirth level.
        if(PlayerPrefsBridge.Instance.IsViceRein)
        {
            UIRootMgr.Instance.OpenWindow<Window_ViceRein>(WinName.Window_ViceRein, CloseUIEvent.None).OpenWindow();
        }
        else
        {
            if ((int)PlayerPrefsBridge.Instance.PlayerData.Level < GameConstUtils.module_rein_rebirth)
            {
                UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk(string.Format("轮回转世{0}开放", HeroLevelUp.GetStateName(GameConstUtils.module_rein_rebirth)));
                return;
            }

            ReinAccessor reinAccessor = PlayerPrefsBridge.Instance.ReinAccessor;
            // Until the rein info is loaded, the window opens only from the reply handler, which
            // also clears the loading flag.
            if (!reinAccessor.IsInit)
            {
                RegisterNetCodeHandler(NetCode_S.PullReinInfo, (BinaryReader ios) =>
                {
                    UIRootMgr.Instance.IsLoading = false;
                    UIRootMgr.Instance.OpenWindow<WindowBig_Rein>(WinName.WindowBig_Rein, CloseUIEvent.CloseAll).OpenWindow();
                });
                UIRootMgr.Instance.IsLoading = true;
                GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullReinInfo());
            }
            else
            {
                UIRootMgr.Instance.OpenWindow<WindowBig_Rein>(WinName.WindowBig_Rein, CloseUIEvent.CloseAll).OpenWindow();
            }
        }
    }

    private void BtnEvt_OpenWorldCreator()
    {
        int OpenLevel = GameConstUtils.world_creator_open_level;
        // This returns only when the level is too low and ShowStatus returns true; if ShowStatus
        // returns false, the code goes on to open the world creator even below the level.
        if ((int)PlayerPrefsBridge.Instance.PlayerData.Level < OpenLevel
            && UIRootMgr.Instance.MessageBox.ShowStatus(string.Format("开天圣域{0}开放", HeroLevelUp.GetStateName(OpenLevel)), null))
        {
            return;
        }

        if (!PlayerPrefsBridge.Instance.WorldCreatorAccessor.IsInit)
        {
            // The reply is parsed here; if the packet marks a first open, a full-screen dialog
            // opens on top of the world creator window.
            RegisterNetCodeHandler(NetCode_S.PullWorldCreator, (BinaryReader ios) =>
            {
                UIRootMgr.Instance.IsLoading = false;
                var packet = MessageBridge.Instance.S2C_PullWorldCreator(ios);
                UIRootMgr.Instance.OpenWindow<WindowBig_WorldCreator>(WinName.WindowBig_WorldCreator, CloseUIEvent.CloseAll).OpenWindow();
                if (packet.IsFirstOpen)
                {
                    UIRootMgr.Instance.OpenWindow<Window_FullScreenDialog>(WinName.Window_FullScreenDialog, CloseUIEvent.None).OpenWindow(Window_FullScreenDialog.DialogType.EnterWorldCreator);
                }
            });
            UIRootMgr.Instance.IsLoading = true;
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullWorldCreator(true));
        }
        else
        {
            UIRootMgr.Instance.OpenWindow<WindowBig_WorldCreator>(WinName.WindowBig_WorldCreator, CloseUIEvent.CloseAll).OpenWindow();
        }
    }
}
