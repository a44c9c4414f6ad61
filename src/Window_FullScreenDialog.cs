using UnityEngine.UI;

/// <summary>
/// A full-screen story text when the player first reaches a place; the text of each dialog is
/// the LobbyDialogue entry "dialog_" + its type.
/// </summary>
public class Window_FullScreenDialog : WindowBase
{
    public enum DialogType
    {
        EnteFairy,
        EnterWorldCreator,
    }

    private Text mTextDialog;
    private Button mBtnClose;

    public void OpenWindow(DialogType type)
    {
        if (mTextDialog == null)
        {
            mTextDialog = mViewBase.GetCommon<Text>("TextDialog");
            mBtnClose = mViewBase.GetCommon<Button>("BtnClose");
        }
        OpenWin();
        mTextDialog.text = LobbyDialogue.RemoveN(LobbyDialogue.GetDescStr("dialog_" + type));
        UIExtend.SetOnAduioClick(mBtnClose, () => CloseWindow(CloseActionType.None));
    }
}
