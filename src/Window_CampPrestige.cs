using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// The camp prestige window of the cave: the role's camp, and its camp level and the next one,
/// each with the prestige it needs, the potential it gives and the battle skills it opens.
/// </summary>
public class Window_CampPrestige : WindowBase
{
    public class LevelObj : SmallViewObj
    {
        public Text TextName;
        public Text TextScore;
        public Text TextPotential;
        public Text TextSpell;

        public override void Init(UIViewBase view)
        {
            // Once a view is bound, Init returns early, so a second call keeps the first view and
            // its texts.
            if (View != null) return;
            base.Init(view);
            TextName = view.GetCommon<Text>("TextName");
            TextScore = view.GetCommon<Text>("TextScore");
            TextPotential = view.GetCommon<Text>("TextPotential");
            TextSpell = view.GetCommon<Text>("TextSpell");
        }

        /// <summary>Shown for a level; hidden for none.</summary>
        public void Fresh(CampLevel level)
        {
            // A null level hides the panel and skips the texts, which would otherwise read from
            // null.
            SetActive(level != null);
            if (level == null) return;

            TextName.text = CampLevel.GetCampLevelName(level.Idx);
            TextScore.text = string.Format("所需声望: {0}", level.Score);
            TextPotential.text = string.Format("潜能+{0}", level.Potential);
            List<string> spells = new List<string>();
            foreach (int spellIdx in level.BookSpell)
            {
                spells.Add(BookSpell.BookSpellFetcher.GetBookSpellByCopy(spellIdx).Name);
            }
            // With no battle skills the line reads "无". Skill names are joined with "、", so two
            // skills read "A、B".
            TextSpell.text = string.Format("战技: {0}", spells.Count > 0 ? string.Join("、", spells) : "无");
        }
    }

    public class ViewObj
    {
        public Text TextCamp;
        public Button BtnClose;
        public LevelObj CurLevel = new LevelObj();
        public LevelObj NextLevel = new LevelObj();

        public ViewObj(UIViewBase view)
        {
            TextCamp = view.GetCommon<Text>("TextCamp");
            BtnClose = view.GetCommon<Button>("BtnClose");
            CurLevel.Init(view.GetCommon<UIViewBase>("PanelCurLevel"));
            NextLevel.Init(view.GetCommon<UIViewBase>("PanelNextLevel"));
        }
    }

    private ViewObj mViewObj;

    public void OpenWindow()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }
        OpenWin();
        int campLevelIdx = PlayerPrefsBridge.Instance.PlayerData.CurCampPrestigeIdx;
        // An index of 0 or below means no camp level. Nothing is looked up, the camp shows as
        // Camp.CampType.None, and both panels hide.
        CampLevel curLevel = campLevelIdx > 0 ? CampLevel.CampLevelFetcher.GetCampLevelByCopy(campLevelIdx) : null;
        mViewObj.TextCamp.text = string.Format("阵营: {0}", Camp.GetCampName(curLevel != null ? curLevel.CampType : Camp.CampType.None));
        mViewObj.CurLevel.Fresh(curLevel);
        // The next panel shows only when there is a current level whose NextID is above 0. The
        // last level has none.
        mViewObj.NextLevel.Fresh(curLevel != null && curLevel.NextID > 0 ? CampLevel.CampLevelFetcher.GetCampLevelByCopy(curLevel.NextID) : null);
        UIExtend.SetOnAduioClick(mViewObj.BtnClose, () => CloseWindow(CloseActionType.None));
    }
}
