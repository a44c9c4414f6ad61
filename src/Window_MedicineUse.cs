/*
 * Shows a list of medicines the player can pick before a Retreat or Zazen action. OpenWindow
 * stores a callback, opens the window and calls Init. Init fills the chance or bonus header from
 * the player's level and cave level, wires the back and no-use buttons, then calls
 * FreshMedicineList to build the rows. Row objects are pooled in mMedicineItemList and reused
 * across openings, with surplus rows hidden. Choosing a medicine reports its Idx to the callback,
 * choosing none reports 0, and backing out clears the callback so nothing is reported.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Window_MedicineUse : WindowBase
{
	#region 组件定义

	/// <summary>
	/// Holds the window's named child widgets, looked up through GetCommon once when OpenWindow
	/// first runs; later openings reuse the same instance.
	/// </summary>
	public class ViewObj
	{
        public GameObject Part_ItemMedicine;

        public Text TextTitleMain;
        public Text TextTitleChance;
        public Text TextSucessChance;
        
        public Button ButtonBack;
        public GridLayoutGroup RootMedicineItem;

        public Button BtnNoUse;

        public GameObject ScrollView;
        public Text TextNull;
        
		public ViewObj(UIViewBase view)
		{
            Part_ItemMedicine = view.GetCommon<GameObject>("Part_ItemMedicine");
            TextTitleMain = view.GetCommon<Text>("TextTitleMain");
            TextTitleChance = view.GetCommon<Text>("TextTitleChance");
            TextSucessChance = view.GetCommon<Text>("TextSucessChance");
            ButtonBack = view.GetCommon<Button>("ButtonBack");
            RootMedicineItem = view.GetCommon<GridLayoutGroup>("RootMedicineItem");

            BtnNoUse = view.GetCommon<Button>("BtnNoUse");

            ScrollView = view.GetCommon<GameObject>("ScrollView");
            TextNull = view.GetCommon<Text>("TextNull");            
		}
        /// <summary>
        /// Sets the grid root's local y back to 0 while keeping x and z, so a refreshed list does
        /// not keep the offset it was last scrolled to.
        /// </summary>
        public void ResetMedicineScroll()
        {
            Vector3 itemPos = RootMedicineItem.transform.localPosition;
            RootMedicineItem.transform.localPosition = new Vector3(itemPos.x, 0, itemPos.z);
        }
    }

    /// <summary>
    /// Wraps one cloned Part_ItemMedicine row; gameobject is kept so FreshMedicineList can show or
    /// hide the whole row at once.
    /// </summary>
    public class MedicineUseItemObj
    {
        public Image IconMedicine;
        public Text TextItemName;
        public Text TextEffect;

        public Button BtnUse;
        public GameObject LackTips;
        public GameObject gameobject;

        public MedicineUseItemObj(UIViewBase view)
        {
            IconMedicine = view.GetCommon<Image>("IconMedicine");
            TextItemName = view.GetCommon<Text>("TextItemName");
            TextEffect = view.GetCommon<Text>("TextEffect");
            BtnUse = view.GetCommon<Button>("BtnUse");
            LackTips = view.GetCommon<GameObject>("LackTips");

			gameobject = view.gameObject;
		}

        /// <summary>
        /// Receives name and effect strings that FreshMedicineList has already formatted, including
        /// any count suffix.
        /// </summary>
        public void Init(string IconString, string ItemName, string Effect)
        {
            TextItemName.text = ItemName;
            TextEffect.text = Effect;
        }
    }
    #endregion

    #region 事件定义


    #endregion

    #region main

    /// <summary>
    /// Created on the first OpenWindow and kept for later openings.
    /// </summary>
    private ViewObj mViewObj = null;
    /// <summary>
    /// Pool of row objects that only grows; rows past the current item count are deactivated rather
    /// than destroyed.
    /// </summary>
    private List<MedicineUseItemObj> mMedicineItemList;
    /// <summary>
    /// Receives the chosen item Idx, or 0 when the player uses none; set to null after backing out.
    /// </summary>
    private Action<int> mUseCallback = null;

	#endregion

	#region  接口

    /// <summary>
    /// mViewObj must exist before Init, because Init and FreshMedicineList write through it; the
    /// callback is stored first so the buttons wired in Init report to the caller of this opening.
    /// </summary>
    public void OpenWindow(Item.ItemEffectType type, Action<int> useCallback)
	{
		if (mViewObj == null)
		{
			mViewObj = new ViewObj(mViewBase);
		}

        mUseCallback = useCallback;
        this.OpenWin();
        Init(type);
	}

    public override void CloseWindow(CloseActionType actionType = CloseActionType.None)
    {
        base.CloseWindow(actionType);
    }
	#endregion

	#region  逻辑

    public void Init(Item.ItemEffectType type)
    {
        //洞天增益IDX
        int caveLevel = Mathf.Max(1, PlayerPrefsBridge.Instance.PlayerData.CaveLevel);
        // Cave level is clamped to at least 1, so a player whose CaveLevel is 0 still gets the
        // level 1 cave row.
        Cave caveEffect = Cave.CaveFetcher.GetCaveByCopy(caveLevel);

        if (type == Item.ItemEffectType.Retreat)
        {
            mViewObj.TextTitleChance.text = "当前成功率";
            HeroLevelUp heroleveluop = HeroLevelUp.LevelUpFetcher.GetLevelUpByCopy((int)PlayerPrefsBridge.Instance.PlayerData.Level);
            // Adds the level's base retreat chance to the cave bonus and caps the sum at 100; for
            // example, if the two convert to 70 and 40, the text shows 100%.
            mViewObj.TextSucessChance.text = string.Format("突破成功率: {0}%", Mathf.Min(100, (heroleveluop.CurStateRetreatProp.ToFloat_100() + caveEffect.RetreatProp.ToFloat_100())));

            //增加一次完整了突破逻辑引导
            if(Window_Guide.IsStepFinished(GuideStepNum._16.ToInt()) == false)
            {
                // Until guide step 16 is finished, BtnNoUse is handed to the guide with a callback
                // that takes the same no-use path as a normal click.
                Window_Guide.CheckGuide(GuideStepNum._16.ToInt(), mViewObj.BtnNoUse.transform, mViewObj.BtnNoUse, () =>
                {
                    BtnEvt_NoUse();
                });
            }
        }
        else if(type == Item.ItemEffectType.Zazen)
        {
            mViewObj.TextTitleChance.text = "当前增益效果";
            // Zazen shows only the cave's experience and potential bonuses; unlike Retreat it adds
            // no level-based value and applies no cap.
            mViewObj.TextSucessChance.text = string.Format("经验加成: {0}%     潜能加成: {1}%", caveEffect.PercentExp.ToFloat_100(), caveEffect.PercentPotential.ToFloat_100());
            //增加一次完整的打坐逻辑引导
            if (Window_Guide.IsStepFinished(GuideStepNum._22.ToInt()) == false)
            {
                Window_Guide.CheckGuide(GuideStepNum._22.ToInt(), mViewObj.BtnNoUse.transform, mViewObj.BtnNoUse, () =>
                {
                    BtnEvt_NoUse();
                });
            }
        }


        // The back button closes without reporting anything, while no-use reports 0; see the
        // BtnEvt_ methods below.
        UIExtend.SetOnAduioClick(mViewObj.ButtonBack, () =>
        {
            BtnEvt_BtnBackClick();
        });

        UIExtend.SetOnAduioClick(mViewObj.BtnNoUse, () =>
        {
            BtnEvt_NoUse();
        });

        FreshMedicineList(type);
    }

    /// <summary>
    /// Keeps the items of the given effect type whose level range includes the player's level and
    /// for which the player has an item record. The held CurNum is copied onto each kept template
    /// item.
    /// </summary>
    void FreshMedicineList(Item.ItemEffectType type)
    {
        //初始化用药界面
        List<Item> itemsType = Item.GetEffectItemsAll(type);

        //任何时候界面上只显示有数量的丹药
        List<Item> items = new List<Item>();
        int playerLevel = (int)PlayerPrefsBridge.Instance.PlayerData.Level;

        for (int i = 0; i < itemsType.Count; i++)
        {
            // Both bounds are inclusive: a level 10 player qualifies for an item with MinUseLevel
            // 10 and MaxUseLevel 10.
            if (playerLevel >= itemsType[i].MinUseLevel && playerLevel <= itemsType[i].MaxUseLevel)
            {
                Item itemTemp = PlayerPrefsBridge.Instance.GetItemByIdx(itemsType[i].Idx);
                // Items with no player record are skipped; a record with CurNum 0 is still listed
                // and is later shown with the lack tip.
                if (itemTemp != null)
                {
                    itemsType[i].CurNum = itemTemp.CurNum;
                    items.Add(itemsType[i]);
                }
            }
        }

        if (mMedicineItemList == null)
        {
            mMedicineItemList = new List<MedicineUseItemObj>();
        }
        // Clones only the rows that are missing; for example, 3 pooled rows and 5 items clone 2
        // more under RootMedicineItem.
        if (mMedicineItemList.Count < items.Count)
        {
            for (int i = mMedicineItemList.Count; i < items.Count; i++)
            {
                GameObject go = GameObject.Instantiate<GameObject>(mViewObj.Part_ItemMedicine) as GameObject;
                TUtility.SetParent(go.transform, mViewObj.RootMedicineItem.transform);
                MedicineUseItemObj obj = new MedicineUseItemObj(go.GetComponent<UIViewBase>());
                mMedicineItemList.Add(obj);
            }
        }

        for (int i = 0; i < items.Count; i++)
        {
            //先显示后刷新数据
            Item itemTemp = items[i];
            mMedicineItemList[i].gameobject.SetActive(true);

            if (type == Item.ItemEffectType.Zazen)
            {
                // The name gets a ×count suffix only when CurNum is at least 1; the effect text
                // reads EffectMisc[0] as a percentage.
                mMedicineItemList[i].Init("测试", itemTemp.Name + (itemTemp.CurNum < 1 ? string.Empty : string.Format("×{0}", itemTemp.CurNum)), string.Format("打坐收益加成：{0}%", itemTemp.EffectMisc[0].ToFloat_100()));

            }
            else if (type == Item.ItemEffectType.Retreat)
            {
                // For Retreat, EffectMisc[0] is passed to HeroLevelUp.GetStateName for the state
                // name, and EffectMisc[1] is the chance bonus, capped at 100.
                mMedicineItemList[i].Init("测试", itemTemp.Name + (itemTemp.CurNum < 1 ? string.Empty : string.Format("×{0}", itemTemp.CurNum)), string.Format("{0}突破成功率+{1}%", HeroLevelUp.GetStateName(itemTemp.EffectMisc[0]), Mathf.Min(100f, itemTemp.EffectMisc[1].ToFloat_100())));
            }

            // Copied into a local declared inside the loop, so each row's click lambda captures
            // its own item Idx.
            int indexTempIdx = itemTemp.Idx;
            // Each row shows exactly one of BtnUse and LackTips: the use button when CurNum is
            // above 0, the lack tip otherwise.
            mMedicineItemList[i].BtnUse.gameObject.SetActive((itemTemp.CurNum > 0));
            mMedicineItemList[i].LackTips.gameObject.SetActive((itemTemp.CurNum <= 0));

            UIExtend.SetOnAduioClick(mMedicineItemList[i].BtnUse, () =>
            {
                BtnEvt_MedicineUse(indexTempIdx);
            });
        }

        // Hides pooled rows left over from a longer earlier list.
        for (int i = items.Count; i < mMedicineItemList.Count; i++)
        {
            mMedicineItemList[i].gameobject.SetActive(false);
        }

        // With no listable items, the scroll view is replaced by TextNull, which shows a
        // description chosen by the effect type.
        if (items.Count <= 0)
        {
            if (type == Item.ItemEffectType.Zazen)
            {
                mViewObj.TextNull.text = LobbyDialogue.GetDescStr("desc_getway_medicine_zazen");
            }
            else if (type == Item.ItemEffectType.Retreat)
            {
                mViewObj.TextNull.text = LobbyDialogue.GetDescStr("desc_getway_medicine_retreat");
            }
            mViewObj.TextNull.gameObject.SetActive(true);
            mViewObj.ScrollView.SetActive(false);
        }
        else
        {
            mViewObj.TextNull.gameObject.SetActive(false);
            mViewObj.ScrollView.SetActive(true);
        }
            
        // The scroll position is reset on every refresh, including when the list is empty.
        mViewObj.ResetMedicineScroll();

    }
    //使用
    public void BtnEvt_MedicineUse(int tempIdx)
    {
        // Closes the window before invoking the callback, so the caller reacts with this window
        // already closed.
        CloseWindow();
        if (mUseCallback != null)
        {
            mUseCallback(tempIdx);
        }
    }
    //不再使用
    public void BtnEvt_NoUse()
    {
        // Reports 0 as the no-medicine choice; real item Idx values come from BtnEvt_MedicineUse.
        CloseWindow();
        if (mUseCallback != null)
        {
            mUseCallback(0);
        }
    }
    //退出
    public void BtnEvt_BtnBackClick()
    {
        // Clearing the callback before closing means backing out reports nothing to the caller.
        mUseCallback = null;
        CloseWindow();
    }

	#endregion
}
