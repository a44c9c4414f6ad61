/*
 * Runs the sect screen. It has a top tab row (Sect, Ally, ZhongLi), and the selected tab opens a
 * child tab window; under Ally, a second row of four sub-tabs opens the soul, formation, child and
 * child travel views. OpenWindow builds the ViewObj widget wrapper once, opens the window,
 * switches to the sect music, binds the top buttons, lands on the Sect tab and then refreshes
 * badges. When the child or child travel data has not been loaded yet, the code sets the global
 * loading flag, registers a PullInfo reply handler and sends a request; the handler clears
 * loading, unregisters itself and opens the view. Closing restores the main background music.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;


public class WindowBig_Sect : WindowBase
{
    /// <summary>
    /// Sub-tabs under Ally. SelectAllyTabBtn casts list indices to this enum, so Soul through
    /// ChilTravel must keep the same order as BtnAllyTabList (indices 0 to 3).
    /// </summary>
    public enum AllyTab
    {
        Soul,
        Formation,
        Child,
        ChilTravel,
        Max
    }

    /// <summary>
    /// Top-level tabs. Sect, Ally and ZhongLi (0 to 2) are matched by position against TextBtnList
    /// and BtnTabList, so reordering members means reordering those lists.
    /// </summary>
    public enum ChildTab
    {
        Sect,
        Ally,
        ZhongLi,
        Max
    }


    public class ViewObj
    {
        public Transform    Root;
        public Button BtnExit;

        public Button BtnSect;
        public Button BtnAlly;

        public Text   TextBtnSect;
        public Text   TextBtnAlly;


        public GameObject BtnTabAlly;
        public TextButton        BtnSoul;
        public TextButton        BtnFormation;
        public TextButton        BtnChild;
        public TextButton        BtnChildTravel;
        public TextButton        BtnZhongLi;

        /// <summary>
        /// Parallel lists indexed by ChildTab: entry i of TextBtnList labels entry i of BtnTabList.
        /// BtnZhongLi supplies both its own button and its TextBtn label.
        /// </summary>
        public List<Text>   TextBtnList;
        public List<Button> BtnTabList;
        public List<TextButton> BtnAllyTabList;

         

        public ViewObj(UIViewBase view)
        {
            Root = view.GetCommon<Transform>("Root");
            BtnExit = view.GetCommon<Button>("BtnExit");
            BtnSect = view.GetCommon<Button>("BtnSect");
            BtnAlly = view.GetCommon<Button>("BtnAlly");
            TextBtnSect = view.GetCommon<Text>("TextBtnSect");
            TextBtnAlly = view.GetCommon<Text>("TextBtnAlly");
            BtnTabAlly = view.GetCommon<GameObject>("BtnTabAlly");
            BtnSoul = view.GetCommon<TextButton>("BtnSoul");
            BtnFormation = view.GetCommon<TextButton>("BtnFormation");
            BtnChild = view.GetCommon<TextButton>("BtnChild");
            BtnChildTravel = view.GetCommon<TextButton>("BtnChildTravel");
            BtnZhongLi = view.GetCommon<TextButton>("BtnZhongLi");
            if (TextBtnList == null)
            {
                TextBtnList = new List<Text>();
                TextBtnList.Add(TextBtnSect);
                TextBtnList.Add(TextBtnAlly);
                TextBtnList.Add(BtnZhongLi.TextBtn);
            }

            if (BtnTabList == null)
            {
                BtnTabList = new List<Button>();
                BtnTabList.Add(BtnSect);
                BtnTabList.Add(BtnAlly);
                BtnTabList.Add(BtnZhongLi);
            }

            if (BtnAllyTabList == null)
            {
                BtnAllyTabList = new List<TextButton>();
                BtnAllyTabList.Add(BtnSoul);
                BtnAllyTabList.Add(BtnFormation);
                BtnAllyTabList.Add(BtnChild);
                BtnAllyTabList.Add(BtnChildTravel);
            }
        }

        /// <summary>
        /// Highlights the chosen top tab and disables its button so it can't be clicked again;
        /// every other tab gets white text and an enabled button. Example: ZhongLi (2) colors index
        /// 2 with Color_Tab_Select and re-enables indices 0 and 1. The loop bound comes from
        /// TextBtnList, so BtnTabList must be at least as long.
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

        /// <summary>
        /// Same scheme for the Ally sub-tab row, coloring each TextButton's own TextBtn label and
        /// toggling the TextButton component itself.
        /// </summary>
        public void SelectAllyTabBtn(AllyTab child)
        {
            if (BtnAllyTabList == null) return;

            for (int i = 0, iMax = BtnAllyTabList.Count; i < iMax; i++)
            {
                if (child == (AllyTab)i)
                {
                    BtnAllyTabList[i].TextBtn.color = TUtility.Color_Tab_Select;
                    BtnAllyTabList[i].enabled = false;
                }
                else
                {
                    BtnAllyTabList[i].TextBtn.color = Color.white;
                    BtnAllyTabList[i].enabled = true;
                }
            }
        }
    }

    private ViewObj    mViewObj;
    private ChildTab mCurTab;//当前主tab
    private AllyTab mCurAllyTab; //当前盟子级Tab

    public WindowBig_Sect()
     {
     }


    /// <summary>
    /// Order matters: the wrapper must exist before Init and FreshBadge dereference it, and the
    /// sect music is set before Init opens the Sect tab. The wrapper is built only on the first
    /// open and reused afterwards.
    /// </summary>
    public void OpenWindow()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }

        OpenWin();

        AudioMgr.Instance.SwitchBgAudio(BgName.AudioBg_Sect);

        Init();
        FreshBadge();
    }

    /// <summary>
    /// Click handlers are rebound on every open. The Ally handler refuses when the player level is
    /// below GameConstUtils.module_format, showing an OK-only box with the required state name and
    /// leaving the current tab as it was.
    /// </summary>
    private void Init()
    {
        UIExtend.SetOnAduioClick(mViewObj.BtnExit, () => { CloseWindow(); });

        UIExtend.SetOnAduioClick(mViewObj.BtnSect, () => { OpenChildWindow(ChildTab.Sect); });
        UIExtend.SetOnAduioClick(mViewObj.BtnZhongLi, () => { OpenChildWindow(ChildTab.ZhongLi); });
        UIExtend.SetOnAduioClick(mViewObj.BtnAlly, () => {
            if (PlayerPrefsBridge.Instance.PlayerData.Level < GameConstUtils.module_format)
            {
                UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk(string.Format("仙盟{0}开放，不限制宗门", HeroLevelUp.GetStateName(GameConstUtils.module_format)), Color.black);
                return;
            }
            OpenChildWindow(ChildTab.Ally); 
            });

        OpenChildWindow(ChildTab.Sect); //填充主 Tab
    }

    /// <summary>
    /// Both badges are cleared, then shown together at offset (-15, -25) in either case: a new
    /// child message while travel info hasn't been pulled yet, or a finished child level-up or
    /// travel. If either button is missing from the view, all badge work is skipped.
    /// </summary>
    public override void FreshBadge()
     {
         base.FreshBadge();
        if(mViewObj.BtnAlly != null && mViewObj.BtnChildTravel != null)
        {
            BadgeTips.SetBadgeViewFalse(mViewObj.BtnAlly.transform);
            BadgeTips.SetBadgeViewFalse(mViewObj.BtnChildTravel.transform);

            ChildAccessor childAccessor = PlayerPrefsBridge.Instance.ChildAccessor;
            if (childAccessor.IsTravelInfoInit == false && childAccessor.IsChildNewMsg)
            {
                BadgeTips.SetBadgeView(mViewObj.BtnAlly.transform, -15, -25);
                BadgeTips.SetBadgeView(mViewObj.BtnChildTravel.transform, -15, -25);
            }
            else if (childAccessor.IsChildLevelUpFinish || childAccessor.IsChildTravelFinish)
            {
                BadgeTips.SetBadgeView(mViewObj.BtnAlly.transform, -15, -25);
                BadgeTips.SetBadgeView(mViewObj.BtnChildTravel.transform, -15, -25);
            }
        }
     }

    /// <summary>
    /// Highlights the tab and hides the Ally sub-tab row for any other tab. It then opens the
    /// matching child tab window and records the tab in mCurTab.
    /// </summary>
    public void OpenChildWindow(ChildTab child)
    {
        mViewObj.SelectTabBtn(child);

        if (child != ChildTab.Ally)
        {
            mViewObj.BtnTabAlly.SetActive(false);
        }

        switch (child)
        {
            //如果没有宗门就跳到宗门面板；有宗门就跳原来的
            case ChildTab.Sect:
                {
                    if (PlayerPrefsBridge.Instance.PlayerData.MySect == Sect.SectType.None)
                    {
                        OpenChildTabWindow<Window_SectList>(WinName.Window_SectList).OpenWindow();
                    }
                    else
                    {
                        // A null result from GetSectByCopy opens no map, but the highlight and
                        // mCurTab still change.
                        Sect.SectType sectType = PlayerPrefsBridge.Instance.PlayerData.MySect;
                        Sect sect = Sect.SectFetcher.GetSectByCopy(sectType);
                        if (sect != null)
                            OpenChildTabWindow<Window_SectMap>(WinName.Window_SectMap).OpenWindow(sect.LimitMap, sectType);
                    }
                }
                break;
            case ChildTab.Ally:
                InitAlly();
                break;
            case ChildTab.ZhongLi:
                // Opens the ZhongLi sect's FreeMap whatever MySect is, and only when the fetch
                // returns a sect.
                Sect sectZhongLi = Sect.SectFetcher.GetSectByCopy(Sect.SectType.ZhongLi);
                if (sectZhongLi != null)
                    OpenChildTabWindow<Window_SectMap>(WinName.Window_SectMap).OpenWindow(sectZhongLi.FreeMap , Sect.SectType.ZhongLi);
                break;

            default:
                break;
        }

        mCurTab = child;
    }


    /// <summary>
    /// Entering Ally always starts on the Soul sub-tab, not on the one last stored in mCurAllyTab.
    /// </summary>
    private void InitAlly()
    {
        OpenAllTabWindow(AllyTab.Soul); //填充盟子   Tab
    }


    /// <summary>
    /// Highlights the sub-tab and opens its view through OpenAlly. mCurAllyTab is set right away,
    /// even while Child data is still being pulled.
    /// </summary>
    private void OpenAllTabWindow(AllyTab toTab)
    {
        mViewObj.SelectAllyTabBtn(toTab);

        switch (toTab)
        {
            case AllyTab.Child:
                ChildDevelopAccessor childDevelopAccessor = PlayerPrefsBridge.Instance.ChildDevelopAccessor;
                if (!childDevelopAccessor.IsInit)
                {
                    // Child develop data is missing, so loading is shown and the child view opens
                    // only later, from S2C_PullInfo.
                    UIRootMgr.Instance.IsLoading = true;
                    PartnerAccessor partnerAccesser = PlayerPrefsBridge.Instance.PartnerAccessor;
                    GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullInfo, S2C_PullInfo);
                    GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullInfo(PullInfoType.ChildDevelopInfo, partnerAccesser.IsInit ? 0 : 1)); //如果伙伴信息没有请求过，就请求伙伴信息
                }
                else OpenAlly(AllyTab.Child);
                break;
            case AllyTab.Soul:
                OpenAlly(AllyTab.Soul);
                break;
            case AllyTab.Formation:
                OpenAlly(AllyTab.Formation);
                break;
            case AllyTab.ChilTravel:
                OpenAlly(AllyTab.ChilTravel);
                break;
            default:
                break;
        }
        mCurAllyTab = toTab;
    }

    /// <summary>
    /// Reply to the child develop request. It clears loading, parses the reply through
    /// MessageBridge and unregisters itself so that later PullInfo replies don't reopen the child
    /// view; then it opens the view.
    /// </summary>
    private void S2C_PullInfo(BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        NetPacket.S2C_PullInfo packet = MessageBridge.Instance.S2C_PullInfo(ios);        
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullInfo, null);
        OpenAlly(AllyTab.Child);
    }

    /// <summary>
    /// Shows the sub-tab row and rebinds its four click handlers each time, then opens the view for
    /// toTab. ChilTravel repeats the pull-then-open pattern when travel info isn't initialised,
    /// with S2C_PullChildTravelInfo as the reply handler.
    /// </summary>
    private void OpenAlly(AllyTab toTab)
    {
        mViewObj.BtnTabAlly.SetActive(true);
        UIExtend.SetOnAduioClick(mViewObj.BtnSoul, () => { OpenAllTabWindow(AllyTab.Soul); });
        UIExtend.SetOnAduioClick(mViewObj.BtnFormation, () => { OpenAllTabWindow(AllyTab.Formation); });
        UIExtend.SetOnAduioClick(mViewObj.BtnChild, () => { OpenAllTabWindow(AllyTab.Child); });
        UIExtend.SetOnAduioClick(mViewObj.BtnChildTravel, () => { OpenAllTabWindow(AllyTab.ChilTravel); });
        if (toTab == AllyTab.Child)
        {
            OpenChildTabWindow<Window_Child>(WinName.Window_Child).OpenWindow(); //打开弟子界面
        }
        else if (toTab == AllyTab.Soul)
        {
            OpenChildTabWindow<Window_Soul>(WinName.Window_Soul).OpenWindow();
        }
        else if (toTab == AllyTab.Formation)
        {
            OpenChildTabWindow<Window_Format>(WinName.Window_Format).OpenWindow();
        }
        else if (toTab == AllyTab.ChilTravel)
        {
            ChildAccessor childAccessor = PlayerPrefsBridge.Instance.ChildAccessor;
            if (!childAccessor.IsTravelInfoInit)
            {
                UIRootMgr.Instance.IsLoading = true;
                GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullInfo, S2C_PullChildTravelInfo);
                GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullInfo(PullInfoType.ChildTravelInfo, 0));
            }
            else OpenChildTabWindow<Window_ChildTravel>(WinName.Window_ChildTravel).OpenWindow();
        }
    }

    /// <summary>
    /// Opens the child view directly, without touching the tab highlights, mCurTab or mCurAllyTab.
    /// </summary>
    public void OpenChildWindow()
    {
        OpenChildTabWindow<Window_Child>(WinName.Window_Child).OpenWindow(); //打开弟子界面
    }

    /// <summary>
    /// Travel info reply: same steps as S2C_PullInfo, but it ends by opening the child travel view.
    /// </summary>
    private void S2C_PullChildTravelInfo(BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        NetPacket.S2C_PullInfo packet = MessageBridge.Instance.S2C_PullInfo(ios);
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullInfo, null);
        OpenChildTabWindow<Window_ChildTravel>(WinName.Window_ChildTravel).OpenWindow();
    }

    public void OpenChildInfoWindow(int childIdx)
    {
        OpenChildTabWindow<Window_ChildInfo>(WinName.Window_ChildInfo).OpenWindow(childIdx); //打开弟子界面
    }

    /// <summary>
    /// Restores the main background music before closing; the audio switch is skipped when no
    /// AudioMgr instance exists.
    /// </summary>
    public override void CloseWindow(CloseActionType actionType = CloseActionType.None)
    {
        if (AudioMgr.Instance != null)
            AudioMgr.Instance.SwitchBgAudio(BgName.AudioBg_Main);
        base.CloseWindow(actionType);
    }
}
