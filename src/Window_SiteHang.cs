using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The journey tab of the world window. Its plot tab stands at the story the player read last,
/// kept on this machine under the role's uid.
/// </summary>
public class Window_SiteHang : WindowBase
{
    public enum ChildTab
    {
        Plot,
    }

    private Text mTextTab;
    private Text mTextPlot;

    public void OpenWindow()
    {
        if (mTextTab == null)
        {
            mTextTab = mViewBase.GetCommon<Text>("TextTab");
            mTextPlot = mViewBase.GetCommon<Text>("TextPlot");
        }
        OpenWin();
        OpenChildTab(ChildTab.Plot);
        TurnToPlot(PlayerPrefs.GetInt(PlotKey((int)PlayerPrefsBridge.Instance.PlayerData.PlayerUid)));
    }

    public void OpenChildTab(ChildTab tab)
    {
        mTextTab.text = "游历剧情";
    }

    public void TurnToPlot(int index)
    {
        mTextPlot.text = string.Format("第{0}篇", index + 1);
    }

    public void SavePlotIndex(int uid, int index)
    {
        PlayerPrefs.SetInt(PlotKey(uid), index);
    }

    private static string PlotKey(int uid)
    {
        return "SiteHangPlot" + uid;
    }
}
