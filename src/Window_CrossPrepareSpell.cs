using System.Collections.Generic;
using System.IO;
using NetPacket;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Window for ordering six battle skills for the contest rounds. Opened with a non-zero
/// specialisation index it saves the whole contest role; opened with zero it only re-saves the
/// skill order.
/// </summary>
public class Window_CrossPrepareSpell : WindowBase
{
    public class SpellItemObj : SmallViewObj
    {
        public Button BtnBg;
        public Text TextName;

        public override void Init(UIViewBase view)
        {
            base.Init(view);
            if (BtnBg == null)
            {
                BtnBg = view.GetCommon<Button>("BtnBg");
            }

            if (TextName == null)
            {
                TextName = view.GetCommon<Text>("TextName");
            }
        }
    };

    public class ViewObj
    {
        public GameObject Part_BattleSpellSelect;

        public Transform RootWaitSelectItem;

        public Transform RootSelectItem;

        public Button BtnCancel;

        public Button BtnOk;

        public Button BtnMask;

        public ViewObj(UIViewBase view)
        {
            if (Part_BattleSpellSelect != null) return;
            Part_BattleSpellSelect = view.GetCommon<GameObject>("Part_BattleSpellSelect");
            RootWaitSelectItem = view.GetCommon<Transform>("RootWaitSelectItem");
            RootSelectItem = view.GetCommon<Transform>("RootSelectItem");
            BtnCancel = view.GetCommon<Button>("BtnCancel");
            BtnOk = view.GetCommon<Button>("BtnOk");
            BtnMask = view.GetCommon<Button>("BtnMask");
        }
    }

    /// <summary>
    /// One picked skill plus the slot in the waiting row it came from, so removing it can re-enable
    /// that slot.
    /// </summary>
    class SelectSpellItem
    {
        public Spell MySpell;
        public int OriginIndex;
    }

    /// <summary>
    /// Both rows are sized to this count, and saving refuses fewer picks than this.
    /// </summary>
    private static int MaxSpellBarNum = 6;
    private Spell[] mWaitSeletSpellList = null;
    private ViewObj mViewObj;
    private int mCrossPromIdx = 0;
    private bool IsOnlySetSpellPos = false;

    private List<SpellItemObj> mWaitObjList = new List<SpellItemObj>();
    private List<SpellItemObj> mSelectedObjList = new List<SpellItemObj>();
    private List<SelectSpellItem> mSelectSpellList = new List<SelectSpellItem>();

