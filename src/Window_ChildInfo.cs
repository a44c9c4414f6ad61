using UnityEngine.UI;

/// <summary>
/// One disciple of the sect hub; BtnBack returns to the disciples.
/// </summary>
public class Window_ChildInfo : WindowBase
{
    private Text mTextName;
    private Button mBtnBack;

    public void OpenWindow(int childIdx)
    {
        if (mTextName == null)
        {
            mTextName = mViewBase.GetCommon<Text>("TextName");
            mBtnBack = mViewBase.GetCommon<Button>("BtnBack");
        }
        OpenWin();
        ChildData child;
        PlayerPrefsBridge.Instance.ChildAccessor.ChildDic.TryGetValue(childIdx, out child);
        mTextName.text = child != null ? child.Name : string.Empty;
        UIExtend.SetOnAduioClick(mBtnBack, () =>
        {
            CloseWindow(CloseActionType.None);
            UIRootMgr.Instance.GetOpenWindow<WindowBig_Sect>(WinName.WindowBig_Sect).OpenChildWindow();
        });
    }
}
