/*
 * Runs the platform login step: which login buttons show and what they do depend on the channel
 * group, and a click, or an automatic attempt, calls the SDK login. Init registers a handler for
 * the passport login reply. That handler stores the token and switches the open login window to
 * its server list. For the Mi group, the login button is bound only after privacy consent, which
 * is kept in PlayerPrefs. The static CanAutoLogin flag persists across window instances and
 * controls whether opening the window logs in by itself.
 */
using UnityEngine;
using System.IO;
using NetPacket;
using System;

public class Window_PlatformLogin : WindowBase
{
	/// <summary>
	/// 1 means consent was given; it reads 0 until then.
	/// </summary>
	public static int AgreePrivacy
	{
		get { return PlayerPrefs.GetInt("AgreePrivacyMi", 0); }
		set { PlayerPrefs.SetInt("AgreePrivacyMi", value); }
	}

	/// <summary>
	/// Cleared after an automatic login with a remembered type, so reopening does not repeat it;
	/// set back to true by every BtnEvt_Login.
	/// </summary>
	public static bool CanAutoLogin = true;

	#region ViewObj

	private ViewObj mViewObj;

	public class ViewObj
	{
		public GameObject VertifyLoading;

		public UnityEngine.UI.Button BtnLoginNormal;
		public UnityEngine.UI.Button BtnLoginQQ;
		public UnityEngine.UI.Button BtnLoginWX;

		public ViewObj(UIViewBase view)
		{
			if (VertifyLoading != null)
			{
				return;
			}
			VertifyLoading = view.GetCommon<GameObject>("VertifyLoading");
			BtnLoginNormal = view.GetCommon<UnityEngine.UI.Button>("BtnLoginNormal");
			BtnLoginQQ = view.GetCommon<UnityEngine.UI.Button>("BtnLoginQQ");
			BtnLoginWX = view.GetCommon<UnityEngine.UI.Button>("BtnLoginWX");
		}
	}

	#endregion

	string mAccount;
	string mPassword;

	public Window_PlatformLogin()
	{
	}

	public void OpenWindow()
	{
		if (mViewObj == null)
		{
			mViewObj = new ViewObj(mViewBase);
		}
		OpenWin();

		Init();
	}

	void Init()
	{
		mViewObj.VertifyLoading.SetActive(false);
		// The handler is removed when the reply arrives, so each open handles one reply.
		GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PassportLogin, S2C_PassportLogin);

