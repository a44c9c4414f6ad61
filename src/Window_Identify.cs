/*
 * Runs a real-name identity check window in two modes: a form that submits a name and ID number,
 * and a query panel that polls the verification status. OpenWindow caches the view components,
 * opens the window, then Init sets the tip text, clears the inputs, wires the buttons and picks a
 * panel from identifyStatus. Submit validates the input locally before calling IdentifyCheck. The
 * query button starts a 10-second cooldown, which Update redraws, and calls IdentifyQuery. Both
 * HTTP callbacks clear the loading flag and show errors; on success they close the window and hand
 * mOnIdentifySuccess to the message box.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Window_Identify : WindowBase
{
    /// <summary>
    /// View组件对象
    /// </summary>
    private ViewObj                           mViewObj;

    /// <summary>
    /// 成功回调方法
    /// </summary>
    private Action                            mOnIdentifySuccess;

    /// <summary>
    /// 查询过期时间，倒计时结束后提示user无法登录，可查询认证状态
    /// </summary>
    private long                              mIdentifyQueryExpireTime;

    /// <summary>
    /// 查询CD,避免user频繁点击查询
    /// </summary>
    private long                              mQueryCDTime;

    /// <summary>
    /// 用户账号
    /// </summary>
    private string mAccount = string.Empty;
    /// <summary>
    /// 初始化信息
    /// </summary>
    /// <param name="checkData">检查数据.</param>
    /// <param name="account">账号.</param>
    /// <param name="mIsRegisterLogin">是否是注册或者登录.</param>
    /// <param name="onIdentifySuccess">成功回调.</param>
    public void OpenWindow(CheckIdentifyData checkData, string account,bool mIsRegisterLogin, Action  onIdentifySuccess)
    {
        // ViewObj is built on the first open only and reused later, so the component lookups by
        // name run once per window instance.
        if(mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }

        OpenWin();

        Init(checkData, account, onIdentifySuccess, mIsRegisterLogin);
    }

    /// <summary>
    /// 初始化信息
    /// </summary>
    /// <param name="checkData">检查数据.</param>
    /// <param name="account">账号.</param>
    /// <param name="onIdentifySuccess">成功回调.</param>
    /// <param name="mIsRegisterLogin">是否是注册或者登录.</param>
    private void Init(CheckIdentifyData checkData,string account, Action  onIdentifySuccess,bool mIsRegisterLogin)
    {
        if (mIsRegisterLogin)
        {
            mViewObj.TextTips.text = "根据版署《关于防止未成年人沉迷网络游戏的通知》要求，网络游戏用户需要使用有效身份证进行实名认证才能注册账号。";
        }
        else
        {
            mViewObj.TextTips.text = "您的通行证尚未进行实名认证，根据版署《关于防止未成年人沉迷网络游戏的通知》要求，网络游戏用户需要使用有效身份证进行实名认证才能登录游戏。";
        }
        // Both inputs are cleared on every open, so text typed in an earlier session does not
        // carry over.
        mViewObj.NameInput.text = string.Empty;
        mViewObj.IDInput.text = string.Empty;
        mOnIdentifySuccess = onIdentifySuccess;

        //关闭
        UIExtend.SetOnAduioClick(mViewObj.BtnQuit, delegate()
        {
            CloseWindow(CloseActionType.None);
            if (mIsRegisterLogin)
            {
                //当处于注册登录状态下，清空缓存账号密码，防止注册过一次后，再注册
                Panel_LoginPassport.PassportAccount = string.Empty;
                Panel_LoginPassport.PassportPassword = string.Empty;
                var loginWindow= UIRootMgr.Instance.GetOpenWindow<Window_Login>(WinName.Window_Login);
                if (loginWindow!=null&&loginWindow.mLoginNew!=null)
                {
                  loginWindow.mLoginNew.FreshInput();
                }
            }
        });

        // This is a millisecond timestamp compared against AppTimer.CurTimeStampMsSecond. It
        // decides whether FreshQueryTips shows the pending text or the failure text.
        mIdentifyQueryExpireTime = checkData.identifyQueryExpireTime;

        mViewObj.BtnQuery.TextBtn.text = "刷新";

        UIExtend.SetOnAduioClick(mViewObj.BtnOk, BtnEvt_Submmit);

        mAccount = account;
        // Status 2 shows the form; every other status shows the query panel. Status 1 also queries
        // at once with withFreshTips false. A still-pending result then shows no popup, while a
        // final result closes the window or returns to the form.
        TurnPanel(checkData.identifyStatus == 2);
        if (checkData.identifyStatus == 1)
        {
            //认证中
            Query(mAccount, false);
        }
    }

    /// <summary>
    /// 切换界面
    /// </summary>
    /// <param name="isIdentify">真为实名认证界面，否则为查询界面.</param>
    private void TurnPanel(bool isIdentify)
    {
        // Switching to the form re-registers the submit handler and clears both inputs, so a
        // failed check starts with empty fields.
        if (isIdentify)
        {
            UIExtend.SetOnAduioClick(mViewObj.BtnOk, BtnEvt_Submmit);
            mViewObj.IDInput.text = string.Empty;
            mViewObj.NameInput.text = string.Empty;
            mViewObj.PanelIdentify.SetActive(true);
            mViewObj.PanelQuery.SetActive(false);
        }
        else
        {
            mViewObj.PanelIdentify.SetActive(false);
            mViewObj.PanelQuery.SetActive(true);
            // The query handler is registered each time the query panel is shown, not in Init.
            UIExtend.SetOnAduioClick(mViewObj.BtnQuery, BtnEvt_QueryIdentify);
            FreshQueryTips();
        }
    }

    /// <summary>
    /// 查询
    /// </summary>
    private void BtnEvt_QueryIdentify()
    {
        // The cooldown ends 10000 ms from now. For a click at 1,000,000 ms it ends at 1,010,000
        // ms, and the button stays disabled and gray until FreshQueryCD sees that time pass.
        mQueryCDTime = AppTimer.CurTimeStampMsSecond + 10000L;
        mViewObj.BtnQuery.SetEnabled(false, TextButton.ColorText.Gray);
        FreshQueryCD();
        Query(mAccount, true);
    }
   
    /// <summary>
    /// 刷新查询界面文本
    /// </summary>
    private void FreshQueryTips()
    {
        // A positive remainder means the result is still due, and the text shows the absolute
        // expiry converted by TUtility.ConvertToDateTime. Zero or negative shows the failure text.
        var expireTime = mIdentifyQueryExpireTime - AppTimer.CurTimeStampMsSecond;
        if (expireTime > 0)
        {
            mViewObj.TextQueryTips.text = string.Format("实名信息认证中，北京时间{0}之前可查询到认证结果，如有疑问请联系官方QQ：100000000", TUtility.ConvertToDateTime(mIdentifyQueryExpireTime));
        }
        else
        {
            mViewObj.TextQueryTips.text = "实名信息认证失败，请联系官方QQ：100000000";
        }
    }

    /// <summary>
    /// 认证查询
    /// </summary>
    private void Query(string account,bool withFreshTips)
    {
        // An empty wwwErr means the transport succeeded. An errCode above 0 is a server error
        // shown with errMsg. Otherwise the body is mapped to HttpsIdentifyMsg and its status is
        // read.
        Action<object> httpEvt = (object httpsData) =>
        {
            HttpsOutData data = (HttpsOutData)httpsData;
            UIRootMgr.Instance.IsLoading = false;

            if (string.IsNullOrEmpty(data.wwwErr) == true)
            {
                int errCode = int.Parse(data.Hashtable["errCode"].ToString());

                if (errCode > 0)
                {
                    UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk(data.Hashtable["errMsg"].ToString(), Color.black);
                }
                else
                {
                    LitJson.JsonData jsonData = (LitJson.JsonData)data.Hashtable["body"];
                    HttpsIdentifyMsg oj = LitJson.JsonMapper.ToObject<HttpsIdentifyMsg>(jsonData.ToJson());

                    // Status 0 passes the success callback to the message box, so it runs when the
                    // box is confirmed, and closes the window. Status 1 stays pending. Any other
                    // status is treated as a rejection and sends the user back to the form.
                    if (oj.status == 0)
                    {
                        UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk(mOnIdentifySuccess, LangMgr.GetText("实名认证成功"), Color.black);
                        CloseWindow(CloseActionType.None);
                    }
                    else if (oj.status == 1)
                    {
                        if (withFreshTips)
                        {
                            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("刷新成功，实名信息认证中，请稍后重试", Color.black);
                            FreshQueryTips();
                        }
                    }
                    else
                    {
                        UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk(LangMgr.GetText("实名认证失败，请核对身份信息后重试"), Color.black);
                        TurnPanel(true);
                    }
                }
            }
            else
            {
                UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk( data.wwwErr, Color.black);
            }
        };
        // The loading flag is set before the request, and each callback path clears it first,
        // whatever the outcome.
        UIRootMgr.Instance.IsLoading = true;

        LoadDataFromHTTP.Instance.IdentifyQuery("YOUR_APP_ID", "YOUR_APP_KEY", mAccount, httpEvt);
    }

    /// <summary>
    /// 提交实名认证
    /// </summary>
    private void BtnEvt_Submmit()
    {
        // The checks run in order: name not empty, ID not empty, ID length 15 or 18, a parseable
        // birth date, then age 18 or more. Each failure shows a message and returns before any
        // request is sent.
        string name = mViewObj.NameInput.text;
        if (string.IsNullOrEmpty(name))
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("请输入真实姓名", Color.black);
            return;
        }
        string cardId = mViewObj.IDInput.text;
        if (string.IsNullOrEmpty(cardId))
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("请输入真实身份证号码", Color.black);
            return;
        }
        if(cardId.Length !=15&& cardId.Length !=18)
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("请输入有效身份证号码", Color.black);
            return;
        }

        // CalculateAge returns -1 when the birth date taken from the ID cannot be parsed. Such IDs
        // get the same invalid-number message as a wrong length.
        int age = CalculateAge(cardId);
        if (age < 0)
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("请输入有效身份证号码", Color.black);
            return;
        }

        if (age < 18)
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("认证失败，输入身份信息未满18岁", Color.black);
            return;
        }

        Identify(cardId, name, mAccount);
               
    }

    /// <summary>
    /// 实名认证
    /// </summary>
    private void Identify(string id, string name, string account)
    {
        Action<object> httpEvt = (object httpsData) =>
        {
            HttpsOutData data = (HttpsOutData)httpsData;
            UIRootMgr.Instance.IsLoading = false;

            if (string.IsNullOrEmpty(data.wwwErr) == true)
            {
                int errCode = int.Parse(data.Hashtable["errCode"].ToString());

                if (errCode > 0)
                {
                    UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk(data.Hashtable["errMsg"].ToString(), Color.black);
                }
                else
                {
                    // Unlike Query, the window closes before the success box is shown. The
                    // callback runs when that box is confirmed.
                    CloseWindow(CloseActionType.None);
                    UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk(mOnIdentifySuccess, "实名认证成功", Color.black);
                }
            }
            else
            {
                UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk( data.wwwErr, Color.black);
            }
        };
        UIRootMgr.Instance.IsLoading = true;

        LoadDataFromHTTP.Instance.IdentifyCheck("YOUR_APP_ID", "YOUR_APP_KEY", account, name, id, httpEvt);
    }

    /// <summary>
    /// 获取年龄.
    /// </summary>
    /// <param name="identityCard">Identity card.</param>
    private int CalculateAge(string identityCard)
    {
        string birthDate = string.Empty;
        // For an 18-character ID, the year is at index 6 (4 chars), the month at 10 and the day at
        // 12. For example, "110105199003074512" gives "1990-03-07".
        if (identityCard.Length == 18)
        {
            birthDate = identityCard.Substring(6, 4) + "-" + identityCard.Substring(10, 2) + "-" + identityCard.Substring(12, 2);
        }
        if (identityCard.Length == 15)
        {
            // A 15-character ID holds a two-digit year at index 6, which is prefixed with "19".
            // The month is at 8 and the day at 10, so "110105900307451" gives "1990-03-07".
            birthDate = "19" + identityCard.Substring(6, 2) + "-" + identityCard.Substring(8, 2) + "-" + identityCard.Substring(10, 2);
        }
        DateTime birthDay;
        // Any other length leaves birthDate empty, which fails TryParse and yields -1. A month
        // such as "13" also fails here.
        if (!DateTime.TryParse(birthDate, out birthDay))
        {
            return -1;
        }
        DateTime now = DateTime.Now;
        // The year difference is reduced by one if this year's birthday has not come yet. Take a
        // birthday on day 15 of month 6, with today being day 14 of month 6 eighteen years later:
        // the result is 18 - 1 = 17, which submit rejects.
        int age = now.Year - birthDay.Year;
        //再考虑月、天的因素
        if (now.Month < birthDay.Month || (now.Month == birthDay.Month && now.Day < birthDay.Day))
        {
            age--;
        }
        return age;
    }
    private void Update()
    {
        // The countdown text refreshes every 30 frames rather than every frame. At 60 fps that is
        // about twice a second.
        if (Time.frameCount % 30 == 0)
        {
            FreshQueryCD();
        }
    }

    private void FreshQueryCD()
    {
        // A value of 0 means no cooldown is running. Reaching the end resets it to 0 and
        // re-enables the button with its default label.
        if (mQueryCDTime > 0)
        {
            var intervalTime = mQueryCDTime - AppTimer.CurTimeStampMsSecond;
            if (intervalTime <= 0)
            {
                mQueryCDTime = 0;
                mViewObj.BtnQuery.TextBtn.text = "刷新";
                mViewObj.BtnQuery.SetEnabled(true, TextButton.ColorText.White);
            }
            else
            {
                // The remaining milliseconds go through ToInt_1000 and are shown with an "S"
                // suffix.
                mViewObj.BtnQuery.TextBtn.text = string.Format("{0}S", ClassExtensionUtils.ToInt_1000(intervalTime));
            }
        }
    }

    /// <summary>
    /// 储存View组件
    /// </summary>
    public class ViewObj
    {
        public InputField NameInput;
        public Button BtnOk;
        public Button BtnQuit;
        public Text TextTitleMain;
        public InputField IDInput;
        public Text TextTips;
        public Text TextSecurty;
        public GameObject PanelIdentify;
        public GameObject PanelQuery;
        public Text TextQueryTips;
        public TextButton BtnQuery;


        public ViewObj(UIViewBase view)
        {
            if (NameInput != null)
                return;

            NameInput = view.GetCommon<InputField>("NameInput");
            BtnOk = view.GetCommon<Button>("BtnOk");
            BtnQuit = view.GetCommon<Button>("BtnQuit");
            TextTitleMain = view.GetCommon<Text>("TextTitleMain");
            IDInput = view.GetCommon<InputField>("IDInput");
            TextTips = view.GetCommon<Text>("TextTips");
            PanelIdentify= view.GetCommon<GameObject>("PanelIdentify");
            PanelQuery = view.GetCommon<GameObject>("PanelQuery");
            TextQueryTips = view.GetCommon<Text>("TextQueryTips");
            BtnQuery = view.GetCommon<TextButton>("BtnQuery");
        }
    }
}
