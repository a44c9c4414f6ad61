/// <summary>
/// Displays the final round of a double-elimination knockout: the winner-bracket and loser-bracket
/// finalists, a knockout marker on the side that lost once the final is settled, and a countdown to
/// the final battle. Init must run first, because it creates the view wrapper and the two role
/// cards that InitChampionPanel uses. InitChampionPanel reads the shared KingRaceAccessor, fills
/// both cards, sets the markers and ends in InitBattleTime, which sets the state that FreshTime
/// reads on later refreshes. The report button opens the final round's replay, first pulling it
/// from the server when it is not cached.
/// </summary>
public class Panel_KingRaceChampion : UnityEngine.MonoBehaviour
{
    private ViewObj mViewObj;
    private RoleInfo mRoleInfoObj0;
    private RoleInfo mRoleInfoObj1;

    private bool mIsBattleOver;
    private long mNextRoundTime;
    private bool mCanPullBattleInfo;
    private int mCurRound;
    /// <summary>
    /// Holds at most two players, the winner-group finalist first and then the loser-group
    /// finalist; it is handed to the replay window as the match roster.
    /// </summary>
    private System.Collections.Generic.List<KingRacePlayer> mPlayerList = new System.Collections.Generic.List<KingRacePlayer>();
    /// <summary>
    /// Each wrapper is created only when still null, so repeated calls reuse the existing bindings.
    /// </summary>
    public void Init()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(this.GetComponent<UIViewBase>());
        }

        if (mRoleInfoObj0 == null)
        {
            mRoleInfoObj0 = new RoleInfo(mViewObj.RoleInfo0);
        }

        if (mRoleInfoObj1 == null)
        {
            mRoleInfoObj1 = new RoleInfo(mViewObj.RoleInfo1);
        }
    }

    public void InitChampionPanel()
    {
        var accessor = PlayerPrefsBridge.Instance.KingRaceAccessor;

        // The final round is the last index of the schedule array; with five scheduled times,
        // round is 4.
        int round = GameConstUtils.time_double_race_knockout_battle.Length - 1;

        // The click handler is replaced on each call and captures this round index.
        UIExtend.SetOnAduioClick(mViewObj.BtnBattleReport, () => BtnEvt_OpenBattleReport(round));

        // Only the first entry of each bracket's list is treated as that bracket's finalist.
        var winResult = accessor.GetKnockoutPlayer(round, true);
        var lossResult = accessor.GetKnockoutPlayer(round, false);

        mPlayerList = new System.Collections.Generic.List<KingRacePlayer>();

        if (winResult.Count > 0)
        {
            mPlayerList.Add(winResult[0]);
        }

        if (lossResult.Count > 0)
        {
            mPlayerList.Add(lossResult[0]);
        }

        // A bracket with no player yields null, which makes InitRole show that bracket's
        // placeholder label instead of player details.
        var champion0 = winResult.Count > 0 ? accessor.GetKingRaceFinalPlayer(winResult[0].Uid, winResult[0].ServerIdx) : null;
        var champion1 = lossResult.Count > 0 ? accessor.GetKingRaceFinalPlayer(lossResult[0].Uid, lossResult[0].ServerIdx) : null;

        mRoleInfoObj0.InitRole(true, champion0);
        mRoleInfoObj1.InitRole(false, champion1);

        // Markers are set only once the round counter has passed the last scheduled round; before
        // that, they keep whatever state they already had.
        if (accessor.KnockoutRound >= GameConstUtils.time_double_race_knockout_battle.Length)
        {
            var winList = accessor.GetKnockoutFinalWinnerList(round);
            // An empty winner list gives an empty key, so the else branch below hides both
            // markers.
            var winKey = winList.Count > 0 ? winList[0] : string.Empty;

            // The marker goes on the opposite card: if the winner-group finalist's key is the
            // winner key, the loser-group card shows Knockout, and the reverse in the next branch.
            if (champion0 != null && winKey == KingRaceAccessor.GetKingRacePlayerKey(champion0.Uid, champion0.ServerIdx))
            {
                mRoleInfoObj0.Knockout.SetActive(false);
                mRoleInfoObj1.Knockout.SetActive(true);
            }
            else if (champion1 != null && winKey == KingRaceAccessor.GetKingRacePlayerKey(champion1.Uid, champion1.ServerIdx))
            {
                mRoleInfoObj0.Knockout.SetActive(true);
                mRoleInfoObj1.Knockout.SetActive(false);
            }
            else
            {
                mRoleInfoObj0.Knockout.SetActive(false);
                mRoleInfoObj1.Knockout.SetActive(false);
            }            
        }

        this.InitBattleTime();
    }

    /// <summary>
    /// Opens the replay at once when the round is cached. Otherwise it registers a handler for the
    /// server reply, shows the loading state and sends a pull request; the handler opens the same
    /// window. The last argument is always true here.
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
                    // The handler unregisters itself before opening the window, so it runs for
                    // only one reply.
                    GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullKingRaceDoubleKnockoutBattle, null);
                    UIRootMgr.Instance.OpenWindow<Window_KingRaceKnockoutBattlePlay>(WinName.Window_KingRaceKnockoutBattlePlay, CloseUIEvent.None).OpenWindow(resultDic[round], mPlayerList, round, true);
                });

            // The loading state is set before sending and is cleared only inside the reply
            // handler.
            UIRootMgr.Instance.IsLoading = true;
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullKingRaceDoubleKnockoutBattle(round));
        }
        else
        {
            UIRootMgr.Instance.OpenWindow<Window_KingRaceKnockoutBattlePlay>(WinName.Window_KingRaceKnockoutBattlePlay, CloseUIEvent.None).OpenWindow(resultDic[round], mPlayerList, round, true);
        }
    }

    /// <summary>
    /// Chooses among three states from the round counter. Past the schedule means ended; before the
    /// final index means not started; exactly the final index means a live countdown. For a
    /// schedule of length 5, counter 5 or more is ended, 0 to 3 is not started, and 4 counts down.
    /// Both non-countdown states set mIsBattleOver, so FreshTime does nothing afterwards.
    /// </summary>
    private void InitBattleTime()
    {
        var accessor = PlayerPrefsBridge.Instance.KingRaceAccessor;
        var timeList = GameConstUtils.time_double_race_knockout_battle;

        if (accessor.KnockoutRound >= timeList.Length)
        {
            mIsBattleOver = true;
            mViewObj.TextTimeTitle.text = "比斗已结束";
            mViewObj.TextTime.text = string.Empty;
            return;
        }
        else if (accessor.KnockoutRound < timeList.Length - 1)
        {
            mIsBattleOver = true;
            mViewObj.TextTimeTitle.text = "比斗未开始";
            mViewObj.TextTime.text = string.Empty;
            return;
        }

        mIsBattleOver = false;
        mViewObj.TextTimeTitle.text = "距离比赛开始时间：";
        mNextRoundTime = accessor.KnockoutNextBattleTime;
        // True only if the next battle time was still in the future when this ran.
        mCanPullBattleInfo = mNextRoundTime > AppTimer.CurTimeStampMsSecond;
        this.FreshTime();
    }

    /// <summary>
    /// Recomputes the countdown from the stored start time on each call and returns early once the
    /// battle state is over or has not started.
    /// </summary>
    public void FreshTime()
    {
        if (mIsBattleOver)
        {
            return;
        }

        long dTime = mNextRoundTime - AppTimer.CurTimeStampMsSecond;

        // Once the start time is more than 30 seconds past, the flag is cleared; nothing in this
        // class sets it back until InitBattleTime runs again.
        if (dTime < -30 * 1000 && mCanPullBattleInfo)
        {
            mCanPullBattleInfo = false;
        }

        if (dTime > 0)
        {
            // Integer division truncates milliseconds: 90,500 ms remaining is formatted as 90
            // seconds.
            mViewObj.TextTime.text = TUtility.TimeSecondsToDayStr_LCD((int)(dTime / 1000));
        }
        else
        {
            // At or after the start time, the countdown is replaced by the in-progress text.
            mViewObj.TextTime.text = "比斗中";
        }
    }

    /// <summary>
    /// Binds one finalist card's widgets, looked up by child name in the given view.
    /// </summary>
    public class RoleInfo
    {
        public UnityEngine.UI.RawImage IconHead;
        public UnityEngine.UI.Text TextName;
        public UnityEngine.UI.Text TextSect;
        public UnityEngine.UI.Text TextLevel;
        public UnityEngine.UI.Text TextServer;

        public UnityEngine.GameObject PlayerInfo;
        public UnityEngine.UI.Text TextNull;
        public UnityEngine.GameObject Knockout;

        public RoleInfo(UIViewBase view)
        {
            if (IconHead != null)
            {
                return;
            }

            IconHead = view.GetCommon<UnityEngine.UI.RawImage>("IconHead");
            TextName = view.GetCommon<UnityEngine.UI.Text>("TextName");
            TextSect = view.GetCommon<UnityEngine.UI.Text>("TextSect");
            TextLevel = view.GetCommon<UnityEngine.UI.Text>("TextLevel");
            TextServer = view.GetCommon<UnityEngine.UI.Text>("TextServer");
            PlayerInfo = view.GetCommon<UnityEngine.GameObject>("PlayerInfo");
            TextNull = view.GetCommon<UnityEngine.UI.Text>("TextNull");
            Knockout = view.GetCommon<UnityEngine.GameObject>("Knockout");
        }

        /// <summary>
        /// A null player shows the bracket-specific placeholder and hides the details block.
        /// Otherwise it fills head icon, sect, level or camp name, name and server.
        /// </summary>
        public void InitRole(bool isWinGroup, KingRaceFinalPlayer raceFinalPlayer)
        {
            if (raceFinalPlayer == null)
            {
                TextNull.text = isWinGroup ? "胜者组冠军" : "败者组冠军";
                TextNull.gameObject.SetActive(true);
                PlayerInfo.SetActive(false);
            }
            else
            {
                TextNull.gameObject.SetActive(false);
                PlayerInfo.SetActive(true);

                string headIcon = HeadIcon.GetHeadIcon(raceFinalPlayer.HeadIconIdx, raceFinalPlayer.Sex, true);
                IconHead.texture = SharedAsset.Instance.LoadObjNoRelease<UnityEngine.Texture>(headIcon);
                TextSect.text = Sect.GetSectName(raceFinalPlayer.SectType);

                // CampIdx 0 skips the camp lookup. Whenever campInfo stays null, the level text
                // falls back to the state name for the player's Level.
                CampLevel campInfo = null;
                if (raceFinalPlayer.CampIdx != 0)
                {
                    campInfo = CampLevel.CampLevelFetcher.GetCampLevelByCopy(raceFinalPlayer.CampIdx);
                }

                TextLevel.text = campInfo != null ? campInfo.Name : HeroLevelUp.GetStateName(raceFinalPlayer.Level);
                TextName.text = raceFinalPlayer.GetName();
                TextServer.text = ServerSetting.GetServerName(raceFinalPlayer.ServerIdx);
            }
        }
    }

    /// <summary>
    /// Widget bindings for the panel root, looked up by child name; RoleInfo0 and RoleInfo1 are the
    /// sub-views for the two finalist cards.
    /// </summary>
    public class ViewObj
    {
        public UnityEngine.UI.Text TextRound;
        public UnityEngine.UI.Text TextTime;
        public UnityEngine.UI.Text TextTimeTitle;
        public TextButton BtnBattleReport;
        public UIViewBase RoleInfo0;
        public UIViewBase RoleInfo1;

        public ViewObj(UIViewBase view)
        {
            if (TextRound != null)
            {
                return;
            }

            TextRound = view.GetCommon<UnityEngine.UI.Text>("TextRound");
            TextTime = view.GetCommon<UnityEngine.UI.Text>("TextTime");
            TextTimeTitle = view.GetCommon<UnityEngine.UI.Text>("TextTimeTitle");
            BtnBattleReport = view.GetCommon<TextButton>("BtnBattleReport");
            RoleInfo0 = view.GetCommon<UIViewBase>("RoleInfo0");
            RoleInfo1 = view.GetCommon<UIViewBase>("RoleInfo1");
        }
    }
}
