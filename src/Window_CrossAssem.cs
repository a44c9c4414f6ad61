/*
 * Shows the player's cross-server setup, read from CrossAccessor.CrossRoleInfo, as fixed-size rows
 * of display-only slots for soul bodies, pets, rule spells and the spell set. OpenWindow builds
 * the view, opens the window, and Init fills every row. Init also wires the two buttons and
 * subscribes InitSpellAssem to the cross spell snapshot event, so the spell row redraws alone when
 * that data changes. CloseWindow removes that subscription. Refresh asks for confirmation, sends a
 * request and redraws every row when the reply arrives, with the reply handler registered only for
 * that round.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using NetPacket;
using System.IO;

/// <summary>
/// 跨服组装展示
/// </summary>
public class Window_CrossAssem : WindowBase
{
    ViewObj mViewObj;
    /// <summary>
    /// 技能组展示
    /// </summary>
    List<AssemItemObj> mSpellList;
    /// <summary>
    /// 魂体技能展示
    /// </summary>
    List<AssemItemObj> mSoulBodyList;
    /// <summary>
    /// 决意组装技能展示
    /// </summary>
    List<AssemItemObj> mRuleList;
    /// <summary>
    /// 灵宠技能展示
    /// </summary>
    List<AssemItemObj> mPetList;

    public Window_CrossAssem()
        : base()
    {

    }

    public void OpenWindow()
    {
        if (mViewObj == null)
            mViewObj = new ViewObj(mViewBase);
        OpenWin();
        Init();
    }

    void Init()
    {
        InitAssem();
        mViewObj.BtnAssemSpell.SetOnAduioClick(BtnEvt_ChangeSpell);
        mViewObj.BtnRefresh.SetOnAduioClick(BtnEvt_FreshAssem);
        PlayerPrefsBridge.Instance.RegisterSnapShotHandler(PrefsSnapShotEventType.SnapshotCrossSpell, InitSpellAssem);
    }


    /// <summary>
    /// Each row follows one pattern. AddViewInstantiate is called with the slot template, the row
    /// root and a count (5 soul bodies, 3 pets, 6 rule spells), and its result replaces the list.
    /// Each slot then gets a name, or "无" once the source list runs out.
    /// </summary>
    void InitAssem()
    {
        var crossAccessor = PlayerPrefsBridge.Instance.CrossAccessor;
        var soulIdList = crossAccessor.CrossRoleInfo.SoulBodyList;
        if (mSoulBodyList == null)
            mSoulBodyList = new List<AssemItemObj>();
        mSoulBodyList = TAppUtility.Instance.AddViewInstantiate<AssemItemObj>(mSoulBodyList, mViewObj.Part_ItemCrossAssem, mViewObj.RootSoulBody, 5, true);
        for (int i = 0; i < mSoulBodyList.Count; i++)
        {
            var obj = mSoulBodyList[i];
            // Raycast is turned off so slot backgrounds take no clicks; they are labels only.
            obj.BtnBg.image.raycastTarget = false;
            if (i < soulIdList.Count)
            {
                // A missing entry shows "获取失败" rather than keeping the slot's old text.
                var soulBody = SoulBody.SoulBodyFetcher.GetSoulBodyByCopy(soulIdList[i]);
                obj.TextName.text = soulBody != null ? soulBody.Name : "获取失败";
            }
            else
            {
                obj.TextName.text = "无";
            }
        }

        var petList = crossAccessor.CrossRoleInfo.PetList;
        if (mPetList == null)
            mPetList = new List<AssemItemObj>();
        mPetList = TAppUtility.Instance.AddViewInstantiate<AssemItemObj>(mPetList, mViewObj.Part_ItemCrossAssem, mViewObj.RootPet, 3, true);
        for (int i = 0; i < mPetList.Count; i++)
        {
            var obj = mPetList[i];
            obj.BtnBg.image.raycastTarget = false;
            if (i < petList.Count)
            {
                var pet = Pet.PetFetcher.GetPetByCopy(petList[i]);
                obj.TextName.text = pet != null ? pet.ColorName : "获取失败";
            }
            else
            {
                obj.TextName.text = "无";
            }
        }

        // Spells of every rule id above 0 are flattened in order, skipping ids with no spell. Only
        // the first 6 get slots; for example, two rules of 4 spells fill 6 slots and the last 2
        // are not shown.
        List<Spell> spellList = new List<Spell>();
        Rule rule = null;
        for (int i = 0; i < crossAccessor.CrossRoleInfo.Rule.Length; i++)
        {
            if (crossAccessor.CrossRoleInfo.Rule[i] > 0)
            {
                rule = Rule.RuleFetcher.GetRuleByCopy(crossAccessor.CrossRoleInfo.Rule[i]);
                foreach (var id in rule.Spell)
                {
                    Spell spell = LSpell.SpellFetcher.GetSpellByNoCopy(id);
                    if (spell != null)
                    {
                        spellList.Add(spell);
                    }
                }
            }

        }
        if (mRuleList == null)
            mRuleList = new List<AssemItemObj>();
        mRuleList = TAppUtility.Instance.AddViewInstantiate<AssemItemObj>(mRuleList, mViewObj.Part_ItemCrossAssem, mViewObj.RootRule, 6, true);
        for (int i = 0; i < mRuleList.Count; i++)
        {
            var obj = mRuleList[i];
            obj.BtnBg.image.raycastTarget = false;
            if (i < spellList.Count)
            {
                obj.TextName.text = spellList[i].Name;
            }
            else
            {
                obj.TextName.text = "无";
            }
        }
        // The spell row is also redrawn on its own by the snapshot event registered in Init.
        InitSpellAssem();
    }

    /// <summary>
    /// The first slot holding the idle spell id shows the mental spell instead, or "未设心法" when
    /// MentalSpell is 0 or not found. For example, [idle, 12, idle] shows the mental spell, then
    /// spell 12, then a plain lookup of the idle id.
    /// </summary>
    void InitSpellAssem()
    {
        var crossAccessor = PlayerPrefsBridge.Instance.CrossAccessor;
        var spellIdList = crossAccessor.CrossRoleInfo.SpellList;
        if (mSpellList == null)
            mSpellList = new List<AssemItemObj>();
        mSpellList = TAppUtility.Instance.AddViewInstantiate<AssemItemObj>(mSpellList, mViewObj.Part_ItemCrossAssem, mViewObj.RootSpellItem, 6, true);
        // Cleared after the first substitution, so only one slot shows the mental spell.
        bool canAddMentalSpell = true;
        for (int i = 0; i < mSpellList.Count; i++)
        {
            var obj = mSpellList[i];
            obj.BtnBg.image.raycastTarget = false;
            if (i < spellIdList.Count)
            {
                int spellId = spellIdList[i];
                if (spellId == GameConstUtils.id_idle_spell && canAddMentalSpell)
                {
                    canAddMentalSpell = false;
                    spellId = crossAccessor.CrossRoleInfo.MentalSpell;
                    Spell mentalSpell = null;
                    if (spellId > 0)
                    {
                        mentalSpell = LSpell.SpellFetcher.GetSpellByNoCopy(spellId);
                    }
                    // GetSpellColorName takes the spell by ref, so it must be held in a local
                    // first.
                    obj.TextName.text = mentalSpell != null ? LSpell.GetSpellColorName(ref mentalSpell) : "未设心法";
                }
                else
                {
                    Spell spell = LSpell.SpellFetcher.GetSpellByNoCopy(spellId);
                    obj.TextName.text = spell != null ? LSpell.GetSpellColorName(ref spell) : "获取失败";
                }
            }
            else
            {
                obj.TextName.text = "无";
            }
        }
    }

    void BtnEvt_ChangeSpell()
    {
        // Opens the spell preparation window and passes 0 to its OpenWindow.
        UIRootMgr.Instance.OpenWindow<Window_CrossPrepareSpell>(WinName.Window_CrossPrepareSpell, CloseUIEvent.None).OpenWindow(0);

    }

    void BtnEvt_FreshAssem()
    {
        // Only the confirm callback sends the request; cancelling changes nothing.
        UIRootMgr.Instance.MessageBox.ShowInfo_HaveCancel(LobbyDialogue.GetDescStr("tips_cross_assem_fresh"), () =>{
            CallBack_FreshAssem();
            });
    }

    void CallBack_FreshAssem()
    {
        UIRootMgr.Instance.IsLoading = true;
        // Registered just before the send and cleared in the reply, so this code is handled only
        // for a refresh started here.
        RegisterNetCodeHandler(NetCode_S.SetCrossAssem, S2C_SetCrossAssem);
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_SetCrossAssem());
    }

    void S2C_SetCrossAssem(BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        // Redraws from the accessor; the reply body is not read here.
        InitAssem();
        RegisterNetCodeHandler(NetCode_S.SetCrossAssem, null);
    }

    public override void CloseWindow(CloseActionType actionType = CloseActionType.None)
    {
        // Removes the same method Init subscribed, so the snapshot event no longer redraws this
        // window after it closes.
        PlayerPrefsBridge.Instance.RemoveSnapShotHandler(PrefsSnapShotEventType.SnapshotCrossSpell, InitSpellAssem);
        base.CloseWindow(actionType);
    }

    /// <summary>
    /// One slot: a background button and a name text, each looked up only if not yet set.
    /// </summary>
    public class AssemItemObj : SmallViewObj
    {
        public Button BtnBg;
        /// <summary>
        /// 为了加入后方便修改
        /// </summary>
        public Text TextName;

        public AssemItemObj()
            : base()
        {
        }

        public override void Init(UIViewBase view)
        {
            base.Init(view);
            if (BtnBg == null)
                BtnBg = view.GetCommon<Button>("BtnBg");
            if (TextName == null)
                TextName = view.GetCommon<Text>("TextName");
        }
    }

    public class ViewObj
    {
        public GameObject Part_ItemCrossAssem;
        public Transform RootSpellItem;
        public Transform RootSoulBody;
        public Transform RootRule;
        public Transform RootPet;
        public Button BtnRefresh;
        public Button BtnAssemSpell;
        public ViewObj(UIViewBase view)
        {
            if (Part_ItemCrossAssem != null)
                return;
            Part_ItemCrossAssem = view.GetCommon<GameObject>("Part_ItemCrossAssem");
            RootSpellItem = view.GetCommon<Transform>("RootSpellItem");
            RootSoulBody = view.GetCommon<Transform>("RootSoulBody");
            RootRule = view.GetCommon<Transform>("RootRule");
            RootPet = view.GetCommon<Transform>("RootPet");
            BtnRefresh = view.GetCommon<Button>("BtnRefresh");
            BtnAssemSpell = view.GetCommon<Button>("BtnAssemSpell");
        }
    }
}
