using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A window: a view under the UI root that UIRootMgr opens by name. The network handlers it
/// registers, and the child tab windows it opens, go when it closes.
/// </summary>
public class WindowBase : MonoBehaviour
{
    public WinName WinName;

    private readonly List<NetCode_S> mNetCodes = new List<NetCode_S>();
    private readonly List<WindowBase> mChildWindows = new List<WindowBase>();

    protected UIViewBase mViewBase
    {
        get { return UIExtend.CheckAddComponent<UIViewBase>(gameObject); }
    }

    public bool IsOpen
    {
        get { return gameObject.activeSelf; }
    }

    public void OpenWin()
    {
        transform.SetAsLastSibling();
        gameObject.SetActive(true);
        UIRootMgr.Instance.OnWindowOpened(this);
    }

    public virtual void CloseWindow(CloseActionType actionType = CloseActionType.None)
    {
        foreach (NetCode_S code in mNetCodes)
        {
            GameClient.Instance.RegisterNetCodeHandler(code, null);
        }
        mNetCodes.Clear();
        if (actionType != CloseActionType.NotCloseChild)
        {
            foreach (WindowBase child in mChildWindows)
            {
                if (child.IsOpen)
                {
                    child.CloseWindow(CloseActionType.None);
                }
            }
            mChildWindows.Clear();
        }
        gameObject.SetActive(false);
        UIRootMgr.Instance.OnWindowClosed(this);
    }

    public void RegisterNetCodeHandler(NetCode_S code, ServPacketHander handler)
    {
        if (!mNetCodes.Contains(code))
        {
            mNetCodes.Add(code);
        }
        GameClient.Instance.RegisterNetCodeHandler(code, handler);
    }

    /// <summary>A window opened from this one's tabs, in place of the tab open before; it closes with this one.</summary>
    public T OpenChildTabWindow<T>(WinName name, CloseUIEvent closeEvent = CloseUIEvent.None) where T : WindowBase
    {
        T child = UIRootMgr.Instance.OpenWindow<T>(name, closeEvent);
        foreach (WindowBase other in mChildWindows)
        {
            if (other != child && other.IsOpen)
            {
                other.CloseWindow(CloseActionType.None);
            }
        }
        if (!mChildWindows.Contains(child))
        {
            mChildWindows.Add(child);
        }
        return child;
    }

    /// <summary>An asset the window shows; it stays loaded while the window lives.</summary>
    public T GetAsset<T>(T asset) where T : Object
    {
        return asset;
    }

    public virtual void FreshBadge()
    {
    }

    public virtual void FreshInfo()
    {
    }
}
