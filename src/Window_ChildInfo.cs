using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One disciple of the sect hub: its birth, nature and disposition, its proms, and the spells and
/// pets it takes into battle by slot; BtnBack returns to the disciples.
/// </summary>
public class Window_ChildInfo : WindowBase
{
    public class SlotObj : SmallViewObj
    {
        public Text TextName;

        public override void Init(UIViewBase view)
        {
            if (View != null) return;

            base.Init(view);
            TextName = view.GetCommon<Text>("TextName");
        }
    }

    public class ViewObj
    {
        public Text TextName;
        public Text TextBirth;
        public Text TextNature;
        public Text TextDisposition;
        public Text TextProm;
        public Transform RootSpell;
        public GameObject Part_ItemSpell;
        public Transform RootPet;
        public GameObject Part_ItemPet;
        public Button BtnBack;

        public ViewObj(UIViewBase view)
        {
            TextName = view.GetCommon<Text>("TextName");
            TextBirth = view.GetCommon<Text>("TextBirth");
            TextNature = view.GetCommon<Text>("TextNature");
            TextDisposition = view.GetCommon<Text>("TextDisposition");
            TextProm = view.GetCommon<Text>("TextProm");
            RootSpell = view.GetCommon<Transform>("RootSpell");
            Part_ItemSpell = view.GetCommon<GameObject>("Part_ItemSpell");
            RootPet = view.GetCommon<Transform>("RootPet");
            Part_ItemPet = view.GetCommon<GameObject>("Part_ItemPet");
            BtnBack = view.GetCommon<Button>("BtnBack");
        }
    }

    /// <summary>
    /// These are the six combat attributes the details show, in this order, whatever other proms
    /// the disciple has.
    /// </summary>
    private static readonly PromType[] Proms = { PromType.Hit, PromType.Dodge, PromType.Crit, PromType.Resilience, PromType.Block, PromType.Broken };

    private ViewObj mViewObj;
    private List<SlotObj> mSpellList;
    private List<SlotObj> mPetList;

    public void OpenWindow(int childIdx)
    {
        if (mViewObj == null)
            mViewObj = new ViewObj(mViewBase);
        OpenWin();
        // BtnBack closes this window and reopens the disciples tab of the sect hub. It is bound
        // before the lookup, so it works even when the disciple is missing.
        UIExtend.SetOnAduioClick(mViewObj.BtnBack, () =>
        {
            CloseWindow(CloseActionType.None);
            UIRootMgr.Instance.GetOpenWindow<WindowBig_Sect>(WinName.WindowBig_Sect).OpenChildWindow();
        });
        ChildData child;
        // When childIdx is not in ChildDic, the method stops here. The texts and rows then keep
        // what the last open set.
        if (!PlayerPrefsBridge.Instance.ChildAccessor.ChildDic.TryGetValue(childIdx, out child))
            return;

        mViewObj.TextName.text = child.Name;
        mViewObj.TextBirth.text = "出身:" + ResultName(child.BirthIdx);
        ChildNature nature = child.NatureIdx > 0 ? ChildNature.ChildNatureFetcher.GetChildNatureByCopy(child.NatureIdx) : null;
        mViewObj.TextNature.text = "天性:" + (nature != null ? nature.Name : "未定");
        mViewObj.TextDisposition.text = "性情:" + ResultName(child.DispositionIdx);
        var proms = new List<string>();
        foreach (PromType prom in Proms)
        {
            proms.Add(TUtility.TryGetAttrTypeStr(prom) + TUtility.TryGetValOfAttr(prom, child.GetPromValue(prom)));
        }
        mViewObj.TextProm.text = string.Join(" ", proms);

        // There is one row per slot, not per filled slot. An empty (null) slot reads "无".
        Spell[] spells = child.GetAssemSpell();
        mSpellList = TAppUtility.Instance.AddViewInstantiate(mSpellList, mViewObj.Part_ItemSpell, mViewObj.RootSpell, spells.Length, true);
        for (int i = 0; i < spells.Length; i++)
        {
            mSpellList[i].TextName.text = spells[i] != null ? spells[i].Name : "无";
        }
        Pet[] pets = child.GetAssemPet();
        mPetList = TAppUtility.Instance.AddViewInstantiate(mPetList, mViewObj.Part_ItemPet, mViewObj.RootPet, pets.Length, true);
        for (int i = 0; i < pets.Length; i++)
        {
            // Pets show their ColorName, not a plain name.
            mPetList[i].TextName.text = pets[i] != null ? pets[i].ColorName : "无";
        }
    }

    /// <summary>
    /// An index of 0 or below, or a missing result, reads "未定".
    /// </summary>
    private static string ResultName(int resultIdx)
    {
        ChildResult result = resultIdx > 0 ? ChildResult.ChildResultFetcher.GetChildResultByCopy(resultIdx) : null;
        return result != null ? result.Name : "未定";
    }
}
