using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The formation tab of the sect's alliance: the formation in use with its level, disciple and
/// rune slots and what its next level costs; the bonuses of the formation, its runes, soul bodies
/// and souls (FormatAccessor); and the disciples set in it.
/// </summary>
public class Window_Format : WindowBase
{
    public class LineObj : SmallViewObj
    {
        public Text TextLine;

        /// <summary>
        /// This runs the lookup only once, so a reused row keeps its TextLine.
        /// </summary>
        public override void Init(UIViewBase view)
        {
            if (View != null) return;

            base.Init(view);
            TextLine = view.GetCommon<Text>("TextLine");
        }
    }

    public class ViewObj
    {
        public Text TextName;
        public Text TextLevel;
        public Text TextSlot;
        public Text TextRune;
        public Text TextCost;
        public GameObject Part_ItemProm;
        public Transform RootProm;
        public GameObject Part_ItemChild;
        public Transform RootChild;

        public ViewObj(UIViewBase view)
        {
            TextName = view.GetCommon<Text>("TextName");
            TextLevel = view.GetCommon<Text>("TextLevel");
            TextSlot = view.GetCommon<Text>("TextSlot");
            TextRune = view.GetCommon<Text>("TextRune");
            TextCost = view.GetCommon<Text>("TextCost");
            Part_ItemProm = view.GetCommon<GameObject>("Part_ItemProm");
            RootProm = view.GetCommon<Transform>("RootProm");
            Part_ItemChild = view.GetCommon<GameObject>("Part_ItemChild");
            RootChild = view.GetCommon<Transform>("RootChild");
        }
    }

    private ViewObj mViewObj;
    private List<LineObj> mPromList;
    private List<LineObj> mChildList;

    public void OpenWindow()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }
        OpenWin();
        FormatAccessor format = PlayerPrefsBridge.Instance.FormatAccessor;
        // A FormatId of zero or less means no formation is set. The name then reads "not yet set"
        // and the level, slot and rune texts are emptied.
        Formation formation = format.FormatId > 0 ? Formation.FormationFetcher.GetFormationByCopy(format.FormatId) : null;
        // A Next of zero or less marks the top level, leaving next null.
        Formation next = formation != null && formation.Next > 0 ? Formation.FormationFetcher.GetFormationByCopy(formation.Next) : null;
        mViewObj.TextName.text = formation != null ? formation.Name : "尚未布阵";
        mViewObj.TextLevel.text = formation != null ? string.Format("等级: {0}", formation.Level) : string.Empty;
        mViewObj.TextSlot.text = formation != null ? string.Format("弟子位: {0}", formation.PartnerSlot) : string.Empty;
        mViewObj.TextRune.text = formation != null ? string.Format("小符位: {0}  大符位: {1}", formation.RuneSmall, formation.RuneLarge) : string.Empty;
        // The upgrade cost is read from the next level's row, not the current one. A formation at
        // its top level reads "max level", and no formation leaves the text empty.
        mViewObj.TextCost.text = next != null ? string.Format("升级消耗: {0}灵石", next.GoldCost) : formation != null ? "已达最高等级" : string.Empty;

        // The bonuses are copied into a list so they can be indexed alongside the rows.
        List<KeyValuePair<PromType, int>> proms = new List<KeyValuePair<PromType, int>>(format.GetFormatPromAddtion());
        // mPromList and mChildList start null, unlike the lists in the other windows that start
        // empty. On the first open AddViewInstantiate receives null.
        mPromList = TAppUtility.Instance.AddViewInstantiate(mPromList, mViewObj.Part_ItemProm, mViewObj.RootProm, proms.Count, true);
        for (int i = 0; i < proms.Count; i++)
        {
            mPromList[i].TextLine.text = TUtility.TryGetAttrTypeStr(proms[i].Key) + TUtility.TryGetValOfAttr(proms[i].Key, proms[i].Value);
        }

        mChildList = TAppUtility.Instance.AddViewInstantiate(mChildList, mViewObj.Part_ItemChild, mViewObj.RootChild, format.ChildList.Count, true);
        for (int i = 0; i < format.ChildList.Count; i++)
        {
            // Each ChildList entry is an id looked up in the Child table for its name.
            mChildList[i].TextLine.text = Child.ChildFetcher.GetChildByCopy(format.ChildList[i]).Name;
        }
    }
}
