/*
 * Binds or unbinds a phone number on the player's passport account by SMS verification. OpenWindow
 * sets the mode, wires the buttons and registers handlers for the GetSmsCode and AccountBind
 * replies. A code request is sent to the server, and its reply stores SmsOrder and the reply time,
 * which drives a 60-second countdown on the code button in Update. Binding needs a typed code and
 * a received SmsOrder; unbinding first asks for confirmation. A successful reply stores the new
 * bind state, refreshes an open Window_System and closes the window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using NetPacket;

public class Window_BindPhone : WindowBase
{
    private ViewObj mViewObj;

    /// <summary>
    /// True to bind, false to unbind; it picks the button label, the SMS type, the request flag and
    /// the success message.
    /// </summary>
    private bool mIsBindPhone;
    
    /// <summary>
    /// Millisecond time of the last code reply; 0 means no countdown is running.
    /// </summary>
    private long mLastGetCodeTime = 0;
    //返回验证码的标识
    private int mSmsOrder = -1;
    public Window_BindPhone()
    {
    }

    public class ViewObj
    {
        public Button BtnMask;
        public InputField PhoneInput;
        public InputField CodeInput;
        public TextButton GetCodeTBtn;
        public TextButton BindBtn;

        public ViewObj(UIViewBase view)
        {
            if (BtnMask != null)
                return;
            BtnMask = view.GetCommon<Button>("BtnMask");

            PhoneInput = view.GetCommon<InputField>("PhoneInput");
            CodeInput = view.GetCommon<InputField>("CodeInput");
            GetCodeTBtn = view.GetCommon<TextButton>("GetCodeTBtn");
            BindBtn = view.GetCommon<TextButton>("BindBtn");
        }
    }


    /// <summary>
    /// Buttons are rebound and inputs cleared on every open, and both reply handlers are registered
    /// after Init.
    /// </summary>
    public void OpenWindow(bool isBindPhone)
    {
        if (mViewObj == null)
            mViewObj = new ViewObj(mViewBase);

        OpenWin();
        UIExtend.SetOnAduioClick(mViewObj.GetCodeTBtn, () => { BtnEvt_GetCode(); });
        UIExtend.SetOnAduioClick(mViewObj.BindBtn, () => { BtnEvt_Bind(); });
        UIExtend.SetOnAduioClick(mViewObj.BtnMask, () => { BtnEvt_Exit(); });

        Init(isBindPhone);
        RegisterNetCodeHandler(NetCode_S.AccountBind, S2C_BindPhoneCode);
        RegisterNetCodeHandler(NetCode_S.GetSmsCode, S2C_GetSmsCode);
    }

    void Init(bool isBindPhone)
    {
        mIsBindPhone = isBindPhone;
        mViewObj.BindBtn.TextBtn.text = isBindPhone ? "绑定" : "解绑";
        mViewObj.PhoneInput.text = string.Empty;
        mViewObj.CodeInput.text = string.Empty;
    }


    /// <summary>
    /// Example: 25,000 ms after the reply gives 60 - 25 = 35, shown as 35秒; integer division makes
    /// 59.9 s show 1, and from 60 s the button is re-enabled and the timer cleared.
    /// </summary>
    void Update()
    {
        if (mLastGetCodeTime > 0)
        {
            int sec = 60 - (int)((AppTimer.CurTimeStampMsSecond - mLastGetCodeTime) / 1000);
            if (sec > 0)
            {
                mViewObj.GetCodeTBtn.interactable = false;
                mViewObj.GetCodeTBtn.targetGraphic.color = Color.grey;
                mViewObj.GetCodeTBtn.TextBtn.text = sec.ToString() + "秒";
            }
            else
            {
                mLastGetCodeTime = 0;
                mViewObj.GetCodeTBtn.interactable = true;
                mViewObj.GetCodeTBtn.targetGraphic.color = Color.white;
                mViewObj.GetCodeTBtn.TextBtn.text = "获取验证码";
            }
        }
    }
    //获取验证码
    public void BtnEvt_GetCode()
    {
        // Input shorter than 10 characters stops here only when ShowStatus returns true.
        if (mViewObj.PhoneInput.text.Length < 10  && UIRootMgr.Instance.MessageBox.ShowStatus(930030010)) return;

        string phoneNum = mViewObj.PhoneInput.text;
        TDebug.LogFormat("BtnEvt_GetCode  {0}    {1}", phoneNum, PlayerPrefsBridge.Instance.PlayerPassportAccount);
        // The loading state is cleared in S2C_GetSmsCode.
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_GetSmsCode(mIsBindPhone ? SmsType.BindPhone : SmsType.UnBindPhone,
            PlayerPrefsBridge.Instance.PlayerPassportAccount, phoneNum));
    }

    void S2C_GetSmsCode(System.IO.BinaryReader ios)
    {
        // The countdown starts when the reply arrives, not when the request is sent.
        mLastGetCodeTime = AppTimer.CurTimeStampMsSecond;
        UIRootMgr.Instance.IsLoading = false;
        NetPacket.S2C_GetSmsCode info = MessageBridge.Instance.S2C_GetSmsCode(ios);
        mSmsOrder = info.SmsOrder;
        TDebug.Log("收到S2C_GetSmsCode");
    }

    public void BtnEvt_Bind()
    {
        if (mViewObj.CodeInput.text.Length == 0 && UIRootMgr.Instance.MessageBox.ShowStatus("请输入验证码")) return;
        if(mSmsOrder < 0 && UIRootMgr.Instance.MessageBox.ShowStatus("请先获取验证码")) return;

        string phoneCode = mViewObj.CodeInput.text;
        string phoneNum = mViewObj.PhoneInput.text;
        // Wrapped in an action so unbinding can defer it to the confirmation box; code and number
        // are taken at click time, while mSmsOrder is read when the action runs.
        System.Action clicEvt = () => {
            UIRootMgr.Instance.IsLoading = true;
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_AccountBind(mIsBindPhone,
                PlayerPrefsBridge.Instance.PlayerPassportAccount, mSmsOrder, phoneCode, phoneNum));
        };
        if (mIsBindPhone)
            clicEvt.Invoke();
        else UIRootMgr.Instance.MessageBox.ShowInfo_HaveCancel("解绑手机后，修改密码和账号找回不可使用，是否继续解绑？", clicEvt);

    }

    void S2C_BindPhoneCode(System.IO.BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        NetPacket.S2C_AccountBind info = MessageBridge.Instance.S2C_AccountBind(ios);
        LobbySceneMainUIMgr.Instance.AppendLobbyTips(mIsBindPhone ? "绑定手机成功" : "解绑手机成功");

        // The local flag is set before Window_System is refreshed, so that window shows the new
        // state.
        PlayerPrefsBridge.Instance.PlayerData.IsBindPhone = mIsBindPhone;

        var sys = UIRootMgr.Instance.GetOpenListWindow<Window_System>(WinName.Window_System);
        if(sys != null)
        {
            sys.Init();
        }
        BtnEvt_Exit();
    }


    public void BtnEvt_Exit()
    {
        CloseWindow();
    }
}
