using UnityEngine.UI;

/// <summary>
/// The breakout tab of the race lobby, from the race data RaceAccessor holds.
/// </summary>
public class Window_RaceBreakout : WindowBase
{
    private Text mTextTitle;

    public void OpenWindow()
    {
        if (mTextTitle == null)
        {
            mTextTitle = mViewBase.GetCommon<Text>("TextTitle");
        }
        OpenWin();
        mTextTitle.text = string.Format("第{0}届突围赛", PlayerPrefsBridge.Instance.RaceAccessor.BreakoutSessionNum);
    }
}
