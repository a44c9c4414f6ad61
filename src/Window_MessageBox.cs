using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The message box over every window: a text, an OK button and, when asked, a cancel button.
/// A new message replaces the one shown.
/// </summary>
public class Window_MessageBox : MonoBehaviour
{
    private Text mTextMsg;
    private TextButton mBtnOk;
    private TextButton mBtnCancel;
    private int mOkTimeDown;
    private float mOkTimeEnd;
    private string mOkText;

    /// <summary>Set by callers to tell which message is shown, such as the login queue's.</summary>
    public string CurShowKey = string.Empty;

    private void InitView()
    {
        if (mTextMsg != null)
        {
            return;
        }
        UIViewBase view = GetComponent<UIViewBase>();
        mTextMsg = view.GetCommon<Text>("TextMsg");
        mBtnOk = view.GetCommon<TextButton>("BtnOk");
        mBtnCancel = view.GetCommon<TextButton>("BtnCancel");
    }

    public void ShowInfo_OnlyOk(string msg, Color color = default(Color))
    {
        ShowInfo_OnlyOk(null, msg, color);
    }

    public void ShowInfo_OnlyOk(Action okCallback, string msg, Color color = default(Color), string okText = "确定")
    {
        Show(msg, color, okCallback, okText, null, false);
    }

    public void ShowInfo_HaveCancel(string msg, Action okCallback, Action cancelCallback = null)
    {
        Show(msg, Color.black, okCallback, "确定", cancelCallback, true);
    }

    /// <summary>The OK button waits the given seconds, counting down on its label, before it can be pressed.</summary>
    public void ShowInfo_HaveCancel_OkTimeDown(string msg, Action okCallback, int seconds)
    {
        Show(msg, Color.black, okCallback, "确定", null, true);
        mOkTimeDown = seconds;
        mOkTimeEnd = Time.time + seconds;
        mBtnOk.SetEnabled(false, TextButton.ColorText.Gray);
        Update();
    }

    /// <summary>Shows the text of a status code above 1 from the ErrorStatus table; 0 and 1 are no error.</summary>
    public bool ShowStatus(int status)
    {
        if (status <= 1)
        {
            return false;
        }
        ErrorStatus errStatus = ErrorStatus.ErrorStatusFetcher.GetErrorStatusByCopy(status);
        ShowInfo_OnlyOk(errStatus != null ? errStatus.Name : string.Format("未知错误:{0}", status), Color.red);
        return true;
    }

    /// <summary>Shows the text; returns whether there was one, so the caller stops.</summary>
    public bool ShowStatus(string msg, Action okCallback = null)
    {
        if (string.IsNullOrEmpty(msg))
        {
            return false;
        }
        ShowInfo_OnlyOk(okCallback, msg, Color.black);
        return true;
    }

    private void Show(string msg, Color color, Action okCallback, string okText, Action cancelCallback, bool haveCancel)
    {
        InitView();
        CurShowKey = string.Empty;
        mOkTimeDown = 0;
        mOkText = okText;
        mTextMsg.text = msg;
        mTextMsg.color = color;
        mBtnOk.TextBtn.text = okText;
        mBtnOk.SetEnabled(true, TextButton.ColorText.White);
        mBtnCancel.TextBtn.text = "取消";
        mBtnCancel.gameObject.SetActive(haveCancel);
        mBtnOk.SetOnAduioClick(() =>
        {
            CloseWindow();
            if (okCallback != null)
            {
                okCallback();
            }
        });
        mBtnCancel.SetOnAduioClick(() =>
        {
            CloseWindow();
            if (cancelCallback != null)
            {
                cancelCallback();
            }
        });
        transform.SetAsLastSibling();
        gameObject.SetActive(true);
    }

    void Update()
    {
        if (mOkTimeDown <= 0)
        {
            return;
        }
        int left = Mathf.CeilToInt(mOkTimeEnd - Time.time);
        if (left <= 0)
        {
            mOkTimeDown = 0;
            mBtnOk.TextBtn.text = mOkText;
            mBtnOk.SetEnabled(true, TextButton.ColorText.White);
        }
        else
        {
            mBtnOk.TextBtn.text = string.Format("{0}({1})", mOkText, left);
        }
    }

    public void CloseWindow()
    {
        CurShowKey = string.Empty;
        gameObject.SetActive(false);
    }
}
