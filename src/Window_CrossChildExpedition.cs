using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The clan city of the cross-server map in its expedition stage: the tower reached and the
/// expedition teams (Panel_CrossChildGroup) while open.
/// </summary>
public class Window_CrossChildExpedition : WindowBase
{
    private Text mTextTower;
    private Button mBtnClose;
    private Panel_CrossChildGroup mPanelChildGroup;

    public void OpenWindow()
    {
        if (mTextTower == null)
        {
            mTextTower = mViewBase.GetCommon<Text>("TextTower");
            mBtnClose = mViewBase.GetCommon<Button>("BtnClose");
            mPanelChildGroup = UIExtend.CheckAddComponent<Panel_CrossChildGroup>(mViewBase.GetCommon<GameObject>("Panel_CrossChildGroup"));
        }
        OpenWin();
        mTextTower.text = string.Format("远征第{0}层", PlayerPrefsBridge.Instance.CrossChildAccessor.ChildExpeditionTower);
        mPanelChildGroup.InitPanel();
        UIExtend.SetOnAduioClick(mBtnClose, () => CloseWindow(CloseActionType.None));
    }

    public override void CloseWindow(CloseActionType actionType = CloseActionType.None)
    {
        mPanelChildGroup.ClosePanel();
        base.CloseWindow(actionType);
    }
}
