using UnityEngine.UI;

/// <summary>
/// The sect race tab of the race lobby during the sect stage: the player's points, rank and
/// challenges left, from RaceAccessor.
/// </summary>
public class Window_RaceSect : WindowBase
{
    private Text mTextTitle;
    private Text mTextMyInfo;

    public void OpenWindow()
    {
        if (mTextTitle == null)
        {
            mTextTitle = mViewBase.GetCommon<Text>("TextTitle");
            mTextMyInfo = mViewBase.GetCommon<Text>("TextMyInfo");
        }
        OpenWin();
        RaceAccessor race = PlayerPrefsBridge.Instance.RaceAccessor;
        mTextTitle.text = string.Format("第{0}届宗门赛", race.SectSessionNum);
        mTextMyInfo.text = string.Format("积分:{0}  排名:{1}  剩余挑战:{2}", race.Point, race.RankNum, race.SectChallengeNum);
    }
}
