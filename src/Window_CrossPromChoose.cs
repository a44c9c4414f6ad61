/*
 * Runs a two-step choice of cross-server profession across the same four option slots. Each
 * option's text comes from a description string split at '|' into a name and a description. The
 * two picks together form a key that is looked up as a CrossProm record. In normal mode the window
 * closes and opens spell preparation with that record's Idx. In reset mode the player confirms a
 * diamond cost and the record's Idx is sent to the server.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;

public class Window_CrossPromChoose : WindowBase
{
    public class ModuleObj : SmallViewObj
    {
        public Button BgBtn;
        public Text TextName;
        public Text TextDesc;
        public GameObject Select;

        public override void Init(UIViewBase view)
        {
            // A non-null View means the slot is already set up, so the lookups are skipped.
            if (View != null) return;
            base.Init(view);
            BgBtn = view.GetCommon<Button>("BgBtn");
            TextName = view.GetCommon<Text>("TextName");
            TextDesc = view.GetCommon<Text>("TextDesc");
            Select = view.GetCommon<GameObject>("Select");
        }
    }

    public class ViewObj
    {
        public GameObject Part_ItemCrossProm;
        public Transform Grid;
        public TextButton BtnOk;
        public Button BtnMask;

        public ViewObj(UIViewBase view)
        {
            Part_ItemCrossProm = view.GetCommon<GameObject>("Part_ItemCrossProm");
            Grid = view.GetCommon<Transform>("Grid");
            BtnOk = view.GetCommon<TextButton>("BtnOk");
            BtnMask = view.GetCommon<Button>("BtnMask");
        }
    }

    private ViewObj mViewObj;
    private List<ModuleObj> mModuleList = new List<ModuleObj>();
    private bool mIsReset = false;
    /// <summary>
    /// The option picked at each step: entry 0 for the first page, entry 1 for the second.
    /// </summary>
    private int[] mModuleChoose = new int[2];
    /// <summary>
    /// Step of the last pick, not of the page shown. BtnEvt_SaveModule reads it to decide whether
    /// to advance or finish.
    /// </summary>
    private int mCurStep;

    public void OpenWindow(bool reset = false)
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }
        OpenWin();
        Init(reset);
    }

    private void Init(bool reset)
    {
        mIsReset = reset;
        mViewObj.BtnMask.SetOnAduioClick(() => { CloseWindow(); });
        mViewObj.BtnOk.SetOnAduioClick(BtnEvt_SaveModule);
        if (mModuleList == null)
        {
            mModuleList = new List<ModuleObj>();
        }
        mModuleList = TAppUtility.Instance.AddViewInstantiate(mModuleList, mViewObj.Part_ItemCrossProm, mViewObj.Grid, 4);
        InitModuleChoose(0);
    }

    private void InitModuleChoose(int step)
    {
        for (int i = 0; i < mModuleList.Count; i++)
        {
            var item = mModuleList[i];
            // Keys are numbered step*4+i, so page 0 reads entries 0–3 and page 1 reads 4–7. A
            // string that does not split into exactly two parts shows "fetch failed" in both
            // fields.
            var desc = LobbyDialogue.GetDescStr(string.Format("desc_cross_prom{0}", step * 4 + i));
            var strArray = desc.Split('|');
            if (strArray.Length == 2)
            {
                item.TextName.text = strArray[0];
                item.TextDesc.text = strArray[1];
            }
            else
            {
                item.TextName.text = "获取失败";
                item.TextDesc.text = "获取失败";
            }
            item.BgBtn.enabled = true;
            item.Select.SetActive(false);
            int tempIndex = i;
            item.BgBtn.SetOnAduioClick(() =>
            {
                BtnEvt_ChooseModule(step, tempIndex);
            });
            // Ok stays disabled on each new page until an option is picked.
            mViewObj.BtnOk.enabled = false;
            mViewObj.BtnOk.TextBtn.color = TUtility.Color_Btn_Disable;
        }
    }

    private void BtnEvt_ChooseModule(int step, int index)
    {
        for (int i = 0; i < mModuleList.Count; i++)
        {
            ModuleObj item = mModuleList[i];
            // Disables the picked option's button and marks it selected, while the others stay
            // clickable so the pick can change.
            item.BgBtn.enabled = index != i;
            item.Select.SetActive(index == i);
        }
        mModuleChoose[step] = index;
        mCurStep = step;
        mViewObj.BtnOk.enabled = true;
        mViewObj.BtnOk.TextBtn.color = Color.white;
    }

    private void BtnEvt_SaveModule()
    {
        // The first Ok after a page-0 pick shows page 1. A pick there sets mCurStep to 1, and the
        // next Ok resolves the key. Example: picks 2 then 1 look up GetCrossPromKey(2, 1).
        if (mCurStep == 0)
        {
            InitModuleChoose(1);
        }
        else
        {
            TDebug.LogFormat("1: {0} ,2 :{1}", mModuleChoose[0], mModuleChoose[1]);
            int key = CrossProm.GetCrossPromKey(mModuleChoose[0], mModuleChoose[1]);
            CrossProm cp = CrossProm.CrossPromFetcher.GetCrossPromByNoCopy(key);
            if (mIsReset)
            {
                if (cp != null)
                {
                    // The dialog asks whether to spend the configured diamond amount to switch
                    // avatar. A missing record instead reports lost client config and asks for a
                    // restart.
                    UIRootMgr.Instance.MessageBox.ShowInfo_HaveCancel(string.Format("是否花费{0}仙玉切换化身?", GameConstUtils.num_diamond_change_cross_player), () =>
                    {
                        this.ResetCrossProm(cp.Idx);
                    });
                }
                else
                {
                    UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("客户端配置丢失，请重启后重试", Color.white);
                }      
            }
            else
            {
                // Closes before checking the record, so a missing record shows its message with
                // this window already shut.
                CloseWindow();
                if (cp != null)
                {
                    UIRootMgr.Instance.OpenWindow<Window_CrossPrepareSpell>(WinName.Window_CrossPrepareSpell).OpenWindow(cp.Idx);
                }
                else
                {
                    UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("客户端配置丢失，请重启后重试", Color.white);
                }
            }
        }
    }

    private void ResetCrossProm(int idx)
    {
        UIRootMgr.Instance.IsLoading = true;
        RegisterNetCodeHandler(NetCode_S.SetCrossProm, S2C_SetCrossProm);
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_SetCrossProm(idx));
    }

    /// <summary>
    /// Reset reply: clears loading, unregisters the handler and closes the window.
    /// </summary>
    private void S2C_SetCrossProm(BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        RegisterNetCodeHandler(NetCode_S.SetCrossProm, null);
        this.CloseWindow();
    }
}
