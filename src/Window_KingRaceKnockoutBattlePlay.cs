/*
 * Shows the knockout matches of one round as a scrolling list. The player list is split into
 * consecutive pairs, and each pair gets one group item. Each group item holds three game rows, and
 * each row looks up its result in the result dictionary by a key built from the round, the match
 * index and the game number. A row that has a result shows a replay button, which passes that
 * battle's index to the battle manager. When the result dictionary is empty, the list is hidden
 * and only the empty-hint text is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
///王者赛淘汰赛战斗Play面板 
/// </summary>
public class Window_KingRaceKnockoutBattlePlay : WindowBase
{
    private ViewObj mViewObj;
    private List<BattleGroupObj> mBattleGroupList = new List<BattleGroupObj>();

    /// <summary>
    /// The view lookups are built only on the first open and reused after that. The close handler
    /// and the list contents are set again on every open, so each call shows only the data passed
    /// in.
    /// </summary>
    public void OpenWindow(Dictionary<int, KingRaceResultInfo> resultDic, List<KingRacePlayer> playerList, int round, bool isWinGroup)
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }

        OpenWin();

        mViewObj.BtnMask.SetOnClick(() =>
        {
            CloseWindow();
        });

        Init(resultDic, playerList, round, isWinGroup);
    }

    void Init(Dictionary<int, KingRaceResultInfo> resultDic, List<KingRacePlayer> playerList, int round, bool isWinGroup)
    {
        // Scrolls back to vertical position 1 (the top) on every open, so a scroll position from
        // an earlier opening does not carry over.
        mViewObj.ScrollView.normalizedPosition = Vector2.one;
        if (resultDic.Count > 0)
        {
            mViewObj.ScrollView.gameObject.SetActive(true);
            mViewObj.TextNull.gameObject.SetActive(false);

            if (mBattleGroupList == null)
            {
                mBattleGroupList = new List<BattleGroupObj>();
            }
            // Asks for one group item per pair of players, so 8 players give 4 groups; the
            // returned list replaces the field.
            mBattleGroupList = TAppUtility.Instance.AddViewInstantiate<BattleGroupObj>(mBattleGroupList, mViewObj.Part_KingKnockoutBattleGroup, this.mViewObj.ScrollView.content, (playerList.Count / 2), true);

            // 构造Index来确定战斗对象Key值的对应
            int naturalIndex = 0;
            // For a loser-bracket list, match indices are shifted past the winner bracket's
            // matches so their result keys do not collide. Example: winner-bracket vs info of
            // length 8 gives naturalIndex 4, so the first loser pair uses match index 4.
            if (!isWinGroup && (KingRaceAccessor.GetKingRaceKnockoutVsInfo(true, round).Length > 0))
            {
                naturalIndex = KingRaceAccessor.GetKingRaceKnockoutVsInfo(true, round).Length / 2;
            }

            // Walks the players two at a time; players 0–1 form the first match, players 2–3 the
            // second, and so on.
            for (int i = 0, iMax = playerList.Count; i < iMax; i += 2)
            {
                List<KingRacePlayer> breakdownPlayerList = playerList.GetRange(i, 2);

                // Group i/2 receives its pair and its match index. Example: with naturalIndex 4,
                // the pair starting at i = 2 uses match index 5.
                mBattleGroupList[i / 2].InitItem(resultDic, breakdownPlayerList, round, (i / 2 + naturalIndex));
            }
        }
        else
        {
            this.mViewObj.ScrollView.gameObject.SetActive(false);
            this.mViewObj.TextNull.gameObject.SetActive(true);
        }
    }

    public class ViewObj
    {
        public Button BtnMask;           // 关闭按钮
        public Text TextTitle;           // 标题
        public Text TextNull;            // 空提示信息
        public ScrollRect ScrollView;    // 滑动区域
        public GameObject Part_KingKnockoutBattleGroup;  // 战斗组Item
        public ViewObj(UIViewBase view)
        {
            if (BtnMask != null)
            {
                return;
            }

            BtnMask = view.GetCommon<Button>("BtnMask");
            TextTitle = view.GetCommon<Text>("TextTitle");
            TextNull = view.GetCommon<Text>("TextNull");
            ScrollView = view.GetCommon<ScrollRect>("ScrollView");
            Part_KingKnockoutBattleGroup = view.GetCommon<GameObject>("Part_KingKnockoutBattleGroup");
        }
    }

    /// <summary>
    /// 播放Item对象
    /// </summary>
    public class PlayObj : SmallViewObj
    {
        public Text TextNameL;   // 名字
        public Text TextResultL; // 结果 胜负
        public Text TextRound;   // 轮数：第一场（...）
        public Text TextResultR;
        public Text TextNameR;
        public Button BtnPlay;   // 播放按钮
        /// <summary>
        /// The early return lets Init be called again on a reused item without repeating the child
        /// lookups.
        /// </summary>
        public override void Init(UIViewBase view)
        {
            if (View != null)
            {
                return;
            }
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
    /// 战斗组Item对象
    /// </summary>
    public class BattleGroupObj : SmallViewObj
    {
        public GameObject Part_RacePlayBack;        // 播放回放
        public Transform RootItem;                  // 播放回放根节点
        private List<PlayObj> mPlayObjList = new List<PlayObj>();

        public override void Init(UIViewBase view)
        {
            if (View != null)
            {
                return;
            }
            base.Init(view);
            this.Part_RacePlayBack = view.GetCommon<GameObject>("Part_RacePlayBack");
            this.RootItem = view.GetCommon<Transform>("RootItem");
        }

        /// <summary>
        /// Fills the group's three game rows for one pair. playerList must hold the left player at
        /// 0 and the right player at 1. mathIndex is the match number that goes into each row's
        /// result key.
        /// </summary>
        public void InitItem(Dictionary<int, KingRaceResultInfo> resultDic, List<KingRacePlayer> playerList, int round, int mathIndex)
        {
            if (mPlayObjList == null)
            {
                mPlayObjList = new List<PlayObj>();
            }
            // Each match always shows three game rows, whether or not results exist for them.
            mPlayObjList = TAppUtility.Instance.AddViewInstantiate<PlayObj>(mPlayObjList, Part_RacePlayBack, RootItem, 3, true);

            for (int i = 0; i < mPlayObjList.Count; i++)
            {
                PlayObj playObj = mPlayObjList[i];
                KingRaceResultInfo resultInfo = new KingRaceResultInfo();
                // A missing game falls back to a default result; its row shows no result and no
                // replay button.
                bool hasResult = resultDic.TryGetValue(KingRaceAccessor.GetKnockoutBattleKey(round, mathIndex, i), out resultInfo);
                playObj.BtnPlay.gameObject.SetActive(hasResult);

                if (!hasResult)
                {
                    resultInfo = new KingRaceResultInfo();
                    playObj.TextResultL.text = string.Empty;
                    playObj.TextResultR.text = string.Empty;
                }
                else if (resultInfo.Result)
                {
                    // A true Result means the left player (playerList[0]) won the game, so "win"
                    // goes on the left and "loss" on the right.
                    playObj.TextResultL.text = LangMgr.GetText("胜");
                    playObj.TextResultR.text = LangMgr.GetText("负");
                }
                else
                {
                    playObj.TextResultL.text = LangMgr.GetText("负");
                    playObj.TextResultR.text = LangMgr.GetText("胜");
                }

                playObj.TextNameL.text = playerList[0].GetName();
                playObj.TextNameR.text = playerList[1].GetName();
                // Labels the row with its game number, 1 to 3, formatted as a lowercase numeral.
                playObj.TextRound.text = string.Format("第{0}场", TUtility.GetRankNumStrLower(i + 1));

                // The battle index is copied into a local so each row's click handler keeps its
                // own value. A row with no result takes the default value, but its button is
                // hidden.
                int battleIdx = resultInfo.BattleIdx;
                playObj.BtnPlay.SetOnAduioClick(() =>
                {
                    BtnEvt_BattleReplay(battleIdx);
                });
            }
        }

        void BtnEvt_BattleReplay(int battleIdx)
        {
            BattleMgr.Instance.ReplayBattle(battleIdx, true);
        }
    }
}
