using UnityEngine.UI;

/// <summary>
/// The server's notice, from the server list's settings.
/// </summary>
public class Window_ServerNotice : WindowBase
{
    private Text mTextNotice;
    private Button mBtnClose;

    public void OpenWindow()
    {
        if (mTextNotice == null)
        {
            mTextNotice = mViewBase.GetCommon<Text>("TextNotice");
            mBtnClose = mViewBase.GetCommon<Button>("BtnClose");
        }
        OpenWin();
        mTextNotice.text = ServerAreaInfo.Setting.Notice;
        UIExtend.SetOnAduioClick(mBtnClose, () => CloseWindow(CloseActionType.None));
    }
}
