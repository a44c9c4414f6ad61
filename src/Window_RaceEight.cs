using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// The final eight tab of the race lobby: each of the eight with points and wins, from RaceAccessor.
/// </summary>
public class Window_RaceEight : WindowBase
{
    private Text mTextTitle;
    private Text mTextPlayers;

    public void OpenWindow()
    {
        if (mTextTitle == null)
        {
            mTextTitle = mViewBase.GetCommon<Text>("TextTitle");
            mTextPlayers = mViewBase.GetCommon<Text>("TextPlayers");
        }
        OpenWin();
        RaceAccessor race = PlayerPrefsBridge.Instance.RaceAccessor;
        mTextTitle.text = string.Format("第{0}届八强赛", race.EightRaceSession);
        var lines = new List<string>();
        foreach (EightPlayer player in race.EightPlayerList)
        {
            lines.Add(string.Format("{0}  积分:{1}  胜:{2}", player.Name, player.Point, player.WinNum));
        }
        mTextPlayers.text = string.Join("\n", lines);
    }
}
