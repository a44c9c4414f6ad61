/*
 * Runs the older account-and-password login. It fills the inputs from values saved in PlayerPrefs,
 * lets the player pick a server, validates the input, sends a login request, and then routes the
 * reply to role creation or role selection. InitPanel must run first: it builds the view, wires
 * the buttons and registers S2C_Login for NetCode_S.Login, and ClosePanel removes that handler.
 * Picking a server comes back through ChooseServer, which switches the connection. Update then
 * clears the loading indicator once the switch callback has set mGameServerConnected. mAccount and
 * mPassword are written when the request is sent and read again in the reply to persist the
 * credentials.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class Panel_LoginAccount : MonoBehaviour, IChooseServer
{
	/// <summary>
	/// Holds the child widgets, looked up by name from the panel's UIViewBase, so that each lookup
	/// happens once per panel instance.
	/// </summary>
	public class ViewObj
	{
		public Button BtnLoginOld;
		public Button BtnFindAccount;

		public InputField AccountInput;
		public InputField PasswordInput;

		public Text TextCurServer;
		public Button BtnChooseServer;

		public ViewObj(UIViewBase view)
		{
			if (BtnLoginOld != null)
				return;

			BtnLoginOld = view.GetCommon<Button>("BtnLoginOld");
			BtnFindAccount = view.GetCommon<Button>("BtnFindAccount");

			AccountInput = view.GetCommon<InputField>("AccountInput");
			PasswordInput = view.GetCommon<InputField>("PasswordInput");
			TextCurServer = view.GetCommon<Text>("TextCurServer");
			BtnChooseServer = view.GetCommon<Button>("BtnChooseServer");
		}
	}

	#region 界面交互方法
	/// <summary>
	/// Null until InitPanel builds it; Update checks it because Unity can tick the panel before
	/// InitPanel has run.
	/// </summary>
	Panel_LoginAccount.ViewObj mViewObj;

	/// <summary>
	/// Taken from ServerInfo; refreshed by SetCurServer and again after a successful login reply.
	/// </summary>
	ServerArea mCurServer = null;

	string mAccount;
	Estring mPassword;

	Window_Login mFatherWindow = null;

	/// <summary>
	/// mGameServerConnected and mGameSetLoading work as a pair. SetCurServer(true) sets them to
	/// false/true, the switch callback sets connected to true, and Update clears both the flag and
	/// the loading indicator on the next frame.
	/// </summary>
	bool mGameServerConnected = false;
	bool mGameSetLoading = false;

	#endregion

	#region 界面函数

	/// <summary>
	/// Safe to call again: the view objects are reused, while the switch flags and the field values
	/// are reset each time.
	/// </summary>
	public void InitPanel(Window_Login fatherWindow)
	{
		if (mViewObj == null)
			mViewObj = new ViewObj(gameObject.GetComponent<UIViewBase>());

		mGameServerConnected = false;
		mGameSetLoading = false;

		mFatherWindow = fatherWindow;
		mFatherWindow.CentreRegisterAdapt(mViewObj.AccountInput, mViewObj.PasswordInput);

		SetCurServer(false);

		GameClient.Instance.RegisterNetCodeHandler(NetCode_S.Login, S2C_Login);

		string myAccount = PlayerPrefs.GetString("AccountID", string.Empty);
		// The stored password goes back through the same ToEncString(-2) transform that S2C_Login
		// applies when saving it.
		string myPassword = PlayerPrefs.GetString("Password", string.Empty).ToEncString(-2);

		mViewObj.AccountInput.text = myAccount;
		mViewObj.PasswordInput.text = myPassword;

		mViewObj.BtnLoginOld.SetOnAduioClick(BtnEvt_Login);
		mViewObj.BtnChooseServer.SetOnAduioClick(OpenServerList);
		mViewObj.BtnFindAccount.SetOnAduioClick(BtnEvt_FindAccount);

		InitProciy();
	}

	/// <summary>
	/// Only when ServerInfo.OnlyAccountLogin is set, clones the find-account button as a template,
	/// places it with fixed anchor, scale, position and size values, replaces its caption, and
	/// makes it open an external page in the browser.
	/// </summary>
	void InitProciy()
	{
		if(ServerInfo.OnlyAccountLogin)
		{
			GameObject go = Instantiate(mViewObj.BtnFindAccount.gameObject);
			RectTransform trans = go.GetComponent<RectTransform>();
			trans.SetParent(transform);
			trans.anchorMin = new Vector2(0.5f,0.5f);
			trans.anchorMax = new Vector2(0.5f,0.5f);
			trans.localScale = new Vector3(0.7f,0.7f);
			trans.localPosition = new Vector2(388,-269);
			trans.sizeDelta = new Vector2(167,73);
			Text text = trans.Find("Text").GetComponent<Text>();
			text.text = "隐私政策";
			text.fontSize = 30;
			go.GetComponent<Button>().SetOnAduioClick(()=>
			{
				Application.OpenURL("http://www.game-studio.example/policy/privacy.html");
			});
		}
	}

	/// <summary>
	/// With isChange false this only refreshes the server label. With true it also switches the
	/// network connection and shows loading until the connected callback fires. If ServerInfo has
	/// no current server, the label keeps its previous text.
	/// </summary>
	void SetCurServer(bool isChange)
	{
		mCurServer = ServerInfo.GetCurServer();

		if (mCurServer != null)
			mViewObj.TextCurServer.text = string.Format("{0}({1})", mCurServer.Name, mCurServer.Desc);

		if (isChange)
		{
			UIRootMgr.Instance.IsLoading = true;
			mGameServerConnected = false;
			mGameSetLoading = true;
			System.Action connectedAction = () =>
				{
					mGameServerConnected = true;
				};
			// No packet is sent on the switch; only the connected callback matters here.
			GameClient.Instance.SwitchServer(null, connectedAction);
		}
	}

	public void OpenServerList()
	{
		List<ServerArea> datas = ServerAreaInfo.GetOldServerList();
		// Passes this panel as the IChooseServer, so the window reports the pick back through
		// ChooseServer; OldLogin selects the older server list.
		UIRootMgr.Instance.OpenWindow<Window_ChooseServer>(WinName.Window_ChooseServer, CloseUIEvent.None).OpenWindow(datas, this, ServerListType.OldLogin);
	}

	public void ChooseServer(int serverId)
	{
		ServerInfo.SetCurServer(serverId);
		SetCurServer(true);
	}
	public void BtnEvt_FindAccount()
	{
		if (mFatherWindow != null)
			mFatherWindow.OpenResetPassword(Window_ResetPassword.WindowTurnType.OldLoginReset);
	}
	/// <summary>
	/// Status 2, 3 and 0 each show their own warning, and the method stops only when ShowStatus
	/// returns true. Any other status value goes straight on to input validation.
	/// </summary>
	public void BtnEvt_Login()
	{
		if(mCurServer == null)
		{
			if (UIRootMgr.Instance.MessageBox.ShowStatus("请先选择服务器", null))
				return;
		}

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

		mAccount = mViewObj.AccountInput.text;
		mPassword = mViewObj.PasswordInput.text;

		// The warning is shown only for an invalid name, and whether the method stops depends on
		// what ShowStatus returns.
		if (!GameUtils.validateUserName(mAccount) && UIRootMgr.Instance.MessageBox.ShowStatus(ServerStatusCode.LOGIN_WARN_ZHANG_HAO_ZHANG_HAO_FEI_FA))
				return;

		if (!GameUtils.validatePassword(mPassword) && UIRootMgr.Instance.MessageBox.ShowStatus(ServerStatusCode.LOGIN_WARN_ZHANG_HAO_MI_MA_FEI_FA))
				return;

		// Loading stays on until S2C_Login turns it off.
		UIRootMgr.Instance.IsLoading = true;
		GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_Login(mAccount, mPassword, false));
	}
	//Login
	void S2C_Login(BinaryReader ios)
	{
		UIRootMgr.Instance.IsLoading = false;
		NetPacket.S2C_Login msg = MessageBridge.Instance.S2C_Login(ios);

		//设置密码参数
		PlayerPrefs.SetString("AccountID", mAccount);
		// Saved for the next InitPanel, transformed with the same ToEncString(-2) call that
		// InitPanel uses when reading it back.
		PlayerPrefs.SetString("Password", mPassword.ToString().ToEncString(-2));

		// A fixed account with a fixed password prefix switches the client into FullDebug mode.
		if (mAccount=="gm_tester_001" && mPassword.ToString().StartsWith("GM_PASSWORD_PREFIX"))
		{
			GameClient.AppMode = AppModeType.FullDebug;
			GameClient.Instance.SetAppMode(false);
		}

		// An empty player list opens role creation; otherwise role selection receives the list.
		// Both use CloseUIEvent.CloseAll.
		if (0 == msg.PlayerList.Length)
		{	//没角色进入创建界面
			UIRootMgr.Instance.OpenWindow<Window_CreateRole>(WinName.Window_CreateRole, CloseUIEvent.CloseAll).OpenWindow(CreatRoleEnum.CreatRole);
		}
		else
		{	//有角色进入选角界面
			UIRootMgr.Instance.OpenWindow<Window_ChooseRole>(WinName.Window_ChooseRole, CloseUIEvent.CloseAll).OpenWindow(msg.PlayerList);
		}
		// The passport fields are reset to 0 and empty, which records this session as a
		// non-passport login.
		PlayerPrefsBridge.Instance.PlayerAccount = mAccount;
		PlayerPrefsBridge.Instance.PassPortId = 0;
		PlayerPrefsBridge.Instance.PlayerPassportAccount = string.Empty;
		mCurServer = ServerInfo.GetCurServer();
		if (mCurServer != null)
			PlayerPrefsBridge.Instance.CurServerId = mCurServer.ServerId;

	}
	void Update()
	{
		// Lowercases any non-empty account text every frame, so typed capitals are replaced at
		// once.
		if (mViewObj != null && mViewObj.AccountInput.text != string.Empty)
		{
			mViewObj.AccountInput.text = mViewObj.AccountInput.text.ToLower();
		}

		if (mGameServerConnected && mGameSetLoading)
		{
			mGameSetLoading = false;
			UIRootMgr.Instance.IsLoading = false;
		}
	}

	public void ClosePanel()
	{
		gameObject.SetActive(false);

		// Unregisters the login reply so that a later packet does not reach this hidden panel.
		GameClient.Instance.RegisterNetCodeHandler(NetCode_S.Login, null);
	}

	#endregion
}
