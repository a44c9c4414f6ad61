using UnityEngine.UI;

/// <summary>
/// The camp prestige window of the cave. Only its opening lies inside this slice.
/// </summary>
public class Window_CampPrestige : WindowBase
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
        mTextTitle.text = "阵营声望";
        UIExtend.SetOnAduioClick(mBtnClose, () => CloseWindow(CloseActionType.None));
    }
}
