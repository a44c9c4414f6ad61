/*
 * Fills one round of a cross-server battle report. The header shows the round number, both server
 * names and the overall winner. Below it, each battle gets a cloned row with team names, that
 * battle's result and a replay button. Init binds the widgets once, guarded by View, and
 * InitBattleRecord must follow it. It can be called again to refill, reusing the pooled rows.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Panel_CrossBattleReport : SmallViewObj
{
    public Text TextRound;
    public Transform Root;
    public GameObject Part_CrossPlayBack;
    public Text TextServerL;
    public Text TextResultL;
    public Text TextResultR;
    public Text TextServerR;

    /// <summary>
    /// Pooled rows, one per battle, resized by InitBattleRecord on each call.
    /// </summary>
    public List<BattleReportObj> mBattleReportList = new List<BattleReportObj>();

    public override void Init(UIViewBase view)
    {
        if (View != null)
            return;

        base.Init(view);

        TextRound = view.GetCommon<Text>("TextRound");
        Root = view.GetCommon<Transform>("Root");
        Part_CrossPlayBack = view.GetCommon<GameObject>("Part_CrossPlayBack");
        TextServerL = view.GetCommon<Text>("TextServerL");
        TextResultL = view.GetCommon<Text>("TextResultL");
        TextResultR = view.GetCommon<Text>("TextResultR");
        TextServerR = view.GetCommon<Text>("TextServerR");
    }

    /// <summary>
    /// roundIndex is zero-based; the header shows roundIndex + 1, so index 0 reads as round one.
    /// </summary>
    public void InitBattleRecord(CrossCityMatchItem matchItem, int ownerServerId, int roundIndex)
    {
        CrossAccessor accessor = PlayerPrefsBridge.Instance.CrossAccessor;

        TextRound.text = string.Format("第{0}轮：", TUtility.GetRankNumStrLower(roundIndex + 1));
        string atkServer = accessor.GetServerNameByIdx(matchItem.Challenger);
        string deferServer = accessor.GetServerNameByIdx(matchItem.Defier);
        TextServerL.text = atkServer;
        TextServerR.text = deferServer;

        // The plain names were already written to the header; the row text appends a side label,
        // "防守" for the side whose id equals ownerServerId and "进攻" for the other.
        atkServer = atkServer + (matchItem.Challenger == ownerServerId ? "防守" : "进攻");
        deferServer = deferServer + (matchItem.Defier == ownerServerId ? "防守" : "进攻");

        // Any Winner value other than the challenger, including one matching neither side, is
        // shown as a win for the defier.
        if (matchItem.Winner == matchItem.Challenger)
        {
            TextResultL.text = "胜";
            TextResultR.text = "负";

            // The same green for a win and grey for a loss are used in both branches, only swapped
            // between left and right.
            TextResultL.color = new Color(0.06666667f, 0.4627451f, 0.13333334f);
            TextResultR.color = new Color(0.3254902f, 0.3254902f, 0.3254902f);
        }
        else
        {
            TextResultL.text = "负";
            TextResultR.text = "胜";

            TextResultL.color = new Color(0.3254902f, 0.3254902f, 0.3254902f);
            TextResultR.color = new Color(0.06666667f, 0.4627451f, 0.13333334f);
        }

        List<CrossCityBattleItem> battleItems = matchItem.BattleItemList;

        if (mBattleReportList == null)
            mBattleReportList = new List<BattleReportObj>();

        // The returned list replaces the pool; the loop below still checks its length before
        // indexing.
        mBattleReportList = TAppUtility.Instance.AddViewInstantiate(mBattleReportList, Part_CrossPlayBack, Root, battleItems.Count);

        for (int i = 0; i < battleItems.Count; i++)
        {
            var battleItem = battleItems[i];
            if (i < mBattleReportList.Count)
            {
                BattleReportObj obj = mBattleReportList[i];

                // Team numbers are stored zero-based and shown plus one.
                obj.TextNameL.text = string.Format("{0} {1}队", atkServer, TUtility.GetRankNumStrLower(battleItems[i].AtkerTeam + 1));
                obj.TextNameR.text = string.Format("{0} {1}队", deferServer, TUtility.GetRankNumStrLower(battleItems[i].DefierTeam + 1));
                // Result true means the left, attacking team won that battle, so the right column
                // always shows the opposite.
                obj.TextResultL.text = battleItem.Result ? "胜" : "负";
                obj.TextResultR.text = battleItem.Result ? "负" : "胜";
                obj.TextRound.text = string.Format("第{0}场", TUtility.GetRankNumStrLower(i + 1));

                // battleItem is declared inside the loop body, so each button's closure replays
                // its own battle.
                UIExtend.SetOnAduioClick(obj.BtnPlay, () =>
                {
                    BtnEvt_Replay(battleItem.BattleIdx);
                });
            }
        }
    }

    void BtnEvt_Replay(int battleIdx)
    {
        BattleMgr.Instance.ReplayBattle(battleIdx, true);
    }

    public class BattleReportObj : SmallViewObj
    {
        public Text TextNameL;
        public Text TextNameR;
        public Text TextResultL;
        public Text TextResultR;
        public Text TextRound;
        public Button BtnPlay;

        public override void Init(UIViewBase view)
        {
            if (View != null)
                return;

            base.Init(view);

            TextNameL = view.GetCommon<Text>("TextNameL");
            TextNameR = view.GetCommon<Text>("TextNameR");
            TextResultL = view.GetCommon<Text>("TextResultL");
            TextResultR = view.GetCommon<Text>("TextResultR");
            TextRound = view.GetCommon<Text>("TextRound");
            BtnPlay = view.GetCommon<Button>("BtnPlay");
        }
    }
}
