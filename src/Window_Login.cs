/*
 * Runs the login window. OpenWindow caches the named UI parts in a ViewObj, and DifferAccount then
 * picks a flow by platform and server settings. One flow goes straight to account login on the
 * first old server. The other shows two tabs: old-server account login and passport login.
 * Passport login connects, may first check identity over HTTP, sends the saved token and opens the
 * server list once verified. Network callbacks only set flags, which Update polls to clear the
 * global loading indicator. Sub-panels are added as components and given this window through
 * InitPanel so they can call the Turn* methods back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
#pragma warning disable 108 // 有意隐藏继承的成员
#pragma warning disable 114 // 有意隐藏继承的成员


public class Window_Login: WindowBase
{
	/// <summary>
	/// Created once in OpenWindow and reused afterwards; every other method dereferences it, so
	/// OpenWindow has to run before DifferAccount or any Turn* call.
	/// </summary>
	private ViewObj mViewObj;


	/// <summary>
	/// OldLogin and NewLogin double as indexes into TextBtnList, so their values must follow the
	/// order the buttons are added there. None (-1) matches no button and means no tab is current,
	/// which keeps SelectTab from skipping its first call.
	/// </summary>
	public enum ChildTab : sbyte
	{
		None = -1,
		OldLogin = 0,
		NewLogin = 1,
	}

	public class ViewObj
	{
		public Text TextVersion;
		public Button NoticeBtn;

		//选服登陆：
		public Transform RootCentre; //中心区域的显示隐藏
		public TextButton BtnLoginOld;
		public TextButton BtnLoginNew;
		public GameObject ChooseServerOld;
		public GameObject Part_ItemOldServer;
		public GameObject LoginAccount;
		public GameObject LoginPassport;
		public GameObject BlindAccount;
		public Transform RegisterPanel;
		public GameObject LoginDiffer;

		public GameObject RootTop;
		public GameObject VertifyLoading;          //等待验证通行证loading

		public List<TextButton> TextBtnList;


		public ViewObj(UIViewBase view)
		{
			if (TextVersion != null) return;

			TextVersion = view.GetCommon<Text>("TextVersion");
			NoticeBtn = view.GetCommon<Button>("NoticeBtn");
			RootCentre = view.GetCommon<Transform>("RootCentre");
			BtnLoginOld = view.GetCommon<TextButton>("BtnLoginOld");
			BtnLoginNew = view.GetCommon<TextButton>("BtnLoginNew");
			ChooseServerOld = view.GetCommon<GameObject>("ChooseServerOld");
			Part_ItemOldServer = view.GetCommon<GameObject>("Part_ItemOldServer");
			LoginAccount = view.GetCommon<GameObject>("LoginAccount");
			LoginPassport = view.GetCommon<GameObject>("LoginPassport");
			BlindAccount = view.GetCommon<GameObject>("BlindAccount");
			RegisterPanel = view.GetCommon<Transform>("RegisterPanel");
			LoginDiffer = view.GetCommon<GameObject>("LoginDiffer");
			RootTop = view.GetCommon<GameObject>("RootTop");
			VertifyLoading = view.GetCommon<GameObject>("VertifyLoading");

			// Old button first, new button second, matching ChildTab values 0 and 1 used as
			// indexes by SelectTabBtn.
			TextBtnList = new List<TextButton>();
			TextBtnList.Add(BtnLoginOld);
			TextBtnList.Add(BtnLoginNew);
		}

		/// <summary>
		/// The button whose index equals the tab turns gold (254/199/69), grows to 291x104 and is
		/// disabled so it can't be clicked again. The others go white, 243x91 and enabled. Passing
		/// None leaves every button in the unselected look.
		/// </summary>
		public void SelectTabBtn(ChildTab child)
		{
			if (TextBtnList == null) return;

			int tabCount = TextBtnList.Count;
			for (int i = 0; i < tabCount; i++)
			{
				if (child == (ChildTab)i)
				{
					TextBtnList[i].TextBtn.color = new Color(254 / 255f, 199 / 255f, 69 / 255f);
					TextBtnList[i].GetComponent<RectTransform>().sizeDelta = new Vector3(291, 104);
					TextBtnList[i].enabled = false;
				}
				else
				{
					TextBtnList[i].TextBtn.color = Color.white;
					TextBtnList[i].GetComponent<RectTransform>().sizeDelta = new Vector3(243, 91);
					TextBtnList[i].enabled = true;
				}

			}
		}
	}

	public class AccountListView
	{
		public GameObject Part_ItemAccountFind;
		public Transform RootItem;
		public GameObject ScrollView;
		public Button BtnClose;

		public AccountListView(UIViewBase view)
		{
			Part_ItemAccountFind = view.GetCommon<GameObject>("Part_ItemAccountFind");
			RootItem = view.GetCommon<Transform>("RootItem");
			ScrollView = view.GetCommon<GameObject>("ScrollView");
			BtnClose = view.GetCommon<Button>("BtnClose");
		}
	}

    /// <summary>
    /// One row of the old-server list, cloned from Part_ItemOldServer by TurnOldServer. Init
    /// returns early once View is set, so a reused row isn't looked up again.
    /// </summary>
    public class ServerObj : SmallViewObj
    {
        public Text TextServer;
        public Button BtnChoose;
        public GameObject Mark;

        public override void Init(UIViewBase view)
        {
            if (View != null) return;

            base.Init(view);
            this.TextServer = view.GetCommon<Text>("TextServer");
            this.BtnChoose = view.GetCommon<Button>("BtnChoose");
            this.Mark = view.GetCommon<GameObject>("Mark");
        }
    }

    /// <summary>
    /// Account row with the same one-time Init guard as ServerObj; InitItem only writes the account
    /// text.
    /// </summary>
    public class AccountObj : SmallViewObj
    {
        public RectTransform Line;
        public Text TextAccount;

        public override void Init(UIViewBase view)
        {
            if (View != null) return;

            base.Init(view);
            Line = view.GetCommon<RectTransform>("Line");
            TextAccount = view.GetCommon<Text>("TextAccount");
        }

        public void InitItem(string account)
        {
            TextAccount.text = account;
        }
    }

	/// <summary>
	/// The view lookup must happen before OpenWin and Init, because Init immediately writes to
	/// TextVersion and NoticeBtn.
	/// </summary>
	public void OpenWindow()
	{

		if (null == this.mViewObj)
		{
			this.mViewObj = new ViewObj(mViewBase);
		}

        OpenWin();

		Init();
	}

	List<ServerObj> mOldServerList;
	private void Init()
	{
        List<ServerArea> serverList = ServerAreaInfo.ServerList;
		// -1 is the default when no server id was ever saved.
		int serverId = PlayerPrefs.GetInt("CurSeverAreaId", -1);
		// The cached flag is true only for a non-negative id not above the server count. For
		// example, with 5 servers, -1 or 6 give false and 3 gives true. TurnOldServer reads this
		// flag to decide whether to show the current-server mark.
		ServerInfo.IsCachedServer = serverId > ServerInfo.ServerList.Count || serverId < 0 ? false : true;
        mCurServer = ServerInfo.GetCurServer();

        UIExtend.SetOnAduioClick(mViewObj.NoticeBtn, BtnEvt_Notice);
		mViewObj.TextVersion.text = string.Format("游戏版本:{0}",ServerInfo.GetVersionString());

		// The notice window opens by itself when ServerInfo asks for it; otherwise it opens only
		// from NoticeBtn.
		if (ServerInfo.NeedOpenNotice())
			BtnEvt_Notice();
    }

	private ChildTab mCurTab;
	public Panel_LoginPassport mLoginNew;
	private Panel_Register mRegisterPanel;
	private Panel_BlindAccount mBlindAccount;
	private ServerArea mCurServer;
	private AccountListView mAccountListView;
	private List<AccountObj> mAccontList;

    /// <summary>
    /// Each pair works together. Connected is set by a network callback, and SetLoading records
    /// that this window raised the loading indicator. Update clears the indicator only when both
    /// are true.
    /// </summary>
    bool mPasspotConnected = false;
    bool mPasspotSetLoading = false;

    bool mGameServerConnected = false;
    bool mGameSetLoading = false;

   	string mToken = string.Empty;

	/// <summary>
	/// Passed to ConnectPassport as the success callback; it clears itself after firing.
	/// </summary>
	Action onConnectPassport;

	/// <summary>
	/// Polls once per frame instead of clearing loading inside the callbacks. After clearing it,
	/// SetLoading is reset so the indicator isn't cleared twice.
	/// </summary>
	void Update()
	{
		if (mPasspotConnected && mPasspotSetLoading)
		{
			mPasspotSetLoading = false;
			UIRootMgr.Instance.IsLoading = false;
		}

        if (mGameServerConnected && mGameSetLoading)
        {
            mGameSetLoading = false;
            UIRootMgr.Instance.IsLoading = false;
        }
	}


	IEnumerator mVerifyIEnum;
	/// <summary>
	/// Entry point that decides the login flow. Resetting mCurTab to None lets the SelectTab calls
	/// below run even for the tab that was last shown.
	/// </summary>
	public void DifferAccount()
	{
		CanvasGroup cg = mViewObj.LoginDiffer.GetComponent<CanvasGroup>();
		mCurTab = ChildTab.None;

        mPasspotConnected = false;
        mPasspotSetLoading = false;

        mGameSetLoading = false;

		// On iOS the tab bar is always hidden through its CanvasGroup. With OnlyAccountLogin, the
		// first old server is chosen automatically; if there is none, nothing further happens.
		if (PlatformUtils.PlatformTy == PlatformType.iOS)
		{
			if (ServerInfo.OnlyAccountLogin)
			{
				cg.alpha = 0;
				cg.blocksRaycasts = false;
				cg.interactable = false;

				List <ServerArea> oldServerList = ServerAreaInfo.GetOldServerList();
				if (oldServerList.Count > 0 )
				{
					ChooseOldServer(oldServerList[0].Idx);
				}
			}
			else
			{
				cg.alpha = 0;
				cg.blocksRaycasts = false;
				cg.interactable = false;

				onConnectPassport = null;
                TurnNewLogin();
                

                mToken = Panel_LoginPassport.PassportToken;
                // A stored token skips the plain connect. Verify handler registration and the
                // token packet go out with the connection, and VertifyLoading covers the wait.
                // Without a token, only a connection is made, with the loading indicator raised.
                if (mToken != string.Empty)
                {
                    mViewObj.VertifyLoading.SetActive(true);
                    ConnectPassportWithDel();
                }
                else
                {
                    onConnectPassport = () =>
                    {
                        TDebug.Log("ConnectPassportScuess!!");
                        mPasspotConnected = true;
                        onConnectPassport = null;
                    };


                    UIRootMgr.Instance.IsLoading = true;
                    mPasspotSetLoading = true;

                    GameClient.Instance.ConnectPassport(null, onConnectPassport);
                }

			}

		}
		else if ((PlatformUtils.PlatformTy == PlatformType.Android) || (PlatformUtils.PlatformTy == PlatformType.None))
		{
			if (ServerInfo.OnlyAccountLogin)
			{
				cg.alpha = 0;
				cg.blocksRaycasts = false;
				cg.interactable = false;

				List<ServerArea> oldServerList = ServerAreaInfo.GetOldServerList();
				if (oldServerList.Count > 0)
				{
					ChooseOldServer(oldServerList[0].Idx);
				}
			}
			else
			{
				cg.alpha = 1;
				cg.blocksRaycasts = true;
				cg.interactable = true;
				mViewObj.LoginDiffer.SetActive(true);
				
                // Both tab buttons get click handlers here, and the old tab is drawn as selected
                // before the SelectTab below picks the real tab.
                mViewObj.SelectTabBtn(ChildTab.OldLogin);
                UIExtend.SetOnAduioClick(mViewObj.BtnLoginOld, () => SelectTab(ChildTab.OldLogin));
                UIExtend.SetOnAduioClick(mViewObj.BtnLoginNew, () => SelectTab(ChildTab.NewLogin));
				onConnectPassport = null;

				mToken = Panel_LoginPassport.PassportToken;
				// Order of choice: a token plus an account runs the identity check first. A token
				// without an account verifies directly, with SelectTab told not to open a second
				// passport connection. An account without a token opens the passport tab. A saved
				// AccountID opens the old-login tab. Anything else falls back to the passport tab.
				if (mToken != string.Empty)
				{
                    if (!Panel_LoginPassport.PassportAccount.Equals(string.Empty))
                    {
                        CheckIdentify(Panel_LoginPassport.PassportAccount);
                    }
                    else
                    {
                        mViewObj.VertifyLoading.SetActive(true);
                        ConnectPassportWithDel();

                        SelectTab(ChildTab.NewLogin, false);
                    }

				}
				else
				if (Panel_LoginPassport.PassportAccount != string.Empty)
				{
					SelectTab(ChildTab.NewLogin);
				}
				else
				if (PlayerPrefs.GetString("AccountID",string.Empty) != string.Empty)
				{
					SelectTab(ChildTab.OldLogin);

				}
				else
				{
					SelectTab(ChildTab.NewLogin);
				}
			}


		}
	}

    /// <summary>
    /// Raises loading and asks the HTTP service about the account's identity. The callback lowers
    /// loading, shows wwwErr or errMsg (errCode above 0) on failure, and otherwise parses body into
    /// CheckIdentifyData.
    /// </summary>
    void CheckIdentify(string account)
    {
        Action<object> callBack = (httpsData) =>
        {
            HttpsOutData httpsOutData = (HttpsOutData)httpsData;

            UIRootMgr.Instance.IsLoading = false;

            if (string.IsNullOrEmpty(httpsOutData.wwwErr))
            {
                if (int.Parse(httpsOutData.Hashtable["errCode"].ToString()) > 0)
                {
                    UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk( httpsOutData.Hashtable["errMsg"].ToString() , Color.black);
                }
                else
                {
                    // Continuation that starts token verification. It runs right away when an
                    // identity exists, or later from Window_Identify after the player fills it in.
                    Action loginPassport = () => 
                    {
                        mViewObj.VertifyLoading.SetActive(true);
                        ConnectPassportWithDel();

                        SelectTab(ChildTab.NewLogin, false);
                    };

                    try
                    {
                        LitJson.JsonData jsonData = (LitJson.JsonData)httpsOutData.Hashtable["body"];
                        CheckIdentifyData data = LitJson.JsonMapper.ToObject<CheckIdentifyData>(jsonData.ToJson());
                        if (data.existIdentity)
                        {
                            // The pid is stored even when empty, but the signature is refreshed
                            // only for a non-empty pid.
                            GameLauncher.Pid = data.pid;
                            if (!GameLauncher.Pid.Equals(string.Empty))
                            {
                                GameLauncher.FreshSig(data.pid);
                            }


                            loginPassport();
                        }
                        else
                        {
                            UIRootMgr.Instance.OpenWindow<Window_Identify>(WinName.Window_Identify, CloseUIEvent.None).OpenWindow(data, account, false, loginPassport);
                        }
                    }
                    catch (Exception ex)
                    {
                        UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk(ex.Message, Color.black);
                    }

                }

            }
            else
            {
                UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk( httpsOutData.wwwErr, Color.black);
            }
        };


        UIRootMgr.Instance.IsLoading = true;
        LoadDataFromHTTP.Instance.CheckIdentify("YOUR_APP_ID", "YOUR_APP_KEY", account, callBack);

    }

	/// <summary>
	/// The handler is registered before connecting so the verify reply can't arrive unhandled. No
	/// success callback is passed, so the passport flags and the global loading indicator are not
	/// touched here.
	/// </summary>
	void ConnectPassportWithDel()
	{
		//监听S2C_PassportVerity
		GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PassportVerity, S2C_PassportVerity);
		IPacket packet = MessageBridge.Instance.C2S_PassportVerity(mToken);
		//通行证连接成功后立即验证通行证Token
		GameClient.Instance.ConnectPassport(packet, null);
	}
	

	/// <summary>
	/// Repeated clicks on the current tab return early. needConnectPassport is false when the
	/// caller has already started a token-carrying connection.
	/// </summary>
	public void SelectTab(ChildTab childTab, bool needConnectPassport =true)
	{
		if (mCurTab != ChildTab.None && mCurTab == childTab) return;
		mViewObj.SelectTabBtn(childTab);

		if (childTab == ChildTab.OldLogin)
		{
			mCurTab = ChildTab.OldLogin;
			TurnOldServer();
		}
		else
		if (childTab == ChildTab.NewLogin)
		{
			mCurTab = ChildTab.NewLogin;


            if (needConnectPassport)
            {
                onConnectPassport = () =>
                {
                    TDebug.Log("ConnectPassportScuess!!");
                    mPasspotConnected = true;
                    onConnectPassport = null;
                };

                UIRootMgr.Instance.IsLoading = true;
                mPasspotSetLoading = true;
                GameClient.Instance.ConnectPassport(null, onConnectPassport);
            }


			TurnNewLogin();
		}

	}

	public void BtnEvt_Notice()
	{
        UIRootMgr.Instance.OpenWindow<Window_ServerNotice>(WinName.Window_ServerNotice, CloseUIEvent.None).OpenWindow();
	}


	//超时了 所以重新发一次
	void TimeOutSendPassportVerity()
	{
		//监听S2C_PassportVerity
		TDebug.LogFormat("C2S_PassportVerity: {0}", mToken);
		GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PassportVerity, S2C_PassportVerity);
		GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PassportVerity(mToken));
	}
	/// <summary>
	/// The handler unregisters itself so later replies don't re-enter. On success mLoginNew must
	/// already exist, which TurnNewLogin ensures on the token paths. On failure the saved token is
	/// cleared, so the next DifferAccount won't try it again.
	/// </summary>
	void S2C_PassportVerity(System.IO.BinaryReader ios)
	{
		this.mViewObj.VertifyLoading.SetActive(false);

		GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PassportVerity, null);
		NetPacket.S2C_PassportVerity packet = MessageBridge.Instance.S2C_PassportVerity(ios);
		TDebug.LogFormat("验证通行证token:{0}", packet.IsSuccess);
		if (packet.IsSuccess)
		{
			TDebug.Log("通行证验证成功");
			mLoginNew.OpenServerList();
        }
		else
		{
			Panel_LoginPassport.PassportToken = string.Empty;
			//同时会清除token 需要重新登录
			UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("通行证验证失败，请重新登录", Color.black);
		}

	}
	/// <summary>
	/// Shows the old-server picker. Only the first two old servers are listed; for example, 5 old
	/// servers show 2 rows and 1 shows 1.
	/// </summary>
	void TurnOldServer()
	{
		mViewObj.LoginDiffer.SetActive(true);
		mViewObj.BlindAccount.SetActive(false);
		mViewObj.ChooseServerOld.SetActive(true);
		mViewObj.LoginPassport.SetActive(false);
		mViewObj.LoginAccount.SetActive(false);
		mViewObj.RegisterPanel.gameObject.SetActive(false);


		if (mOldServerList == null)
		{
			mOldServerList = new List<ServerObj>();
		}

        List<ServerArea> serverList = ServerAreaInfo.GetOldServerList();
		int count = Mathf.Min(serverList.Count, 2);
		// The returned list replaces the field, so rows are reused across calls.
		mOldServerList = TAppUtility.Instance.AddViewInstantiate(mOldServerList, mViewObj.Part_ItemOldServer, mViewObj.ChooseServerOld.transform, count, true);
		for (int i = 0; i < count; i++)
        {
			mOldServerList[i].TextServer.text = string.Format("{0}({1})", serverList[i].Name, serverList[i].Desc);
            // Copied into a per-iteration local so each click handler captures its own server id
            // instead of the shared loop counter.
            int tempId = serverList[i].Idx;
			mOldServerList[i].Mark.SetActive(ServerInfo.IsCachedServer && tempId == mCurServer.Idx);
			UIExtend.SetOnAduioClick(mOldServerList[i].BtnChoose, () => ChooseOldServer(tempId));
        }
	}
	/// <summary>
	/// Hides the centre area and returns the passport panel, adding the component on first use;
	/// InitPanel runs on every call.
	/// </summary>
	public Panel_LoginPassport TurnPlatformLoginSuccess()
	{
		
		mViewObj.RootCentre.gameObject.SetActive(false);

		if (mLoginNew == null)
		{
			mLoginNew = UIExtend.CheckAddComponent<Panel_LoginPassport>(mViewObj.LoginPassport);
		}
		mLoginNew.InitPanel(this);

		return mLoginNew;
		
	}

	/// <summary>
	/// Hides the centre area while the SDK login result is awaited.
	/// </summary>
	public void WaitSDKLoginResult()
	{
		mViewObj.RootCentre.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows the passport login and hides account login and the old-server picker, then
	/// re-initialises the panel each time it is shown.
	/// </summary>
	public void TurnNewLogin()
	{
		mViewObj.LoginDiffer.SetActive(true);
		mViewObj.RootCentre.gameObject.SetActive(true);
		mViewObj.LoginAccount.SetActive(false);
		mViewObj.ChooseServerOld.SetActive(false);
		mViewObj.LoginPassport.SetActive(true);

		if (mLoginNew == null)
		{
			mLoginNew = UIExtend.CheckAddComponent<Panel_LoginPassport>(mViewObj.LoginPassport);
		}
		mLoginNew.InitPanel(this);
	}

	/// <summary>
	/// Register replaces the tab bar and passport panel. The component is looked up or added on
	/// each call.
	/// </summary>
	public void TurnToRegister()
	{
		mViewObj.LoginDiffer.SetActive(false);
		mViewObj.LoginPassport.SetActive(false);
		mViewObj.RegisterPanel.gameObject.SetActive(true);
		mRegisterPanel = UIExtend.CheckAddComponent<Panel_Register>(mViewObj.RegisterPanel.gameObject);
		mRegisterPanel.InitPanel(this);
	}

	/// <summary>
	/// Restores the passport view. With directLogin, passport login is triggered at once, for
	/// example right after a successful registration.
	/// </summary>
	public void CloseRegister(bool directLogin)
	{
		mViewObj.LoginDiffer.SetActive(true);
		mViewObj.LoginPassport.SetActive(true);
		mViewObj.RegisterPanel.gameObject.SetActive(false);
		mLoginNew.InitPanel(this);
		if (mLoginNew != null && directLogin)
		{
			//直接登陆
            mLoginNew.BtnEvt_PassportLogin( true);
		}
	}

	/// <summary>
	/// Saves the chosen server, raises loading and switches connection. The callback only sets
	/// mGameServerConnected, and Update clears loading on a later frame. The view moves to account
	/// login without waiting for the switch.
	/// </summary>
	void ChooseOldServer(int serverId)
	{
        mViewObj.LoginDiffer.SetActive(true);
        ServerInfo.SetCurServer(serverId);
        UIRootMgr.Instance.IsLoading = true;
        mGameServerConnected = false;
        mGameSetLoading = true;

        Action callback = () =>
        {
            mGameServerConnected = true;
        };

        GameClient.Instance.SwitchServer(null, callback);

		TurnToLoginOld();
	}

	/// <summary>
	/// Shows account login and hides the passport, bind and old-server parts; InitPanel runs every
	/// time.
	/// </summary>
	public void TurnToLoginOld()
	{
		mViewObj.LoginPassport.SetActive(false);
        mViewObj.LoginDiffer.SetActive(true);
        mViewObj.RootCentre.gameObject.SetActive(true);
        mViewObj.BlindAccount.SetActive(false);
        mViewObj.ChooseServerOld.SetActive(false);


        mViewObj.LoginAccount.SetActive(true);
        mViewObj.LoginAccount.CheckAddComponent<Panel_LoginAccount>().InitPanel(this);
		
		
    }

	/// <summary>
	/// The bind view hides the tab bar. Its panel component is added once and re-initialised on
	/// each call.
	/// </summary>
	public void TurnToBlind()
	{
		mViewObj.LoginDiffer.SetActive(false);
		mViewObj.LoginAccount.SetActive(false);
		mViewObj.RootCentre.gameObject.SetActive(true);
		mViewObj.LoginPassport.SetActive(false);
		mViewObj.BlindAccount.SetActive(true);
		if (mBlindAccount == null)
		{
			mBlindAccount = UIExtend.CheckAddComponent<Panel_BlindAccount>(mViewObj.BlindAccount);
		}
		mBlindAccount.InitPanel(this);
	}


	/// <summary>
	/// Hides the centre area before opening the reset-password window with the given turn type.
	/// </summary>
	public void OpenResetPassword(Window_ResetPassword.WindowTurnType type)
	{
		mViewObj.RootCentre.gameObject.SetActive(false);
        UIRootMgr.Instance.OpenWindow<Window_ResetPassword>(WinName.Window_ResetPassword, CloseUIEvent.None).OpenWindow(type);
    }


	/// <summary>
	/// Attaches a keyboard adapter to the centre area once and registers the given input fields
	/// with it.
	/// </summary>
	public void CentreRegisterAdapt(params InputField[] intputFields)
	{
		mViewObj.RootCentre.gameObject.CheckAddComponent<WindowAdaptMobileKeyBoard>().Register(mViewObj.RootCentre.gameObject, intputFields);
	}
}
