/// <summary>
/// Renders one bracket, either winner or loser, for a single knockout round as rows of head-to-head
/// pairings, then resizes its background and its own rect to fit the row count. If no players are
/// known for the round, rows come from static pairing labels through VsItemObj.InitNull. Otherwise
/// players are read in consecutive pairs, and results are shown when the round's winner list is
/// non-empty. Row views are pooled in mVsItemObjs and reused by AddViewInstantiate when InitItem
/// runs again. The report button fetches or opens the round's replay for this bracket.
/// </summary>
public class Panel_KingRaceKnockoutGroup
{
    public UnityEngine.RectTransform ItemRectTransform;
    public UnityEngine.RectTransform Bg;
    public UnityEngine.UI.Text TextTitle;
    public UnityEngine.UI.Button BtnBattleReport;
    public UnityEngine.Transform RootItem;
    public UnityEngine.GameObject Part_KingRaceKnockoutVsItem;
    public UnityEngine.UI.Text TextNull;

    private bool mIsWinGroup;
    /// <summary>
    /// The list is passed to AddViewInstantiate and replaced by its result on every InitItem, so it
    /// holds the row views currently in use.
    /// </summary>
    private System.Collections.Generic.List<VsItemObj> mVsItemObjs = new System.Collections.Generic.List<VsItemObj>();
    /// <summary>
    /// Players sit in match pairs: entries 2k and 2k+1 meet in row k. The report handler reads this
    /// field when clicked, so it sees the latest InitItem's list.
    /// </summary>
    private System.Collections.Generic.List<KingRacePlayer> mPlayerList = new System.Collections.Generic.List<KingRacePlayer>();
    public Panel_KingRaceKnockoutGroup(UIViewBase view)
    {
        ItemRectTransform = view.GetComponent<UnityEngine.RectTransform>();
        Bg = view.GetCommon<UnityEngine.RectTransform>("Bg");
        TextTitle = view.GetCommon<UnityEngine.UI.Text>("TextTitle");
        BtnBattleReport = view.GetCommon<UnityEngine.UI.Button>("BtnBattleReport");
        RootItem = view.GetCommon<UnityEngine.Transform>("RootItem");
        Part_KingRaceKnockoutVsItem = view.GetCommon<UnityEngine.GameObject>("Part_KingRaceKnockoutVsItem");
        TextNull = view.GetCommon<UnityEngine.UI.Text>("TextNull");
    }

    public void InitItem(bool isWinGroup, int roundIndex)
    {
        var accessor = PlayerPrefsBridge.Instance.KingRaceAccessor;

        UIExtend.SetOnAduioClick(BtnBattleReport, () => this.BtnEvt_OpenBattleReport(roundIndex));

        mIsWinGroup = isWinGroup;
        TextTitle.text = isWinGroup ? "胜者组" : "败者组";

        mPlayerList = new System.Collections.Generic.List<KingRacePlayer>();
        System.Collections.Generic.List<string> winnerKeyList = new System.Collections.Generic.List<string>();

        // Rounds after the current counter leave both lists empty, which forces the placeholder
        // branch below.
        if (roundIndex <= accessor.KnockoutRound)
        {
            winnerKeyList = accessor.GetKnockoutFinalWinnerList(roundIndex);
            mPlayerList = accessor.GetKnockoutPlayer(roundIndex, isWinGroup);
        }
        
        // Results are shown for every row or for none, depending only on whether any winner key
        // exists for the round.
        bool hasResult = winnerKeyList.Count > 0;

        int vsCount = 0;

        if (mVsItemObjs == null)
        {
            mVsItemObjs = new System.Collections.Generic.List<VsItemObj>();
        }

        if (mPlayerList.Count <= 0)
        {
            // The static info is a flat array of names read in pairs; length 8 gives 4 rows, and a
            // trailing odd entry is dropped by the division.
            var vsInfoList = KingRaceAccessor.GetKingRaceKnockoutVsInfo(isWinGroup, roundIndex);
            vsCount = vsInfoList.Length / 2;

            mVsItemObjs = TAppUtility.Instance.AddViewInstantiate(mVsItemObjs, this.Part_KingRaceKnockoutVsItem, this.RootItem, vsCount, true);

            // With no pairings at all, the empty label is shown and the report button hidden.
            TextNull.gameObject.SetActive(vsInfoList.Length <= 0);
            BtnBattleReport.gameObject.SetActive(vsInfoList.Length > 0);

            for (int i = 0; i < vsCount; i++)
            {
                mVsItemObjs[i].InitNull(i, vsInfoList[i * 2], vsInfoList[(i * 2) + 1], isWinGroup, roundIndex);
            }
        }
        else
        {
            vsCount = mPlayerList.Count / 2;

            mVsItemObjs = TAppUtility.Instance.AddViewInstantiate(mVsItemObjs, this.Part_KingRaceKnockoutVsItem, this.RootItem, vsCount, true);

            // Count is positive in this branch, so the empty label is always hidden and the button
            // shown.
            TextNull.gameObject.SetActive(mPlayerList.Count <= 0);
            BtnBattleReport.gameObject.SetActive(mPlayerList.Count > 0);

            for (int i = 0; i < mPlayerList.Count; i += 2)
            {
                var item = mVsItemObjs[i / 2];

                item.TextNameL.text = mPlayerList[i].GetName();
                item.TextNameR.text = mPlayerList[i + 1].GetName();
                // The order label is the bracket letter, then NumberToChar of the 1-based row
                // number, then the 1-based round; the second winner-bracket row of round index 0
                // uses "W", NumberToChar(2) and 1.
                item.TextOrder.text = string.Format("{0}{1}{2}", isWinGroup ? "W" : "L", TUtility.NumberToChar((i / 2) + 1), roundIndex + 1);

                bool isLeftWin = false;

                // Only the left player's key is checked; when results exist and that key is
                // absent, the right player is shown as the winner.
                if (hasResult)
                {
                    string key = KingRaceAccessor.GetKingRacePlayerKey(mPlayerList[i].Uid, mPlayerList[i].ServerIdx);

                    if (winnerKeyList.Contains(key))
                    {
                        isLeftWin = true;
                    }
                }

                if (!hasResult)
                {
                    item.TextResultL.text = LangMgr.GetText(string.Empty);
                    item.TextResultR.text = LangMgr.GetText(string.Empty);
                }
                else if (isLeftWin)
                {
                    item.TextResultL.text = LangMgr.GetText("胜");
                    item.TextResultR.text = LangMgr.GetText("负");
                }
                else
                {
                    item.TextResultL.text = LangMgr.GetText("负");
                    item.TextResultR.text = LangMgr.GetText("胜");
                }
            }
        }

        float height = this.GetItemHeight(vsCount);
        this.Bg.sizeDelta = new UnityEngine.Vector2(this.Bg.sizeDelta.x, height);
        this.ItemRectTransform.sizeDelta = new UnityEngine.Vector2(this.ItemRectTransform.sizeDelta.x, height);
    }

