using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The war role tab of the cross-server war window: the war hero (CrossAccessor.GetCrossHero) with
/// its level and attributes, and BtnChange opening the specialisation change
/// (Window_CrossPromChoose in reset mode). The tab is drawn again when the specialisation changes.
/// </summary>
public class Window_CrossRoleInfo : WindowBase
{
    private ViewObj mViewObj;
    private List<PromItem> mPromItemList = new List<PromItem>();

    public void OpenWindow()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }
        OpenWin();
        // true opens Window_CrossPromChoose in reset mode, for changing the specialisation.
        mViewObj.BtnChange.SetOnAduioClick(() =>
        {
            UIRootMgr.Instance.OpenWindow<Window_CrossPromChoose>(WinName.Window_CrossPromChoose).OpenWindow(true);
        });
        // Init draws the tab now and is also the SnapshotCrossProm handler, so a specialisation
        // change redraws the tab.
        Init();
        PlayerPrefsBridge.Instance.RegisterSnapShotHandler(PrefsSnapShotEventType.SnapshotCrossProm, Init);
    }

    private void Init()
    {
        CrossAccessor crossAccessor = PlayerPrefsBridge.Instance.CrossAccessor;
        Hero hero = crossAccessor.GetCrossHero();
        mViewObj.TextName.text = hero.Name;
        // The level comes from CrossRoleInfo.SavePlayerLevel, not from the hero.
        mViewObj.TextLevel.text = string.Format("{0}级", crossAccessor.CrossRoleInfo.SavePlayerLevel);
        // The main attributes, Hp to Resilience, follow each other in PromType.
        int[] proms = { hero.Hp, hero.Mp, hero.Attack, hero.DefPhysical, hero.DefMagic, hero.Hit, hero.Dodge, hero.Crit, hero.Resilience };
        // There is one row per attribute, nine in all, and the loop relies on at least that many
        // rows.
        mPromItemList = TAppUtility.Instance.AddViewInstantiate<PromItem>(mPromItemList, mViewObj.Part_ItemProm, mViewObj.RootProm, proms.Length, true);
        for (int i = 0; i < proms.Length; i++)
        {
            // Row i is named PromType.Hp + i, so the array must keep that enum order. Row 0 is Hp
            // and row 8 is Resilience.
            mPromItemList[i].TextName.text = TUtility.TryGetAttrTypeStr((PromType)((int)PromType.Hp + i));
            mPromItemList[i].TextValue.text = proms[i].ToString();
        }
    }

    /// <summary>
    /// Removing the SnapshotCrossProm handler before the base close stops redraws of a closed tab.
    /// </summary>
    public override void CloseWindow(CloseActionType actionType = CloseActionType.None)
    {
        PlayerPrefsBridge.Instance.RemoveSnapShotHandler(PrefsSnapShotEventType.SnapshotCrossProm, Init);
        base.CloseWindow(actionType);
    }

    public class PromItem : SmallViewObj
    {
        public Text TextName;
        public Text TextValue;

        public override void Init(UIViewBase view)
        {
            if (View != null)
            {
                return;
            }
            base.Init(view);
            TextName = view.GetCommon<Text>("TextName");
            TextValue = view.GetCommon<Text>("TextValue");
        }
    }

    public class ViewObj
    {
        public Text TextName;
        public Text TextLevel;
        public Transform RootProm;
        public GameObject Part_ItemProm;
        public Button BtnChange;

        public ViewObj(UIViewBase view)
        {
            TextName = view.GetCommon<Text>("TextName");
            TextLevel = view.GetCommon<Text>("TextLevel");
            RootProm = view.GetCommon<Transform>("RootProm");
            Part_ItemProm = view.GetCommon<GameObject>("Part_ItemProm");
            BtnChange = view.GetCommon<Button>("BtnChange");
        }
    }
}
