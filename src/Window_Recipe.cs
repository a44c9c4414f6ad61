using UnityEngine.UI;

/// <summary>
/// The life skill (recipes) tab of the cave hub. Only its opening lies inside this slice.
/// </summary>
public class Window_Recipe : WindowBase
{
    private Text mTextTitle;

    public void OpenWindow()
    {
        if (mTextTitle == null)
        {
            mTextTitle = mViewBase.GetCommon<Text>("TextTitle");
        }
        OpenWin();
        mTextTitle.text = "炼制";
    }
}
