using UnityEngine.UI;

/// <summary>
/// The godhood window of the cave: the god challenges left, from GodhoodAccessor.
/// </summary>
public class Window_Godhood : WindowBase
{
    private Text mTextChallengeNum;
    private Button mBtnClose;

    public void OpenWindow()
    {
        if (mTextChallengeNum == null)
        {
            mTextChallengeNum = mViewBase.GetCommon<Text>("TextChallengeNum");
            mBtnClose = mViewBase.GetCommon<Button>("BtnClose");
        }
        OpenWin();
        mTextChallengeNum.text = string.Format("神位挑战次数:{0}", PlayerPrefsBridge.Instance.GodhoodAccessor.GodChallengeNum);
        UIExtend.SetOnAduioClick(mBtnClose, () => CloseWindow(CloseActionType.None));
    }
}
