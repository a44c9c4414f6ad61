using UnityEngine.UI;

/// <summary>
/// The breakthrough tab of the cave hub, when no retreat runs. Only its opening lies inside this slice.
/// </summary>
public class Window_Retreat : WindowBase
{
    private Text mTextTitle;

    public void OpenWindow()
    {
        if (mTextTitle == null)
        {
            mTextTitle = mViewBase.GetCommon<Text>("TextTitle");
        }
        OpenWin();
        mTextTitle.text = "闭关";
    }
}
