using UnityEngine.UI;

/// <summary>
/// The PVP city of the cross-server map in its battle stage. Only its opening lies inside this slice.
/// </summary>
public class Window_CrossSolo : WindowBase
{
    private Text mTextTitle;
    private Button mBtnClose;

    public void OpenWindow()
    {
        if (mTextTitle == null)
        {
            mTextTitle = mViewBase.GetCommon<Text>("TextTitle");
            mBtnClose = mViewBase.GetCommon<Button>("BtnClose");
        }
        OpenWin();
        mTextTitle.text = "跨服单挑";
        UIExtend.SetOnAduioClick(mBtnClose, () => CloseWindow(CloseActionType.None));
    }
}
