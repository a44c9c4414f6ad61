using UnityEngine.UI;

/// <summary>
/// The sect battle tab of the sect activity window. Only its opening lies inside this slice.
/// </summary>
public class Window_PVPResMapInfo : WindowBase
{
    private Text mTextTitle;

    public void OpenWindow()
    {
        if (mTextTitle == null)
        {
            mTextTitle = mViewBase.GetCommon<Text>("TextTitle");
        }
        OpenWin();
        mTextTitle.text = "宗门争夺";
    }
}
