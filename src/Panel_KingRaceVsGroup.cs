/// <summary>
/// Shows a team's group-stage schedule. InitVsInfo creates one BattleInfoObj row per round, and
/// each row shows up to two matches built from consecutive player pairs, with results read from a
/// win/lose dictionary keyed by GetGroupBattleKey. Init must run first to bind the view. InitVsInfo
/// stores the round list for the replay window and wires the report button to the team index. The
/// button pulls battle records from the server when none are cached for the team, or when fewer
/// than eight per played round are cached.
/// </summary>
public class Panel_KingRaceVsGroup : UnityEngine.MonoBehaviour
{
    private ViewObj mViewObj;
    private System.Collections.Generic.List<BattleInfoObj> mBattleInfoObjList = new System.Collections.Generic.List<BattleInfoObj>();

    /// <summary>
    /// The outer list has one entry per round; each inner list holds that round's players in match
    /// pairs.
    /// </summary>
    private System.Collections.Generic.List<System.Collections.Generic.List<KingRacePlayer>> mVsInfoList = new System.Collections.Generic.List<System.Collections.Generic.List<KingRacePlayer>>();

    public void Init()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(gameObject.GetComponent<UIViewBase>());
        }
    }

    public void InitVsInfo(System.Collections.Generic.List<System.Collections.Generic.List<KingRacePlayer>> vsInfoList, System.Collections.Generic.Dictionary<int, int> winLoseDic, int teamIndex)
    {
        mVsInfoList = vsInfoList;

        if (mBattleInfoObjList == null)
        {
            mBattleInfoObjList = new System.Collections.Generic.List<BattleInfoObj>();
        }

        // The row pool is resized to the round count, and row i is filled for round index i.
        mBattleInfoObjList = TAppUtility.Instance.AddViewInstantiate(mBattleInfoObjList, mViewObj.Part_KingRaceVsGroup, mViewObj.RootVsGroup, vsInfoList.Count, true);

        for (int i = 0; i < vsInfoList.Count; i++)
        {
            mBattleInfoObjList[i].InitItem(i, vsInfoList[i], winLoseDic);
        }

        UIExtend.SetOnAduioClick(mViewObj.BtnBattleReport, () => this.BtnEvt_OpenGroupRaceBattle(teamIndex));
    }

    public void BtnEvt_OpenGroupRaceBattle(int teamIndex)
    {
        var accessor = PlayerPrefsBridge.Instance.KingRaceAccessor;
        var battleDic = accessor.GroupRaceBattleDic;

        // With GroupRaceRound 3, fewer than 24 cached records trigger a new pull.
        if (!battleDic.ContainsKey(teamIndex) || battleDic[teamIndex].Count < 8 * accessor.GroupRaceRound)
        {
            GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullKingRaceDoubleGroupBattle,
               (System.IO.BinaryReader ios) =>
               {
                   UIRootMgr.Instance.IsLoading = false;

                   // If the reply left no entry for the team, an info box is shown instead of the
                   // replay window. The handler is not unregistered here.
                   if (!battleDic.ContainsKey(teamIndex))
                   {
                       UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("暂无比斗信息", UnityEngine.Color.black);
                       return;
                   }

                   // The dictionary is read again from the accessor when the reply arrives, so the
                   // window gets the records present at that moment.
                   UIRootMgr.Instance.OpenWindow<Window_KingRaceGroupBattlePlay>(WinName.Window_KingRaceGroupBattlePlay, CloseUIEvent.None).OpenWindow(accessor.GroupRaceBattleDic[teamIndex], mVsInfoList);
               });

            UIRootMgr.Instance.IsLoading = true;
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullKingRaceDoubleGroupBattle(teamIndex));
        }
        else
        {
            UIRootMgr.Instance.OpenWindow<Window_KingRaceGroupBattlePlay>(WinName.Window_KingRaceGroupBattlePlay, CloseUIEvent.None).OpenWindow(accessor.GroupRaceBattleDic[teamIndex], mVsInfoList);
        }
    }

    public class VsInfoObj
    {
        public UnityEngine.UI.Text TextNameL;
        public UnityEngine.UI.Text TextResultL;
        public UnityEngine.UI.Text TextResultR;
        public UnityEngine.UI.Text TextNameR;

        public VsInfoObj(UIViewBase view)
        {
            TextNameL = view.GetCommon<UnityEngine.UI.Text>("TextNameL");
            TextResultL = view.GetCommon<UnityEngine.UI.Text>("TextResultL");
            TextResultR = view.GetCommon<UnityEngine.UI.Text>("TextResultR");
            TextNameR = view.GetCommon<UnityEngine.UI.Text>("TextNameR");
        }
    }

    public class BattleInfoObj : SmallViewObj
    {
        public UnityEngine.UI.Text TextTitle;
        public VsInfoObj VsItem0;
        public VsInfoObj VsItem1;
        public System.Collections.Generic.List<VsInfoObj> VsInfoList;
        public BattleInfoObj()
        {
        }

        public override void Init(UIViewBase view)
        {
            if (View != null)
            {
                return;
            }

            base.Init(view);

            TextTitle = view.GetCommon<UnityEngine.UI.Text>("TextTitle");

            VsItem0 = new VsInfoObj(view.GetCommon<UIViewBase>("VsItem0"));
            VsItem1 = new VsInfoObj(view.GetCommon<UIViewBase>("VsItem1"));
            this.VsInfoList = new System.Collections.Generic.List<VsInfoObj>();
            this.VsInfoList.Add(this.VsItem0);
            this.VsInfoList.Add(this.VsItem1);
        }

        public void InitItem(int round, System.Collections.Generic.List<KingRacePlayer> playerList, System.Collections.Generic.Dictionary<int, int> winLoseDic)
        {
            // The round title is 1-based and split over three lines.
            TextTitle.text = string.Format("第\r\n{0}\r\n轮", TUtility.GetRankNumStrLower(round + 1));

            // VsInfoList holds two slots, so players 0–1 fill the first match and 2–3 the second.
            for (int i = 0; i < playerList.Count; i += 2)
            {
                var vsInfo = this.VsInfoList[i / 2];
                int cmp = -1;
                // The key combines the round, the match index within the round, and 0.
                int resultKey = KingRaceAccessor.GetGroupBattleKey(round, (i / 2), 0);

                if (!winLoseDic.TryGetValue(resultKey, out cmp))
                {
                    cmp = -1;
                }

                // Result mapping: a missing key or -1 leaves both labels blank; a value below 2
                // means the left player lost; 2 is a draw; above 2 means the left player won.
                // Negative values other than -1 also fall into the left-loses branch.
                if (cmp == -1)
                {
                    vsInfo.TextResultL.text = string.Empty;
                    vsInfo.TextResultR.text = string.Empty;
                }
                else if (cmp < 2)
                {
                    vsInfo.TextResultL.text = LangMgr.GetText("负");
                    vsInfo.TextResultR.text = LangMgr.GetText("胜");
                }
                else if (cmp == 2)
                {
                    vsInfo.TextResultL.text = LangMgr.GetText("平");
                    vsInfo.TextResultR.text = LangMgr.GetText("平");
                }
                else if (cmp > 2)
                {
                    vsInfo.TextResultL.text = LangMgr.GetText("胜");
                    vsInfo.TextResultR.text = LangMgr.GetText("负");
                }
                
                vsInfo.TextNameL.text = playerList[i].GetName();
                vsInfo.TextNameR.text = playerList[i + 1].GetName();
            }
        }
    }

    /// <summary>
    /// Widget bindings for the panel root: the report button, the row container and the row
    /// template passed to AddViewInstantiate.
    /// </summary>
    public class ViewObj
    {
        public TextButton BtnBattleReport;
        public UnityEngine.Transform RootVsGroup;
        public UnityEngine.GameObject Part_KingRaceVsGroup;

        public ViewObj(UIViewBase view)
        {
            BtnBattleReport = view.GetCommon<TextButton>("BtnBattleReport");
            RootVsGroup = view.GetCommon<UnityEngine.Transform>("RootVsGroup");
            Part_KingRaceVsGroup = view.GetCommon<UnityEngine.GameObject>("Part_KingRaceVsGroup");
        }
    }
}
