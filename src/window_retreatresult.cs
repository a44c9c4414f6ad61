/*
 * Shows the outcome of a realm-advancement attempt, either a failure panel or a success panel with
 * per-stat gains and newly unlocked features. OpenWindow builds a ViewObj once from the window's
 * view, opens the window, then Init fills whichever panel applies and wires its button to
 * CloseWin. Stat gains are the difference between the level table rows for the player's current
 * level and the level below it. CloseWin may hand closing over to the tutorial step 19 flow, or
 * close directly and chain a full-screen dialog when a success lands exactly on the fairy map
 * level.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class Window_RetreatResult : WindowBase {
    private ViewObj mViewObj;
    /// <summary>
    /// Kept from Init so that CloseWin can chain the fairy map dialog only after a successful
    /// attempt.
    /// </summary>
    private bool mSuccess = false;

    public Window_RetreatResult() {
    }

    /// <summary>
    /// The ViewObj is built on the first open and reused on later opens, so widget lookups happen
    /// once per window instance; OpenWin runs before Init fills the panels.
    /// </summary>
    public void OpenWindow(bool sucess, bool playeAudio) {
        if (mViewObj == null) {
            mViewObj = new ViewObj(mViewBase);
        }

        this.OpenWin();
        Init(sucess, playeAudio);
    }

    private void Init(bool sucess, bool playAudio) {
        mSuccess = sucess;
        // Both panels are set on every call, so a window reopened with the other result never
        // shows the stale panel.
        mViewObj.PanelFail.SetActive(!sucess);
        mViewObj.PanelSucess.SetActive(sucess);

        if (playAudio) {
            AudioMgr.Instance.PlayLongAudio((sucess ? AudioName.Audio_LevelUp : AudioName.Audio_BattleLose));
        }

        // Failure shows a fixed message, binds only BtnFailOk, and returns before any level or
        // stat lookup.
        if (!sucess) {
            mViewObj.TextFailMsg.text = "境界提升失败";
            UIExtend.SetOnAduioClick(mViewObj.BtnFailOk, CloseWin);
            return;
        }
        // Assumes the player's level has already been raised, since the gain is computed from
        // playerLv minus one up to playerLv.
        int playerLv = (int)PlayerPrefsBridge.Instance.PlayerData.Level;

        mViewObj.PanelSucess.SetActive(true);
        mViewObj.TextReslt.text = String.Format("提升至{0}", HeroLevelUp.GetStateName(playerLv));
        UIExtend.SetOnAduioClick(mViewObj.BtnOk, CloseWin);
        HeroLevelUp oldLevel = HeroLevelUp.LevelUpFetcher.GetLevelUpByCopy(playerLv - 1);
        HeroLevelUp newLevel = HeroLevelUp.LevelUpFetcher.GetLevelUpByCopy(playerLv);

        // Each line shows only the increase; for example, Attack of 120 at the old level and 150
        // at the new one displays +30.
        mViewObj.TextAtk.text = String.Format("攻击: +{0}", (newLevel.Attack - oldLevel.Attack));
        mViewObj.TextHp.text = String.Format("生命: +{0}", (newLevel.Hp - oldLevel.Hp));
        mViewObj.TextMDef.text = String.Format("法防: +{0}", (newLevel.DefMagic- oldLevel.DefMagic));
        mViewObj.TextPDef.text = String.Format("物防: +{0}", (newLevel.DefPhysical - oldLevel.DefPhysical));
        mViewObj.TextMp.text = String.Format("灵力: +{0}", (newLevel.Mp - oldLevel.Mp));

        // With no unlock text on the new level, every feature row is hidden and the guide check
        // below is skipped.
        if (newLevel.OpenFunc == null || newLevel.OpenFunc == string.Empty) {
            for (int i = 0, max = mViewObj.OpenFuncs.Count; i < max; i++) {
                mViewObj.Funcs[i].SetActive(false);
            }
            return;
        } else {
            // Entries are separated by '|'; for example, "A|B" fills and shows rows 0 and 1 and
            // hides row 2. Entries beyond the row count are not displayed because the loop stops
            // at OpenFuncs.Count.
            string[] funcArray = newLevel.OpenFunc.Split('|');
            if (funcArray != null && funcArray.Length > 0) {
                for (int i = 0, max = mViewObj.OpenFuncs.Count; i < max; i++) {
                    if (i < funcArray.Length) {
                        mViewObj.Funcs[i].SetActive(true);
                        mViewObj.OpenFuncs[i].text = funcArray[i];
                    } else {
                        mViewObj.Funcs[i].SetActive(false);
                    }
                }
            }
        }

        // Tutorial step 19 is offered only while it is unfinished and the player is below level
        // 20, pointing at BtnOk.
        if (!Window_Guide.IsStepFinished((int)GuideStepNum._19) && PlayerPrefsBridge.Instance.PlayerData.Level < 20) {
            Window_Guide.CheckGuide((int)GuideStepNum._19, mViewObj.BtnOk.transform, null, delegate() {

            });
        }

    }

    public void CloseWin() {
        // Uses the same condition as Init, so while step 19 is pending, the window closes inside
        // the guide's completion callback instead of right away.
        if (!Window_Guide.IsStepFinished((int)GuideStepNum._19) 
            && PlayerPrefsBridge.Instance.PlayerData.Level < 20) {
            Window_Guide.FinishGuideByOut((int)GuideStepNum._19, delegate()
            {
                this.CloseWindow();
            });
            
        } else {
            this.CloseWindow();
            // The dialog opens with CloseAll, and the lobby main UI is refreshed only if its
            // instance exists.
            if (PlayerPrefsBridge.Instance.PlayerData.Level == GameConstUtils.module_fairy_map && mSuccess) {
                var windowFullScreenDialog = UIRootMgr.Instance.OpenWindow<Window_FullScreenDialog>(WinName.Window_FullScreenDialog, CloseUIEvent.CloseAll);
                windowFullScreenDialog.OpenWindow(Window_FullScreenDialog.DialogType.EnteFairy);

                if (LobbySceneMainUIMgr.Instance != null) {
                    LobbySceneMainUIMgr.Instance.SetWindowSp();
                }
            }

        }
    }

    /// <summary>
    /// Forwards the close action unchanged to the base window.
    /// </summary>
    public override void CloseWindow(CloseActionType actionType = CloseActionType.None) {
        base.CloseWindow(actionType);
    }

    /// <summary>
    /// Holds the named widgets that are looked up from the window's view. Because the fields have
    /// no initializers, each null check in the constructor finds null, so every lookup runs once
    /// per ViewObj.
    /// </summary>
    public class ViewObj {
        public GameObject PanelFail;
        public GameObject PanelSucess;
        public Text TextFailMsg;
        public Button BtnFailOk;
        public Text TextReslt;
        public Text TextHp;
        public Text TextPDef;
        public Text TextMp;
        public Text TextMDef;
        public Text TextAtk;
        public Text TextFunc0;
        public Text TextFunc1;
        public Text TextFunc2;
        public Button BtnOk;
        public GameObject Func2;
        public GameObject Func1;
        public GameObject Func0;

        public List<Text> OpenFuncs;
        public List<GameObject> Funcs;
        public ViewObj(UIViewBase view) {
            if (PanelSucess == null) {
                PanelSucess = view.GetCommon<GameObject>("PanelSucess");
            }
            if (TextReslt == null) {
                TextReslt = view.GetCommon<Text>("TextReslt");
            }
            if (BtnOk == null) {
                BtnOk = view.GetCommon<Button>("BtnOk");
            }
            if (PanelFail == null) {
                PanelFail = view.GetCommon<GameObject>("PanelFail");
            }
            if (BtnFailOk == null) {
                BtnFailOk = view.GetCommon<Button>("BtnFailOk");
            }
            if (TextFailMsg == null) {
                TextFailMsg = view.GetCommon<Text>("TextFailMsg");
            }
            if (TextHp == null) {
                TextHp = view.GetCommon<Text>("TextHp");
            }
            if (TextPDef == null) {
                TextPDef = view.GetCommon<Text>("TextPDef");
            }
            if (TextMp == null) {
                TextMp = view.GetCommon<Text>("TextMp");
            }
            if (TextMDef == null) {
                TextMDef = view.GetCommon<Text>("TextMDef");
            }
            if (TextAtk == null) {
                TextAtk = view.GetCommon<Text>("TextAtk");
            }
            if (TextFunc0 == null) {
                TextFunc0 = view.GetCommon<Text>("TextFunc0");
            }
            if (TextFunc1 == null) {
                TextFunc1 = view.GetCommon<Text>("TextFunc1");
            }
            if (TextFunc2 == null) {
                TextFunc2 = view.GetCommon<Text>("TextFunc2");
            }
            Func2 = view.GetCommon<GameObject>("Func2");
            Func1 = view.GetCommon<GameObject>("Func1");
            Func0 = view.GetCommon<GameObject>("Func0");

            // Both lists are filled in the order 0, 1, 2, so index i in Init addresses the text
            // and row object of the same feature slot.
            if (OpenFuncs == null) {
                OpenFuncs = new List<Text>();
                OpenFuncs.Add(TextFunc0);
                OpenFuncs.Add(TextFunc1);
                OpenFuncs.Add(TextFunc2);
            }

            Funcs = new List<GameObject>();
            Funcs.Add(Func0);
            Funcs.Add(Func1);
            Funcs.Add(Func2);
        }
    }
}
