using UnityEngine;

/// <summary>
/// The ally expedition tab of the sect hub: it holds Panel_ChildTravel while open.
/// </summary>
public class Window_ChildTravel : WindowBase
{
    private Panel_ChildTravel mPanelChildTravel;

    public void OpenWindow()
    {
        if (mPanelChildTravel == null)
        {
            mPanelChildTravel = UIExtend.CheckAddComponent<Panel_ChildTravel>(mViewBase.GetCommon<GameObject>("Panel_ChildTravel"));
        }
        OpenWin();
        mPanelChildTravel.OpenPanel();
    }

    public override void CloseWindow(CloseActionType actionType = CloseActionType.None)
    {
        mPanelChildTravel.ClosePanel();
        base.CloseWindow(actionType);
    }
}
