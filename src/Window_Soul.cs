using UnityEngine.UI;

/// <summary>
/// The soul tab of the sect's alliance. Only its opening lies inside this slice.
/// </summary>
public class Window_Soul : WindowBase
{
    private Text mTextTitle;

    public void OpenWindow()
    {
        if (mTextTitle == null)
        {
            mTextTitle = mViewBase.GetCommon<Text>("TextTitle");
        }
        OpenWin();
        mTextTitle.text = "器灵";
    }
}
