/*
 * Popup that lists group-stage battle replays in up to three round blocks. The first open builds
 * the view and one RoundViewObj each for Round0, Round1 and Round2. Every open binds the mask to
 * close and runs Init with the given results and pairings. Init shows only the rounds fully
 * covered by the result count. Each shown round lays out its battles, finds each result by
 * GetGroupBattleKey(round, i / 4, i % 4), takes the names from that pairing's two players and
 * binds a play button that replays the battle's BattleIdx.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Window_KingRaceGroupBattlePlay : WindowBase
{
    ViewObj mViewObj;
    List<RoundViewObj> mRoundViewObjList = new List<RoundViewObj>();

    public void OpenWindow(Dictionary<int, KingRaceResultInfo> battleDic, List<List<KingRacePlayer>> vsInfoList)
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
            mRoundViewObjList = new List<RoundViewObj>();
            mRoundViewObjList.Add(new RoundViewObj(mViewObj.Round0));
            mRoundViewObjList.Add(new RoundViewObj(mViewObj.Round1));
            mRoundViewObjList.Add(new RoundViewObj(mViewObj.Round2));
        }
        OpenWin();
        mViewObj.BtnMask.SetOnClick(() => CloseWindow(CloseActionType.None));
        Init(battleDic, vsInfoList);
    }

    void Init(Dictionary<int, KingRaceResultInfo> resultDic, List<List<KingRacePlayer>> vsInfoList)
    {
        // The number of battles in one round. It sets both how many rounds count as complete and
        // how many rows each round has.
        int groupBattleNumPerRound = KingRaceAccessor.GetGroupBattleNumPerRound();
        for (int i = 0; i < mRoundViewObjList.Count; ++i)
        {
            // Integer division shows only whole rounds. If the count per round were 8, 17 results
            // would show two rounds and hide the third block.
            if (i < resultDic.Count / groupBattleNumPerRound)
            {
                // vsInfoList[i] is the pairing list for round i, so it needs at least as many
                // entries as rounds shown.
                InitBattleRound(i, mRoundViewObjList[i], resultDic, vsInfoList[i]);
            }
            else
            {
                mRoundViewObjList[i].gameobject.SetActive(false);
            }
        }
        // The empty-state text appears only when there are no results at all.
        mViewObj.TextNull.gameObject.SetActive(resultDic.Count <= 0);
    }

    void InitBattleRound(int round, RoundViewObj obj, Dictionary<int, KingRaceResultInfo> resultList, List<KingRacePlayer> vsInfoList)
    {
        obj.TextTitle.text = string.Format("第{0}轮", TUtility.GetRankNumStrLower(round + 1));
        obj.gameobject.SetActive(true);
        if (obj.BattlePlayObjList == null)
        {
            obj.BattlePlayObjList = new List<BattlePlayObj>();
        }
        int groupBattleNumPerRound = KingRaceAccessor.GetGroupBattleNumPerRound();
        // Reuses this round's earlier rows, or makes new ones, so there is one row per battle in
        // the round.
        obj.BattlePlayObjList = TAppUtility.Instance.AddViewInstantiate(obj.BattlePlayObjList, mViewObj.Part_RacePlayBack, obj.RootItem, groupBattleNumPerRound);
        for (int i = 0; i < groupBattleNumPerRound; ++i)
        {
            BattlePlayObj playObj = obj.BattlePlayObjList[i];
            KingRaceResultInfo bettleResult = new KingRaceResultInfo();
            // i / 4 picks the pairing and i % 4 picks the game inside it. For example battle 5 is
            // pairing 1, game 1, shown as the second game.
            int battleKey = KingRaceAccessor.GetGroupBattleKey(round, i / 4, i % 4);
            // TryGetValue overwrites the out value on a miss, so a fresh instance is made again
            // and a battle with no result still gets a row.
            if (!resultList.TryGetValue(battleKey, out bettleResult))
            {
                bettleResult = new KingRaceResultInfo();
            }
            // Result true means the left player won, so the two labels are set as a mirrored pair.
            if (bettleResult.Result)
            {
                playObj.TextResultL.text = LangMgr.GetText("胜");
                playObj.TextResultR.text = LangMgr.GetText("负");
            }
            else
            {
                playObj.TextResultL.text = LangMgr.GetText("负");
                playObj.TextResultR.text = LangMgr.GetText("胜");
            }
            // Pairing p uses players 2p on the left and 2p + 1 on the right. Battle 6 is pairing
            // 1, which uses players 2 and 3.
            playObj.TextNameL.text = vsInfoList[i / 4 * 2].GetName();
            playObj.TextNameR.text = vsInfoList[i / 4 * 2 + 1].GetName();
            playObj.TextRound.text = string.Format("第{0}场", TUtility.GetRankNumStrLower(i % 4 + 1));
            // Copies BattleIdx into a local, so each click handler replays the battle of its own
            // row.
            int battleIdx = bettleResult.BattleIdx;
            playObj.BtnPlay.SetOnAduioClick(() => BtnEvt_BattleReplay(battleIdx));
        }
    }

    void BtnEvt_BattleReplay(int battleIdx)
    {
        BattleMgr.Instance.ReplayBattle(battleIdx, true);
    }

    public class BattlePlayObj : SmallViewObj
    {
        public Text TextNameL;
        public Text TextResultL;
        public Text TextRound;
        public Text TextResultR;
        public Text TextNameR;
        public Button BtnPlay;

        public override void Init(UIViewBase view)
        {
            if (View != null) return;
            base.Init(view);
            TextNameL = view.GetCommon<Text>("TextNameL");
            TextResultL = view.GetCommon<Text>("TextResultL");
            TextRound = view.GetCommon<Text>("TextRound");
            TextResultR = view.GetCommon<Text>("TextResultR");
            TextNameR = view.GetCommon<Text>("TextNameR");
            BtnPlay = view.GetCommon<Button>("BtnPlay");
        }
    }

    /// <summary>
    /// One round block. Its BattlePlayObjList lives across opens, so the rows are reused instead of
    /// rebuilt.
    /// </summary>
    public class RoundViewObj
    {
        public Text TextTitle;
        public Transform RootItem;
        public GameObject gameobject;
        public List<BattlePlayObj> BattlePlayObjList = new List<BattlePlayObj>();

        public RoundViewObj(UIViewBase view)
        {
            TextTitle = view.GetCommon<Text>("TextTitle");
            RootItem = view.GetCommon<Transform>("RootItem");
            gameobject = view.gameObject;
        }
    }

    public class ViewObj
    {
        public Button BtnMask;
        public Text TextTitle;
        public Text TextNull;

        public UIViewBase Round0;
        public UIViewBase Round1;
        public UIViewBase Round2;

        public ScrollRect ScrollView;

        public GameObject Part_RacePlayBack;
        public ViewObj(UIViewBase view)
        {
            if (BtnMask != null) return;
            BtnMask = view.GetCommon<Button>("BtnMask");
            TextTitle = view.GetCommon<Text>("TextTitle");
            Round0 = view.GetCommon<UIViewBase>("Round0");
            Round1 = view.GetCommon<UIViewBase>("Round1");
            Round2 = view.GetCommon<UIViewBase>("Round2");
            TextNull = view.GetCommon<Text>("TextNull");
            ScrollView = view.GetCommon<ScrollRect>("ScrollView");
            Part_RacePlayBack = view.GetCommon<GameObject>("Part_RacePlayBack");
        }
    }
}
