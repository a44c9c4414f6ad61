using UnityEngine.UI;

/// <summary>
/// The statistics tab of the cross-server war window. Only its opening lies inside this slice.
/// </summary>
public class Window_CrossStatis : WindowBase
{
    private Text mTextTitle;

    public void OpenWindow()
    {
        if (mTextTitle == null)
        {
            mTextTitle = mViewBase.GetCommon<Text>("TextTitle");
        }
        OpenWin();
        mTextTitle.text = "跨服统计";
    }
}
