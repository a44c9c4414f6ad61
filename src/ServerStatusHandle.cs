/*
 * Turns a server status code into a user-facing error. Codes of 1 or less return false and are
 * left to the caller. Anything above 1 clears the loading flag, shows either the configured error
 * name or an unknown-error message, and returns true. Whether closing the dialog also logs out
 * depends on one digit of the code, which IsError reads.
 */
using System;
using UnityEngine;


public class ServerStatusHandle
{
    public ServerStatusHandle()
    {
    }

    public bool Handle(int status)
    {
        if (status > 1)
        {
            TDebug.LogFormat("服务器异常提示:{0}", status);
            // 弹窗
            Action okCallBack = () => { };
            if (IsError(status))
            {
                // Only for codes that IsError treats as errors does OK trigger an SDK logout;
                // other codes get a callback that does nothing.
                okCallBack = () => { GameSDKBridge.Instance.SDKLogout(true); };
            }
            if (UIRootMgr.Instance != null)
            {
                UIRootMgr.Instance.IsLoading = false;
            }
            ErrorStatus errStatus = null;
            if (ErrorStatus.ErrorStatusFetcher != null)
            {
                errStatus = ErrorStatus.ErrorStatusFetcher.GetErrorStatusByCopy(status);
            }
            // An unknown code, or a missing lookup table, shows the raw number in a dialog without
            // the logout callback.
            if (errStatus == null)
            {
                if (UIRootMgr.Instance != null)
                {
                    UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk(string.Format("未知错误:{0}", status), Color.red);
                }
                TDebug.LogError(string.Format("未知异常,statusId:{0}", status));
                return true;
            }
            if (UIRootMgr.Instance != null)
            {
                UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk(okCallBack, errStatus.Name, Color.red);
            }
            return true;
        }
        return false;
    }

    private bool IsError(int status)
    {
        // Keeps the eighth digit from the right: % 100000000 keeps the low eight digits, and /
        // 10000000 takes their top digit. For example, 30000005 gives 3, which is not an error,
        // while 12000005 gives 1, which is.
        int stasti = status % 100000000;
        stasti = stasti/(10000000);
        if (stasti == 3)
        {
            return false;
        }
        return true;
    }
}
