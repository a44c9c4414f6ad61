/*
 * Shows the points stage of a ranked race: a recycled scrolling ranking for one group, the local
 * player's own entry and next opponent, a challenge button and a phase countdown. OpenWindow
 * builds the UI wrappers and loads the atlas once, opens the window, registers the challenge reply
 * handler and calls Init. Init binds the buttons, loads the ranking for the player's group (or
 * group 0) and fills the info panel and timer. Switching groups and challenging each send a
 * request and set a loading flag; their reply handlers clear it and rebuild the view, and a
 * finished battle animation re-runs Init. Update refreshes the countdown every 30 frames.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 四海争霸比赛
/// </summary>
public class Window_KingRaceGrade : WindowBase
{
    /// <summary>
    /// Created on the first OpenWindow and reused by later opens.
    /// </summary>
    private Window_KingRaceGrade.ViewObj mViewObj;
    /// <summary>
    /// Built from mViewObj.PanelMyInfo, so it can only be created after mViewObj exists.
    /// </summary>
    private PanelRaceInfo mRaceInfo;

    /// <summary>
    /// Atlas used for the sect icons in the ranking rows; loaded once on first open.
    /// </summary>
    private SpritePrefab mCommonAtlas;

    /// <summary>
    /// Maps a list index to the row object bound to it; Reset empties it before each rebuild of the
    /// list.
    /// </summary>
    private Dictionary<int, RacePlayerObj> mObjDic = new Dictionary<int, RacePlayerObj>();

    /// <summary>
    /// Ranking for the group now on screen; FreshScrollItem indexes into it, and a row's index
    /// doubles as its zero-based rank.
    /// </summary>
    private List<KingRacePlayer> mKingRacePlayers = new List<KingRacePlayer>();

    //队伍
    private int mCurTeamIndex;
    /// <summary>
    /// Green (20, 128, 0 out of 255) used to mark the current group's button in the group panel.
    /// </summary>
    private Color mSelectColor = new Color((float)20 / 255, (float)128 / 255, 0 / 255);

    //时间
    private bool mIsFreshTime;
    /// <summary>
    /// Millisecond timestamp the countdown runs toward, chosen by InitTime for the current phase.
    /// </summary>
    private long mNextTime;

    private bool mCanPullBattleInfo;

    public class PanelRaceInfo
    {
        public Text TextBattleNum;
        public Text TextRank;
        public Text TextPointNum;
        public Text TextWinLose;
        public Text TextEnemyName;
        public Text TextEnemyServer;
        public Text TextEnemySect;
        public Text TextEnemyState;
        public TextButton BtnChangeSpellOrder;
        public TextButton BtnBattle;
        public Text TextTime;
        public Text TextTimeTitle;
        public Text TextOver;
        public PanelRaceInfo(UIViewBase view)
        {
            this.TextBattleNum = view.GetCommon<Text>("TextBattleNum");
            this.TextRank = view.GetCommon<Text>("TextRank");
            this.TextPointNum = view.GetCommon<Text>("TextPointNum");
            this.TextWinLose = view.GetCommon<Text>("TextWinLose");
            this.TextEnemyName = view.GetCommon<Text>("TextEnemyName");
            this.TextEnemyServer = view.GetCommon<Text>("TextEnemyServer");
            this.TextEnemySect = view.GetCommon<Text>("TextEnemySect");
            this.TextEnemyState = view.GetCommon<Text>("TextEnemyState");
            this.BtnChangeSpellOrder = view.GetCommon<TextButton>("BtnChangeSpellOrder");
            this.BtnBattle = view.GetCommon<TextButton>("BtnBattle");
            this.TextTime = view.GetCommon<Text>("TextTime");
            this.TextTimeTitle = view.GetCommon<Text>("TextTimeTitle");
            this.TextOver = view.GetCommon<Text>("TextOver");
        }
    }

    /// <summary>
    /// One row of the ranking list; the scroller recycles these between indices.
    /// </summary>
    public class RacePlayerObj : ItemIndexObj
    {
        public Text TextName;
        public Text TextServer;
        public Text TextRank;
        public Text TextWinLose;
        public Text TextPoint;
        public GameObject Mark;
        public Image IconSect;
        public RacePlayerObj()
        {
        }

        /// <summary>
        /// Returns early once View is set, so a recycled row keeps its first bindings and its child
        /// lookups are not repeated.
        /// </summary>
        public override void Init(UIViewBase view)
        {
            if (this.View != null)
            {
                return;
            }

            base.Init(view);
            this.TextName = view.GetCommon<Text>("TextName");
            this.TextServer = view.GetCommon<Text>("TextServer");
            this.TextRank = view.GetCommon<Text>("TextRank");
            this.TextWinLose = view.GetCommon<Text>("TextWinLose");
            this.TextPoint = view.GetCommon<Text>("TextPoint");
            this.Mark = view.GetCommon<GameObject>("Mark");
            IconSect = view.GetCommon<Image>("IconSect");
        }

        /// <summary>
        /// rank is zero-based and shown plus one, so index 0 displays "1". When the sect has no
        /// icon name the sprite is set to null, so a recycled row does not keep the previous
        /// player's icon. Mark is shown only on the local player's row.
        /// </summary>
        public void InitItem(KingRacePlayer kingRacePlayer, int rank, SpritePrefab spritePrefab)
        {
            TextName.text = kingRacePlayer.GetName();
            TextServer.text = ServerSetting.GetServerName(kingRacePlayer.ServerIdx);
            TextRank.text = (rank + 1).ToString();
            TextWinLose.text = string.Format("{0}/{1}", kingRacePlayer.WinNum, kingRacePlayer.FailNum);
            TextPoint.text = kingRacePlayer.Num.ToString();

            string sectSpr = Sect.GetSectMiniIcon(kingRacePlayer.SectType);
            IconSect.overrideSprite = string.IsNullOrEmpty(sectSpr) ? null : spritePrefab.GetSprite(sectSpr);
            Mark.SetActive(kingRacePlayer.IsSelf());
        }
    }

    public class ViewObj
    {
        //玩家信息
        public Text TextTitleName;
        public Text TextNull;

        public UIScroller Scroller;
        public GameObject Part_ItemKingRaceEntry;
        public UIViewBase PanelMyInfo;

        public Text TextTeam;
        public TextButton BtnSwitchTeam;
        public GameObject PanelTeam;
        public Button BtnTeamMask;
        public TextButton BtnTeam0;
        public TextButton BtnTeam1;
        public TextButton BtnTeam2;
        public TextButton BtnTeam3;
        public Text TextKnockoutTips;

        public Button BtnQA;
        public List<TextButton> BtnTeamList = new List<TextButton>();

        public ViewObj(UIViewBase view)
        {
            if (TextTitleName == null)
            {
                //玩家信息
                this.TextTitleName = view.GetCommon<Text>("TextTitleName");
                this.TextNull = view.GetCommon<Text>("TextNull");
                this.Scroller = view.GetCommon<UIScroller>("Scroller");
                this.Part_ItemKingRaceEntry = view.GetCommon<GameObject>("Part_ItemKingRaceEntry");
                this.PanelMyInfo = view.GetCommon<UIViewBase>("PanelMyInfo");

                this.TextTeam = view.GetCommon<Text>("TextTeam");
                this.BtnSwitchTeam = view.GetCommon<TextButton>("BtnSwitchTeam");
                this.PanelTeam = view.GetCommon<GameObject>("PanelTeam");
                this.BtnTeamMask = view.GetCommon<Button>("BtnTeamMask");

                this.BtnTeam0 = view.GetCommon<TextButton>("BtnTeam0");
                this.BtnTeam1 = view.GetCommon<TextButton>("BtnTeam1");
                this.BtnTeam2 = view.GetCommon<TextButton>("BtnTeam2");
                this.BtnTeam3 = view.GetCommon<TextButton>("BtnTeam3");

                this.TextKnockoutTips = view.GetCommon<Text>("TextKnockoutTips");

                this.BtnQA = view.GetCommon<Button>("BtnQA");

                // List position matches the group index 0 to 3, which BtnEvt_OpenTeamPanel relies
                // on when comparing with mCurTeamIndex.
                BtnTeamList = new List<TextButton>() { BtnTeam0, BtnTeam1, BtnTeam2, BtnTeam3 };

            }
        }

        /// <summary>
        /// Stops any inertial scrolling, moves the content back to y = 0 and passes a zero value to
        /// the scroller's change handler so it re-evaluates its rows for that position.
        /// </summary>
        public void ResetSiteScroll()
        {
            this.Scroller.ScrollView.StopMovement();
            Vector3 tempPos = this.Scroller._content.localPosition;
            this.Scroller._content.localPosition = new Vector3(tempPos.x, 0, tempPos.z);
            this.Scroller.OnValueChange(Vector2.zero);
        }
    }

    public Window_KingRaceGrade()
    {
    }

    /// <summary>
    /// The lazy creation order matters, because the race info panel is looked up inside the view
    /// wrapper. The challenge reply handler is registered before Init runs, so a challenge can be
    /// answered as soon as the button is live.
    /// </summary>
    public void OpenWindow()
    {
        if (mViewObj == null)
        {
            this.mViewObj = new ViewObj(this.mViewBase);
        }
        if (mRaceInfo == null)
        {
            this.mRaceInfo = new PanelRaceInfo(mViewObj.PanelMyInfo);
        }

        if (mCommonAtlas == null)
        {
            GameObject go = SharedAsset.Instance.LoadSpritePrefabObj("CommonAtlas");
            this.mCommonAtlas = go.GetComponent<SpritePrefab>();
        }

        this.OpenWin();
        RegisterNetCodeHandler(NetCode_S.KingRaceGradeChallenge, S2C_KingRaceGradeChallenge);//请求挑战

        this.Init();
    }

    /// <summary>
    /// Clears only the index-to-row map; the scroller's own item list and unused queue are left as
    /// they are.
    /// </summary>
    public void Reset()
    {
        this.mObjDic.Clear();
    }

    //刷新或初始化滚动条元素
    public void FreshScrollItem(int index)
    {
        // An out-of-range index or a null entry is logged and the slot is left unbound.
        if (index >= mKingRacePlayers.Count || mKingRacePlayers[index] == null)
        {
            TDebug.LogError(string.Format("Item不存在；index:{0}", index));
            return;
        }

        RacePlayerObj racePlayerObj;
        // A row from the scroller's unused queue is reused when one exists. Otherwise a new row is
        // built from the entry template under the scroll content.
        if (mViewObj.Scroller._unUsedQueue.Count > 0)
        {
            racePlayerObj = (RacePlayerObj)mViewObj.Scroller._unUsedQueue.Dequeue();
        }
        else
        {
            racePlayerObj = new RacePlayerObj();
            racePlayerObj.Init(mViewObj.Scroller.GetNewObj(mViewObj.Scroller._content, mViewObj.Part_ItemKingRaceEntry));
        }
        // Links the row to the scroller and its index and adds it to the scroller's active items
        // before filling it.
        racePlayerObj.Scroller = mViewObj.Scroller;
        racePlayerObj.Index = index;
        mViewObj.Scroller._itemList.Add(racePlayerObj);

        // The row's index is also passed as its rank, because the list is already in ranking
        // order.
        KingRacePlayer kingRacePlayer = mKingRacePlayers[index];
        racePlayerObj.InitItem(kingRacePlayer, index, mCommonAtlas);
        mObjDic[index] = racePlayerObj;
    }

    //初始化
    private void Init()
    {
        // Init runs again after a forced battle-setting change and after each battle animation, so
        // these bindings are set again on every refresh.
        UIExtend.SetOnAduioClick(mViewObj.BtnQA, delegate ()
        {
            UIRootMgr.Instance.Introduce.ShowIntroduce("desc_king_grade_rule");
        });

        UIExtend.SetOnAduioClick(mViewObj.BtnSwitchTeam, BtnEvt_OpenTeamPanel);
        UIExtend.SetOnAduioClick(mRaceInfo.BtnBattle, BtnEvt_Battle);
        UIExtend.SetOnAduioClick(mRaceInfo.BtnChangeSpellOrder, delegate ()
        {
            BtnEvt_OpenBattleSetting(false);
        });

        KingRaceAccessor accessor = PlayerPrefsBridge.Instance.KingRaceAccessor;

        //队伍
        int teamIndex = accessor.IsInGrade ? accessor.GradeRaceInfo.GroupIndex : 0;
        // The list must be set before InitPointRank, because that method sizes the scroller from
        // its count.
        this.mKingRacePlayers = PlayerPrefsBridge.Instance.KingRaceAccessor.GetGradePointRank(teamIndex);
        this.InitPointRank(teamIndex);

        //信息
        this.InitRaceInfo();

        //时间
        this.InitTime();
    }

    //初始化信息
    private void InitRaceInfo()
    {
        KingRaceAccessor accessor = PlayerPrefsBridge.Instance.KingRaceAccessor;

        mViewObj.TextTitleName.text = accessor.GetKingRaceTitle();

        //赛季没更新，强制调整拼法
        if (accessor.PropertySession < accessor.Session)
        {
            this.BtnEvt_OpenBattleSetting(true);
        }

        // Players outside the stage get only the tip text; the entry panel stays hidden and none
        // of its fields are filled.
        if (!accessor.IsInGrade)
        {
            mViewObj.PanelMyInfo.gameObject.SetActive(false);
            mViewObj.TextKnockoutTips.gameObject.SetActive(true);
            mViewObj.TextKnockoutTips.text = "未参加比赛或已被淘汰";
            return;
        }

        mViewObj.PanelMyInfo.gameObject.SetActive(true);
        mViewObj.TextKnockoutTips.gameObject.SetActive(false);

        KingRaceEntryInfo entryInfo = accessor.GradeRaceInfo;
        // If the maximum were 5, having used 3 leaves 2; having used 6 gives -1, which is shown as
        // 0 and disables the button with grey text.
        int remainChallengeNum = GameConstUtils.max_grade_race_challenge_num - entryInfo.ChallengeNum;
        mRaceInfo.TextBattleNum.text = string.Format("剩余场次：{0}", Mathf.Max(0, remainChallengeNum));
        bool canBattle = remainChallengeNum > 0;
        mRaceInfo.BtnBattle.enabled = canBattle;
        mRaceInfo.BtnBattle.TextBtn.color = canBattle ? Color.white : Color.gray;
        // MyRank is zero-based: 0 shows "1", and any negative value shows "999+".
        mRaceInfo.TextRank.text = string.Format("我的排名：{0}", entryInfo.MyRank >= 0 ? (entryInfo.MyRank + 1).ToString() : "999+");
        mRaceInfo.TextPointNum.text = string.Format("我的积分：{0}", entryInfo.MyPoint);
        mRaceInfo.TextWinLose.text = string.Format("胜/负场：{0}/{1}", entryInfo.WinNum, entryInfo.FailNum);
        // A negative enemy uid gets the fixed "黑衣人" label, and an empty enemy name shows "无".
        mRaceInfo.TextEnemyName.text = string.Format("名称：{0}", entryInfo.EnemyUid < 0 ? "黑衣人" : string.IsNullOrEmpty(entryInfo.EnemyName) ? "无" : entryInfo.EnemyName);
        mRaceInfo.TextEnemyServer.text = string.Format("服务器：{0}", ServerSetting.GetServerName(entryInfo.EnemyServer));
        mRaceInfo.TextEnemySect.text = string.Format("宗门：{0}", Sect.GetSectName(entryInfo.EnemySect));

        // The camp level is looked up only for a non-zero camp index. If there is no index or the
        // lookup returns null, the realm name comes from EnemyLevel instead.
        CampLevel campLevel = null;
        if(entryInfo.EnemyCampIdx != 0)
        {
            campLevel = CampLevel.CampLevelFetcher.GetCampLevelByCopy(entryInfo.EnemyCampIdx);
        }
        if(campLevel != null)
        {
            mRaceInfo.TextEnemyState.text = string.Format("境界：{0}", campLevel.Name);
        }
        else
        {
            mRaceInfo.TextEnemyState.text = string.Format("境界：{0}", HeroLevelUp.GetStateName(entryInfo.EnemyLevel));
        }
        
    }

    //初始化积分排行
    private void InitPointRank(int teamIndex)
    {
        // Stored first so the group panel can disable and highlight the button for this group.
        this.mCurTeamIndex = teamIndex;

        //滚动条
        this.mViewObj.Scroller.viewCount = 9;
        // Groups are shown one-based, so group index 0 is labelled as group one.
        mViewObj.TextTeam.text = string.Format("第{0}组", TUtility.GetRankNumStrLower(teamIndex + 1));

        // Clearing before Scroller.Init means the map only holds rows bound for the new list.
        this.Reset();
        mViewObj.Scroller.Init(delegate (int n)
        {
            this.FreshScrollItem(n);
        }, this.mKingRacePlayers.Count);
        mViewObj.ResetSiteScroll();

        // The empty-state text shows only when the group has no players.
        mViewObj.TextNull.gameObject.SetActive(mKingRacePlayers.Count <= 0);
    }

    //打开组队面板
    private void BtnEvt_OpenTeamPanel()
    {
        // The mask click closes the panel without changing group.
        mViewObj.PanelTeam.SetActive(true);
        UIExtend.SetOnClick(mViewObj.BtnTeamMask, ()=>
        {
            mViewObj.PanelTeam.SetActive(false);
        });

        for (int i = 0; i < mViewObj.BtnTeamList.Count; i++)
        {
            // Each closure captures its own copy of the index; capturing i directly would give
            // every button the final loop value, 4.
            int tempIndex = i;
            // The current group's button is disabled and green, and the others are black, so
            // picking the same group sends no request.
            mViewObj.BtnTeamList[i].enabled = mCurTeamIndex != tempIndex;
            mViewObj.BtnTeamList[i].TextBtn.color = mCurTeamIndex == i ? mSelectColor : Color.black;
            UIExtend.SetOnAduioClick(mViewObj.BtnTeamList[i], delegate (){
                BtnEvt_SwitchTeam(tempIndex);
            });
        }
    }

    //切换组队
    private void BtnEvt_SwitchTeam(int teamIndex)
    {
       // Registered on every switch so the handler captures the chosen teamIndex. The reply's
       // reader is not read here; the ranking for that group is read again from the accessor, then
       // the panel closes and the list is rebuilt.
       this.RegisterNetCodeHandler(NetCode_S.PullKingRaceGradeGroup, (BinaryReader ios) =>
           {
               UIRootMgr.Instance.IsLoading = false;
               mKingRacePlayers = PlayerPrefsBridge.Instance.KingRaceAccessor.GetGradePointRank(teamIndex);
               mViewObj.PanelTeam.SetActive(false);
               this.InitPointRank(teamIndex);
           });

        // Loading is shown until the group reply handler clears it.
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullKingRaceGradeGroup(teamIndex));
    }

    /// <summary>
    /// 打开拼法面板
    /// </summary>
    /// <param name="forceOpen">是否强制打开</param>
    private void BtnEvt_OpenBattleSetting(bool forceOpen)
    {
        // Only a forced open passes a callback, which re-runs Init once the setting is used; a
        // manual open passes null.
        Action useCallback = null;
        if(forceOpen)
        {
            useCallback = delegate ()
            {
                this.Init();
            };
        }


        UIRootMgr.Instance.OpenWindow<Window_KingRaceSpell>(WinName.Window_KingRaceSpell, CloseUIEvent.None).
               OpenWindow(forceOpen, useCallback);
    }

    //开始挑战
    private void BtnEvt_Battle()
    {
        // Three checks run in order: before the competition starts, after it ends, and outside
        // today's window. Each returns only when ShowStatus returns true; otherwise it falls
        // through and the request is still sent.
        KingRaceAccessor accessor = PlayerPrefsBridge.Instance.KingRaceAccessor;
        long curTimeStamp = AppTimer.CurTimeStampMsSecond;
        if (curTimeStamp < accessor.GradeCompeteStartTime)
        {
            if (UIRootMgr.Instance.MessageBox.ShowStatus("比斗暂未开始", null))
            {
                return;
            }
        }

        if (curTimeStamp > accessor.GradeCompeteEndTime)
        {
            if (UIRootMgr.Instance.MessageBox.ShowStatus("比斗已结束", null))
            {
                return;
            }
        }

        //不是当天
        if (curTimeStamp < accessor.GradeCompeteStartToday || curTimeStamp > accessor.GradeCompeteEndToday)
        {
            if (UIRootMgr.Instance.MessageBox.ShowStatus(LobbyDialogue.GetDescStr("desc_king_race_grade_tips"), null))
            {
                return;
            }
        }

         // The loading flag is cleared in S2C_KingRaceGradeChallenge.
         UIRootMgr.Instance.IsLoading = true;
         GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_KingRaceGradeChallenge());
    }

    /// <summary>
    /// Parses the challenge result and plays it in the battle animation window; when that window
    /// finishes, Init reloads the ranking, entry info and timer.
    /// </summary>
    private void S2C_KingRaceGradeChallenge(BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        NetPacket.S2C_KingRaceGradeChallenge packet = MessageBridge.Instance.S2C_KingRaceGradeChallenge(ios);


        UIRootMgr.Instance.OpenWindow<Window_SimpleBattleAni>(WinName.Window_SimpleBattleAni, CloseUIEvent.None)
            .OpenWindow(packet.SimpleBattleData, delegate ()
            {
                this.Init();
            });
    }

    #region 时间
    /// <summary>
    /// Picks the next phase boundary after now: competition start, then competition end, then the
    /// end of the points stage. This assumes the three times are in that order. For example, a time
    /// between competition start and end counts down to the end. After the last boundary the
    /// countdown stops and the over text is shown.
    /// </summary>
    private void InitTime()
    {
        mIsFreshTime = true;
        this.mRaceInfo.TextOver.gameObject.SetActive(false);
        KingRaceAccessor accessor = PlayerPrefsBridge.Instance.KingRaceAccessor;

        long curTimeStamp = AppTimer.CurTimeStampMsSecond;
        if (curTimeStamp < accessor.GradeCompeteStartTime)
        {
            this.mRaceInfo.TextTimeTitle.text = "距离比斗开始时间：";
            mNextTime = accessor.GradeCompeteStartTime;
        }
        else if(curTimeStamp < accessor.GradeCompeteEndTime)
        {
            this.mRaceInfo.TextTimeTitle.text = "距离比斗结束时间：";
            mNextTime = accessor.GradeCompeteEndTime;
        }
        else if(curTimeStamp < accessor.GradeEndTime)
        {
            this.mRaceInfo.TextTimeTitle.text = "距离小组赛开始时间：";
            mNextTime = accessor.GradeEndTime;
        }
        else
        {
            mIsFreshTime = false;
            this.mRaceInfo.TextTime.text = string.Empty;
            this.mRaceInfo.TextTimeTitle.text = string.Empty;
            this.mRaceInfo.TextOver.gameObject.SetActive(true);
        }

        this.FreshTime();
    }

    void Update()
    {
        // Every 30th frame, about twice a second at 60 frames per second.
        if (Time.frameCount % 30 == 0)
        {
            this.FreshTime();
        }
    }

    private void FreshTime()
    {
        if(!mIsFreshTime)
        {
            return;
        }

        // The time left is in milliseconds and is shown as whole seconds, so 90500 ms shows as 90
        // s. Once it reaches zero, InitTime picks the next phase, and in the final phase it turns
        // refreshing off.
        long offTime = this.mNextTime - AppTimer.CurTimeStampMsSecond;
        if (offTime > 0)
        {
            this.mRaceInfo.TextTime.text = TUtility.TimeSecondsToDayStr_LCD((int)(offTime / 1000));
        }
        else
        {
            this.InitTime();
        }
    }
    #endregion
}
