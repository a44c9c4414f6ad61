/*
 * Runs the server-selection window on the login flow. OpenWindow builds the view wrapper once, and
 * InitServerList then wires the privacy controls, fills the "current server" row and drives the
 * scroller, which calls FreshScrollItem once per row. Clicking a row or the current-server row
 * goes through a shared gate: the privacy agreement check, then the full, maintenance and not-open
 * status checks. It then hands the chosen server index to the parent window through
 * IChooseServer.ChooseServer. The list type picks between the OldLogin mode, with a close button,
 * and the other mode, with a switch-passport button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Window_ChooseServer : WindowBase
{
    /// <summary>
    /// Receives the chosen server index. It is set on each InitServerList call, so it always
    /// belongs to the latest opener.
    /// </summary>
    IChooseServer mParentWindow;
    ServerListType mCurType;
    /// <summary>
    /// Maps a scroller row index to the item object last bound to it. It is cleared by Reset before
    /// each rebuild.
    /// </summary>
    Dictionary<int, ServerItemObj> mServerObjDic = new Dictionary<int, ServerItemObj>();
    /// <summary>
    /// Wraps the fixed "current server" row. It is created once on the first InitServerList and
    /// reused afterwards.
    /// </summary>
    ServerItemObj mCurServer;
    List<ServerArea> mServerList = new List<ServerArea>();
    ViewObj mViewObj;

    public void OpenWindow(List<ServerArea> serverList, IChooseServer parentWin, ServerListType type)
    {
        // Builds the view wrapper only on the first open; later opens reuse the cached child
        // references.
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(this.gameObject.GetComponent<UIViewBase>());
        }
        OpenWin();
        InitServerList(serverList, parentWin, type);
    }

    /// <summary>
    /// Keeps the stored agreement consistent with Window_Privacy. If either document flag is not
    /// yet accepted, the saved checkbox state is forced back to 0, so the tick shows only when both
    /// are read and the box was checked.
    /// </summary>
    public void FreshPrivavy()
    {
        if( !Window_Privacy.AgreePrice0 || !Window_Privacy.AgreePrice1 )
        {
            AgreePricacy = 0;
        }
        mViewObj.BtnAgree.TextBtn.gameObject.SetActive(AgreePricacy == 1);
    }

    public void InitServerList(List<ServerArea> serverList, IChooseServer parentWin, ServerListType type)
    {
        // The Mi channel group hides the privacy panel, so the background is 80 units shorter (936
        // against 1016).
        mViewObj.BG.sizeDelta = AppSetting.ChannelGroup == ChannelGroupType.Mi ? new Vector2(871, 936) : new Vector2(871, 1016);
        mViewObj.Privacy.SetActive(AppSetting.ChannelGroup != ChannelGroupType.Mi);
        FreshPrivavy();
        // The agree box toggles between 0 and 1 only when both documents are accepted. Otherwise
        // it opens Window_Privacy on the first unread one: true for AgreePrice0, false for
        // AgreePrice1.
        UIExtend.SetOnAduioClick(mViewObj.BtnAgree, () =>
        {
            if (Window_Privacy.AgreePrice0 && Window_Privacy.AgreePrice1)
            {
                AgreePricacy = AgreePricacy == 0 ? 1 : 0;
                mViewObj.BtnAgree.TextBtn.gameObject.SetActive(AgreePricacy == 1);
            }
            else if (!Window_Privacy.AgreePrice0)
            {
                UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk(() =>
                {
                    UIRootMgr.Instance.OpenWindow<Window_Privacy>(WinName.Window_Privacy, CloseUIEvent.None).OpenWindow(true);
                }, "请先阅读隐私政策", Color.black);
            }
            else if( !Window_Privacy.AgreePrice1 )
            {
                UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk(() =>
                {
                    UIRootMgr.Instance.OpenWindow<Window_Privacy>(WinName.Window_Privacy, CloseUIEvent.None).OpenWindow(false);
                }, "请先阅读用户服务协议", Color.black);
            }
        });
        UIExtend.SetOnClick(mViewObj.BtnAgreement, () =>
        {
            UIRootMgr.Instance.OpenWindow<Window_Privacy>(WinName.Window_Privacy, CloseUIEvent.None).OpenWindow(false);
        });
        UIExtend.SetOnClick(mViewObj.BtnPrivacy, () =>
        {
            UIRootMgr.Instance.OpenWindow<Window_Privacy>(WinName.Window_Privacy, CloseUIEvent.None).OpenWindow(true);
        });
        mCurType = type;
        // Builds the current-server row once and binds it to the CurServer child, so repeated
        // calls do not rebind it.
        if( mCurServer == null )
        {
            mCurServer = new ServerItemObj();
            mCurServer.Init(mViewObj.CurServer.GetComponent<UIViewBase>());
        }
        mParentWindow = parentWin;
        mServerList = serverList;
        // In OldLogin mode the window can simply be closed. Otherwise, the only way out besides
        // choosing a server is switching passport.
        if( mCurType == ServerListType.OldLogin )
        {
            mViewObj.BtnClose.gameObject.SetActive(true);
            mViewObj.BtnSwitchPassport.gameObject.SetActive(false);
            UIExtend.SetOnAduioClick(mViewObj.BtnClose, CloseWindow);
        }
        else
        {
            mViewObj.BtnClose.gameObject.SetActive(false);
            mViewObj.BtnSwitchPassport.gameObject.SetActive(true);
            UIExtend.SetOnAduioClick(mViewObj.BtnSwitchPassport, Btn_ReLogin);
        }
        // The index map is cleared before Scroller.Init, which calls FreshScrollItem for rows 0 to
        // serverList.Count - 1 and repopulates it.
        Reset();
        mViewObj.Scroller.Init(FreshScrollItem, serverList.Count);
        // In OldLogin mode, pressing the current-server row just closes the window. The other mode
        // runs the full selection checks.
        if( mCurType == ServerListType.OldLogin )
        {
            UIExtend.SetOnAduioClick(mCurServer.BtnChoose, CloseWindow);
        }
        else
        {
            UIExtend.SetOnAduioClick(mCurServer.BtnChoose, Btn_ChooseCurServer);
        }
        int nCurID = PlayerPrefs.GetInt("CurSeverAreaId", -1);
        // Starts the current-server row as a grey, disabled placeholder. It stays that way if
        // there is no current server.
        mCurServer.TextServer.text = "未选择";
        mCurServer.TextState.text = "未知";
        mCurServer.BtnChoose.image.color = Color.grey;
        mCurServer.BtnChoose.TextBtn.color = Color.grey;
        mCurServer.BtnChoose.enabled = false;

        // 最近登陆的服
        ServerArea currentServer = ServerInfo.GetCurServer();
        if (currentServer == null)
        {
            return;
        }
        // When the current server did not come from the cache, a suffix is added to its name to
        // mark it as a recommendation.
        mCurServer.TextServer.text = ServerInfo.IsCachedServer? currentServer.Name : currentServer.Name + "(推荐)";
        mCurServer.TextState.text = currentServer.Desc;
        mCurServer.BtnChoose.image.color = Color.white;
        mCurServer.BtnChoose.TextBtn.color = Color.white;
        mCurServer.BtnChoose.enabled = true;
    }

    /// <summary>
    /// Scroller callback that binds one row. It returns early, with an error log, when index is
    /// past the list or the entry is null.
    /// </summary>
    public void FreshScrollItem(int index)
    {
        if( index >= mServerList.Count || mServerList[index] == null )
        {
            TDebug.LogError(string.Format("Item不存在；index:{0}", index));
            return;
        }
        ServerItemObj obj;
        // Reuses a pooled row object from the scroller when one is queued, and only instantiates a
        // new one from the Part_ItemServer template when the pool is empty.
        if( mViewObj.Scroller._unUsedQueue.Count > 0 )
        {
            obj = (ServerItemObj)mViewObj.Scroller._unUsedQueue.Dequeue();
        }
        else
        {
            obj = new ServerItemObj();
            obj.Init(mViewObj.Scroller.GetNewObj(mViewObj.RootItem, mViewObj.Part_ItemServer));
        }
        obj.Scroller = mViewObj.Scroller;
        obj.Index = index;
        mViewObj.Scroller._itemList.Add(obj);
        obj.InitItem(mServerList[index]);
        int tempIndex = index;
        // Each row's button forwards its own list index to Btn_ChooseServer.
        UIExtend.SetOnAduioClick(obj.BtnChoose, () => { Btn_ChooseServer(tempIndex); });
        // Overwrites any earlier object for the same index, so the map always points at the most
        // recently bound row.
        if( !mServerObjDic.ContainsKey(index) )
        {
            mServerObjDic.Add(index, obj);
        }
        else
        {
            mServerObjDic[index] = obj;
        }
    }

    public void Reset()
    {
        mServerObjDic.Clear();
    }

    /// <summary>
    /// Selection gate for a list row. Outside the Mi group, an unchecked agreement box stops it
    /// with a prompt. Each blocked status stops it only when ShowStatus returns true; otherwise
    /// selection goes on. On success the parent gets server.Idx, not the row index.
    /// </summary>
    public void Btn_ChooseServer(int index)
    {
        if( AgreePricacy == 0 && AppSetting.ChannelGroup != ChannelGroupType.Mi )
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("请先阅读并勾选同意下方用户服务协议和隐私政策", Color.black);
            return;
        }

        ServerArea server = mServerList[index];
        if( server.Status == (int)ServerAreaInfo.EnterStatus.Full &&
            UIRootMgr.Instance.MessageBox.ShowStatus(LobbyDialogue.GetDescStr("desc_warn_server_full"), null) )
        {
            return;
        }
        if (server.Status == (int)ServerAreaInfo.EnterStatus.Maintenance &&
            UIRootMgr.Instance.MessageBox.ShowStatus(LobbyDialogue.GetDescStr("desc_warn_server_maintenance"), null))
        {
            return;
        }
        if (server.Status == (int)ServerAreaInfo.EnterStatus.NoOpen &&
            UIRootMgr.Instance.MessageBox.ShowStatus(LobbyDialogue.GetDescStr("desc_warn_server_notopen"), null))
        {
            return;
        }
        mParentWindow.ChooseServer(server.Idx); 
        if( mCurType == ServerListType.OldLogin )
        {
            CloseWindow();
        }
    }

    /// <summary>
    /// Same gate as Btn_ChooseServer, applied to ServerInfo.GetCurServer(). A null current server
    /// returns without any prompt.
    /// </summary>
    public void Btn_ChooseCurServer()
    {
        if (AgreePricacy == 0 && AppSetting.ChannelGroup != ChannelGroupType.Mi)
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("请先阅读并勾选同意下方用户服务协议和隐私政策", Color.black);
            return;
        }

        ServerArea server = ServerInfo.GetCurServer();
        if (server == null)
        {
            return;
        }
        if (server.Status == (int)ServerAreaInfo.EnterStatus.Full &&
            UIRootMgr.Instance.MessageBox.ShowStatus(LobbyDialogue.GetDescStr("desc_warn_server_full"), null))
        {
            return;
        }
        if (server.Status == (int)ServerAreaInfo.EnterStatus.Maintenance &&
            UIRootMgr.Instance.MessageBox.ShowStatus(LobbyDialogue.GetDescStr("desc_warn_server_maintenance"), null))
        {
            return;
        }
        if (server.Status == (int)ServerAreaInfo.EnterStatus.NoOpen &&
            UIRootMgr.Instance.MessageBox.ShowStatus(LobbyDialogue.GetDescStr("desc_warn_server_notopen"), null))
        {
            return;
        }
        mParentWindow.ChooseServer(server.Idx);
        if (mCurType == ServerListType.OldLogin)
        {
            CloseWindow();
        }
    }

    /// <summary>
    /// The agreement flag lives in PlayerPrefs. For the Mi group the key gets channelUserId
    /// appended, so each channel user has their own flag. An unset key reads as 0, which means not
    /// agreed.
    /// </summary>
    public static int AgreePricacy
    {
        get { return AppSetting.ChannelGroup == ChannelGroupType.Mi ? PlayerPrefs.GetInt("AgreePricacy" + ChannelSDKActivityMi.channelUserId) : PlayerPrefs.GetInt("AgreePricacy"); }
        set
        {
            if (AppSetting.ChannelGroup == ChannelGroupType.Mi)
                PlayerPrefs.SetInt("AgreePricacy" + ChannelSDKActivityMi.channelUserId, value);
            else
                PlayerPrefs.SetInt("AgreePricacy", value);
        }
    }

    /// <summary>
    /// Closes through the base window with CloseActionType.None; several buttons bind to this
    /// directly.
    /// </summary>
    public void CloseWindow()
    {
        base.CloseWindow(CloseActionType.None);
    }

    /// <summary>
    /// Clears the passport token and logs out of the SDK before closing, so the next login starts
    /// without the old token; the login window connects to the passport server again, as at start.
    /// </summary>
    public void Btn_ReLogin()
    {
        Panel_LoginPassport.PassportToken = string.Empty;
        Window_Login login = UIRootMgr.Instance.GetOpenWindow<Window_Login>(WinName.Window_Login);
        GameSDKBridge.Instance.SDKLogout(false);
        login.DifferAccount();
        base.CloseWindow(CloseActionType.None);
    }

    #region Define
    /// <summary>
    /// Resolves the window's named children through UIViewBase.GetCommon; each string must match a
    /// child name in the view.
    /// </summary>
    public class ViewObj
    {
        public GameObject Part_ItemServer;
        public UIScroller Scroller;
        public Transform RootItem;
        public Button BtnClose;
        public GameObject CurServer;
        public Button BtnSwitchPassport;
        public TextButton BtnAgree;
        public Button BtnAgreement;
        public Button BtnPrivacy;
        public GameObject Privacy;
        public RectTransform BG;
        public ViewObj(UIViewBase view)
        {
            Part_ItemServer = view.GetCommon<GameObject>("Part_ItemServer");
            Scroller = view.GetCommon<UIScroller>("Scroller");
            RootItem = view.GetCommon<Transform>("RootItem");
            BtnClose = view.GetCommon<Button>("BtnClose");
            CurServer = view.GetCommon<GameObject>("CurServer");
            BtnSwitchPassport = view.GetCommon<Button>("BtnSwitchPassport");
            BtnAgree = view.GetCommon<TextButton>("BtnAgree");
            BtnAgreement = view.GetCommon<Button>("BtnAgreement");
            BtnPrivacy = view.GetCommon<Button>("BtnPrivacy");
            Privacy = view.GetCommon<GameObject>("Privacy");
            BG = view.GetCommon<RectTransform>("BG");
        }
    }

    /// <summary>
    /// One server row, used both for scroller rows and for the fixed current-server row.
    /// </summary>
    public class ServerItemObj : ItemIndexObj
    {
        public Text TextServer;
        public Text TextState;
        public TextButton BtnChoose;

        public int ServerId;
        public ServerAreaInfo.EnterStatus Status;
        /// <summary>
        /// The View check makes Init idempotent, so pooled objects that are already bound skip the
        /// lookups.
        /// </summary>
        public override void Init(UIViewBase view)
        {
            if (View != null)
            {
                return;
            }
            base.Init(view);
            TextServer = view.GetCommon<Text>("TextServer");
            TextState = view.GetCommon<Text>("TextState");
            BtnChoose = view.GetCommon<TextButton>("BtnChoose");
        }

        /// <summary>
        /// Copies the server's name, Idx and status into the row. Only the four listed statuses
        /// write Desc into TextState; any other status value leaves the state text unchanged.
        /// </summary>
        public void InitItem(ServerArea server)
        {
            this.TextServer.text = server.Name;

            this.ServerId = server.Idx;
            this.Status = (ServerAreaInfo.EnterStatus)server.Status;

            switch ((ServerAreaInfo.EnterStatus)server.Status)
            {
                case ServerAreaInfo.EnterStatus.CanEnter:
                    TextState.text = server.Desc;
                    break;
                case ServerAreaInfo.EnterStatus.Full:
                    TextState.text = server.Desc;
                    break;
                case ServerAreaInfo.EnterStatus.Maintenance:
                    TextState.text = server.Desc;
                    break;
                case ServerAreaInfo.EnterStatus.NoOpen:
                    TextState.text = server.Desc;
                    break;
            }
        }
    }
    #endregion
}
