/*
 * Shows the group stage of the king race: each open wires the buttons, builds eight group buttons,
 * sets the round and countdown text and fills the standings and the versus panel for the player's
 * own group. Clicking a group button draws it from the accessor's cached data, or first asks the
 * server for it when that data is empty or lacks the latest finished round, and the reply handler
 * then draws the same group. Update calls FreshTime every 30 frames, and once the next round time
 * has been passed by over a minute it pulls data for the shown group once and rebuilds the time
 * and the standings. mCurTeamIndex, mNextRoundTime, mIsBattleOver and mCanPullBattleInfo carry
 * state between these paths.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Window_KingRaceGroup : WindowBase
{
    #region 字段
    ViewObj mViewObj;
    SpritePrefab mCommonAtlas;
    Panel_KingRaceVsGroup mPanelVsInfo;

    /// <summary>
    /// Index of the group now on screen, set by InitTeamInfo and reused by FreshTime's refresh
    /// request.
    /// </summary>
    int mCurTeamIndex;
    /// <summary>
    /// Millisecond timestamp of the next round, compared with AppTimer.CurTimeStampMsSecond.
    /// </summary>
    long mNextRoundTime;
    bool mIsBattleOver;
    /// <summary>
    /// One-shot flag: InitBattleTime arms it and FreshTime clears it before sending, so each
    /// InitBattleTime allows at most one automatic pull.
    /// </summary>
    bool mCanPullBattleInfo;

    List<RacePlayerObj> mRacePlayerObjs = new List<RacePlayerObj>();
    List<TeamObj> mTeamObjs = new List<TeamObj>();
    #endregion

    #region public
    /// <summary>
    /// The view lookup, the atlas and the versus panel are made only on the first open, but Init
    /// runs on every open. mViewObj must exist before PanelVsInfo is read, and the atlas must be
    /// loaded before Init hands it to the rows.
    /// </summary>
    public void OpenWindow()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }
        OpenWin();
        if (mCommonAtlas == null)
        {
            GameObject go = SharedAsset.Instance.LoadSpritePrefabObj("CommonAtlas");
            mCommonAtlas = go.GetComponent<SpritePrefab>();
        }
        if (mPanelVsInfo == null)
        {
            mPanelVsInfo = mViewObj.PanelVsInfo.CheckAddComponent<Panel_KingRaceVsGroup>();
            mPanelVsInfo.Init();
        }
        Init();
    }

    void Init()
    {
        mViewObj.BtnQA.SetOnAduioClick(() => UIRootMgr.Instance.Introduce.ShowIntroduce("desc_king_group_rule"));
        var accessor = PlayerPrefsBridge.Instance.KingRaceAccessor;
        mViewObj.BtnChangeSpellOrder.SetOnAduioClick(() => BtnEvt_OpenBattleSetting(false));
        // When the stored PropertySession is older than the current Session, the spell window
        // opens at once with isForce true. Otherwise it opens only from the button, with false.
        if (accessor.PropertySession < accessor.Session)
        {
            BtnEvt_OpenBattleSetting(true);
        }
        mViewObj.TextTitleName.text = accessor.GetKingRaceTitle();
        mViewObj.BtnChampionList.SetOnAduioClick(BtnEvt_OpenChampionList);
        // Must run before InitTeamInfo, which recolours the buttons held in mTeamObjs.
        InitTeamBtn();
        InitBattleTime();
        InitTeamInfo(accessor.GroupRaceMyTeam);
    }

    void InitTeamInfo(int teamIndex)
    {
        for (int i = 0; i < mTeamObjs.Count; ++i)
        {
            // The chosen group is drawn in yellow and its button is disabled, so it can't be
            // clicked again. Every other group is white and enabled.
            mTeamObjs[i].BtnTeam.TextBtn.color = teamIndex == i ? Color.yellow : Color.white;
            mTeamObjs[i].BtnTeam.enabled = !(teamIndex == i);
        }
        mCurTeamIndex = teamIndex;
        var accessor = PlayerPrefsBridge.Instance.KingRaceAccessor;
        // The players are copied into a new list, so the sort below reorders only this copy.
        List<KingRacePlayer> racePlayers = new List<KingRacePlayer>(accessor.GetGroupRacePlayers(teamIndex));
        // Sorts from high to low by Num * 1000 + WinNum, so points come first and wins break ties.
        // For example Num 5 with WinNum 3 gives 5003, which ranks above Num 4 with WinNum 9 at
        // 4009.
        racePlayers.SortStable((x, y) => (y.Num * 1000 + y.WinNum).CompareTo(x.Num * 1000 + x.WinNum));
        if (mRacePlayerObjs == null)
        {
            mRacePlayerObjs = new List<RacePlayerObj>();
        }
        // The returned list replaces the field, and the loop below indexes it up to
        // racePlayers.Count - 1.
        mRacePlayerObjs = TAppUtility.Instance.AddViewInstantiate(mRacePlayerObjs, mViewObj.Part_ItemKingRaceEntry, mViewObj.RootItem, racePlayers.Count);
        for (int i = 0; i < racePlayers.Count; ++i)
        {
            // The rank passed in is the sorted position i, which the row shows as i + 1.
            mRacePlayerObjs[i].InitItem(racePlayers[i], mCommonAtlas, i);
        }
        // init vs 信息
        List<List<KingRacePlayer>> vsInfoList = accessor.GetGroupRaceVsInfo(teamIndex);
        Dictionary<int, int> battleResults = accessor.GetGroupRaceWinLose(teamIndex);
        mPanelVsInfo.InitVsInfo(vsInfoList, battleResults, teamIndex);
    }

    void InitTeamBtn()
    {
        if (mTeamObjs == null)
        {
            mTeamObjs = new List<TeamObj>();
        }
        // Always makes eight group buttons, whatever number of groups the accessor holds.
        mTeamObjs = TAppUtility.Instance.AddViewInstantiate(mTeamObjs, mViewObj.Part_KingRaceTeam, mViewObj.RootTeam, 8);
        for (int i = 0; i < mTeamObjs.Count; ++i)
        {
            // A C# for loop shares one variable across all its iterations. Without this copy every
            // click handler would see the final value, 8.
            int tempIndex = i;
            // Button i is labelled with TUtility.NumberToChar(i + 1) and the 组 suffix, so index 0
            // is the first group.
            mTeamObjs[i].BtnTeam.TextBtn.text = string.Format("{0}组", TUtility.NumberToChar(i + 1));
            mTeamObjs[i].BtnTeam.SetOnAduioClick(() => BtnEvt_ClickTeamBtn(tempIndex));
        }
    }

    void BtnEvt_ClickTeamBtn(int teamIndex)
    {
        var accessor = PlayerPrefsBridge.Instance.KingRaceAccessor;
        List<KingRacePlayer> racePlayers = accessor.GetGroupRacePlayers(teamIndex);
        Dictionary<int, int> battleResults = accessor.GetGroupRaceWinLose(teamIndex);
        // The index of the previous round. When GroupRaceRound is 0 it is -1, and the result check
        // below is skipped.
        int round = accessor.GroupRaceRound - 1;
        // Here && binds tighter than ||. A fetch happens when the player list is null or empty, or
        // when a previous round exists but its (round, 0, 0) result key is missing.
        if (racePlayers == null || racePlayers.Count <= 0 ||
            round >= 0 && !battleResults.ContainsKey(KingRaceAccessor.GetGroupBattleKey(round, 0, 0)))//当前无信息时
        {
            // The handler is registered before the request is sent. It clears the loading flag and
            // then draws the group that was clicked.
            RegisterNetCodeHandler(NetCode_S.PullKingRaceDoubleGroup, ios =>
            {
                UIRootMgr.Instance.IsLoading = false;
                InitTeamInfo(teamIndex);
            });
            UIRootMgr.Instance.IsLoading = true;
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullKingRaceDoubleGroup(teamIndex));
            return;
        }
        InitTeamInfo(teamIndex);
    }

    void BtnEvt_OpenBattleSetting(bool isForce)
    {
        UIRootMgr.Instance.OpenWindow<Window_KingRaceSpell>(WinName.Window_KingRaceSpell, CloseUIEvent.None).OpenWindow(isForce);
    }

    void BtnEvt_OpenChampionList()
    {
        UIRootMgr.Instance.OpenWindow<Window_KingRaceChampion>(WinName.Window_KingRaceChampion).OpenWindow();
    }

    void InitBattleTime()
    {
        var accessor = PlayerPrefsBridge.Instance.KingRaceAccessor;
        // The stage counts as over when it isn't the group stage, when the round index is past the
        // number of configured rounds, or when the current time is past GroupRaceEndTime.
        if (accessor.KingRaceStage != KingRaceStage.Group || accessor.GroupRaceRound >= GameConstUtils.time_double_race_group_battle.Length ||
            AppTimer.CurTimeStampMsSecond > accessor.GroupRaceEndTime)
        {
            mIsBattleOver = true;
            mViewObj.TextTime.text = "已结束";
            mViewObj.TextRound.text = "比赛进程：已结束";
        }
        else
        {
            mIsBattleOver = false;
            // The round is shown 1-based, so GroupRaceRound 0 is shown as round one.
            mViewObj.TextRound.text = string.Format("比赛进程：第{0}轮", TUtility.GetRankNumStrLower(accessor.GroupRaceRound + 1));
            mNextRoundTime = accessor.GroupRaceNextBattleTime;
            // For a next round at T, opening at T + 30 s arms the pull because T + 60 s is still
            // ahead. Opening at T + 90 s leaves it off, so no pull happens.
            mCanPullBattleInfo = (mNextRoundTime + 60000) > AppTimer.CurTimeStampMsSecond;
            FreshTime();
        }
    }

    void Update()
    {
        // Runs every 30 frames instead of every frame, which is about twice a second at 60 fps.
        if (Time.frameCount % 30 == 0)
        {
            FreshTime();
        }
    }

    void FreshTime()
    {
        if(mIsBattleOver)
        {
            return;
        }
        // Holds milliseconds until the next round, and goes negative once that time has passed.
        long lastSecond = mNextRoundTime - AppTimer.CurTimeStampMsSecond;
        if (lastSecond < -60000 && mCanPullBattleInfo)                  // 超出时间一段时间才会去拉取新信息
        {
            mCanPullBattleInfo = false;
            RegisterNetCodeHandler(NetCode_S.PullKingRaceDoubleGroup, ios =>
            {
                UIRootMgr.Instance.IsLoading = false;
                // InitBattleTime reads the new next round time and may arm mCanPullBattleInfo
                // again for the following round.
                InitBattleTime();
                InitTeamInfo(mCurTeamIndex);
            });
            UIRootMgr.Instance.IsLoading = true;
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullKingRaceDoubleGroup(mCurTeamIndex));
        }
        if (lastSecond > 0)
        {
            // Integer division drops the spare milliseconds, so 125400 becomes 125 seconds.
            mViewObj.TextTime.text = TUtility.TimeSecondsToDayStr_LCD((int)(lastSecond / 1000));
        }
        else
        {
            // From zero down to minus one minute, and after any pull, the label shows that the
            // fight is in progress.
            mViewObj.TextTime.text = "比斗中";
        }
    }
    #endregion

    #region 子viewObj
    /// <summary>
    /// Looks up the window's widgets by name through GetCommon, once per window.
    /// </summary>
    public class ViewObj
    {
        public Text TextTitleName;
        public Text TextRound;
        public Text TextTime;
        public Transform RootItem;
        public GameObject Part_ItemKingRaceEntry;
        public Transform RootTeam;
        public TextButton BtnChangeSpellOrder;
        public TextButton BtnChampionList;
        public GameObject Part_KingRaceTeam;
        public GameObject PanelVsInfo;
        public Text TextTimeTitle;
        public Button BtnQA;

        public ViewObj(UIViewBase view)
        {
            if (TextTitleName != null) return;
            TextTitleName = view.GetCommon<Text>("TextTitleName");
            TextRound = view.GetCommon<Text>("TextRound");
            TextTime = view.GetCommon<Text>("TextTime");
            RootItem = view.GetCommon<Transform>("RootItem");
            Part_ItemKingRaceEntry = view.GetCommon<GameObject>("Part_ItemKingRaceEntry");
            RootTeam = view.GetCommon<Transform>("RootTeam");
            BtnChangeSpellOrder = view.GetCommon<TextButton>("BtnChangeSpellOrder");
            BtnChampionList = view.GetCommon<TextButton>("BtnChampionList");

            Part_KingRaceTeam = view.GetCommon<GameObject>("Part_KingRaceTeam");
            PanelVsInfo = view.GetCommon<GameObject>("PanelVsInfo");

            TextTimeTitle = view.GetCommon<Text>("TextTimeTitle");
            BtnQA = view.GetCommon<Button>("BtnQA");
        }
    }

    /// <summary>
    /// One standings row. Init returns early once View is set, so a reused row skips the lookups.
    /// </summary>
    public class RacePlayerObj : SmallViewObj
    {
        public Text TextName;
        public Text TextServer;
        public Text TextRank;
        public Text TextWinLose;
        public Text TextPoint;
        public GameObject Mark;

        public Image IconSect;

        public override void Init(UIViewBase view)
        {
            if (View != null) return;
            base.Init(view);
            TextName = view.GetCommon<Text>("TextName");
            TextServer = view.GetCommon<Text>("TextServer");
            TextRank = view.GetCommon<Text>("TextRank");
            TextWinLose = view.GetCommon<Text>("TextWinLose");
            TextPoint = view.GetCommon<Text>("TextPoint");
            Mark = view.GetCommon<GameObject>("Mark");
            IconSect = view.GetCommon<Image>("IconSect");
        }

        public void InitItem(KingRacePlayer kingRacePlayer, SpritePrefab spritePrefab, int rank)
        {
            TextName.text = kingRacePlayer.GetName();
            TextServer.text = ServerSetting.GetServerName(kingRacePlayer.ServerIdx);
            TextRank.text = (rank + 1).ToString();
            TextWinLose.text = kingRacePlayer.WinNum + "/" + kingRacePlayer.FailNum;
            TextPoint.text = kingRacePlayer.Num.ToString();
            IconSect.overrideSprite = spritePrefab.GetSprite(Sect.GetSectMiniIcon(kingRacePlayer.SectType));
            // The marker is shown only on the row where IsSelf is true.
            Mark.SetActive(kingRacePlayer.IsSelf());
        }
    }

    /// <summary>
    /// One group button, built and reused through AddViewInstantiate the same way as the standings
    /// rows.
    /// </summary>
    public class TeamObj : SmallViewObj
    {
        public TextButton BtnTeam;

        public override void Init(UIViewBase view)
        {
            if (View != null) return;
            base.Init(view);
            BtnTeam = view.GetCommon<TextButton>("BtnTeam");
        }
    }
    #endregion
}
