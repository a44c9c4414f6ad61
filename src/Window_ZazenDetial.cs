using UnityEngine.UI;

/// <summary>
/// The meditation tab of the cave hub while a meditation runs: when it ends.
/// </summary>
public class Window_ZazenDetial : WindowBase
{
    private Text mTextState;

    public void OpenWindow(bool isOrigin)
    {
        if (mTextState == null)
        {
            mTextState = mViewBase.GetCommon<Text>("TextState");
        }
        OpenWin();
        long endTime = PlayerPrefsBridge.Instance.GetCurSitStartTime() + GameConstUtils.max_zazen_time;
        mTextState.text = string.Format("打坐中，结束于{0:yyyy-MM-dd HH:mm}", TUtility.ConvertToDateTime(endTime));
    }
}
