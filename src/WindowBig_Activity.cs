using UnityEngine.UI;

/// <summary>
/// The activity hall, where the race and trial screens return to. Only its opening on a tab lies
/// inside this slice.
/// </summary>
public class WindowBig_Activity : WindowBase
{
    public enum ChildTab
    {
        DailyActivity,
    }

    private Text mTextTitle;
    private Button mBtnExit;

    public void OpenWindow(ChildTab tab)
    {
        if (mTextTitle == null)
        {
            mTextTitle = mViewBase.GetCommon<Text>("TextTitle");
            mBtnExit = mViewBase.GetCommon<Button>("BtnExit");
        }
        OpenWin();
        mTextTitle.text = "日常活动";
        UIExtend.SetOnAduioClick(mBtnExit, () => CloseWindow(CloseActionType.None));
    }
}
