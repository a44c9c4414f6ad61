/*
 * Shows a window that displays either the privacy policy or the user service agreement, loaded as
 * a TextAsset, and records the player's acceptance in PlayerPrefs. OpenWindow looks up the
 * controls once, opens the window, then Init sets the title and text and binds the buttons. OK and
 * Cancel set AgreePrice0 or AgreePrice1, whose setters store the flag and refresh an open
 * Window_ChooseServer. Only the privacy choice is reported through OnAgreePrivacy. In the Mi
 * channel group, the flags are stored per channelUserId and an extra tips element is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class Window_Privacy : WindowBase
{
    public class ViewObj
    {
        public Text TextTitleMain;
        public Text TextTips;
        public Button Mask;
        public Button BtnOk;
        public Button BtnCancel;
        public GameObject TextTipsMI;
        public Button BtnTipsMI;

        public ViewObj(UIViewBase view)
        {
            if (TextTitleMain != null)
            {
                return;
            }
            // Each control is found by its name through the view's GetCommon.
            TextTitleMain = view.GetCommon<Text>("TextTitleMain");
            TextTips = view.GetCommon<Text>("TextTips");
            Mask = view.GetCommon<Button>("Mask");
            BtnOk = view.GetCommon<Button>("BtnOk");
            BtnCancel = view.GetCommon<Button>("BtnCancel");
            TextTipsMI = view.GetCommon<GameObject>("TextTipsMI");
            BtnTipsMI = view.GetCommon<Button>("BtnTipsMI");
        }
    }

    /// <summary>
    /// 同意隐私政策
    /// </summary>
    public static bool AgreePrice0
    {
        // The flag is stored as an int, and only 1 reads as true, so a missing key (GetInt returns
        // 0) means not agreed. In the Mi group the key gets channelUserId appended, so each
        // channel user has a separate consent flag.
        get
        {
            if (AppSetting.ChannelGroup == ChannelGroupType.Mi)
            {
                return PlayerPrefs.GetInt("AgreePrice0" + ChannelSDKActivityMi.channelUserId) == 1;
            }
            return PlayerPrefs.GetInt("AgreePrice0") == 1;
        }
        // The value is saved first, so a Window_ChooseServer that is already open reads the new
        // value when FreshPrivavy refreshes it.
        set
        {
            if (AppSetting.ChannelGroup == ChannelGroupType.Mi)
            {
                PlayerPrefs.SetInt("AgreePrice0" + ChannelSDKActivityMi.channelUserId, value ? 1 : 0);
            }
            else
            {
                PlayerPrefs.SetInt("AgreePrice0", value ? 1 : 0);
            }
            Window_ChooseServer window = UIRootMgr.Instance.GetOpenWindow<Window_ChooseServer>(WinName.Window_ChooseServer);
            if (window != null)
            {
                window.FreshPrivavy();
            }
        }
    }

    /// <summary>
    /// 同意用户服务协议
    /// </summary>
    public static bool AgreePrice1
    {
        // Uses the same storage scheme as AgreePrice0, with the key prefix "AgreePrice1".
        get
        {
            if (AppSetting.ChannelGroup == ChannelGroupType.Mi)
            {
                return PlayerPrefs.GetInt("AgreePrice1" + ChannelSDKActivityMi.channelUserId) == 1;
            }
            return PlayerPrefs.GetInt("AgreePrice1") == 1;
        }
        set
        {
            if (AppSetting.ChannelGroup == ChannelGroupType.Mi)
            {
                PlayerPrefs.SetInt("AgreePrice1" + ChannelSDKActivityMi.channelUserId, value ? 1 : 0);
            }
            else
            {
                PlayerPrefs.SetInt("AgreePrice1", value ? 1 : 0);
            }

            Window_ChooseServer window = UIRootMgr.Instance.GetOpenWindow<Window_ChooseServer>(WinName.Window_ChooseServer);
            if (window != null)
            {
                window.FreshPrivavy();
            }
        }
    }

    private ViewObj mViewObj;

    /// <summary>
    /// 点击同意或不同意隐私政策回调
    /// </summary>
    public System.Action<bool> OnAgreePrivacy;

    /// <summary>
    /// The ViewObj is built once and reused when the window opens again. Init runs on every open,
    /// after OpenWin, so the buttons are rebound with the current isPrivacy.
    /// </summary>
    public void OpenWindow(bool isPrivacy)
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }
        OpenWin();

        Init(isPrivacy);
    }

    private void Init(bool isPrivacy)
    {
        Object obj;
        if (isPrivacy)
        {
            mViewObj.TextTitleMain.text = "隐私政策";
            obj = SharedAsset.Instance.LoadAssetSyncObj_ImmediateRelease(BundleType.Privacy, "privacy"); ;          
        }
        else
        {
            mViewObj.TextTitleMain.text = "用户服务协议"; 
            obj = SharedAsset.Instance.LoadAssetSyncObj_ImmediateRelease(BundleType.Agreement, "agreement"); ;
        }
 
        // The loaded object must be a TextAsset, or this cast throws.
        TextAsset asset = (TextAsset)obj;
        mViewObj.TextTips.text = asset.text;

        // Both branches close the window with CloseActionType.None. Only the privacy branch
        // notifies OnAgreePrivacy.
        UIExtend.SetOnClick(mViewObj.BtnOk, () =>
        {
            if (isPrivacy)
            {
                Window_Privacy.AgreePrice0 = true;
                if (OnAgreePrivacy != null)
                {
                    OnAgreePrivacy.Invoke(true);
                }
            }
            else
            {
                Window_Privacy.AgreePrice1 = true;
            }

            CloseWindow(CloseActionType.None);
        });
        // Cancel explicitly stores false, so it also withdraws consent that was given earlier.
        UIExtend.SetOnClick(mViewObj.BtnCancel, () =>
        {
            if (isPrivacy)
            {
                Window_Privacy.AgreePrice0 = false;
                if (OnAgreePrivacy != null)
                {
                    OnAgreePrivacy.Invoke(false);
                }
            }
            else
            {
                Window_Privacy.AgreePrice1 = false;
            }
            CloseWindow(CloseActionType.None);
        });
        // The width stays at 934 and the height follows the text's preferredHeight, so the whole
        // text fits. When the Mi tips element is shown, 117 is added, so a preferredHeight of 2000
        // gives 2117.
        if (AppSetting.ChannelGroup == ChannelGroupType.Mi)
        {
            mViewObj.TextTipsMI.SetActive(true);
            mViewObj.TextTips.GetComponent<RectTransform>().sizeDelta = new Vector2(934, mViewObj.TextTips.preferredHeight + 117f);
        }
        else
        {
            mViewObj.TextTipsMI.SetActive(false);
            mViewObj.TextTips.GetComponent<RectTransform>().sizeDelta = new Vector2(934, mViewObj.TextTips.preferredHeight);
        }
        // The tips button opens a fixed external page in the system browser through
        // Application.OpenURL.
        UIExtend.SetOnAduioClick(mViewObj.BtnTipsMI, () =>
        {
            Application.OpenURL("https://privacy.mi.com/xiaomigame-sdk/zh_CN/");
        });
    }
}
