/// <summary>
/// Builds one knockout-round card: a round heading, a winner-bracket group and a loser-bracket
/// group, a height equal to their sum plus a header, and a countdown. Init binds widgets and
/// creates both groups once. InitItem fills the groups before sizing itself, because the height is
/// read from the group rects that their InitItem just set. InitItem then sets the time state that
/// FreshTime reads on each refresh.
/// </summary>
public class Panel_KingRaceKnockoutInfo : SmallViewObj
{
    public UnityEngine.UI.Text TextRound;
    public UnityEngine.UI.Text TextTime;
    public UnityEngine.UI.Text TextTimeTitle;

    public Panel_KingRaceKnockoutGroup VsGroup0;
    public Panel_KingRaceKnockoutGroup VsGroup1;
    public UnityEngine.RectTransform ItemRectTransform;

    private bool mIsBattleOver;
    private long mNextRoundTime;
    private bool mCanPullBattleInfo;

    public Panel_KingRaceKnockoutInfo()
    {
    }

    public override void Init(UIViewBase view)
    {
        if (View != null)
        {
            return;
        }

        base.Init(view);

        this.ItemRectTransform = view.GetComponent<UnityEngine.RectTransform>();

        TextRound = view.GetCommon<UnityEngine.UI.Text>("TextRound");
        TextTime = view.GetCommon<UnityEngine.UI.Text>("TextTime");
        TextTimeTitle = view.GetCommon<UnityEngine.UI.Text>("TextTimeTitle");

        // VsGroup0 is always filled as the winner bracket and VsGroup1 as the loser bracket in
        // InitItem.
        VsGroup0 = new Panel_KingRaceKnockoutGroup(view.GetCommon<UIViewBase>("VsGroup0"));
        VsGroup1 = new Panel_KingRaceKnockoutGroup(view.GetCommon<UIViewBase>("VsGroup1"));
    }

    public void InitItem(int roundIndex)
    {
        TextRound.text = string.Format("比赛进程：第{0}轮", TUtility.GetRankNumStrLower(roundIndex + 1));

        VsGroup0.InitItem(true, roundIndex);
        VsGroup1.InitItem(false, roundIndex);

        // This must follow both group InitItem calls; otherwise the height would use stale group
        // sizes.
        this.ItemRectTransform.sizeDelta = new UnityEngine.Vector2(this.ItemRectTransform.sizeDelta.x, GetItemHeight());

        InitBattleTime(roundIndex);
    }

    private float GetItemHeight()
    {
        // Two groups of 190 and 336 give 85 + 190 + 336 = 611.
        return 85f + this.VsGroup0.ItemRectTransform.sizeDelta.y + this.VsGroup1.ItemRectTransform.sizeDelta.y;
    }

    /// <summary>
    /// A round is ended if the counter has passed it or passed the last schedule index. It is not
    /// started if the counter has not reached it, or if the race is still in the group stage before
    /// the group end time. Otherwise it counts down. For round 2, counter 3 is ended, counter 1 is
    /// not started, and counter 2 counts down unless the group stage is still running.
    /// </summary>
    private void InitBattleTime(int round)
    {
        var accessor = PlayerPrefsBridge.Instance.KingRaceAccessor;

        if (accessor.KnockoutRound > round || accessor.KnockoutRound > GameConstUtils.time_double_race_knockout_battle.Length - 1)
        {
            mIsBattleOver = true;
            TextTimeTitle.text = "比斗已结束";
            TextTime.text = string.Empty;
            return;
        }
        else if (accessor.KnockoutRound < round || (accessor.KingRaceStage == KingRaceStage.Group && AppTimer.CurTimeStampMsSecond < accessor.GroupRaceEndTime))
        {
            mIsBattleOver = true;
            TextTimeTitle.text = "比斗未开始";
            TextTime.text = string.Empty;
            return;
        }

        mIsBattleOver = false;
        TextTimeTitle.text = "距离比赛开始时间：";
        mNextRoundTime = accessor.KnockoutNextBattleTime;
        mCanPullBattleInfo = mNextRoundTime > AppTimer.CurTimeStampMsSecond;
        this.FreshTime();
    }

    public void FreshTime()
    {
        if (mIsBattleOver)
        {
            return;
        }

        long dTime = mNextRoundTime - AppTimer.CurTimeStampMsSecond;

        // The pull flag is cleared once the start time is more than 60 seconds past.
        if (dTime < -60 * 1000 && mCanPullBattleInfo)
        {
            mCanPullBattleInfo = false;
        }

        if (dTime > 0)
        {
            // The remaining milliseconds are truncated to whole seconds before formatting.
            TextTime.text = TUtility.TimeSecondsToDayStr_LCD((int)(dTime / 1000));
        }
        else
        {
            TextTime.text = "比斗中";
        }
    }
}
