using UnityEngine.UI;

/// <summary>
/// The war role tab of the cross-server war window. Only its opening lies inside this slice.
/// </summary>
public class Window_CrossRoleInfo : WindowBase
{
    private Text mTextTitle;

    public void OpenWindow()
    {
        if (mTextTitle == null)
        {
            mTextTitle = mViewBase.GetCommon<Text>("TextTitle");
        }
        OpenWin();
        mTextTitle.text = "跨服角色";
    }
}
