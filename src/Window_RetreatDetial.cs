using UnityEngine.UI;

/// <summary>
/// The breakthrough tab of the cave hub while a retreat runs: when it started.
/// </summary>
public class Window_RetreatDetial : WindowBase
{
    private Text mTextState;

    public void OpenWindow(bool isOrigin)
    {
        if (mTextState == null)
        {
            mTextState = mViewBase.GetCommon<Text>("TextState");
        }
        OpenWin();
        mTextState.text = string.Format("闭关中，开始于{0}", TUtility.ConvertToDateTime(PlayerPrefsBridge.Instance.GetCurRetreatStartTime()));
    }
}