    /// <summary>
    /// The first row costs 190 and each further row 73: 1 row gives 190, 3 rows give 336, and 0
    /// rows still give 190 because of Max.
    /// </summary>
    private float GetItemHeight(int itemCount)
    {
        return 190 + (UnityEngine.Mathf.Max(0, itemCount - 1) * 73);
    }

    /// <summary>
    /// Uses the same cached-or-pull flow as the champion panel. It passes this bracket's flag and
    /// the current player list to the replay window.
    /// </summary>
    private void BtnEvt_OpenBattleReport(int round)
    {
        var resultDic = PlayerPrefsBridge.Instance.KingRaceAccessor.KnockoutBattleDic;

        if (!resultDic.ContainsKey(round))
        {
            GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullKingRaceDoubleKnockoutBattle,
                (System.IO.BinaryReader ios) =>
                {
                    UIRootMgr.Instance.IsLoading = false;
                    GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullKingRaceDoubleKnockoutBattle, null);
                    UIRootMgr.Instance.OpenWindow<Window_KingRaceKnockoutBattlePlay>(WinName.Window_KingRaceKnockoutBattlePlay, CloseUIEvent.None).OpenWindow(resultDic[round], mPlayerList, round, mIsWinGroup);
                });

            UIRootMgr.Instance.IsLoading = true;
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullKingRaceDoubleKnockoutBattle(round));
        }
        else
        {
            UIRootMgr.Instance.OpenWindow<Window_KingRaceKnockoutBattlePlay>(WinName.Window_KingRaceKnockoutBattlePlay, CloseUIEvent.None).OpenWindow(resultDic[round], mPlayerList, round, mIsWinGroup);
        }
    }

    public class VsItemObj : SmallViewObj
    {
        public UnityEngine.UI.Text TextOrder;
        public UnityEngine.UI.Text TextNameL;
        public UnityEngine.UI.Text TextResultL;
        public UnityEngine.UI.Text TextResultR;
        public UnityEngine.UI.Text TextNameR;
        public VsItemObj()
        {
        }

        /// <summary>
        /// The View check makes repeat calls no-ops, so pooled rows bind their widgets only once.
        /// </summary>
        public override void Init(UIViewBase view)
        {
            if (View != null)
            {
                return;
            }

            base.Init(view);

            TextOrder = view.GetCommon<UnityEngine.UI.Text>("TextOrder");
            TextNameL = view.GetCommon<UnityEngine.UI.Text>("TextNameL");
            TextResultL = view.GetCommon<UnityEngine.UI.Text>("TextResultL");
            TextResultR = view.GetCommon<UnityEngine.UI.Text>("TextResultR");
            TextNameR = view.GetCommon<UnityEngine.UI.Text>("TextNameR");
        }

        /// <summary>
        /// For round 0, the names are used unchanged. For later rounds, the last character of each
        /// placeholder is dropped and replaced by the winner text if it ended in "1", or the loser
        /// text otherwise. Both result labels are cleared.
        /// </summary>
        public void InitNull(int index, string nameL, string nameR, bool isWinGroup, int round)
        {
            TextOrder.text = string.Format("{0}{1}{2}", isWinGroup ? "W" : "L", TUtility.NumberToChar(index + 1), round + 1);

            if (round > 0)
            {
                nameL = string.Format("{0}{1}", nameL.Substring(0, nameL.Length - 1), nameL.EndsWith("1") ? "胜者" : "败者");
                nameR = string.Format("{0}{1}", nameR.Substring(0, nameR.Length - 1), nameR.EndsWith("1") ? "胜者" : "败者");
            }

            TextNameL.text = nameL;
            TextResultL.text = string.Empty;
            TextResultR.text = string.Empty;
            TextNameR.text = nameR;
        }
    }

}
