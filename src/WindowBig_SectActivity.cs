/*
 * Runs a two-tab sect activity popup. OpenWindow builds the widget wrapper once, binds the tab
 * buttons and the mask (which closes with OpenHide), resets the current tab to None and opens the
 * notice tab. A tab switch opens the matching child window first and only then moves the highlight
 * and CurTab, so a blocked switch leaves the previous tab selected.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class WindowBig_SectActivity : WindowBase {

    /// <summary>
    /// None (-1) marks no tab; SectNotice (0) and SectBattle (1) double as indices into TextBtnList
    /// and BtnTab.
    /// </summary>
    public enum ChildTab : sbyte
    {
        None = -1,
        SectNotice,
        SectBattle
    }

    public class ViewObj
    {
        public Button   BtnMask;

        public Button  BtnNotice;
        public Button  BtnSectBattle;

        public Text    TextBtnNotice;
        public Text    TextBtnSectBattle;

        public List<Text> TextBtnList;
        public List<Button> BtnTab;

        public ViewObj(UIViewBase view)
        {
            if (BtnMask != null) return;
            BtnMask = view.GetCommon<Button>("BtnMask");
            BtnNotice = view.GetCommon<Button>("BtnNotice");
            BtnSectBattle = view.GetCommon<Button>("BtnSectBattle");

            TextBtnNotice = view.GetCommon<Text>("TextBtnNotice");
            TextBtnSectBattle = view.GetCommon<Text>("TextBtnSectBattle");

            TextBtnList = new List<Text>();
            TextBtnList.Add(TextBtnNotice);
            TextBtnList.Add(TextBtnSectBattle);

            BtnTab = new List<Button>();
            BtnTab.Add(BtnNotice);
            BtnTab.Add(BtnSectBattle);
        }

        /// <summary>
        /// Colors the selected label and disables its button; all the others go back to white and
        /// enabled.
        /// </summary>
        public void SelectTabBtn(ChildTab child)
        {
            if (TextBtnList == null) return;

            for (int i = 0, iMax = TextBtnList.Count; i < iMax; i++)
            {
                if (child == (ChildTab)i)
                {
                    TextBtnList[i].color = TUtility.Color_Tab_Select;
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

    private ViewObj mViewObj;
    private ChildTab CurTab;

    public void OpenWindow()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }

        OpenWin();

        // Reset so that the same-tab guard in OpenChildWindow doesn't skip the initial notice tab
        // when the window is reopened.
        CurTab = ChildTab.None;

        UIExtend.SetOnAduioClick(mViewObj.BtnNotice, () => { OpenChildWindow(ChildTab.SectNotice); });

        UIExtend.SetOnAduioClick(mViewObj.BtnSectBattle, () => { OpenChildWindow(ChildTab.SectBattle); });

        UIExtend.SetOnClick(mViewObj.BtnMask, () => { CloseWindow(CloseActionType.OpenHide); });
        OpenChildWindow(ChildTab.SectNotice);
    }

    private void OpenChildWindow(ChildTab toTab)
    {
        if (CurTab != ChildTab.None && CurTab == toTab) return;
        switch (toTab)
        {
            case ChildTab.SectNotice:
                OpenChildTabWindow<Window_SectNotice>(WinName.Window_SectNotice).OpenWindow();
                break;

            case ChildTab.SectBattle:
                // Below GameConstUtils.module_pvp_res_map, a status message names the required
                // state. When ShowStatus returns true, the switch stops before the highlight and
                // CurTab change; otherwise the battle view opens anyway.
                if (PlayerPrefsBridge.Instance.PlayerData.Level < GameConstUtils.module_pvp_res_map)
                {
                    if (UIRootMgr.Instance.MessageBox.ShowStatus(string.Format("{0}开放", HeroLevelUp.GetStateName(GameConstUtils.module_pvp_res_map))))
                        return;
                }
                OpenChildTabWindow<Window_PVPResMapInfo>(WinName.Window_PVPResMapInfo).OpenWindow();
                break;
            default:
                break;
        }

        mViewObj.SelectTabBtn(toTab);
        CurTab = toTab;
    }

    public override void CloseWindow(CloseActionType actionType = CloseActionType.None)
    {
        base.CloseWindow(actionType);
    }
}
