/*
 * Runs passport login: the player signs in with account and password to get a token, then picks a
 * game server and logs in there with that token, possibly after waiting in a queue.
 * BtnEvt_PassportLogin sends the request. In the Windows editor the reply saves the credentials
 * and token and opens the server list directly; on other platforms CheckIdentify first runs an
 * HTTP identity check, which may open Window_Identify. A server pick goes through ChooseServer,
 * SetCurServer and SwitchServerAndLogin, which registers handlers for the queue, LoginFormPassport
 * and Login replies before switching. Static properties wrap PlayerPrefs keys, and the static
 * CurNeedWaitNum carries the queue count between packets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class Panel_LoginPassport : MonoBehaviour, IChooseServer
{
	/// <summary>
	/// Holds the child widgets, looked up by name from the panel's UIViewBase once per panel
	/// instance.
	/// </summary>
	public class ViewObj
	{
		public Button BtnLogin;
		public Button BtnFindAccount;
		public Button BtnRegister;

		public InputField AccountInput;
		public InputField PasswordInput;

		public ViewObj(UIViewBase view)
		{
			BtnLogin = view.GetCommon<Button>("BtnLogin");
			BtnFindAccount = view.GetCommon<Button>("BtnFindAccount");
			BtnRegister = view.GetCommon<Button>("BtnRegister");
			AccountInput = view.GetCommon<InputField>("AccountInput");
			PasswordInput = view.GetCommon<InputField>("PasswordInput");
		}
	}

	#region 界面交互方法
	Panel_LoginPassport.ViewObj mViewObj;

	string mAccount;
	Estring mPassword;

	ServerArea mCurServer = null;
	Window_Login mFatherWindow = null;

	//当前用户等待数量
	public static int CurNeedWaitNum = -1;

	/// <summary>
	/// Set by BtnEvt_PassportLogin and passed on to Window_Identify; the login button in this panel
	/// passes false.
	/// </summary>
	bool mIsRegisterLogin = false;

	#endregion

	#region 界面函数

	public void InitPanel(Window_Login fatherWindow)
	{
		//初始化界面组件变量
		if (mViewObj == null)
			mViewObj = new ViewObj(gameObject.GetComponent<UIViewBase>());

		mFatherWindow = fatherWindow;
		mFatherWindow.CentreRegisterAdapt(mViewObj.AccountInput, mViewObj.PasswordInput);

		mViewObj.BtnRegister.SetOnAduioClick(BtnEvt_ToResigter);
		mViewObj.BtnLogin.SetOnAduioClick(() => { BtnEvt_PassportLogin(false); });
		mViewObj.BtnFindAccount.SetOnAduioClick(BtnEvt_FindAccount);

		FreshInput();
	}

    /// <summary>
    /// Unlike the account and password setters, this setter calls PlayerPrefs.Save at once.
    /// </summary>
    public static string PassportToken
    {
        get { return PlayerPrefs.GetString("PassportToken", string.Empty); }
        set
        {
            PlayerPrefs.SetString("PassportToken", value);
            PlayerPrefs.Save();
        }
    }

    public static string PassportAccount
    {
        get { return PlayerPrefs.GetString("PassportAccountID", string.Empty); }
        set { PlayerPrefs.SetString("PassportAccountID", value); }
    }

    public static string PassportPassword
    {
        get { return PlayerPrefs.GetString("PassportPassword", string.Empty); }
        set { PlayerPrefs.SetString("PassportPassword", value); }
    }

    /// <summary>
    /// 刷新界面密码账号显示
    /// </summary>
    public void FreshInput()
	{
		// On iOS, copies the older panel's AccountID and Password keys into the passport keys and
		// then deletes them, so the move happens only once. The old password is passed through
		// ToEncString(-2) when read and stored as the result.
		if(PlatformUtils.PlatformTy == PlatformType.iOS)
		{
			string oldAccount = PlayerPrefs.GetString("AccountID", string.Empty);
			string oldPassword = PlayerPrefs.GetString("Password", string.Empty).ToEncString(-2);
			if(oldAccount != string.Empty)
			{
				PassportAccount = oldAccount;
                PassportPassword = oldPassword;
				PlayerPrefs.DeleteKey("AccountID");
				PlayerPrefs.DeleteKey("Password");
				PlayerPrefs.Save();
			}
		}

		mAccount = PassportAccount;
        // The stored string converts implicitly to Estring.
        mPassword = PassportPassword;
        mViewObj.AccountInput.text = mAccount;
		mViewObj.PasswordInput.text = mPassword;
	}
	/// <summary>
	/// 转到注册界面
	/// </summary>
	public void BtnEvt_ToResigter()
	{
		if (mFatherWindow != null)
			mFatherWindow.TurnToRegister();
	}

    public void BtnEvt_FindAccount()
    {
        // While GameConstUtils.passport_find_account is off, shows a notice instead of opening the
        // reset window.
        if (!GameConstUtils.passport_find_account)
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("暂未开放",Color.black);
            return;
        }
        if (mFatherWindow != null)
            mFatherWindow.OpenResetPassword(Window_ResetPassword.WindowTurnType.PassportAccountReset);
    }
	/// <summary>
	/// 通行证登陆
	/// </summary>
	public void BtnEvt_PassportLogin(bool isRegisterLogin)
	{
		// Recorded before validation, so the value from this call is the one CheckIdentify later
		// hands to Window_Identify.
		mIsRegisterLogin = isRegisterLogin;

        mAccount = mViewObj.AccountInput.text;
		mPassword = mViewObj.PasswordInput.text;

		if (!GameUtils.validateUserName(mAccount) && UIRootMgr.Instance.MessageBox.ShowStatus(ServerStatusCode.LOGIN_WARN_ZHANG_HAO_ZHANG_HAO_FEI_FA))
				return;

		if (!GameUtils.validatePassword(mPassword) && UIRootMgr.Instance.MessageBox.ShowStatus(ServerStatusCode.LOGIN_WARN_ZHANG_HAO_MI_MA_FEI_FA))
				return;

		UIRootMgr.Instance.IsLoading = true;

		// The reply handler is registered just before sending and removed in S2C_PassportLogin, so
		// only one reply is handled per click.
		GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PassportLogin, S2C_PassportLogin);
		GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PassportLogin(mAccount, mPassword));
		TDebug.LogFormat("C2S_PassportLogin=={0}", mAccount);
		//生成通行证token向游戏服验证登陆
	}

	void S2C_PassportLogin(BinaryReader ios)
	{
		UIRootMgr.Instance.IsLoading = false;
		GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PassportLogin, null);
		NetPacket.S2C_PassportLogin msg = MessageBridge.Instance.S2C_PassportLogin(ios);

		// The Windows editor skips the HTTP identity check and does the same saving steps as
		// openServerAction, inline.
		if(PlatformUtils.PlatformTy == PlatformType.WindowsEditor)
		{
			SaveAccountAndPassowrd();
			PassportToken = msg.Token;

			TDebug.Log("登录成功，已获取通行证token");

			PlayerPrefs.Save();

			if (mAccount == "gm_tester_001" && mPassword.ToString().StartsWith("GM_PASSWORD_PREFIX"))
			{
				GameClient.AppMode = AppModeType.FullDebug;
				GameClient.Instance.SetAppMode(false);
			}

			PlayerPrefsBridge.Instance.PlayerPassportAccount = mAccount;
			PlayerPrefsBridge.Instance.PassPortId = msg.PassportId;

			OpenServerList();
		}
		else
		{
			CheckIdentify(msg);
		}
	}

	/// <summary>
	/// The success path needs an empty wwwErr and an errCode of 0 or less. The body is then mapped
	/// to CheckIdentifyData. If an identity exists, Pid is stored, the signature is refreshed when
	/// Pid is non-empty, and the server list opens. If not, Window_Identify receives
	/// openServerAction to run after verification. Mapping errors are shown as a message.
	/// </summary>
	void CheckIdentify(NetPacket.S2C_PassportLogin msg)
	{
		Action<object> httpData = (object httpsData) =>
		{
			HttpsOutData data = (HttpsOutData)httpsData;

			UIRootMgr.Instance.IsLoading = false;
			if(string.IsNullOrEmpty(data.wwwErr))
			{
				if (int.Parse(data.Hashtable["errCode"].ToString()) > 0)
					UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk(data.Hashtable["errMsg"].ToString(),Color.black);
				else
				{
					// Deferred so that the credentials and token are saved only after the identity
					// check has passed.
					Action openServerAction = () =>
					{
						SaveAccountAndPassowrd();
						PassportToken = msg.Token;

						TDebug.Log("登录成功，已获取通行证token");

						PlayerPrefs.Save();

						if (mAccount == "gm_tester_001" && mPassword.ToString().StartsWith("GM_PASSWORD_PREFIX"))
						{
							GameClient.AppMode = AppModeType.FullDebug;
							GameClient.Instance.SetAppMode(false);
						}

						PlayerPrefsBridge.Instance.PlayerPassportAccount = mAccount;
						PlayerPrefsBridge.Instance.PassPortId = msg.PassportId;

						OpenServerList();
					};
					try
					{
						var res = (JsonData)data.Hashtable["body"];
						CheckIdentifyData identify = JsonMapper.ToObject<CheckIdentifyData>(res.ToJson());
						if(identify.existIdentity)
						{
							GameLauncher.Pid = identify.pid;
							if (!GameLauncher.Pid.Equals(string.Empty))
							{
								GameLauncher.FreshSig(identify.pid);
							}
							openServerAction();//认证完成登陆游戏
						}
						else
						{
							UIRootMgr.Instance.OpenWindow<Window_Identify>(WinName.Window_Identify, CloseUIEvent.None).OpenWindow(identify, mAccount, mIsRegisterLogin,openServerAction);
						}
					}
					catch(Exception e)
					{
						UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk(e.Message,Color.black);
					}
				}
			}
			else
			{
				UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk(data.wwwErr,Color.black);
			}
		};
		// Loading stays on until the HTTP callback turns it off.
		UIRootMgr.Instance.IsLoading = true;
		LoadDataFromHTTP.Instance.CheckIdentify("YOUR_AUTH_APP_ID","YOUR_AUTH_APP_KEY",mAccount,httpData);
	}

	void SaveAccountAndPassowrd()
	{
		//通行证账号和密码Save
		PassportAccount = mAccount;
		PassportPassword = mPassword;
	}

	//server call back
	public void S2C_LoginFormPassport(BinaryReader ios)
	{
		CurNeedWaitNum = -1;

		// The queue dialog is recognised by the CurShowKey tag set in S2C_SnapshotLoginWait, so
		// only that dialog is closed.
		if (UIRootMgr.Instance.MessageBox.CurShowKey== "排队中")
		{
			UIRootMgr.Instance.MessageBox.CloseWindow();
		}

		UIRootMgr.Instance.IsLoading = false;
		NetPacket.S2C_LoginFormPassport msg = MessageBridge.Instance.S2C_LoginFormPassport(ios);

		GameClient.Instance.RegisterNetCodeHandler(NetCode_S.LoginFormPassport, null);

		if (mAccount == "gm_tester_001" && mPassword.ToString().StartsWith("GM_PASSWORD_PREFIX"))
		{
			GameClient.AppMode = AppModeType.FullDebug;
			GameClient.Instance.SetAppMode(false);
		}

		//切换到玩家区服信息设置玩家页
		if (mFatherWindow != null)
			mFatherWindow.TurnToBlind();

		Window_ChooseServer chooseServer = UIRootMgr.Instance.GetOpenWindow<Window_ChooseServer>(WinName.Window_ChooseServer);
		if (chooseServer != null)
			chooseServer.CloseWindow();

		GameClient.Instance.RegisterNetCodeHandler(NetCode_S.SnapshotLoginWait, null);
	}

	public void S2C_SnapshotLoginWait(BinaryReader ios)
	{
		UIRootMgr.Instance.IsLoading = false;
		NetPacket.S2C_SnapshotLoginWait msg = MessageBridge.Instance.S2C_SnapshotLoginWait(ios);

		// Giving up resets the counter, stops listening for queue packets and logs out through the
		// SDK.
		Action giveUp = () =>
		{
			CurNeedWaitNum = -1;
			TDebug.Log("放弃排队");
			GameClient.Instance.RegisterNetCodeHandler(NetCode_S.SnapshotLoginWait, null);
			GameSDKBridge.Instance.SDKLogout(true);
		};

		// The first packet takes the server's WaitNum; later packets only count down, ignoring the
		// new WaitNum. For example, WaitNum 5 shows 5, then 4, 3, 2, 1. At 1 the count drops to 0
		// and is clamped back to 1, and a WaitNum of 0 also shows as 1.
		if (CurNeedWaitNum > 0)
		{
			CurNeedWaitNum -= 1;
		}
		else
		{
			CurNeedWaitNum = msg.WaitNum;
		}

		if (CurNeedWaitNum < 1)
		{
			CurNeedWaitNum= 1;
		}

		UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk(giveUp, LobbyDialogue.GetDescStr("desc_login_wait", CurNeedWaitNum.ToString()),Color.black, "放弃");
		// Tags the dialog so that the login replies can find it and close it.
		UIRootMgr.Instance.MessageBox.CurShowKey = "排队中";
	}
	public void S2C_Login(BinaryReader ios)
	{
		// When an identity pid was set during CheckIdentify, reports it over HTTP with an empty
		// callback.
		if (!GameLauncher.Pid.Equals(string.Empty))
		{
			LoadDataFromHTTP.Instance.IdentifyPost("YOUR_AUTH_APP_ID","YOUR_AUTH_APP_KEY",true,GameLauncher.Pid,GameLauncher.Sig,(o)=>{});
		}

		TDebug.Log(UIRootMgr.Instance.MessageBox.CurShowKey);
		CurNeedWaitNum = -1;

		if (UIRootMgr.Instance.MessageBox.CurShowKey == "排队中")
		{
			UIRootMgr.Instance.MessageBox.CloseWindow();
		}

		Window_ChooseServer chooseServer = UIRootMgr.Instance.GetOpenWindow<Window_ChooseServer>(WinName.Window_ChooseServer);
		if (chooseServer != null)
			chooseServer.CloseWindow();

		GameClient.Instance.RegisterNetCodeHandler(NetCode_S.Login, null);
		GameClient.Instance.RegisterNetCodeHandler(NetCode_S.LoginFormPassport, null);

		UIRootMgr.Instance.IsLoading = false;
		NetPacket.S2C_Login msg = MessageBridge.Instance.S2C_Login(ios);

		if (mAccount == "gm_tester_001" && mPassword.ToString().StartsWith("GM_PASSWORD_PREFIX"))
		{
			GameClient.AppMode = AppModeType.FullDebug;
			GameClient.Instance.SetAppMode(false);
		}

		// An empty player list opens role creation; otherwise role selection receives the list.
		// Both close all other windows.
		if (0 == msg.PlayerList.Length)
		{	//没角色进入创建界面
			UIRootMgr.Instance.OpenWindow<Window_CreateRole>(WinName.Window_CreateRole, CloseUIEvent.CloseAll).OpenWindow(CreatRoleEnum.CreatRole);
		}
		else
		{	//有角色进入选角界面
			UIRootMgr.Instance.OpenWindow<Window_ChooseRole>(WinName.Window_ChooseRole, CloseUIEvent.CloseAll).OpenWindow(msg.PlayerList);
		}

		mCurServer = ServerInfo.GetCurServer();
		if (mCurServer != null)
			PlayerPrefsBridge.Instance.CurServerId = mCurServer.ServerId;

		PlayerPrefsBridge.Instance.PlayerPassportAccount = mAccount;
	}

	#endregion

	public void OpenServerList()
	{
		List<ServerArea> datas = ServerAreaInfo.ServerList;
		// Shows the full server list as NewLogin, with this panel as the callback target for the
		// pick.
		UIRootMgr.Instance.OpenWindow<Window_ChooseServer>(WinName.Window_ChooseServer, CloseUIEvent.None).OpenWindow(datas, this, ServerListType.NewLogin);
	}

	public void ChooseServer(int serverId)
	{
		ServerInfo.SetCurServer(serverId);
		SetCurServer(true);
	}

	/// <summary>
	/// isChange does not affect this method. For status 2, 3 or 0 a warning is shown, and the
	/// switch is skipped whenever ShowStatus returns true.
	/// </summary>
	void SetCurServer(bool isChange)
	{
		mCurServer = ServerInfo.GetCurServer();
		if(mCurServer.Status == 2)
		{
			if (UIRootMgr.Instance.MessageBox.ShowStatus(LobbyDialogue.GetDescStr("desc_warn_server_full"), null))
				return;
		}

		if(mCurServer.Status == 3)
		{
			if (UIRootMgr.Instance.MessageBox.ShowStatus(LobbyDialogue.GetDescStr("desc_warn_server_maintenance"), null))
				return;
		}

		if(mCurServer.Status == 0)
		{
			if (UIRootMgr.Instance.MessageBox.ShowStatus(LobbyDialogue.GetDescStr("desc_warn_server_notopen"), null))
				return;
		}
		SwitchServerAndLogin();
	}

	public void SwitchServerAndLogin()
	{
		// Uses the token saved in PlayerPrefs by the passport login reply.
		string token = PassportToken; 
		UIRootMgr.Instance.IsLoading = true;
		// All three handlers are registered before the switch so that whichever reply the new
		// server sends is caught. The token packet goes to SwitchServer, which sends it.
		GameClient.Instance.RegisterNetCodeHandler(NetCode_S.LoginFormPassport, S2C_LoginFormPassport);
		GameClient.Instance.RegisterNetCodeHandler(NetCode_S.Login, S2C_Login);
		GameClient.Instance.RegisterNetCodeHandler(NetCode_S.SnapshotLoginWait, S2C_SnapshotLoginWait);
		IPacket sendMsg = MessageBridge.Instance.C2S_LoginFormPassport(token, false);
		GameClient.Instance.SwitchServer(sendMsg, null);
	}

	void Update()
	{
		// Lowercases any non-empty account text every frame.
		if (mViewObj != null && mViewObj.AccountInput.text != string.Empty)
		{
			mViewObj.AccountInput.text = mViewObj.AccountInput.text.ToLower();
		}
	}
}
