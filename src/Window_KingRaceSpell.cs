using System.Collections.Generic;
using static LSpell;

public class Window_KingRaceSpell : WindowBase
{
    private ViewObj mViewObj;
    private List<SpellItemObj> mWaitObjList = new List<SpellItemObj>();
    private List<SpellItemObj> mSelectedObjList = new List<SpellItemObj>();
    private List<SelectSpellItem> mSelectSpellList = new List<SelectSpellItem>();
    /// <summary>
    /// Number of skill slots on both the waiting and selected bars; GetSpellList and SavePlayerData
    /// hard-code the same 6.
    /// </summary>
    private static int MaxSpellBarNum = 6;
    private Spell[] mWaitSeletSpellList;
    private System.Action mOnPropertyComplete;

    public void OpenWindow(bool forceOpen, System.Action onPropertyComplete = null)
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }

        OpenWin();
        this.mOnPropertyComplete = onPropertyComplete;
        Init(forceOpen);
    }

    private void Init(bool forceOpen)
    {
        this.mViewObj.BtnCancel.SetOnAduioClick(()=>
        {
            if(forceOpen)
            {
                LobbySceneMainUIMgr.Instance.SetDownRoot(true);
                UIRootMgr.Instance.OpenWindow<WindowBig_Activity>(WinName.WindowBig_Activity, CloseUIEvent.CloseAll).OpenWindow(WindowBig_Activity.ChildTab.DailyActivity);
            }
            else
            {
                CloseWindow();
            }
            
        });
        this.mViewObj.BtnOk.SetOnAduioClick(()=>
        {
            SavePlayerData();
        });

        InitSpellPanel();
    }

    private void InitSpellPanel()
    {
        GamePlayer gamePlayer = PlayerPrefsBridge.Instance.PlayerData;

        mWaitObjList = TAppUtility.Instance.AddViewInstantiate<SpellItemObj>(this.mWaitObjList,
                                                                             this.mViewObj.Part_BattleSpellSelect,
                                                                             this.mViewObj.RootWaitSelectItem,
                                                                             MaxSpellBarNum,
                                                                             true);


        // Cloned so that blanking slot 5 below does not change the player's saved spell list.
        int[] allSpells = (int[])gamePlayer.SpellList.Clone();
        // 神品预设
        int[] godhoodPrepareSpells = PlayerPrefsBridge.Instance.GodhoodAccessor.GodhoodPrepareSpells;

        // Slot 5 is forced empty, so its waiting entry becomes the idle placeholder that
        // GetNullNameByIndex gives for -1.
        allSpells[5] = -1;
        this.mWaitSeletSpellList = this.GetSpellList(allSpells);
        FreshItem(this.mWaitSeletSpellList, this.mWaitObjList);


        this.mSelectedObjList = TAppUtility.Instance.AddViewInstantiate<SpellItemObj>(this.mSelectedObjList,
                                                                                      this.mViewObj.Part_BattleSpellSelect,
                                                                                      this.mViewObj.RootSelectItem,
                                                                                      MaxSpellBarNum,
                                                                                     true);

        mSelectSpellList = new List<SelectSpellItem>();
        FreshSelectSpellItem(mSelectSpellList);
    }

    /// <summary>
    /// With isEquip, index is the slot on the waiting bar and the spell is appended in click order.
    /// Otherwise, index is the position in the selected list; the source slot is re-enabled and
    /// later entries shift down.
    /// </summary>
    private void BtnEvt_HandItemClick(int index, bool isEquip)
    {
        if (isEquip)
        {
            SelectSpellItem spellItem = new SelectSpellItem();
            spellItem.MySpell = this.mWaitSeletSpellList[index];
            spellItem.OriginIndex = index;

            mSelectSpellList.Add(spellItem);

            // Disabling the source button stops one waiting spell from being selected twice.
            this.mWaitObjList[index].BtnBg.enabled = false;
            this.mWaitObjList[index].BtnBg.image.color = UnityEngine.Color.gray;
        }
        else
        {
            // OriginIndex lets the removed spell's original waiting slot be restored.
            this.mWaitObjList[mSelectSpellList[index].OriginIndex].BtnBg.enabled = true;
            this.mWaitObjList[mSelectSpellList[index].OriginIndex].BtnBg.image.color = UnityEngine.Color.white;
            mSelectSpellList.RemoveAt(index);
        }

        this.FreshSelectSpellItem(this.mSelectSpellList);

    }

    private void FreshSelectSpellItem(List<SelectSpellItem> spellList)
    {
        if (this.mSelectedObjList == null)
        {
            this.mSelectedObjList = new List<SpellItemObj>();
        }
        this.mSelectedObjList = TAppUtility.Instance.AddViewInstantiate<SpellItemObj>(this.mSelectedObjList,
                                                                                      this.mViewObj.Part_BattleSpellSelect,
                                                                                      this.mViewObj.RootSelectItem,
                                                                                      MaxSpellBarNum,
                                                                                     true);

        // Selected slots beyond the chosen count show a per-round placeholder and cannot be
        // clicked. Clicks are rebound every refresh because indices shift after removal.
        for (int i = 0; i < MaxSpellBarNum; i++)
        {
            if (i < spellList.Count)
            {
                this.mSelectedObjList[i].BtnBg.enabled = true;
                this.mSelectedObjList[i].BtnBg.interactable = true;
                this.mSelectedObjList[i].BtnBg.image.color = UnityEngine.Color.white;
                this.mSelectedObjList[i].TextName.text = spellList[i].MySpell.Name;
                // Copied so each handler captures its own slot rather than the loop variable.
                int tempIndex = i;
                this.mSelectedObjList[i].BtnBg.SetOnClick(() =>
                {
                    BtnEvt_HandItemClick(tempIndex, false);
                });
            }
            else
            {
                this.mSelectedObjList[i].BtnBg.interactable = false;
                this.mSelectedObjList[i].TextName.text = string.Format("第{0}回合技能", i + 1);
                this.mSelectedObjList[i].BtnBg.SetOnClick(null);
            }
        }

    }

    private void FreshItem(Spell[] spellList, List<SpellItemObj> spellObjList)
    {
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
            spellObjList[i].BtnBg.image.color = UnityEngine.Color.white;
        }
    }

    /// <summary>
    /// Builds exactly six spells. Positive entries are inventory positions; -1 and -2 become idle
    /// and normal attack, and zero and missing entries become placeholders by slot. A short input
    /// array is logged as an error but still padded.
    /// </summary>
    private Spell[] GetSpellList(int[] prepareSpellPosList)
    {
        Spell[] retSpell = new Spell[6];

        for (int i = 0; i < retSpell.Length; i++)
        {
            if (prepareSpellPosList.Length > i)
            {
                if (prepareSpellPosList[i] > 0)
                {
                    Spell spell = PlayerPrefsBridge.Instance.GetSpellByPosInInventory(prepareSpellPosList[i]);
                    retSpell[i] = spell;
                }
                else
                {
                    retSpell[i] = SpellFetcher.GetSpellByCopy(GetNullNameByIndex(prepareSpellPosList[i] < 0 ? prepareSpellPosList[i] : i));
                }
            }
            else
            {
                retSpell[i] = SpellFetcher.GetSpellByCopy(GetNullNameByIndex(i));
                TDebug.LogErrorFormat("prepareSpellPosList长度错误{0}", prepareSpellPosList.Length);
            }
        }

        return retSpell;
    }

    /// <summary>
    /// -1 and -2 map to idle and normal attack; otherwise slots 0 to 2 default to normal attack and
    /// later slots to idle.
    /// </summary>
    private int GetNullNameByIndex(int _index)
    {
        if (_index < 0)
        {
            if (_index == -1)
            {
                return GameConstUtils.id_idle_spell;
            }
            if (_index == -2)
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

    /// <summary>
    /// Inverse of the placeholder mapping: idle becomes -1 and normal attack -2; any other spell is
    /// sent as its inventory index.
    /// </summary>
    private int[] getSelectSpellPos(List<SelectSpellItem> spells)
    {
        int[] posList = new int[spells.Count];
        for (int i = 0; i < spells.Count; i++)
        {
            if (spells[i].MySpell.Idx == GameConstUtils.id_idle_spell)
            {
                posList[i] = -1;
            }
            else if (spells[i].MySpell.Idx == GameConstUtils.id_normal_attack_spell)
            {
                posList[i] = -2;
            }
            else
            {
                posList[i] = PlayerPrefsBridge.Instance.GetSpellIndexOf(spells[i].MySpell.Idx);
            }
        }

        return posList;
    }

    private void SavePlayerData()
    {
        int[] spellPosArry = getSelectSpellPos(this.mSelectSpellList);
        // Saving is only allowed once all six slots are filled, for example five picks is refused.
        if (spellPosArry.Length < 6)
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("请先设置完预设技能", UnityEngine.Color.black);
            return;
        }

        UIRootMgr.Instance.MessageBox.ShowInfo_HaveCancel(LobbyDialogue.GetDescStr("tips_godhood_save"), () =>
        {
            this.CallBack_SaveData(spellPosArry);
        });
    }

    private void CallBack_SaveData(int[] spellPosArry)
    {
        // Loading stays on until the server reply arrives; the window closes and the completion
        // callback runs only in that reply handler.
        UIRootMgr.Instance.IsLoading = true;
        // The handler is registered before sending so the reply cannot arrive unhandled.
        this.RegisterNetCodeHandler(NetCode_S.KingRaceSetProperty, new ServPacketHander(this.S2C_KingRaceSetProperty));
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_KingRaceSetProperty(spellPosArry));
    }

    private void S2C_KingRaceSetProperty(System.IO.BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        if (this.mOnPropertyComplete != null)
        {
            this.mOnPropertyComplete();
        }
        this.CloseWindow();
    }

    public class ViewObj
    {
        public UnityEngine.GameObject Part_BattleSpellSelect;
        public UnityEngine.Transform RootWaitSelectItem;
        public UnityEngine.Transform RootSelectItem;
        public TextButton BtnCancel;
        public TextButton BtnOk;

        public ViewObj(UIViewBase view)
        {
            this.Part_BattleSpellSelect = view.GetCommon<UnityEngine.GameObject>("Part_BattleSpellSelect");
            this.RootWaitSelectItem = view.GetCommon<UnityEngine.Transform>("RootWaitSelectItem");
            this.RootSelectItem = view.GetCommon<UnityEngine.Transform>("RootSelectItem");
            this.BtnCancel = view.GetCommon<TextButton>("BtnCancel");
            this.BtnOk = view.GetCommon<TextButton>("BtnOk");
        }
    }

    public class SpellItemObj : SmallViewObj
    {
        public UnityEngine.UI.Button BtnBg;
        public UnityEngine.UI.Text TextName;

        public override void Init(UIViewBase view)
        {
            base.Init(view);
            if (this.BtnBg == null)
            {
                this.BtnBg = view.GetCommon<UnityEngine.UI.Button>("BtnBg");
            }
            if (this.TextName == null)
            {
                this.TextName = view.GetCommon<UnityEngine.UI.Text>("TextName");
            }
        }
    }

    private class SelectSpellItem
    {
        public Spell MySpell;
        public int OriginIndex;
    }
}
