/*
 * Pages through replays of a cross-server championship, one page per round, where page n shows
 * round n-1. InitPanel opens on the given round, and that round is also the last page.
 * FreshPlayBack draws the cached round history, or else sets the loading flag and requests it. The
 * reply handler redraws once the history exists. InitHistoryList lays out three battle rows per
 * match, naming the two players whose server slots GetMatchList gives. The mask button hides the
 * panel and unregisters the reply handler. curRound tracks the round last drawn or requested, so
 * the reply checks the right one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Panel_CrossChampionPlayBack : MonoBehaviour
{
    public class ViewObj
    {
        public GameObject Part_RacePlayBack;
        public Transform root;
        public Button BtnPre;
        public Button BtnNext;
        public Text TextPageNum;
        public Button BtnMask;
        public Text TextNull;

        public ViewObj(UIViewBase view)
        {
            if (Part_RacePlayBack != null)
                return;

            Part_RacePlayBack = view.GetCommon<GameObject>("Part_RacePlayBack");
            root = view.GetCommon<Transform>("root");
            BtnPre = view.GetCommon<Button>("BtnPre");
            BtnNext = view.GetCommon<Button>("BtnNext");
            TextPageNum = view.GetCommon<Text>("TextPageNum");
            BtnMask = view.GetCommon<Button>("BtnMask");
            TextNull = view.GetCommon<Text>("TextNull");
        }
    }

    public class PlayBackItem : SmallViewObj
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

    ViewObj mViewObj;

    List<PlayBackItem> PlayBackList;

    /// <summary>
    /// Zero-based round of the page last drawn or requested; set by InitPanel and FreshPlayBack,
    /// and read by the reply handler.
    /// </summary>
    private int curRound;
    private int curPage = 1;
    private int maxPage = 1;

    public void InitPanel(int round)
    {
        curRound = round;
        // Page and last page are both round + 1, so the panel opens on the newest round and can
        // only page backward. For round 2, pages run 1 to 3 and it starts on 3.
        curPage = round + 1;

        if (mViewObj == null)
        {
            mViewObj = new ViewObj(gameObject.GetComponent<UIViewBase>());
        }
        // Closing through the mask also drops the reply handler, so a late reply no longer redraws
        // the hidden panel.
        UIExtend.SetOnClick(mViewObj.BtnMask, () =>
        {
            gameObject.SetActive(false);
            GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullCrossChampionBattles, null);
        });

        maxPage = round + 1;

        mViewObj.BtnPre.enabled = curPage > 1;
        mViewObj.BtnNext.enabled = curPage < maxPage;
        mViewObj.TextPageNum.text = string.Format("第{0}轮", curPage);
        UIExtend.SetOnAduioClick(mViewObj.BtnPre, () =>
        {
            BtnEvt_TurnPage(-1);
        });
        UIExtend.SetOnAduioClick(mViewObj.BtnNext, () =>
        {
            BtnEvt_TurnPage(1);
        });
        FreshPlayBack(curPage, true);

        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullCrossChampionBattles, S2C_PullCrossChampionBattles);
    }

    private void S2C_PullCrossChampionBattles(System.IO.BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;

        CrossChampionInfo cc = PlayerPrefsBridge.Instance.CrossAccessor.CrossChampionInfo;

        // Checks curRound, which FreshPlayBack set to the requested round; if the history is still
        // missing, a message is shown and nothing is drawn.
        if (!cc.IsRoundHistoryExist(curRound))
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("信息拉取失败，请稍后重试", Color.black);
            return;
        }

        // Undoes the hiding that a first-time request with clear set does in FreshPlayBack.
        mViewObj.root.gameObject.SetActive(true);

        // The history now exists, so this call goes straight to InitHistoryList rather than
        // sending a new request.
        FreshPlayBack(curPage, false);

    }

    void Btn_PlayBack(int battleIdx)
    {
        BattleMgr.Instance.ReplayBattle(battleIdx, true);
    }

    /// <summary>
    /// clear is true only from InitPanel, where it hides stale rows while the first request is
    /// pending; page turns leave the previous page shown until the reply arrives.
    /// </summary>
    void FreshPlayBack(int page, bool clear = false)
    {
        curRound = page - 1;
        CrossChampionInfo cc = PlayerPrefsBridge.Instance.CrossAccessor.CrossChampionInfo;
        if (!cc.IsRoundHistoryExist(page - 1))
        {
            UIRootMgr.Instance.IsLoading = true;
            if (clear)
            {
                mViewObj.root.gameObject.SetActive(false);
            }
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullCrossChampionBattles(page - 1));
        }
        else
        {
            InitHistoryList(page - 1);
        }
    }

    void InitHistoryList(int round)
    {
        CrossAccessor ca = PlayerPrefsBridge.Instance.CrossAccessor;
        CrossChampionInfo cc = ca.CrossChampionInfo;

        // Three battles per match, so maxNum is three rows for each match slot GetMaxMatch
        // reports.
        int maxNum = CrossChampionInfo.GetMaxMatch(ca.ServerList) * 3;

        // ranks holds server slots in pairs: entries 2m and 2m+1 are the two sides of match m.
        int[] ranks = CrossChampionInfo.GetMatchList(ca.ServerList, round);

        Dictionary<int, CrossPlayerItem> playerDic = cc.PlayerDic;
        Dictionary<int, CrossChampionBattleItem> dic = cc.BattleHistoryDic;

        if (PlayBackList == null)
            PlayBackList = new List<PlayBackItem>();

        PlayBackList = TAppUtility.Instance.AddViewInstantiate(PlayBackList, mViewObj.Part_RacePlayBack, mViewObj.root, maxNum);

        // Together these give match = i / 3 and count = i % 3 for row i. Row 7, for example, is
        // match 2, count 1, and is shown as "第2场".
        int match = 0;
        int count = 0;

        // Used for a side whose server has no entry in playerDic, or when the hero lookup fails.
        string npcName = "黑衣人";
        Hero npc = Hero.HeroFetcher.GetHeroByCopy(GameConstUtils.id_cross_city_npc_monster);
        if (npc != null)
        {
            npcName = npc.Name;
        }

        for (int i = 0; i < maxNum; i++)
        {
            PlayBackItem obj = PlayBackList[i];
            // All three battles of a match read the match's pair, from its own place in ranks.
            int index = match * 2;

            // The battle key combines round, match and the battle's position within the match.
            int key = CrossChampionInfo.GetBattleKey(round, match, count);
            // Every row is cleared first, so rows with no history entry, or with no full pair in
            // ranks, stay blank.
            obj.TextNameL.text = obj.TextNameR.text = obj.TextResultL.text = obj.TextResultR.text = obj.TextRound.text = "";
            obj.BtnPlay.gameObject.SetActive(false);
            if (dic.ContainsKey(key))
            {
                CrossChampionBattleItem battleItem = dic[key];

                if (index + 1 < ranks.Length)
                {
                    CrossPlayerItem s1 = null;
                    CrossPlayerItem s2 = null;

                    int id = ca.GetServerId(ranks[index]);
                    if (playerDic.ContainsKey(id))
                    {
                        s1 = playerDic[id];
                    }
                    // These increments change only this row's local copy; index is recomputed from
                    // match on the next row.
                    index++;
                    id = ca.GetServerId(ranks[index]);
                    if (playerDic.ContainsKey(id))
                    {
                        s2 = playerDic[id];
                    }
                    index++;

                    obj.TextNameL.text = s1 == null ? npcName : s1.PlayerName;
                    obj.TextNameR.text = s2 == null ? npcName : s2.PlayerName;
                    int tempBattleIdx = battleItem.BattleIdx;
                    obj.TextRound.text = string.Format("第{0}场", count + 1);
                    obj.BtnPlay.gameObject.SetActive(true);
                    UIExtend.SetOnAduioClick(obj.BtnPlay, () =>
                    {
                        Btn_PlayBack(tempBattleIdx);
                    });

                    // When the left side is an NPC (s1 null), the right side is always shown as
                    // the winner.
                    if (s1 != null && s1.ServerIdx == battleItem.WinServer)
                    {
                        obj.TextResultL.text = "胜";
                        obj.TextResultR.text = "负";
                    }
                    else
                    {
                        obj.TextResultL.text = "负";
                        obj.TextResultR.text = "胜";
                    }
                }
            }

            // Moves to the next battle, and after the third, to the first battle of the next
            // match.
            count++;
            if (count > 2)
            {
                count = 0;
                match++;
            }
        }
    }

    /// <summary>
    /// Clamped to 1..maxPage, so a click past either end redraws the same page.
    /// </summary>
    private void BtnEvt_TurnPage(int num)
    {
        curPage += num;
        curPage = Mathf.Clamp(curPage, 1, maxPage);

        mViewObj.BtnPre.enabled = curPage > 1;
        mViewObj.BtnNext.enabled = curPage < maxPage;
        mViewObj.TextPageNum.text = string.Format("第{0}轮", curPage);

        FreshPlayBack(curPage, false);
    }
}
