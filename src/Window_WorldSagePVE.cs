/*
 * Builds the cross-server sage boss screen from the SageBossAccessor and the boss table. It shows
 * one row per regular boss with its remaining HP, level and top player, plus a reward button and
 * an attempt counter with a buy button. A final boss panel appears only once no regular boss has
 * HP left. Init rereads all state and rewires the buttons, so it is rerun after each challenge or
 * purchase reply. The three network actions share one pattern: register a reply handler, set the
 * loading flag, send the request, then clear the flag in the handler and redraw.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Window_WorldSagePVE : WindowBase
{
    /// <summary>
    /// Widget lookups, built on the first open and reused on later opens.
    /// </summary>
    private ViewObj mViewObj = null;
    /// <summary>
    /// Created after mViewObj because it is built from mViewObj.PanelFinalBoss.
    /// </summary>
    private PanelFinalBoss mPanelFinalBoss = null;

    public void OpenWindow()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }
        if (mPanelFinalBoss == null)
        {
            mPanelFinalBoss = new PanelFinalBoss(mViewObj.PanelFinalBoss);
        }
        OpenWin();
        // Init runs on every open, so data that changed while the window was closed is picked up.
        Init();
    }

    /// <summary>
    /// Row views for the regular bosses, passed back into AddViewInstantiate; the list it returns
    /// is the one indexed by row below.
    /// </summary>
    List<BossObj> mBossObjs = new List<BossObj>();
    private void Init()
    {
        mViewObj.BtnQA.SetOnAduioClick(() =>
        {
            UIRootMgr.Instance.Introduce.ShowIntroduce("desc_sage_pve");
        });

        SageBossAccessor sageBossAccessor = PlayerPrefsBridge.Instance.SageBossAccessor;
        // The task level shown is BossIndex + 1, e.g. a BossIndex of 2 shows level 3.
        mViewObj.TextTask.text = string.Format("击败{0}级宙斯", sageBossAccessor.BossIndex + 1);
        int challengeNum = sageBossAccessor.GetSageBossMaxChallengeNum();
        mViewObj.TextChallengeNum.text = string.Format("可挑战次数：{0}", challengeNum);
        mViewObj.BtnGetReward.SetOnAduioClick(BtnEvt_GetReward);
        if (sageBossAccessor.CanGetReward())
        {
            mViewObj.BtnGetReward.enabled = true;
            mViewObj.BtnGetReward.TextBtn.color = Color.white;
        }
        else
        {
            mViewObj.BtnGetReward.enabled = false;
            mViewObj.BtnGetReward.TextBtn.color = Color.gray;
        }
        // Buying attempts is offered only when none are left and fewer than three have been
        // bought. InitChallengeNum at the end of Init sets this button again using the length of
        // the diamond cost table, and that later state is what remains.
        if (challengeNum <= 0 && sageBossAccessor.SageBossChallengeBuy < 3)
        {
            mViewObj.BtnAddChallenge.TextBtn.color = Color.gray;
            mViewObj.BtnAddChallenge.enabled = true;
            mViewObj.BtnAddChallenge.SetOnAduioClick(BtnEvt_AddChallengeNum);
        }
        else
        {
            mViewObj.BtnAddChallenge.TextBtn.color = Color.white;
            mViewObj.BtnAddChallenge.enabled = false;
        }

        var boss = SageBoss.SageBossFetcher.GetSageBossAllNoCopy();
        if (mBossObjs == null)
        {
            mBossObjs = new List<BossObj>();
        }
        // Asks for boss.Count - 1 rows. The loop below fills one row for each entry whose IsBoss
        // is false, so the counts agree when exactly one entry is the final boss.
        mBossObjs = TAppUtility.Instance.AddViewInstantiate<BossObj>(mBossObjs, mViewObj.Part_ItemSageBossInfo, mViewObj.RootItem.transform, boss.Count - 1);
        // The content root grows vertically to fit its rows, and any grid layout on it is forced
        // to a single column so the rows stack as a list.
        mViewObj.RootItem.gameObject.CheckAddComponent<ContentSizeFitter>().verticalFit = ContentSizeFitter.FitMode.PreferredSize;
        var gridLayout = mViewObj.RootItem.gameObject.GetComponent<GridLayoutGroup>();
        if (gridLayout != null)
        {
            gridLayout.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
            gridLayout.constraintCount = 1;
        }

        // Stays true only if no regular boss checked below has HP left; with no regular bosses at
        // all it stays true.
        bool enough = true;
        SageBoss finalBoss = null;
        // The rows go to the regular bosses in list order, wherever the final boss sits.
        int row = 0;
        for (int i = 0; i < boss.Count; i++)
        {
            // The final boss gets no row and is kept for the panel below; if several entries are
            // flagged, the last one is kept.
            if (boss[i].IsBoss)
            {
                finalBoss = boss[i];
                continue;
            }
            // The remaining HP is treated as a percentage: it is printed with a percent sign here
            // and divided by 100 for the final boss bar.
            int hp = sageBossAccessor.GetBossRemainHp(boss[i].Idx, boss[i].MaxHp);
            if (hp > 0)
            {
                // Any surviving regular boss keeps the final boss panel hidden.
                enough = false;
                mBossObjs[row].BtnChallenge.enabled = true;
                mBossObjs[row].BtnChallenge.TextBtn.color = Color.white;
                mBossObjs[row].BtnChallenge.TextBtn.text = "挑战";
                // Copied into a local so each click handler captures its own boss index. Capturing
                // boss[i] directly would read the shared loop variable i at click time, after the
                // loop has ended.
                int idx = boss[i].Idx;
                mBossObjs[row].BtnChallenge.SetOnAduioClick(() => BtnEvt_ChallengeBoss(idx));
            }
            else
            {
                mBossObjs[row].BtnChallenge.enabled = false;
                mBossObjs[row].BtnChallenge.TextBtn.color = Color.gray;
                mBossObjs[row].BtnChallenge.TextBtn.text = "已击败";
            }
            mBossObjs[row].TextName.text = boss[i].Name;
            // The shown level is capped by the number of HP entries for the boss. With 5 entries
            // and BossIndex 7 it shows 5; with BossIndex 2 it shows 3.
            mBossObjs[row].TextLevel.text = Mathf.Min(boss[i].MaxHp.Length, sageBossAccessor.BossIndex + 1).ToString();
            mBossObjs[row].TextHp.text = string.Format("{0}%", hp);
            mBossObjs[row].TextFirstName.text = sageBossAccessor.GetMVPStr(boss[i].Idx);
            row++;
        }

        // Hidden first, so a panel shown earlier disappears on a refresh after the final boss
        // falls or while regular bosses remain.
        mViewObj.PanelFinalBoss.gameObject.SetActive(false);
        if (enough && finalBoss != null)
        {
            int hp = sageBossAccessor.GetBossRemainHp(finalBoss.Idx, finalBoss.MaxHp);
            if (hp > 0)
            {
                mViewObj.PanelFinalBoss.gameObject.SetActive(true);
                mPanelFinalBoss.TextTitle.text = string.Format("{0}来袭", finalBoss.Name);
                mPanelFinalBoss.TextLevel.text = string.Format("当前等级：{0}级", sageBossAccessor.BossIndex + 1);
                mPanelFinalBoss.TextPlayer.text = string.Format("最强玩家：{0}", sageBossAccessor.GetMVPStr(finalBoss.Idx));
                // A remaining HP of 40 fills the bar to 0.4 and labels it 40%.
                mPanelFinalBoss.HpScrollbar.Fresh(hp / 100f, string.Format("{0}%", hp), "剩余血量");
                // Unlike the row buttons, the final boss button also needs attempts to be left.
                if (challengeNum > 0)
                {
                    // finalBoss is not reassigned after the loop, so the captured variable still
                    // refers to this boss when clicked.
                    mPanelFinalBoss.BtnChallenge.SetOnAduioClick(() => BtnEvt_ChallengeBoss(finalBoss.Idx));
                    mPanelFinalBoss.BtnChallenge.TextBtn.color = Color.white;
                    mPanelFinalBoss.BtnChallenge.enabled = true;
                }
                else
                {
                    mPanelFinalBoss.BtnChallenge.TextBtn.color = Color.gray;
                    mPanelFinalBoss.BtnChallenge.enabled = false;
                }
            }
        }
        // Runs last, so its attempt label and buy-button state replace what Init set above.
        InitChallengeNum();
    }

    /// <summary>
    /// Recomputes the attempt count and the buy button; the purchase limit here is the number of
    /// entries in the diamond cost table.
    /// </summary>
    private void InitChallengeNum()
    {
        SageBossAccessor sageBossAccessor = PlayerPrefsBridge.Instance.SageBossAccessor;
        int challengeNum = sageBossAccessor.GetSageBossMaxChallengeNum();
        mViewObj.TextChallengeNum.text = string.Format("可挑战次数：{0}", challengeNum);
        if (challengeNum <= 0 && sageBossAccessor.SageBossChallengeBuy < GameConstUtils.sage_boss_challenge_diamond.Length)
        {
            mViewObj.BtnAddChallenge.TextBtn.color = Color.white;
            mViewObj.BtnAddChallenge.enabled = true;
            mViewObj.BtnAddChallenge.SetOnAduioClick(BtnEvt_AddChallengeNum);
        }
        else
        {
            mViewObj.BtnAddChallenge.TextBtn.color = Color.white;
            mViewObj.BtnAddChallenge.enabled = false;
            mViewObj.BtnAddChallenge.TextBtn.color = Color.gray;
        }
    }

    private void BtnEvt_ChallengeBoss(int idx)
    {
        SageBossAccessor sageBossAccessor = PlayerPrefsBridge.Instance.SageBossAccessor;
        // Challenges are checked against the accessor's start and end times, using the current
        // time in milliseconds. The request is skipped only when ShowStatus returns true;
        // otherwise execution continues to the send.
        if (AppTimer.CurTimeStampMsSecond < sageBossAccessor.StartTime)
        {
            if (UIRootMgr.Instance.MessageBox.ShowStatus("异界周一12点开启")) return;
        }
        if (AppTimer.CurTimeStampMsSecond > sageBossAccessor.EndTime)
        {
            if (UIRootMgr.Instance.MessageBox.ShowStatus("异界已关闭")) return;
        }
        // Registered before sending, so the handler is in place when the reply is processed.
        RegisterNetCodeHandler(NetCode_S.EnterCrossSagePVE, (ios) =>
        {
            UIRootMgr.Instance.IsLoading = false;
            NetPacket.S2C_EnterCrossSagePVE packet = MessageBridge.Instance.S2C_EnterCrossSagePVE(ios);
            LobbySceneMainUIMgr.Instance.ShowDropInfo(packet.Drops, string.Empty);
            // Init rereads the accessor and redraws the whole screen after the drops are shown.
            Init();
            // The battle message goes to the world creator window only if it is open; idx is the
            // boss index captured when the button was clicked.
            WindowBig_WorldCreator window_WorldCreator = UIRootMgr.Instance.GetOpenWindow<WindowBig_WorldCreator>(WinName.WindowBig_WorldCreator);
            if (window_WorldCreator != null)
            {
                SageBoss boss = SageBoss.SageBossFetcher.GetSageBossByNoCopy(idx);
                window_WorldCreator.AppendTextNewLine(WorldCreatorAccessor.GetSystemMsg(CreatroSystemMsg.SageBossBattle, boss.Name, packet.Damage.ToString()));
            }
        });

        // Cleared again in the reply handler above.
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_EnterCrossSagePVE(idx));
    }

    private void BtnEvt_AddChallengeNum()
    {
        SageBossAccessor sageBossAccessor = PlayerPrefsBridge.Instance.SageBossAccessor;
        int cost = sageBossAccessor.GetBuyChallengeCostDiamond();
        // If diamonds are short, the status message is shown, and only a true result from
        // ShowStatus stops here; otherwise the confirmation still appears.
        if (PlayerPrefsBridge.Instance.PlayerData.Diamond < cost)
        {
            if (UIRootMgr.Instance.MessageBox.ShowStatus(ServerStatusCode.GLOBAL_WARN_CODE_ZHUAN_SHI_BU_ZU)) return;
        }

        // The purchase request is sent only after the player confirms, through AddChallengeNum.
        UIRootMgr.Instance.MessageBox.ShowInfo_HaveCancel(string.Format("是否消耗{0}仙玉增加挑战次数？", cost), AddChallengeNum);
    }

    private void AddChallengeNum()
    {
        RegisterNetCodeHandler(NetCode_S.CrossSageBuyChallenge, (ios) =>
        {
            UIRootMgr.Instance.IsLoading = false;
            // The whole screen is refreshed so the final boss button reflects the new attempt
            // count.
            Init();
        });
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_CrossSageBuyChallenge());
    }

    private void BtnEvt_GetReward()
    {
        RegisterNetCodeHandler(NetCode_S.CrossSageReward, (ios) =>
        {
            UIRootMgr.Instance.IsLoading = false;
            NetPacket.S2C_CrossSageReward packet = MessageBridge.Instance.S2C_CrossSageReward(ios);
            LobbySceneMainUIMgr.Instance.ShowDropInfo(packet.Drops, string.Empty);
            LobbySceneMainUIMgr.Instance.ShowAddWealth(GamePlayer.WealthType.SagePoint, packet.SagePoint);
            SageBossAccessor sageBossAccessor = PlayerPrefsBridge.Instance.SageBossAccessor;
            // Only the reward button is updated here; the rest of the screen is not redrawn.
            if (sageBossAccessor.CanGetReward())
            {
                mViewObj.BtnGetReward.enabled = true;
                mViewObj.BtnGetReward.TextBtn.color = Color.white;
            }
            else
            {
                mViewObj.BtnGetReward.enabled = false;
                mViewObj.BtnGetReward.TextBtn.color = Color.gray;
            }
            WindowBig_WorldCreator window_WorldCreator = UIRootMgr.Instance.GetOpenWindow<WindowBig_WorldCreator>(WinName.WindowBig_WorldCreator);
            if (window_WorldCreator != null)
            {
                // Uses the MVP variant of the end message when the packet reports one, with the
                // sage points earned.
                string str = WorldCreatorAccessor.GetSystemMsg(packet.HaveMvp ? CreatroSystemMsg.SageBossEndMVP : CreatroSystemMsg.SageBossEnd, packet.SagePoint.ToString());
                window_WorldCreator.AppendTextNewLine(str);
            }
        });

        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_CrossSageReward());
    }

    /// <summary>
    /// Widgets of one regular boss row.
    /// </summary>
    public class BossObj : SmallViewObj
    {
        public Text TextName;
        public Text TextLevel;
        public Text TextHp;
        public Text TextFirstName;
        public TextButton BtnChallenge;
        public override void Init(UIViewBase view)
        {
            // Does nothing when View is already set, so calling Init again on an existing row
            // repeats no lookups.
            if (View != null) return;
            base.Init(view);
            TextName = view.GetCommon<Text>("TextName");
            TextLevel = view.GetCommon<Text>("TextLevel");
            TextHp = view.GetCommon<Text>("TextHp");
            TextFirstName = view.GetCommon<Text>("TextFirstName");
            BtnChallenge = view.GetCommon<TextButton>("BtnChallenge");
        }
    }

    /// <summary>
    /// Named widgets of the window, looked up from its view.
    /// </summary>
    public class ViewObj
    {
        public GameObject Part_ItemSageBossInfo;
        public RectTransform RootItem;
        public Text TextTask;
        public TextButton BtnGetReward;
        public Text TextChallengeNum;
        public TextButton BtnAddChallenge;
        public UIViewBase PanelFinalBoss;
        public Button BtnQA;

        public ViewObj(UIViewBase view)
        {
            if (Part_ItemSageBossInfo != null) return;
            Part_ItemSageBossInfo = view.GetCommon<GameObject>("Part_ItemSageBossInfo");
            RootItem = view.GetCommon<RectTransform>("RootItem");
            TextTask = view.GetCommon<Text>("TextTask");
            BtnGetReward = view.GetCommon<TextButton>("BtnGetReward");
            TextChallengeNum = view.GetCommon<Text>("TextChallengeNum");
            BtnAddChallenge = view.GetCommon<TextButton>("BtnAddChallenge");
            PanelFinalBoss = view.GetCommon<UIViewBase>("PanelFinalBoss");
            BtnQA = view.GetCommon<Button>("BtnQA");
        }
    }

    /// <summary>
    /// The names are looked up inside the final boss sub-view, not the window view, so TextLevel
    /// and BtnChallenge here are the panel's own widgets.
    /// </summary>
    public class PanelFinalBoss
    {
        public Text TextTitle;
        public Text TextLevel;
        public Text TextPlayer;
        public ProgressScrollFilled HpScrollbar;
        public TextButton BtnChallenge;

        public PanelFinalBoss(UIViewBase view)
        {
            TextTitle = view.GetCommon<Text>("TextTitle");
            TextLevel = view.GetCommon<Text>("TextLevel");
            TextPlayer = view.GetCommon<Text>("TextPlayer");
            HpScrollbar = view.GetCommon<ProgressScrollFilled>("HpScrollbar");
            BtnChallenge = view.GetCommon<TextButton>("BtnChallenge");
        }
    }
}
