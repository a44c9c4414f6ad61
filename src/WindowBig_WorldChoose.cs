using UnityEngine.UI;

/// <summary>
/// The world window; its journey tab holds Window_SiteHang.
/// </summary>
public class WindowBig_WorldChoose : WindowBase
{
    public enum ChildTab
    {
        Travel,
    }

    private Text mTextTitle;
    private Button mBtnExit;

    public void OpenWindow(ChildTab tab)
    {
        // The views are looked up only on the first open. Later opens reuse them.
        if (mTextTitle == null)
        {
            mTextTitle = mViewBase.GetCommon<Text>("TextTitle");
            mBtnExit = mViewBase.GetCommon<Button>("BtnExit");
        }
        OpenWin();
        mTextTitle.text = "游历";
        // The exit handler is bound again on every open, and it closes the whole world window.
        UIExtend.SetOnAduioClick(mBtnExit, () => CloseWindow(CloseActionType.None));
        OpenChildTabWindow<Window_SiteHang>(WinName.Window_SiteHang).OpenWindow();
    }
}
