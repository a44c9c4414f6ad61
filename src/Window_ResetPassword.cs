using UnityEngine.UI;

/// <summary>
/// Finding an account or resetting its password, for a passport or an old account. Only its
/// opening lies inside this slice.
/// </summary>
public class Window_ResetPassword : WindowBase
{
    public enum WindowTurnType
    {
        PassportAccountReset,
        OldLoginReset,
    }

    private Text mTextTitle;
    private Button mBtnClose;

    public void OpenWindow(WindowTurnType type)
    {
        if (mTextTitle == null)
        {
            mTextTitle = mViewBase.GetCommon<Text>("TextTitle");
            mBtnClose = mViewBase.GetCommon<Button>("BtnClose");
        }
        OpenWin();
        mTextTitle.text = type == WindowTurnType.PassportAccountReset ? "找回通行证" : "找回账号";
        UIExtend.SetOnAduioClick(mBtnClose, () =>
        {
            CloseWindow(CloseActionType.None);
            Window_Login login = UIRootMgr.Instance.GetOpenWindow<Window_Login>(WinName.Window_Login);
            if (login == null)
            {
                return;
            }
            if (type == WindowTurnType.PassportAccountReset)
            {
                login.TurnNewLogin();
            }
            else
            {
                login.TurnToLoginOld();
            }
        });
    }
}
