/*
 * Shows the knockout battle reports for one team group of the cross-server child contest, in two
 * pages, and replays a chosen battle. OpenWindow builds the view wrapper on first use. It then
 * uses CrossChildAccessor to pick the group's report list and player list, sets up paging and
 * fills the first view through InitPanel. Page buttons go through BtnEvt_TurnPage, which clamps
 * the page and redraws the same way. Each report row maps attack and defence positions to names
 * through mPlayerList, and its play button hands the battle index to BattleMgr.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Window_CrossChildBattlePlay : WindowBase
{
    /// <summary>
    /// Created once on first OpenWindow and reused when the window opens again.
    /// </summary>
    private Window_CrossChildBattlePlay.ViewObj mViewObj;

    /// <summary>
    /// Row views are kept here so InitPanel can reuse them when the page changes.
    /// </summary>
    private List<Window_CrossChildBattlePlay.PlayBackItem> mPlayBackList;

    private List<CrossChildBattleItem> mBattleItemList;

    private List<CrossBreakoutPlayer> mPlayerList;

    /// <summary>
    /// Pages run from 1 to maxPage; InitPanel receives curPage - 1 as its zero-based round.
    /// </summary>
    private int curPage = 1;

    private int maxPage = 1;

    public Window_CrossChildBattlePlay()
        : base()
    {

    }

    public void OpenWindow(int curTeamIndex)
    {
        if(this.mViewObj == null)
        {
            this.mViewObj = new Window_CrossChildBattlePlay.ViewObj(base.gameObject.GetComponent<UIViewBase>());
        }
        this.OpenWin();
        UIExtend.SetOnClick(this.mViewObj.BtnMask, () => {
          this.CloseWindow();
        });
        CrossChildAccessor crossChildAccessor = PlayerPrefsBridge.Instance.CrossChildAccessor;
        // The key combines the current knockout grade with the team index, and the same key
        // selects both the reports and the players.
        int groupKey = CrossChildAccessor.GetGroupKey(crossChildAccessor.KnockoutGradeIndex, curTeamIndex);
        if(crossChildAccessor.BattleReportDic.ContainsKey(groupKey))
        {
            this.mBattleItemList = crossChildAccessor.BattleReportDic[groupKey];
        }
        else
        {
            this.mBattleItemList = new List<CrossChildBattleItem>();
        }
        Dictionary<int, CrossChildGroup> breakoutPlayerDic = crossChildAccessor.BreakoutPlayerDic;
        if(breakoutPlayerDic.ContainsKey(groupKey))
        {
            this.mPlayerList = breakoutPlayerDic[groupKey].PlayerList;
        }
        else
        {
            this.mPlayerList = new List<CrossBreakoutPlayer>();
        }
        // Up to six reports fit on one page, and anything more makes a second page. For example, 4
        // reports give one page and 7 give two.
        this.maxPage = ((this.mBattleItemList.Count <= 6) ? 1 : 2);
        if(this.maxPage == 0)
        {
            this.maxPage = 1;
        }
        // The window opens on the last page, so Next starts disabled and Previous is enabled only
        // when a first page exists.
        this.curPage = this.maxPage;
        this.mViewObj.BtnPre.enabled = (this.maxPage > 1);
        this.mViewObj.BtnNext.enabled = false;
        this.mViewObj.TextPageNum.text = string.Format("第{0}轮", TUtility.GetRankNumStrLower(curPage));
        UIExtend.SetOnAduioClick(this.mViewObj.BtnPre, () => {
          this.BtnEvt_TurnPage(-1);
        });
        UIExtend.SetOnAduioClick(this.mViewObj.BtnNext, () => {
          this.BtnEvt_TurnPage(1);
        });
        this.InitPanel(this.curPage - 1);
    }

    /// <summary>
    /// Positions with no entry in the player list get a fixed fallback name instead of an index
    /// error.
    /// </summary>
    private string GetPlayerName(int pos)
    {
        if(pos < this.mPlayerList.Count)
        {
            return this.mPlayerList[pos].Name;
        }
        return "未知";
    }

    private void InitPanel(int round)
    {
        // Round 0 shows six reports starting at index 0, and any later round shows three reports
        // starting at index 6. For example, with 8 reports, round 1 needs indices 6 to 8, so the
        // empty-state text is shown instead.
        int reportCount = (round <= 0) ? 6 : 3;
        int reportIndex = round * 6;
        bool missingReports = reportIndex > this.mBattleItemList.Count || this.mBattleItemList.Count < reportIndex + reportCount;
        this.mViewObj.TextNull.gameObject.SetActive(missingReports);
        this.mViewObj.root.gameObject.SetActive(!missingReports);
        if(missingReports)
        {
            return;
        }
        if(this.mPlayBackList == null)
        {
            this.mPlayBackList = new List<Window_CrossChildBattlePlay.PlayBackItem>();
        }
        // This reuses earlier item views and sizes the list to exactly reportCount. The loop below relies
        // on mPlayBackList having at least reportCount entries.
        this.mPlayBackList = TAppUtility.Instance.AddViewInstantiate<Window_CrossChildBattlePlay.PlayBackItem>(this.mPlayBackList, this.mViewObj.Part_RacePlayBack, this.mViewObj.root, reportCount, true);
        for(int i = 0; i < reportCount; ++i)
        {
            // reportIndex is the running report index. It starts at round * 6 and increases once per
            // item.
            CrossChildBattleItem crossChildBattleItem = this.mBattleItemList[reportIndex];
            Window_CrossChildBattlePlay.PlayBackItem playBackItem = this.mPlayBackList[i];
            playBackItem.TextNameL.text = this.GetPlayerName(crossChildBattleItem.AtkPos);
            playBackItem.TextNameR.text = this.GetPlayerName(crossChildBattleItem.DefPos);
            // Copied into a local so each row's click handler captures its own battle index rather
            // than the loop's last value.
            int battleIdx = crossChildBattleItem.BattleIdx;
            // The match label restarts every three rows, so the six rows of round 0 read 1, 2, 3,
            // 1, 2, 3.
            playBackItem.TextRound.text = string.Format("第{0}场", i % 3 + 1);
            UIExtend.SetOnAduioClick(playBackItem.BtnPlay, () => {
              this.Btn_PlayBack(battleIdx);
            });
            // The attacker is shown as the winner only when WinerPos equals AtkPos. Any other
            // WinerPos marks the right-hand side as the winner.
            if(crossChildBattleItem.WinerPos == crossChildBattleItem.AtkPos)
            {
                playBackItem.TextResultL.text = "胜";
                playBackItem.TextResultR.text = "负";
            }
            else
            {
                playBackItem.TextResultL.text = "负";
                playBackItem.TextResultR.text = "胜";
            }
            reportIndex++;
        }
    }

    private void Btn_PlayBack(int battleIdx)
    {
        BattleMgr.Instance.ReplayBattle(battleIdx, true);
    }

    /// <summary>
    /// A step of -1 or 1 is clamped into 1..maxPage. For example, pressing Next on page 2 of 2
    /// stays on page 2, but the panel is still redrawn.
    /// </summary>
    private void BtnEvt_TurnPage(int num)
    {
        this.curPage += num;
        this.curPage = Mathf.Clamp(this.curPage, 1, this.maxPage);
        this.mViewObj.BtnPre.enabled = (this.curPage > 1);
        this.mViewObj.BtnNext.enabled = (this.curPage < this.maxPage);
        this.mViewObj.TextPageNum.text = string.Format("第{0}轮", TUtility.GetRankNumStrLower(this.curPage));
        this.InitPanel(this.curPage - 1);
    }

    /// <summary>
    /// Wraps one report row and caches its named child widgets.
    /// </summary>
    public class PlayBackItem : SmallViewObj
    {
        public Text TextNameL;

        public Text TextNameR;

        public Text TextResultL;

        public Text TextResultR;

        public Text TextRound;

        public Button BtnPlay;

        public PlayBackItem()
            : base()
        {

        }

        public override void Init(UIViewBase view)
        {
            // Returns early if the instance is already bound, so rows reused across pages are not
            // looked up again.
            if(this.View != null)
            {
                return;
            }
            base.Init(view);
            this.TextNameL = view.GetCommon<Text>("TextNameL");
            this.TextNameR = view.GetCommon<Text>("TextNameR");
            this.TextResultL = view.GetCommon<Text>("TextResultL");
            this.TextResultR = view.GetCommon<Text>("TextResultR");
            this.TextRound = view.GetCommon<Text>("TextRound");
            this.BtnPlay = view.GetCommon<Button>("BtnPlay");
        }
    }

    /// <summary>
    /// Resolves the window's named child objects once from the UIViewBase.
    /// </summary>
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
            : base()
        {

            this.Part_RacePlayBack = view.GetCommon<GameObject>("Part_RacePlayBack");
            this.root = view.GetCommon<Transform>("root");
            this.BtnPre = view.GetCommon<Button>("BtnPre");
            this.BtnNext = view.GetCommon<Button>("BtnNext");
            this.TextPageNum = view.GetCommon<Text>("TextPageNum");
            this.BtnMask = view.GetCommon<Button>("BtnMask");
            this.TextNull = view.GetCommon<Text>("TextNull");
        }
    }
}
