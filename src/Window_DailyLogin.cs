using UnityEngine.UI;

/// <summary>
/// The daily sign-in of the festival: the days signed and whether today's reward was taken, from
/// FestivityAccessor.
/// </summary>
public class Window_DailyLogin : WindowBase
{
    private Text mTextDays;
    private Text mTextToday;

    public void OpenWindow()
    {
        if (mTextDays == null)
        {
            mTextDays = mViewBase.GetCommon<Text>("TextDays");
            mTextToday = mViewBase.GetCommon<Text>("TextToday");
        }
        OpenWin();
        FestivityAccessor festivity = PlayerPrefsBridge.Instance.FestivityAccessor;
        mTextDays.text = string.Format("已签到{0}天", festivity.DailyLoginRewardNum);
        mTextToday.text = festivity.IsDailyLoginGetReward ? "今日已领取" : "今日未领取";
    }
}