    public void OpenWindow(int crossPromIdx = 0)
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }

        OpenWin();
        Init(crossPromIdx);
    }

    private void Init(int crossPromIdx)
    {
        mCrossPromIdx = crossPromIdx;
        IsOnlySetSpellPos = false;
        // 如果是0 的话，则是重选技能
        if (crossPromIdx == 00)
        { 
            IsOnlySetSpellPos = true;
        }

        mViewObj.BtnMask.SetOnClick(() => { CloseWindow(); });
        mViewObj.BtnCancel.SetOnClick(() => { CloseWindow(); });
        mViewObj.BtnOk.SetOnAduioClick(SavePlayerData);
        InitSpellPanel();
    }

    private void InitSpellPanel()
    {
        //   角色数据
        GamePlayer playerData = PlayerPrefsBridge.Instance.PlayerData;

        if (mWaitObjList == null)
        {
            mWaitObjList = new List<SpellItemObj>();
        }
        this.mWaitObjList = TAppUtility.Instance.AddViewInstantiate(mWaitObjList, mViewObj.Part_BattleSpellSelect, mViewObj.RootWaitSelectItem, MaxSpellBarNum);

        if (IsOnlySetSpellPos)
        {
            // The contest skill list holds spell ids, not inventory positions, so it is resolved
            // through the spell table.
            List<int> outPlayerSpellList = PlayerPrefsBridge.Instance.CrossAccessor.CrossRoleInfo.SpellList;
            mWaitSeletSpellList = this.GetSpellListBySpellIdx(outPlayerSpellList);
        }
        else
        {
            // 获取预装配的技能表
            int[] prepareNetSpellPosList = playerData.SpellList.Clone() as int[];
            prepareNetSpellPosList[5] = -1;

            //  // 获取准备装配的技能
            mWaitSeletSpellList = this.GetSpellListBySpellPos(prepareNetSpellPosList);
        }
        FreshItem(mWaitSeletSpellList, mWaitObjList);

        if (mSelectedObjList == null)
        {
            mSelectedObjList = new List<SpellItemObj>();
        }
        this.mSelectedObjList = TAppUtility.Instance.AddViewInstantiate(mSelectedObjList, mViewObj.Part_BattleSpellSelect, mViewObj.RootSelectItem, MaxSpellBarNum);
        // Picks are cleared on every open; nothing from an earlier session carries over.
        mSelectSpellList = new List<SelectSpellItem>();
        FreshSelectSpellItem(mSelectSpellList);
    }

    /// <summary>
    /// With isEquip true, index is a slot in the waiting row; with false, it is a position in the
    /// picked list. Each waiting slot is disabled once picked, so it can be picked only once.
    /// </summary>
    void BtnEvt_HandItemClick(int index, bool isEquip)
    {
        if (isEquip)
        {
            SelectSpellItem item = new SelectSpellItem();
            item.MySpell = mWaitSeletSpellList[index];
            item.OriginIndex = index;
            mSelectSpellList.Add(item);

            mWaitObjList[index].BtnBg.enabled = false;
            mWaitObjList[index].BtnBg.image.color = Color.gray;
        }
        else
        {
            mWaitObjList[mSelectSpellList[index].OriginIndex].BtnBg.enabled = true;
            mWaitObjList[mSelectSpellList[index].OriginIndex].BtnBg.image.color = Color.white;
            // Removing shifts later picks down one place; the refresh below rebinds every button
            // so their captured indexes match again.
            mSelectSpellList.RemoveAt(index);
        }
        FreshSelectSpellItem(mSelectSpellList);
    }

    private void FreshSelectSpellItem(List<SelectSpellItem> spellList)
    {
        if (mSelectedObjList == null)
        {
            mSelectedObjList = new List<SpellItemObj>();
        }
        this.mSelectedObjList = TAppUtility.Instance.AddViewInstantiate(mSelectedObjList, mViewObj.Part_BattleSpellSelect, mViewObj.RootSelectItem, MaxSpellBarNum);

        for (int i = 0; i < MaxSpellBarNum; i++)
        {
            if (i < spellList.Count)
            {
                mSelectedObjList[i].BtnBg.enabled = true;
                mSelectedObjList[i].BtnBg.interactable = true;
                mSelectedObjList[i].BtnBg.image.color = Color.white;
                mSelectedObjList[i].TextName.text = spellList[i].MySpell.Name;

                // Copied into a local so each closure keeps its own index rather than the loop
                // variable's final value.
                int tempIndex = i;
                mSelectedObjList[i].BtnBg.SetOnClick(() =>
                {
                    BtnEvt_HandItemClick(tempIndex, false);
                });
            }
            else
            {
                // Empty slots show which round they are for and have no click handler.
                mSelectedObjList[i].BtnBg.interactable = false;
                mSelectedObjList[i].TextName.text = string.Format("第{0}回合技能", i + 1);
                mSelectedObjList[i].BtnBg.SetOnClick(null);
            }
        }
    }

    private void FreshItem(Spell[] spellList, List<SpellItemObj> spellObjList)
    {
        // Assumes spellObjList holds at least as many entries as spellList; both are six here.
        for (int i = 0; i < spellList.Length; i++)
        {
            spellObjList[i].TextName.text = spellList[i].Name;
            int tempIndex = i;
            spellObjList[i].BtnBg.SetOnClick(() =>
            {
                BtnEvt_HandItemClick(tempIndex, true);
            });
            spellObjList[i].BtnBg.enabled = true;
            spellObjList[i].BtnBg.interactable = true;
            spellObjList[i].BtnBg.image.color = Color.white;
        }
    }

    /// <summary>
    /// Builds six skills from spell ids. Ids of zero or below, and slots past the end of the list,
    /// become filler skills chosen by slot index.
    /// </summary>
    private Spell[] GetSpellListBySpellIdx(List<int> prepareSpellIdxList)
    {
        Spell[] spellList = new Spell[6];
        for (int i = 0; i < spellList.Length; i++)
        {
            if (prepareSpellIdxList.Count > i)
            {
                if (prepareSpellIdxList[i] > 0)
                {
                    Spell spell = LSpell.SpellFetcher.GetSpellByNoCopy(prepareSpellIdxList[i]);
                    spellList[i] = spell;
                }
                else
                {
                    spellList[i] = LSpell.SpellFetcher.GetSpellByCopy(this.GetNullNameByIndex(i));
                }
            }
            else
            {
                spellList[i] = LSpell.SpellFetcher.GetSpellByCopy(this.GetNullNameByIndex(i));
                TDebug.LogErrorFormat("prepareSpellPosList长度错误{0}", prepareSpellIdxList.Count);
            }
        }
        return spellList;
    }

    // 根据准备的技能位置列表，获取准备技能列表
    private Spell[] GetSpellListBySpellPos(int[] prepareSpellPosList)
    {

        Spell[] spellList = new Spell[6];
        for (int i = 0; i < spellList.Length; i++)
        {
            if (prepareSpellPosList.Length > i)
            {
                if (prepareSpellPosList[i] > 0)
                {
                    Spell spell = PlayerPrefsBridge.Instance.GetSpellByPosInInventory(prepareSpellPosList[i]);
                    spellList[i] = spell;
                }
                else
                {
                    spellList[i] = LSpell.SpellFetcher.GetSpellByCopy(this.GetNullNameByIndex(prepareSpellPosList[i] < 0 ? prepareSpellPosList[i] : i));
                }
            }
            else
            {
                spellList[i] = LSpell.SpellFetcher.GetSpellByCopy(this.GetNullNameByIndex(i));
                TDebug.LogErrorFormat("prepareSpellPosList长度错误{0}", prepareSpellPosList.Length);
            }
        }
        return spellList;
    }

    /// <summary>
    /// 根据下标号，获取空技能名称
    /// </summary>
    /// <returns></returns>
    private int GetNullNameByIndex(int _index)
    {
        if (_index < 0)
        {
            if (_index == -1)
            {
                return GameConstUtils.id_idle_spell;
            }
            else if (_index == -2)
            {
                return GameConstUtils.id_normal_attack_spell;
            }
        }

        if (_index <= 2)
        {
            return GameConstUtils.id_normal_attack_spell;
        }
        else
        {
            return GameConstUtils.id_idle_spell;
        }
    }

    private int[] getSelectSpellIdx(List<SelectSpellItem> spells)
    {
        int[] result = new int[spells.Count];
        for (int i = 0; i < spells.Count; i++)
        {
            result[i] = spells[i].MySpell.Idx;
        }
        return result;
    }

    /// <summary>
    /// Converts picks to inventory positions, writing -1 for idle and -2 for normal attack, the
    /// same markers used on input.
    /// </summary>
    private int[] getSelectSpellPos(List<SelectSpellItem> spells)
    {
        int[] result = new int[spells.Count];
        for (int i = 0; i < spells.Count; i++)
        {
            if (spells[i].MySpell.Idx == GameConstUtils.id_idle_spell)
                result[i] = -1;
            else if (spells[i].MySpell.Idx == GameConstUtils.id_normal_attack_spell)
                result[i] = -2;
            else
                result[i] = PlayerPrefsBridge.Instance.GetSpellIndexOf(spells[i].MySpell.Idx);
        }
        return result;
    }

    private void SavePlayerData()
    {
        int[] spellPosArray = getSelectSpellPos(mSelectSpellList);
        // Fewer than six picks means some round has no skill, so saving stops here.
        if (spellPosArray.Length < 6)
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("请先设置完预设技能", Color.black);
            return;
        }

        if (!this.IsOnlySetSpellPos)//第一次设置技能，要保存角色信息
        {
            // First setup saves the specialisation together with skill positions, after the player
            // confirms.
            UIRootMgr.Instance.MessageBox.ShowInfo_HaveCancel(LobbyDialogue.GetDescStr("tips_cross_role_save"), () =>
            {
                CallBack_SaveData(spellPosArray);
            });
        }
        else//改变技能，只保存跨服战技能
        {
            UIRootMgr.Instance.IsLoading = true;
            // Redoing the order sends spell ids rather than inventory positions.
            int[] spellIdxArry = this.getSelectSpellIdx(mSelectSpellList);
            RegisterNetCodeHandler(NetCode_S.SetCrossSpell, S2C_SetCrossSpell);
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_SetCrossSpell(spellIdxArry));
        }

    }


    private void CallBack_SaveData(int[] spellPosArry)
    {
        UIRootMgr.Instance.IsLoading = true;

        RegisterNetCodeHandler(NetCode_S.SaveCrossPlayer, S2C_SaveCrossPlayer);

        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_SaveCrossPlayer(mCrossPromIdx, spellPosArry));
    }

    private void S2C_SaveCrossPlayer(BinaryReader ios)
    {
        // The handler is cleared before the follow-up request so a repeated reply is not handled
        // twice.
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.SaveCrossPlayer, null);
        this.CloseWindow();
        OpenCrossRace();
    }

    void OpenCrossRace()
    {
        // The loading flag set before saving stays on until this reply arrives.
        RegisterNetCodeHandler(NetCode_S.PullCrossInfo, S2C_PullCrossInfo);

        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullCrossInfo(true));
    }

    void S2C_PullCrossInfo(BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullCrossInfo, null);
        var data = MessageBridge.Instance.S2C_PullCrossInfo(ios);
        // The reply decides whether the contest main screen or the preparation screen opens next,
        // closing all other windows.
        if (data.IsSetCrossAssem)
        {
            UIRootMgr.Instance.OpenWindow<WindowBig_CrossRace>(WinName.WindowBig_CrossRace, CloseUIEvent.CloseAll).OpenWindow(WindowBig_CrossRace.ChildTab.Main);
        }
        else
        {
            UIRootMgr.Instance.OpenWindow<Window_CrossPrepare>(WinName.Window_CrossPrepare, CloseUIEvent.CloseAll).OpenWindow();
        }
    }

    private void S2C_SetCrossSpell(BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.SetCrossSpell, null);
        this.CloseWindow();
    }

}
