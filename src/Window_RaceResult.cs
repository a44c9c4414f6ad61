using UnityEngine.UI;

/// <summary>
/// The result of a finished race stage (Race0 the sect race, Race1 the breakout): how many
/// finished in its final list, from RaceAccessor.
/// </summary>
public class Window_RaceResult : WindowBase
{
    private Text mTextTitle;
    private Text mTextResult;

    public void OpenWindow(RaceType type)
    {
        if (mTextTitle == null)
        {
            mTextTitle = mViewBase.GetCommon<Text>("TextTitle");
            mTextResult = mViewBase.GetCommon<Text>("TextResult");
        }
        OpenWin();
        RaceAccessor race = PlayerPrefsBridge.Instance.RaceAccessor;
        bool isSect = type == RaceType.Race0;
        mTextTitle.text = isSect ? "宗门赛结果" : "突围赛结果";
        mTextResult.text = string.Format("入围{0}人", isSect ? race.RaceSectEndList.Count : race.BreakoutEndList.Count);
    }
}