		// Mi is shown here but left out of the next branch; its button is bound in the Mi block
		// below.
		mViewObj.BtnLoginNormal.gameObject.SetActive(AppSetting.ChannelGroup == ChannelGroupType.YiJie || AppSetting.ChannelGroup == ChannelGroupType.OPPO || AppSetting.ChannelGroup == ChannelGroupType.UC || AppSetting.ChannelGroup == ChannelGroupType.HuaWei || AppSetting.ChannelGroup == ChannelGroupType.Vivo || AppSetting.ChannelGroup == ChannelGroupType.Mi || AppSetting.ChannelGroup == ChannelGroupType.Qos);
		mViewObj.BtnLoginQQ.gameObject.SetActive(AppSetting.ChannelGroup == ChannelGroupType.YingYongBao);
		mViewObj.BtnLoginWX.gameObject.SetActive(AppSetting.ChannelGroup == ChannelGroupType.YingYongBao);
		if (AppSetting.ChannelGroup == ChannelGroupType.YiJie || AppSetting.ChannelGroup == ChannelGroupType.OPPO || AppSetting.ChannelGroup == ChannelGroupType.UC || AppSetting.ChannelGroup == ChannelGroupType.HuaWei || AppSetting.ChannelGroup == ChannelGroupType.Vivo || AppSetting.ChannelGroup == ChannelGroupType.Qos)
		{
			mViewObj.BtnLoginNormal.SetOnAduioClick(delegate () {
				BtnEvt_Login(string.Empty);
			});
			if (CanAutoLogin)
			{
				BtnEvt_Login(string.Empty);
			}
		}
		else if (AppSetting.ChannelGroup == ChannelGroupType.YingYongBao)
		{
			string type = PlayerPrefs.GetString("YingYongBaoLoginType", string.Empty);
			// Auto login here happens only once a type was saved by an earlier click, and it calls
			// FreshLoginRet instead of Login.
			if (CanAutoLogin && type.Length > 0)
			{
				GameSDKBridge.Instance.FreshLoginRet();
				CanAutoLogin = false;
			}

			mViewObj.BtnLoginQQ.SetOnAduioClick(delegate () {
				BtnEvt_Login("qq");
			});
			mViewObj.BtnLoginWX.SetOnAduioClick(delegate () {
				BtnEvt_Login("wx");
			});
		}
		if (AppSetting.ChannelGroup == ChannelGroupType.Mi)
		{
			if (AgreePrivacy == 1)
			{
				ChannelSDKActivityMi.Instance.RequestPremission();

				mViewObj.BtnLoginNormal.SetOnAduioClick(delegate () {
					BtnEvt_Login(string.Empty);
				});
				if (CanAutoLogin)
				{
					BtnEvt_Login(string.Empty);
				}
			}
			else
			{
				// Without stored consent the privacy window opens: agreeing saves consent and
				// binds the button but does not log in, and declining quits the app.
				Window_Privacy windowPrivacy = UIRootMgr.Instance.OpenWindow<Window_Privacy>(WinName.Window_Privacy, CloseUIEvent.None);
				windowPrivacy.OpenWindow(true);
				windowPrivacy.OnAgreePrivacy = delegate (bool isAgree)
				{
					if (isAgree)
					{
						AgreePrivacy = 1;
						ChannelSDKActivityMi.Instance.RequestPremission();

						mViewObj.BtnLoginNormal.SetOnAduioClick(delegate () {
							BtnEvt_Login(string.Empty);
						});
					}
					else
					{
						Application.Quit();
					}
				};
			}
		}
	}

	public void BtnEvt_Login(string loginType)
	{
		// For this channel and version, a package name containing either marker gets a message box
		// whose OK quits, and login is not started.
		if (AppSetting.ChannelGroup == ChannelGroupType.YiJie && AppSetting.Version.ToString().Equals("1.51"))
		{
			string packageName = JavaHelper.Instance.GetPackageName();
			if (packageName.Contains(".aligame") || packageName.Contains(".mi"))
			{
				UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk(delegate () {
					Application.Quit();
				}, "当前版本过低，请更新后使用新版本(v2.1)进入游戏", Color.black);
				return;
			}
		}
		if (AppSetting.ChannelGroup == ChannelGroupType.YingYongBao && loginType.Length > 0)
		{
			// The chosen type is saved so a later open can log in automatically; Save writes it to
			// disk at once.
			PlayerPrefs.SetString("YingYongBaoLoginType", loginType);
			PlayerPrefs.Save();
		}
		CanAutoLogin = true;
		// The loading state stays on until the reply handler clears it.
		UIRootMgr.Instance.IsLoading = true;
		GameSDKBridge.Instance.Login(loginType);
	}

	void S2C_PassportLogin(BinaryReader ios)
	{
		UIRootMgr.Instance.IsLoading = false;
		GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PassportLogin, null);
		var passportLogin = MessageBridge.Instance.S2C_PassportLogin(ios);

		Panel_LoginPassport.PassportToken = passportLogin.Token;
		if (AppSetting.ChannelGroup == ChannelGroupType.Mi)
		{
			// Adult equal to -1 shows a message and then logs out of the SDK, and this window
			// stays open.
			if (passportLogin.Adult == -1)
			{
				UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk(delegate () 
				{
					GameSDKBridge.Instance.SDKLogout(true); 
				}, "未成年用户无法进入游戏", Color.black);
			}
			else
			{
				// Hands off to the login window, which must already be open, then closes this
				// window.
				Window_Login windowLogin= UIRootMgr.Instance.GetOpenWindow<Window_Login>(WinName.Window_Login);
				Panel_LoginPassport panelLoginPassport = windowLogin.TurnPlatformLoginSuccess();
				panelLoginPassport.OpenServerList();
				CloseWindow();
			}
		}
		else
		{
			Window_Login windowLogin = UIRootMgr.Instance.GetOpenWindow<Window_Login>(WinName.Window_Login);
			Panel_LoginPassport panelLoginPassport = windowLogin.TurnPlatformLoginSuccess();
			panelLoginPassport.OpenServerList();
			CloseWindow();
		}
	}
}
