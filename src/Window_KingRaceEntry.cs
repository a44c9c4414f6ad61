/*
 * Shows the qualifier stage of a king race: a points ranking, the player's own record and current
 * opponent, a phase countdown, and a button to start a challenge. OpenWindow builds the view
 * wrappers and loads the common atlas, opens the window, registers the challenge response handler,
 * then calls Init. Init wires the buttons and fills the ranking, info panel and timer from the
 * shared KingRaceAccessor. A battle request goes to the server, and its reply opens a battle
 * animation whose close callback reruns Init, so every refresh after a fight goes through the same
 * path. Update ticks the countdown, and InitTime moves to the next phase once a target time
 * passes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class Window_KingRaceEntry : WindowBase
{
    ViewObj mViewObj;
    PanelRaceInfo mRaceInfo;
    /// <summary>
    /// Row wrappers for the ranking list; InitPointRank passes this list to AddViewInstantiate and
    /// keeps the list it returns, so rows are reused across refreshes.
    /// </summary>
    List<RacePlayerObj> mRacePlayerObjs = new List<RacePlayerObj>();

    // 资源
    SpritePrefab mCommonAtlas;
    // 时间
    bool mIsFreshTime;
    /// <summary>
    /// Millisecond timestamp the countdown runs toward; only read while mIsFreshTime is true.
    /// </summary>
    long mNextTime;
    // 战斗
    bool mCanPullBattleInfo = false;

    /// <summary>
    /// The null checks build the wrappers and load the atlas once, so reopening the window reuses
    /// them. mViewObj must exist before mRaceInfo, because the info panel is looked up inside
    /// mViewObj.PanelMyInfo.
    /// </summary>
    public void OpenWindow()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }
        if (mRaceInfo == null)
        {
            mRaceInfo = new PanelRaceInfo(mViewObj.PanelMyInfo);
        }
        if (mCommonAtlas == null)
        {
            GameObject pic = (GameObject)SharedAsset.Instance.LoadSpritePrefabObj("CommonAtlas");
            mCommonAtlas = pic.GetComponent<SpritePrefab>();
        }
        OpenWin();
        RegisterNetCodeHandler(NetCode_S.KingRaceEntryChallenge, S2C_KingRaceEntryChallenge);
        Init();
    }

    /// <summary>
    /// Also used as the close callback of the spell window and the battle animation, so it must
    /// stay safe to run many times.
    /// </summary>
    void Init()
    {
        mViewObj.BtnQA.SetOnAduioClick(() => { UIRootMgr.Instance.Introduce.ShowIntroduce("desc_king_entry_rule"); });
        mRaceInfo.BtnBattle.SetOnAduioClick(BtnEvt_Battle);
        mRaceInfo.BtnChangeSpellOrder.SetOnAduioClick(() => { BtnEvt_OpenBattleSetting(false); });
        InitPointRank();
        InitRaceInfo();
        InitTime();
    }

    void InitRaceInfo()
    {
        KingRaceAccessor KingRaceAcs = PlayerPrefsBridge.Instance.KingRaceAccessor;
        // When the stored spell setup belongs to an older session, the spell window is forced open
        // with a callback that reruns Init. This method keeps filling the panel in the meantime.
        if (KingRaceAcs.PropertySession < KingRaceAcs.Session)
        {
            BtnEvt_OpenBattleSetting(true);
        }
        mViewObj.TextTitleName.text = KingRaceAcs.GetKingRaceTitle();
        if (KingRaceAcs.IsSectFirst)
        {
            mViewObj.TextSectEightTips.text = LobbyDialogue.GetDescStr("desc_king_race_sect_eight");
            mViewObj.TextSectEightTips.gameObject.SetActive(true);
            mViewObj.PanelMyInfo.gameObject.SetActive(false);
        }
        else
        {
            mViewObj.PanelMyInfo.gameObject.SetActive(true);
            mViewObj.TextSectEightTips.gameObject.SetActive(false);
            KingRaceEntryInfo kingRaceInfo = KingRaceAcs.EntryRaceInfo;
            // Below refresh index 1 the text also shows the hour when more challenges are added.
            // The constant is in milliseconds, so dividing by 3600000 yields whole hours with
            // truncation, e.g. 43200000 gives 12.
            if (KingRaceAcs.EntryChallengeRefreshIndex >= 1)
            {
                // Remaining count is max minus used, e.g. max 5 and 2 used shows 3.
                mRaceInfo.TextBattleNum.text = string.Format("剩余场次：{0}", KingRaceAcs.GetEntryMaxBattleNum() - kingRaceInfo.ChallengeNum);
            }
            else
            {
                mRaceInfo.TextBattleNum.text = string.Format("剩余场次：{0}({1}点后增加)", KingRaceAcs.GetEntryMaxBattleNum() - kingRaceInfo.ChallengeNum, GameConstUtils.time_cross_king_entry_add_challenge_num / 3600000);
            }
            // At the limit the button is disabled through enabled and its label is greyed, rather
            // than being hidden.
            bool canBattle = kingRaceInfo.ChallengeNum < KingRaceAcs.GetEntryMaxBattleNum();
            mRaceInfo.BtnBattle.enabled = canBattle;
            mRaceInfo.BtnBattle.TextBtn.color = canBattle ? Color.white : Color.gray;
            // MyRank is zero-based, so 0 shows "1"; a negative rank means unranked and shows
            // "999+".
            mRaceInfo.TextRank.text = string.Format("我的排名：{0}", kingRaceInfo.MyRank >= 0 ? (kingRaceInfo.MyRank + 1).ToString() : "999+");
            mRaceInfo.TextPointNum.text = string.Format("我的积分：{0}", kingRaceInfo.MyPoint);
            mRaceInfo.TextWinLose.text = string.Format("胜/负场：{0}/{1}", kingRaceInfo.WinNum, kingRaceInfo.FailNum);
            mRaceInfo.TextEnemySect.text = string.Format("宗门：{0}", Sect.GetSectName(kingRaceInfo.EnemySect));
            // An EnemyUid of 0 or below means there is no real opponent, so placeholder state and
            // name are shown.
            if (kingRaceInfo.EnemyUid > 0)
            {
                CampLevel campLevel = null;
                // A camp index of 0 skips the camp lookup. If the lookup finds nothing, the realm
                // name comes from the enemy's level instead.
                if (kingRaceInfo.EnemyCampIdx != 0)
                {
                    campLevel = CampLevel.CampLevelFetcher.GetCampLevelByCopy(kingRaceInfo.EnemyCampIdx);
                }
                if (campLevel != null)
                {
                    mRaceInfo.TextEnemyState.text = string.Format("境界：{0}", campLevel.Name);
                }
                else
                {
                    mRaceInfo.TextEnemyState.text = string.Format("境界：{0}", HeroLevelUp.GetStateName(kingRaceInfo.EnemyLevel));
                }
                mRaceInfo.TextEnemyName.text = string.Format("名称：{0}", kingRaceInfo.EnemyName);
            }
            else
            {
                mRaceInfo.TextEnemyState.text = "境界：无";
                mRaceInfo.TextEnemyName.text = "名称：黑衣人";
            }
        }
    }

    /// <summary>
    /// Fills one row per ranked player. The loop indexes mRacePlayerObjs by player index, so it
    /// relies on AddViewInstantiate returning at least kingRacePlayers.Count rows. The empty-list
    /// text is shown only when there are no players.
    /// </summary>
    void InitPointRank()
    {
        List<KingRacePlayer> kingRacePlayers = PlayerPrefsBridge.Instance.KingRaceAccessor.KingRacePlayers;
        if (mRacePlayerObjs == null)
        {
            mRacePlayerObjs = new List<RacePlayerObj>();
        }
        mRacePlayerObjs = TAppUtility.Instance.AddViewInstantiate(mRacePlayerObjs, mViewObj.Part_ItemKingRaceEntry, mViewObj.RootItem, kingRacePlayers.Count);
        for (int i = 0; i < kingRacePlayers.Count; i++)
        {
            mRacePlayerObjs[i].InitItem(kingRacePlayers[i], mCommonAtlas);
        }
        mViewObj.TextNull.gameObject.SetActive(kingRacePlayers.Count <= 0);
    }

    /// <summary>
    /// A forced open attaches a callback that reruns Init on close. A manual open passes null, so
    /// closing the spell window does not refresh this one.
    /// </summary>
    void BtnEvt_OpenBattleSetting(bool forceOpen)
    {
        System.Action onClose = null;
        if (forceOpen)
        {
            onClose = () => { Init(); };
        }
        UIRootMgr.Instance.OpenWindow<Window_KingRaceSpell>(WinName.Window_KingRaceSpell).OpenWindow(forceOpen, onClose);
    }

    /// <summary>
    /// Repeats the time check before sending, so requests go out only between the start and end
    /// times, ends included. IsLoading set here is cleared in S2C_KingRaceEntryChallenge.
    /// </summary>
    void BtnEvt_Battle()
    {
        KingRaceAccessor KingRaceAcs = PlayerPrefsBridge.Instance.KingRaceAccessor;
        long curTime = AppTimer.CurTimeStampMsSecond;
        if (curTime < KingRaceAcs.EntryCompeteStartTime)
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("比斗暂未开始", Color.black);
            return;
        }
        if (curTime > KingRaceAcs.EntryCompeteEndTime)
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("比斗已结束", Color.black);
            return;
        }
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_KingRaceEntryChallenge());
    }

    /// <summary>
    /// Clears the loading flag before parsing the reply. The battle animation's close callback
    /// reruns Init, so the challenge count, rank and points update after the fight.
    /// </summary>
    void S2C_KingRaceEntryChallenge(BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        NetPacket.S2C_KingRaceEntryChallenge response = MessageBridge.Instance.S2C_KingRaceEntryChallenge(ios);
        UIRootMgr.Instance.OpenWindow<Window_SimpleBattleAni>(WinName.Window_SimpleBattleAni).OpenWindow(response.SimpleBattleData, () => { Init(); });
    }

    /// <summary>
    /// Picks the nearest future boundary: the compete start, then the compete end, then the entry
    /// end. Past all three, it stops the countdown and shows TextOver. It ends with FreshTime so
    /// the text appears at once instead of waiting for Update.
    /// </summary>
    void InitTime()
    {
        mIsFreshTime = true;
        mRaceInfo.TextOver.gameObject.SetActive(false);
        KingRaceAccessor KingRaceAcs = PlayerPrefsBridge.Instance.KingRaceAccessor;
        long curTime = AppTimer.CurTimeStampMsSecond;
        if (curTime < KingRaceAcs.EntryCompeteStartTime)
        {
            mRaceInfo.TextTimeTitle.text = "距离比斗开始时间：";
            mNextTime = KingRaceAcs.EntryCompeteStartTime;
        }
        else if (curTime < KingRaceAcs.EntryCompeteEndTime)
        {
            mRaceInfo.TextTimeTitle.text = "距离比斗结束时间：";
            mNextTime = KingRaceAcs.EntryCompeteEndTime;
        }
        else if (curTime < KingRaceAcs.EntryEndTime)
        {
            mRaceInfo.TextTimeTitle.text = "距离资格赛开始时间：";
            mNextTime = KingRaceAcs.EntryEndTime;
        }
        else
        {
            mIsFreshTime = false;
            mRaceInfo.TextTime.text = string.Empty;
            mRaceInfo.TextTimeTitle.text = string.Empty;
            mRaceInfo.TextOver.gameObject.SetActive(true);
        }
        FreshTime();
    }

    void Update()
    {
        // Refreshes only every 30th frame, so the countdown text changes in steps rather than
        // every frame.
        if (Time.frameCount % 30 == 0)
        {
            FreshTime();
        }
    }

    void FreshTime()
    {
        if (!mIsFreshTime) return;
        // Remaining time is in milliseconds and is shown in whole seconds, e.g. 90500 ms shows as
        // 90 seconds.
        long remainTime = mNextTime - AppTimer.CurTimeStampMsSecond;
        if (remainTime > 0)
        {
            mRaceInfo.TextTime.text = TUtility.TimeSecondsToDayStr_LCD((int)(remainTime / 1000));
        }
        else
        {
            // Once the target passes, InitTime chooses the next phase and calls FreshTime again.
            // The chain stops in the final phase, where mIsFreshTime becomes false.
            InitTime();
        }
    }

    /// <summary>
    /// Widgets of the player's own info panel, looked up by name inside PanelMyInfo.
    /// </summary>
    public class PanelRaceInfo
    {
        public Text TextBattleNum;
        public Text TextRank;
        public Text TextPointNum;
        public Text TextWinLose;

        public Text TextEnemyName;
        public Text TextEnemySect;
        public Text TextEnemyState;

        public TextButton BtnChangeSpellOrder;
        public TextButton BtnBattle;

        public Text TextTime;
        public Text TextTimeTitle;
        public Text TextOver;

        public PanelRaceInfo(UIViewBase view)
        {
            TextBattleNum = view.GetCommon<Text>("TextBattleNum");
            TextRank = view.GetCommon<Text>("TextRank");
            TextPointNum = view.GetCommon<Text>("TextPointNum");
            TextWinLose = view.GetCommon<Text>("TextWinLose");
            TextEnemyName = view.GetCommon<Text>("TextEnemyName");
            TextEnemySect = view.GetCommon<Text>("TextEnemySect");
            TextEnemyState = view.GetCommon<Text>("TextEnemyState");
            BtnChangeSpellOrder = view.GetCommon<TextButton>("BtnChangeSpellOrder");
            BtnBattle = view.GetCommon<TextButton>("BtnBattle");
            TextTime = view.GetCommon<Text>("TextTime");
            TextTimeTitle = view.GetCommon<Text>("TextTimeTitle");
            TextOver = view.GetCommon<Text>("TextOver");
        }
    }

    /// <summary>
    /// One ranking row. Init binds its widgets, and InitItem fills them from a KingRacePlayer.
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
            // Rows that already have a View are not bound again, so rows reused from an earlier
            // refresh keep their widgets.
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

        public void InitItem(KingRacePlayer kingRacePlayer, SpritePrefab spritePrefab)
        {
            TextName.text = kingRacePlayer.GetName();
            // The server name comes from the local player's current server, so every row shows the
            // same server.
            TextServer.text = ServerSetting.GetServerName(PlayerPrefsBridge.Instance.PlayerData.CurServerId);
            // Rank is zero-based and is shown one higher.
            TextRank.text = (kingRacePlayer.Rank + 1).ToString();
            TextWinLose.text = string.Format("{0}/{1}", kingRacePlayer.WinNum, kingRacePlayer.FailNum);
            TextPoint.text = kingRacePlayer.Num.ToString();
            string sectMiniIcon = Sect.GetSectMiniIcon(kingRacePlayer.SectType);
            // An empty icon name clears the override sprite instead of asking the atlas for it.
            IconSect.overrideSprite = string.IsNullOrEmpty(sectMiniIcon) ? null : spritePrefab.GetSprite(sectMiniIcon);
            // The mark appears only on the local player's own row.
            Mark.SetActive(kingRacePlayer.IsSelf());
        }
    }

    /// <summary>
    /// Top-level widgets of the window, looked up by name in the root view.
    /// </summary>
    public class ViewObj
    {
        public Text TextTitleName;
        public Text TextNull;
        public Transform RootItem;
        public GameObject Part_ItemKingRaceEntry;
        public UIViewBase PanelMyInfo;
        public Text TextSectEightTips;
        public Button BtnQA;

        public ViewObj(UIViewBase view)
        {
            if (TextTitleName != null) return;
            TextTitleName = view.GetCommon<Text>("TextTitleName");
            TextNull = view.GetCommon<Text>("TextNull");
            RootItem = view.GetCommon<Transform>("RootItem");
            Part_ItemKingRaceEntry = view.GetCommon<GameObject>("Part_ItemKingRaceEntry");
            PanelMyInfo = view.GetCommon<UIViewBase>("PanelMyInfo");
            TextSectEightTips = view.GetCommon<Text>("TextSectEightTips");
            BtnQA = view.GetCommon<Button>("BtnQA");
        }
    }
}
