/*
 * Fills a companion detail view with a name, a level progress bar, a context-dependent action
 * button and four tabbed info pages, using the CompanionData that InitCompanionInfo fetches by
 * index. It is a plain class rather than a component, so InitPanel must bind the widgets before
 * InitCompanionInfo is called. The action button either adds affection points, sends the player to
 * the companion's building event, or assembles the companion. Each of these paths registers its
 * own reply handler and refreshes the level section when the server answers. The Attr and Prom
 * tabs share one panel and one pool of text rows, Talent has its own pool, and Spell writes a
 * single text.
 */
using NetPacket;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Panel_CompanionInfo {
    /// <summary>
    /// The numeric values line up with the positions in BtnTabList, because InitCompanionInfo casts
    /// each button index to a ChildTab.
    /// </summary>
    public enum ChildTab
    {
        Attr,
        Prom,
        Talent,
        Spell,
    }

    public class ViewObj
    {
        public Text TextCompanionName;
        public Text TextCompanionLevel;
        public Text TextMatNum;
        public ProgressScrollFilled ExpScrollbar;
        public TextButton BtnCompanion;

        public TextButton BtnTab0;
        public TextButton BtnTab1;
        public TextButton BtnTab2;
        public TextButton BtnTab3;
        public List<TextButton> BtnTabList = new List<TextButton>();

        public RectTransform PanelAttr;
        public RectTransform PanelTalent;
        public Text PanelSpell;

        public GameObject Part_ItemBuildingLevel;

        public ViewObj(UIViewBase view)
        {
            if (this.TextCompanionName != null)
                return;
            TextCompanionName = view.GetCommon<Text>("TextCompanionName");
            TextCompanionLevel = view.GetCommon<Text>("TextCompanionLevel");
            TextMatNum = view.GetCommon<Text>("TextMatNum");
            ExpScrollbar = view.GetCommon<ProgressScrollFilled>("ExpScrollbar");
            BtnCompanion = view.GetCommon<TextButton>("BtnCompanion");
            BtnTab0 = view.GetCommon<TextButton>("BtnTab0");
            BtnTab1 = view.GetCommon<TextButton>("BtnTab1");
            BtnTab2 = view.GetCommon<TextButton>("BtnTab2");
            BtnTab3 = view.GetCommon<TextButton>("BtnTab3");
            PanelAttr = view.GetCommon<RectTransform>("PanelAttr");
            PanelTalent = view.GetCommon<RectTransform>("PanelTalent");
            PanelSpell = view.GetCommon<Text>("PanelSpell");
            Part_ItemBuildingLevel = view.GetCommon<GameObject>("Part_ItemBuildingLevel");
            // The order BtnTab0 to BtnTab3 defines which ChildTab each button selects.
            this.BtnTabList = new List<TextButton>()
            {
                BtnTab0, BtnTab1, BtnTab2, BtnTab3
            };
        }

        /// <summary>
        /// Highlights the tab button whose index equals the enum value.
        /// </summary>
        public void SelectBtn(ChildTab child)
        {
            TAppUtility.Instance.SelectTabBtn(BtnTabList, (int)child);
        }
    }

    /// <summary>
    /// Pooled text row. The Text is looked up under the same name as the prefab,
    /// Part_ItemBuildingLevel.
    /// </summary>
    public class TextObj : SmallViewObj
    {
        public Text Text;

        public override void Init(UIViewBase view)
        {
            if (this.View != null)
                return;
            base.Init(view);
            Text = view.GetCommon<Text>("Part_ItemBuildingLevel");
        }
    }


    ViewObj mViewObj;


    /// <summary>
    /// Kept between calls, so InitCompanionInfo with needReset false reopens on the last selected
    /// tab.
    /// </summary>
    ChildTab mCurTab;

    CompanionData mCompanionData;

    /// <summary>
    /// Row pool shared by the Attr and Prom tabs, both under PanelAttr. Each tab resizes it to its
    /// own row count.
    /// </summary>
    List<TextObj> mTextObjs = new List<TextObj>();
    List<TextObj> mTalentObjs = new List<TextObj>();

    public void InitPanel(UIViewBase view)
    {
        if (this.mViewObj == null)
        {
            this.mViewObj = new ViewObj(view);
        }
    }

    /// <summary>
    /// The tab handlers are reattached on every call. Each one captures its own childTab local,
    /// which is declared inside the loop.
    /// </summary>
    public void InitCompanionInfo(int companionIdx,bool needReset)
    {
        if (needReset)
            mCurTab = ChildTab.Attr;
        mCompanionData = PlayerPrefsBridge.Instance.CompanionAccessor.GetCompanionData(companionIdx);
        InitCompanionLevel(mCompanionData);
        for (int i = 0; i < mViewObj.BtnTabList.Count; i++)
        {
            ChildTab childTab = (ChildTab)i;
            UIExtend.SetOnAduioClick(mViewObj.BtnTabList[i], delegate
            {
                BtnEvt_SelectTab(childTab);
            });
        }
        BtnEvt_SelectTab(mCurTab);
    }

    void InitCompanionLevel(CompanionData companionData)
    {
        mViewObj.TextCompanionName.text = companionData.GetCompanionName();
        // Fetches the entry at the companion's Level as the target and the entry at Level-1 as the
        // base. curLevel is null when no entry exists below the current one, and then the raw
        // Point total is used as progress.
        CompanionLevel nextLevel = CompanionLevel.CompanionLevelFetcher.GetCompanionLevelByCopy(companionData.Level);
        CompanionLevel curLevel = CompanionLevel.CompanionLevelFetcher.GetCompanionLevelByCopy(companionData.Level-1);
        // Progress counts only the points inside the current band. For example, base 100, target
        // 250 and Point 160 give 60/150, and the bar fills to 0.4.
        int info_exp =  curLevel == null ? companionData.Point :  companionData.Point - curLevel.Exp;
        int info_maxexp = curLevel == null ? nextLevel.Exp : nextLevel.Exp - curLevel.Exp;  
        // Resets the enabled state and colour first, because a previous call may have greyed out
        // this same button.
        mViewObj.BtnCompanion.enabled = true;
        mViewObj.BtnCompanion.TextBtn.color = Color.white;
        // A target Exp of 0 marks the maximum level. There the button offers assembling, or is
        // greyed out if this companion is already the current one.
        if (nextLevel.Exp == 0)
        {
            if (companionData.Idx == PlayerPrefsBridge.Instance.CompanionAccessor.CurCompanion)
            {
                mViewObj.BtnCompanion.TextBtn.text = "已结伴";
                mViewObj.BtnCompanion.enabled = false;
                mViewObj.BtnCompanion.TextBtn.color = Color.gray;
            }
            else
            {
                mViewObj.BtnCompanion.TextBtn.text = "结伴";
                UIExtend.SetOnAduioClick(mViewObj.BtnCompanion, delegate
                {
                    BtnEvt_AssemCompanion(companionData.Idx);
                });
            }
                
        }
        else if (info_exp >= info_maxexp)
        {
            int buildingIdx = companionData.Companion.BuildEvent;
            CreateBuilding building_create = CreateBuilding.CreateBuildingFetcher.GetCreateBuildingByCopy(companionData.Companion.BuildEvent);
            mViewObj.BtnCompanion.TextBtn.text = string.Format("去{0}", building_create.Name);
            UIExtend.SetOnAduioClick(mViewObj.BtnCompanion, delegate
            {
                if (!PlayerPrefsBridge.Instance.WorldCreatorAccessor.HaveBuilding(buildingIdx))
                {
                    UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk(string.Format("未建造建筑：{0}", building_create.Name), Color.black);
                    return;
                }
                Window_WorldCreatorCompanion window_WorldCreatorCompanion = UIRootMgr.Instance.GetOpenListWindow<Window_WorldCreatorCompanion>(WinName.Window_WorldCreatorCompanion);
                if (window_WorldCreatorCompanion != null)
                {
                    window_WorldCreatorCompanion.CloseWindow(CloseActionType.None);
                }
                Window_WorldCreatorMap map = UIRootMgr.Instance.GetOpenWindow<Window_WorldCreatorMap>(WinName.Window_WorldCreatorMap);
                if (map != null)
                {
                    map.OpenCompanionEventWindow(companionData.Companion.BuildEvent);
                }
            });
        }
        else
        {
            mViewObj.BtnCompanion.TextBtn.text = "提升";
            UIExtend.SetOnAduioClick(mViewObj.BtnCompanion, delegate
            {
                BtnEvt_AddCompanionPoint(companionData.Idx);
            });
        }
        // At the maximum level the bar is forced full with a "Max" label. This also avoids a zero
        // target being used as a divisor.
        if (nextLevel.Exp == 0)
        {
            mViewObj.ExpScrollbar.Fresh(1f, "Max", string.Empty);
        }
        else
        {
            mViewObj.ExpScrollbar.Fresh((float)info_exp / (float)(info_maxexp), string.Format("{0}/{1}", info_exp, info_maxexp), string.Empty);
        }
        
        mViewObj.TextCompanionLevel.text = nextLevel.Name;
        mViewObj.TextMatNum.text = string.Format("拥有材料数量：{0}", PlayerPrefsBridge.Instance.GetItemNum(companionData.Companion.Item));
    }

    void BtnEvt_AddCompanionPoint(int companionIdx)
    {
        // Replaces any earlier handler for this reply code. On reply it re-fetches the companion
        // by index and refreshes only the level section.
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.CompanionSensibility, delegate (BinaryReader ios)
        {
            UIRootMgr.Instance.IsLoading = false;
            mCompanionData = PlayerPrefsBridge.Instance.CompanionAccessor.GetCompanionData(mCompanionData.Idx);
            InitCompanionLevel(mCompanionData);
        });
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_CompanionSensibility(companionIdx));
    }

    void BtnEvt_AssemCompanion(int companionIdx)
    {
        // A positive CurCompanion means another companion is already assembled, so switching costs
        // diamonds and needs a confirmation. Assembling when none is active is free.
        if(PlayerPrefsBridge.Instance.CompanionAccessor.CurCompanion > 0)
        {
            // ShowStatus is only called when diamonds are short, because of the short-circuit. The
            // method then returns only if ShowStatus returns true.
            if ((int)PlayerPrefsBridge.Instance.PlayerData.Diamond < GameConstUtils.companion_assem_consume_diamond &&
                    UIRootMgr.Instance.MessageBox.ShowStatus(ServerStatusCode.GLOBAL_WARN_CODE_ZHUAN_SHI_BU_ZU)) return;
            UIRootMgr.Instance.MessageBox.ShowInfo_HaveCancel(string.Format("是否花费{0}仙玉与道侣结伴?", GameConstUtils.companion_assem_consume_diamond),
                delegate
                {
                    AssemCompanion(companionIdx);
                });
        }
        else
        {
            AssemCompanion(companionIdx);
        }
    }

    void AssemCompanion(int companionIdx)
    {
        // On reply, shows the drops and redraws the level section with the held data. The button
        // then compares against the updated CurCompanion.
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.CompanionAssem, delegate (BinaryReader ios)
        {
            S2C_CompanionAssem st = MessageBridge.Instance.S2C_CompanionAssem(ios);
            LobbySceneMainUIMgr.Instance.ShowDropInfo(st.Drops);
            UIRootMgr.Instance.IsLoading = false;
            InitCompanionLevel(mCompanionData);
        });
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_CompanionAssem(companionIdx));
    }

    void BtnEvt_SelectTab(ChildTab childTab)
    {
        mCurTab = childTab;
        mViewObj.SelectBtn(childTab);
        // Attr and Prom both render into PanelAttr, so it stays visible for either tab.
        mViewObj.PanelAttr.gameObject.SetActive(childTab == ChildTab.Attr || childTab == ChildTab.Prom);
        mViewObj.PanelTalent.gameObject.SetActive(childTab == ChildTab.Talent);
        mViewObj.PanelSpell.gameObject.SetActive(childTab == ChildTab.Spell);
        switch (childTab)
        {
            case ChildTab.Attr:
                InitAttrInfo();
                break;
            case ChildTab.Prom:
                InitPromInfo();
                break;
            case ChildTab.Talent:
                InitTalentInfo();
                break;
            case ChildTab.Spell:
                InitSpellInfo();
                break;
        }
    }

    void InitAttrInfo()
    {
        if(mTextObjs == null)
        {
            mTextObjs = new List<TextObj>();
        }
        // Creates one row per attribute type. Types with no matching value in AttArray get an
        // empty row instead of an index error.
        int[] attrType = mCompanionData.Companion.Attribute;
        int[] attrArray = mCompanionData.AttArray;
        mTextObjs = TAppUtility.Instance.AddViewInstantiate<TextObj>(mTextObjs, mViewObj.Part_ItemBuildingLevel, mViewObj.PanelAttr, attrType.Length);
        for (int i = 0; i < attrType.Length; i++)
        {
            if (i < attrArray.Length)
            {
                // Each type id is cast through byte to PromType. The value is converted with
                // ToFloat_10000 and shown with two decimals.
                mTextObjs[i].Text.text = string.Format("{0}:({1})", TUtility.TryGetAttrTypeStr((PromType)((byte)(attrType[i]))), attrArray[i].ToFloat_10000().ToString("f2"));
            }
            else
            {
                mTextObjs[i].Text.text = string.Empty;
            }
        }
    }

    void InitPromInfo()
    {
        if (mTextObjs == null)
        {
            mTextObjs = new List<TextObj>();
        }
        Dictionary<int, int> dic = mCompanionData.GetCompanionPromDic();
        // Rows follow the dictionary's enumeration order, with a manual counter as the row index.
        mTextObjs = TAppUtility.Instance.AddViewInstantiate<TextObj>(mTextObjs, mViewObj.Part_ItemBuildingLevel, mViewObj.PanelAttr, dic.Count);
        int i = 0;
        foreach (KeyValuePair<int,int> pair in dic)
        {
            mTextObjs[i].Text.text = string.Format("{0}:{1}", TUtility.TryGetAttrTypeStr((PromType)((byte)(pair.Key))), TUtility.TryGetValOfAttr((PromType)((byte)(pair.Key)), pair.Value));
            i++;
        }
    }

    void InitTalentInfo()
    {
        if (mTalentObjs == null)
        {
            mTalentObjs = new List<TextObj>();
        }
        mTalentObjs = TAppUtility.Instance.AddViewInstantiate<TextObj>(mTalentObjs, mViewObj.Part_ItemBuildingLevel, mViewObj.PanelTalent, mCompanionData.Companion.BookSpell.Length);
        int lastSensibilityIdx = mCompanionData.GetUnlockBookSpellIndex();
        // BookSpell and UnlockLevel are read in parallel by the same index. Each row shows the
        // name of the level that unlocks the spell, followed by that spell's attributes.
        for (int i = 0; i < mCompanionData.Companion.BookSpell.Length; i++)
        {
            BookSpell bookSpell = BookSpell.BookSpellFetcher.GetBookSpellByNoCopy(mCompanionData.Companion.BookSpell[i]);

            CompanionLevel level = CompanionLevel.CompanionLevelFetcher.GetCompanionLevelByCopy(mCompanionData.Companion.UnlockLevel[i]);

            mTalentObjs[i].Text.text = string.Format("{0}:{1}", level.Name, GetBookSpellAttrStr(bookSpell));
        }
    }

    /// <summary>
    /// Joins each base attribute as type label plus formatted value, separated by "、". A spell with
    /// no base attributes returns an empty string.
    /// </summary>
    string GetBookSpellAttrStr(BookSpell tempBookSpell)
    {
        string tempStr = string.Empty;
        for (int i = 0; i < tempBookSpell.BaseAttType.Length; i++)
        {
            PromType promType = tempBookSpell.BaseAttType[i];
            int val = tempBookSpell.BaseAttVal[i];
            if (i > 0)
            {
                tempStr += string.Format("、{0}{1}", TUtility.TryGetAttrTypeStr(promType), TUtility.TryGetValOfAttr(promType, val));
            }
            else
            {
                tempStr = string.Format("{0}{1}", TUtility.TryGetAttrTypeStr(promType), TUtility.TryGetValOfAttr(promType, val));
            }
        }
        return tempStr;
    }

    void InitSpellInfo()
    {
        // The spell shown depends on the player's sect, which is passed to GetCompaionSpell. Its
        // name and description are written on two lines.
        Spell spell = LSpell.SpellFetcher.GetSpellByNoCopy(mCompanionData.GetCompaionSpell(PlayerPrefsBridge.Instance.PlayerData.MySect));
        mViewObj.PanelSpell.text = string.Format("{0}\r\n{1}", spell.Name, spell.Desc);
    }
}
