using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The soul tab of the sect's alliance: a row per element with the souls cultivated and their
/// tier, and the soul points with the formation's disciples and their tier (FormatAccessor); then
/// the formation souls, each active once the points reach what it needs.
/// </summary>
public class Window_Soul : WindowBase
{
    public class SoulObj : SmallViewObj
    {
        public Text TextName;
        public Text TextLevel;
        public Text TextPoint;

        public override void Init(UIViewBase view)
        {
            if (View != null) return;

            base.Init(view);
            TextName = view.GetCommon<Text>("TextName");
            TextLevel = view.GetCommon<Text>("TextLevel");
            TextPoint = view.GetCommon<Text>("TextPoint");
        }
    }

    public class FormationSoulObj : SmallViewObj
    {
        public Text TextName;
        public Text TextDesc;
        public Text TextActive;

        public override void Init(UIViewBase view)
        {
            if (View != null) return;

            base.Init(view);
            TextName = view.GetCommon<Text>("TextName");
            TextDesc = view.GetCommon<Text>("TextDesc");
            TextActive = view.GetCommon<Text>("TextActive");
        }
    }

    public class ViewObj
    {
        public Text TextSoulCount;
        public GameObject Part_ItemSoul;
        public Transform RootSoul;
        public GameObject Part_ItemFormationSoul;
        public Transform RootFormationSoul;

        public ViewObj(UIViewBase view)
        {
            TextSoulCount = view.GetCommon<Text>("TextSoulCount");
            Part_ItemSoul = view.GetCommon<GameObject>("Part_ItemSoul");
            RootSoul = view.GetCommon<Transform>("RootSoul");
            Part_ItemFormationSoul = view.GetCommon<GameObject>("Part_ItemFormationSoul");
            RootFormationSoul = view.GetCommon<Transform>("RootFormationSoul");
        }
    }

    private ViewObj mViewObj;
    private List<SoulObj> mSoulList;
    private List<FormationSoulObj> mFormationSoulList;

    public void OpenWindow()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }
        OpenWin();
        FormatAccessor format = PlayerPrefsBridge.Instance.FormatAccessor;
        // Soul points per element come from the children. An element missing from the result
        // counts as 0 below.
        Dictionary<Soul.SoulType, int> soulPointDic = format.GetAllSoulPoint(PlayerPrefsBridge.Instance.ChildAccessor.ChildDic);
        mViewObj.TextSoulCount.text = string.Format("已修炼{0}系灵魂", format.GetSoulCount(1));
        // The five elements, 金 to 土, follow None in SoulType.
        int elements = (int)Soul.SoulType.Max - 1;
        // There is one row per element, so the row count follows SoulType.Max.
        mSoulList = TAppUtility.Instance.AddViewInstantiate(mSoulList, mViewObj.Part_ItemSoul, mViewObj.RootSoul, elements, true);
        for (int i = 0; i < elements; i++)
        {
            // Row i shows type i + 1, so None is skipped and the first row is the first element.
            Soul.SoulType type = (Soul.SoulType)(i + 1);
            int level, point;
            // TryGetValue leaves level or point at 0 when the element is absent, so an element not
            // yet cultivated shows level 0 rather than failing.
            format.SoulDic.TryGetValue(type, out level);
            soulPointDic.TryGetValue(type, out point);
            mSoulList[i].TextName.text = type.GetDesc();
            mSoulList[i].TextLevel.text = string.Format("修炼: {0}({1})", level, Soul.GetSoulName(level));
            // The colour name depends on the element's point value, read against that element's
            // Soul record.
            mSoulList[i].TextPoint.text = string.Format("灵魂之力: {0} {1}", point, Soul.SoulFetcher.GetSoulByNoCopy(type).GetSoulColorName(point));
        }

        List<FormationSoul> formationSouls = FormationSoul.FormationSoulFetcher.GetFormationSoulAll();
        mFormationSoulList = TAppUtility.Instance.AddViewInstantiate(mFormationSoulList, mViewObj.Part_ItemFormationSoul, mViewObj.RootFormationSoul, formationSouls.Count, true);
        for (int i = 0; i < formationSouls.Count; i++)
        {
            FormationSoul formationSoul = formationSouls[i];
            // IsActive is set again on each open from the points just computed, so it follows the
            // current formation and children.
            formationSoul.IsActive = FormationSoul.CanActive(formationSoul, soulPointDic);
            mFormationSoulList[i].TextName.text = formationSoul.Name;
            mFormationSoulList[i].TextDesc.text = formationSoul.Desc;
            mFormationSoulList[i].TextActive.text = formationSoul.IsActive ? "已激活" : "未激活";
        }
    }
}
