using UnityEngine.UI;

/// <summary>
/// The distributed diamonds tab of the compensation window. Only its opening lies inside this slice.
/// </summary>
public class Window_GetDistributeDiamond : WindowBase
{
    private Text mTextTitle;

    public void OpenWindow()
    {
        if (mTextTitle == null)
        {
            mTextTitle = mViewBase.GetCommon<Text>("TextTitle");
        }
        OpenWin();
        mTextTitle.text = "仙玉分配";
    }
}
