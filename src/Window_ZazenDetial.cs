using UnityEngine.UI;

/// <summary>
/// The meditation tab of the cave hub while a meditation runs: when it ends.
/// </summary>
public class Window_ZazenDetial : WindowBase
{
    private ViewObj mViewObj;

    public class ViewObj
    {
        public Text TextState;

        public ViewObj(UIViewBase view)
        {
            TextState = view.GetCommon<Text>("TextState");
        }
    }

    public void OpenWindow(bool isOrigin)
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }
        OpenWin();
        long endTime = PlayerPrefsBridge.Instance.GetCurSitStartTime() + GameConstUtils.max_zazen_time;
        mViewObj.TextState.text = string.Format("打坐中，结束于{0:yyyy-MM-dd HH:mm}", TUtility.ConvertToDateTime(endTime));
    }
}
