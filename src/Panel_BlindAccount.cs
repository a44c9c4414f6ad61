using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown when the server answers a passport login with an account still to be bound to it; the
/// binding itself lies outside this slice, so the panel leads back to the passport tab.
/// </summary>
public class Panel_BlindAccount : MonoBehaviour
{
    Text mTextTips;
    Button mBtnBack;

    public void InitPanel(Window_Login fatherWindow)
    {
        if (mTextTips == null)
        {
            UIViewBase view = UIExtend.CheckAddComponent<UIViewBase>(gameObject);
            mTextTips = view.GetCommon<Text>("TextTips");
            mBtnBack = view.GetCommon<Button>("BtnBack");
        }
        mTextTips.text = "该通行证在此服务器尚未绑定游戏账号";
        mBtnBack.SetOnAduioClick(fatherWindow.TurnNewLogin);
    }
}
