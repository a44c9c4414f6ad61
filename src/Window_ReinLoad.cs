/*
 * Shows a loading screen with a progress bar while the client drops its session and logs in again
 * to a different role. The first OpenReinLoad overload enters a rebirth role, and the second
 * returns to the main role, marked by mToMainUid > 0. LoginReinPlayer clears UI state and
 * disconnects, and then SwitchServerAndLogin sends the login after a one-second coroutine delay.
 * S2C_Login asks to enter the chosen uid, and S2C_EnterRole sets the success flag. Update animates
 * the bar to 0.6 over 1.5 s. Once login succeeds, it animates to 1 over another second, hides the
 * screen and calls CheckViceReinRebirth. A 20 s timeout offers a logout instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class Window_ReinLoad : MonoBehaviour
{
    public class ViewObj
    {
        public Text DescText;
        public Scrollbar ProgressScrollbar;

        public ViewObj(UIViewBase view)
        {
            this.DescText = view.GetCommon<Text>("DescText");
            this.ProgressScrollbar = view.GetCommon<Scrollbar>("ProgressScrollbar");
        }
    }
    private ViewObj mViewObj = null;
    public Window_ReinLoad()
    { }

    // 以下为转世登录时的界面过度逻辑

    private int mReginUid;                                                                      // 转世接口

    private Dictionary<Sect.SectType, ReinProgressItem> mReinProgressDic;                       // 转世进度集

    private int mMainUid;                                                                       // 主账号接口
    private string mPassportAccount;                                                            // 通行证

    private int mToMainUid;                                                                     // 返回接口；>0 则为转世回前世

    /// <summary>
    /// Init must run before any OpenReinLoad call, because Update reads mViewObj as soon as the
    /// object is active.
    /// </summary>
    public void Init()                                                                          // 需要预加载的接口
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(GetComponent<UIViewBase>());
        }
    }

    public void OpenReinLoad(Dictionary<Sect.SectType, ReinProgressItem> reinProgressDic, int mainUid, int reinUid)
    {
        // The account is captured before LoginReinPlayer calls PlayerPrefsBridge.CreateInstance.
        // S2C_EnterRole writes it back onto the new instance.
        mPassportAccount = PlayerPrefsBridge.Instance.PlayerPassportAccount;
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.EnterGame, S2C_EnterRole);
        gameObject.SetActive(true);

        this.mReginUid = reinUid;

        this.mReinProgressDic = reinProgressDic;
        this.mMainUid = mainUid;
        // A zero mToMainUid sends S2C_Login down the path that enters mReginUid.
        this.mToMainUid = 0;

        LoginReinPlayer();
    }

    public void OpenReinLoad(int mainUid)
    {
        mPassportAccount = PlayerPrefsBridge.Instance.PlayerPassportAccount;
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.EnterGame, S2C_EnterRole);
        gameObject.SetActive(true);

        this.mReginUid = 0;

        // On the return path mReginUid is 0, so S2C_EnterRole does not create a ViceReinAccessor.
        // The empty dictionary only keeps the field non-null.
        this.mReinProgressDic = new Dictionary<Sect.SectType, ReinProgressItem>();
        this.mMainUid = 0;
        this.mToMainUid = mainUid;

        LoginReinPlayer();
    }

    /// <summary>
    /// mTempTime times the first bar stage and mTempTime1 the second. The flags gate which stage
    /// Update runs.
    /// </summary>
    private float mTempTime1 = 0;
    private float mTempTime = 0;
    private bool mIsStartLoad = false;
    private bool mIsReinLoginSuccess = false;
    private bool mIsStageOneFinish = false;

    void Update()
    {
        if (mIsStartLoad)
        {
            mTempTime += Time.deltaTime;
            // Lerp clamps its fraction. At 0.75 s the bar is 0.3, and from 1.5 s on it stays at
            // 0.6.
            mViewObj.ProgressScrollbar.size = Mathf.Lerp(0, 0.6f, mTempTime / 1.5f);
            mViewObj.DescText.text = string.Format("{0}   {1}%", "加载中", (mViewObj.ProgressScrollbar.size * 100).ToString("f0"));

            // 追加一个超时提示逻辑
            if (mTempTime >= 20)
            {
                // Stopping stage one here means the timeout message is shown only once. Its OK
                // button hides the screen and logs out through the SDK.
                mIsStartLoad = false;

                Action okEvt = () =>
                {
                    gameObject.SetActive(false);
                    GameSDKBridge.Instance.SDKLogout(true);
                };
                UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk(okEvt, "服务器连接超时，请重新登录", Color.red);
            }

            if (mTempTime >= 1.5f)              // 初步加载进度
            {
                // Stage two cannot start before this flag is set, even if login has already
                // succeeded.
                mIsStageOneFinish = true;
                mViewObj.DescText.text = string.Format("{0}   {1}%", mToMainUid > 0 ? "返回前世中，请稍等" : "进入转世中，请稍等", (mViewObj.ProgressScrollbar.size * 100).ToString("f0"));
            }
            else
            {
                mViewObj.DescText.text = string.Format("{0}   {1}%", "加载中", (mViewObj.ProgressScrollbar.size * 100).ToString("f0"));
            }
        }

        if (mIsReinLoginSuccess && mIsStageOneFinish)
        {
            // Turning off stage one hands the bar over to stage two.
            mIsStartLoad = false;

            mTempTime1 += Time.deltaTime;
            // The bar moves from 0.6 to 1 over one second. At 0.5 s it shows 0.8.
            mViewObj.ProgressScrollbar.size = Mathf.Lerp(0.6f, 1f, mTempTime1 / 1);
            mViewObj.DescText.text = string.Format("{0}   {1}%", mToMainUid > 0 ? "返回前世中，请稍等" : "进入转世中，请稍等", (mViewObj.ProgressScrollbar.size * 100).ToString("f0"));

            if (mTempTime1 >= 1)
            {
                // Clearing the success flag ends stage two, so CheckViceReinRebirth runs once per
                // load.
                mIsReinLoginSuccess = false;
                gameObject.SetActive(false);

                PlayerPrefsBridge.Instance.ViceReinAccessor.CheckViceReinRebirth();
            }
        }
    }

    // 登录至转世的顺序，1.连接SDK Server；2.登录账号；3.进入进度过度界面
    private void LoginReinPlayer()
    {
        if (UIRootMgr.Instance != null)
        {
            UIRootMgr.Instance.IsLoading = false;

            // 彻底关掉 loading 和 弹出 Msg中的网络指示器
            if (UIRootMgr.Instance.MessageBox.gameObject.activeSelf)
            {
                UIRootMgr.Instance.MessageBox.CloseWindow();
            }
        }

        if (PlatformUtils.EnviormentTy == EnviormentType.Android && LocalNotificationMgr.Instance != null)      // 每次确保播放都重新注册一次
        {
            LocalNotificationMgr.Instance.RegisterMsgNotify();
        }

        if (LobbySceneMainUIMgr.Instance != null)
        {
            LobbySceneMainUIMgr.Instance.CloseMoneyTips();
        }

        if (UIRootMgr.Instance != null)
        {
            UIRootMgr.Instance.IsReconnecting = false;
            UIRootMgr.Instance.Window_UpTips.ClearBannerTips();
            UIRootMgr.Instance.Introduce.CloseIntroduce();
        }
        if (GameClient.Instance != null)
        {
            // The old connection is closed before PlayerPrefsBridge is recreated and the new login
            // is sent.
            GameClient.Instance.Disconnect(false);
        }
        PlayerPrefsBridge.CreateInstance();

        SwitchServerAndLogin();
    }

    /// <summary>
    /// 切换登录到转世账号
    /// </summary>
    public void SwitchServerAndLogin()
    {
        // Resetting the timers and flags lets a repeated open start the bar from zero.
        mTempTime = 0;
        mTempTime1 = 0;
        mIsStartLoad = true;
        mIsStageOneFinish = false;
        mIsReinLoginSuccess = false;

        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.Login, S2C_Login);
        string passportToken = Panel_LoginPassport.PassportToken;
        IPacket packet;
        // A non-empty passport token logs in by passport. Otherwise the stored account and
        // password are used, with the password passed through ToEncString with -2.
        if (passportToken != string.Empty)
        {
            packet = MessageBridge.Instance.C2S_LoginFormPassport(passportToken, true);
        }
        else
        {
            string curAcc = PlayerPrefs.GetString("AccountID", string.Empty);
            string encryptPassword = TClassEx.ToEncString(PlayerPrefs.GetString("Password", string.Empty), -2);
            packet = MessageBridge.Instance.C2S_Login(curAcc, encryptPassword, true);
        }

        // A pending delayed login is cancelled, so only the latest packet is sent.
        if (mLoginEnumerator != null) StopCoroutine(mLoginEnumerator);

        mLoginEnumerator = WaitToLogin(packet);
        StartCoroutine(mLoginEnumerator);
    }

    /// <summary>
    /// Switch登录服务器；缓存临时1秒后进入
    /// </summary>
    private IEnumerator mLoginEnumerator = null;
    private IEnumerator WaitToLogin(IPacket login)
    {
        yield return new WaitForSeconds(1);             // 等一下关闭Client，不然最后的请求还没发送出去

        // The switch takes the prepared login packet. Its reply reaches S2C_Login, which is
        // registered above.
        GameClient.Instance.SwitchServer(login, null);
    }

    // 接收登录结果后，选择进入转世账号，或者是从转世账号返回前世
    private void S2C_Login(BinaryReader ios)
    {
        // 发送选择进入的账号
        if (this.mToMainUid > 0)
        {
            // The reply body is not read. The target uid depends only on which OpenReinLoad
            // overload was called.
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_EnterGame(this.mToMainUid));
        }
        else
        {
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_EnterGame(this.mReginUid));
        }
    }

    public void S2C_EnterRole(BinaryReader ios)
    {
        // 初始化大厅UI中信息至当前账号信息
        MainUIMgrContainer.LobbyUI.Init();
        // The lobby UI is rebuilt for the newly entered role before the success flag lets Update
        // finish the bar.
        LobbySceneMainUIMgr.Instance.SetWindowSp();

        mIsReinLoginSuccess = true;

        // 成功进入转世账号，记录主账号信息
        if (mReginUid > 0)
        {
            // Only the path into a rebirth role records the main uid and the progress dictionary,
            // which Update later uses through CheckViceReinRebirth.
            PlayerPrefsBridge.Instance.ViceReinAccessor = new ViceReinAccessor(mMainUid, mReinProgressDic);
        }

        // 恢复至通行证账号
        PlayerPrefsBridge.Instance.PlayerPassportAccount = this.mPassportAccount;
    }
}
