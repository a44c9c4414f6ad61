using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Registers a new passport; on success the passport tab logs in with it.
/// </summary>
public class Panel_Register : MonoBehaviour
{
    public class ViewObj
    {
        public InputField AccountInput;
        public InputField PasswordInput;
        public InputField PasswordAgainInput;
        public Button BtnRegister;
        public Button BtnBack;

        public ViewObj(UIViewBase view)
        {
            // Each lookup name must match a child registered in the view, or the field stays
            // unset.
            AccountInput = view.GetCommon<InputField>("AccountInput");
            PasswordInput = view.GetCommon<InputField>("PasswordInput");
            PasswordAgainInput = view.GetCommon<InputField>("PasswordAgainInput");
            BtnRegister = view.GetCommon<Button>("BtnRegister");
            BtnBack = view.GetCommon<Button>("BtnBack");
        }
    }

    ViewObj mViewObj;
    Window_Login mFatherWindow;
    string mAccount;
    string mPassword;

    public void InitPanel(Window_Login fatherWindow)
    {
        // The view is built only once; later InitPanel calls reuse it and only reset the fields.
        if (mViewObj == null)
            mViewObj = new ViewObj(UIExtend.CheckAddComponent<UIViewBase>(gameObject));

        mFatherWindow = fatherWindow;
        mFatherWindow.CentreRegisterAdapt(mViewObj.AccountInput, mViewObj.PasswordInput, mViewObj.PasswordAgainInput);
        // The inputs are cleared on every init so a reopened panel starts empty.
        mViewObj.AccountInput.text = string.Empty;
        mViewObj.PasswordInput.text = string.Empty;
        mViewObj.PasswordAgainInput.text = string.Empty;

        mViewObj.BtnRegister.SetOnAduioClick(BtnEvt_Register);
        mViewObj.BtnBack.SetOnAduioClick(() => mFatherWindow.CloseRegister(false));
    }

    public void BtnEvt_Register()
    {
        // Kept at click time: these exact values are the ones sent and later handed to the
        // passport tab, even if the fields change meanwhile.
        mAccount = mViewObj.AccountInput.text;
        mPassword = mViewObj.PasswordInput.text;

        // ShowStatus runs only when a check fails, and the click stops only if it returns true.
        if (!GameUtils.validateUserName(mAccount) && UIRootMgr.Instance.MessageBox.ShowStatus(ServerStatusCode.LOGIN_WARN_ZHANG_HAO_ZHANG_HAO_FEI_FA))
            return;

        if (!GameUtils.validatePassword(mPassword) && UIRootMgr.Instance.MessageBox.ShowStatus(ServerStatusCode.LOGIN_WARN_ZHANG_HAO_MI_MA_FEI_FA))
            return;

        if (mPassword != mViewObj.PasswordAgainInput.text && UIRootMgr.Instance.MessageBox.ShowStatus("两次输入的密码不一致"))
            return;

        // Register the handler before sending so it is in place when the reply arrives.
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.RegisterPassport, S2C_RegisterPassport);
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_RegisterPassport(mAccount, mPassword, PlatformUtils.PlatformTy, AppSetting.ChannelGroup.ToString()));
    }

    void S2C_RegisterPassport(BinaryReader ios)
    {
        // Unregister first so later replies of this code no longer reach this panel.
        UIRootMgr.Instance.IsLoading = false;
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.RegisterPassport, null);
        MessageBridge.Instance.S2C_RegisterPassport(ios);

        Panel_LoginPassport.PassportAccount = mAccount;
        Panel_LoginPassport.PassportPassword = mPassword;
        mFatherWindow.CloseRegister(true);
    }

    void Update()
    {
        // Lower-cases the account every frame, so validation and the request always see lower-case
        // text.
        if (mViewObj != null && mViewObj.AccountInput.text != string.Empty)
        {
            mViewObj.AccountInput.text = mViewObj.AccountInput.text.ToLower();
        }
    }
}
