using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The UI root: opens windows by name under itself, keeps which are open, and holds the shared
/// views (message box, loading mask, introduce popup).
/// </summary>
public class UIRootMgr : MonoBehaviour
{
    public static UIRootMgr Instance { get; private set; }

    private readonly List<WindowBase> mOpenWindows = new List<WindowBase>();
    private readonly Dictionary<WinName, List<Transform>> mTopRoots = new Dictionary<WinName, List<Transform>>();
    private Transform mTopLobby;
    private Window_MessageBox mMessageBox;
    private Window_Introduce mIntroduce;
    private Window_ReinLoad mReinLoad;
    private Window_UpTips mUpTips;
    private Window_LoadBar mLoadBar;
    private GameObject mLoading;

    public bool IsNight;
    public bool IsReconnecting;

    void Awake()
    {
        // The last UIRootMgr to wake becomes Instance.
        Instance = this;
    }

    /// <summary>The loading mask, shown while a request waits for its reply.</summary>
    public bool IsLoading
    {
        get { return mLoading != null && mLoading.activeSelf; }
        set
        {
            // Any first assignment, even false, creates the mask.
            if (mLoading == null)
            {
                mLoading = new GameObject("Loading", typeof(RectTransform));
                mLoading.transform.SetParent(transform, false);
                mLoading.AddComponent<UnityEngine.UI.Text>().text = "加载中...";
            }
            // Raised on every assignment so it stays above windows created after it.
            mLoading.transform.SetAsLastSibling();
            mLoading.SetActive(value);
        }
    }

    public Window_MessageBox MessageBox
    {
        get
        {
            if (mMessageBox == null)
            {
                mMessageBox = CreateView<Window_MessageBox>("Window_MessageBox");
            }
            return mMessageBox;
        }
    }

    public Window_Introduce Introduce
    {
        get
        {
            if (mIntroduce == null)
            {
                mIntroduce = CreateView<Window_Introduce>("Window_Introduce");
                // Init runs only once, when the view is first created.
                mIntroduce.Init();
            }
            return mIntroduce;
        }
    }

    public Window_UpTips Window_UpTips
    {
        get
        {
            if (mUpTips == null)
            {
                mUpTips = CreateView<Window_UpTips>("Window_UpTips");
            }
            return mUpTips;
        }
    }

    public Window_LoadBar Window_LoadBar
    {
        get
        {
            if (mLoadBar == null)
            {
                mLoadBar = CreateView<Window_LoadBar>("Window_LoadBar");
            }
            return mLoadBar;
        }
    }

    public Window_ReinLoad ReinLoad
    {
        get
        {
            if (mReinLoad == null)
            {
                mReinLoad = CreateView<Window_ReinLoad>("Window_ReinLoad");
                // Init runs only once, when the view is first created.
                mReinLoad.Init();
            }
            return mReinLoad;
        }
    }

    private T CreateView<T>(string name) where T : Component
    {
        var go = new GameObject(name, typeof(RectTransform));
        // Created inactive, so components added here wait for activation before their Awake runs.
        go.SetActive(false);
        go.transform.SetParent(transform, false);
        // UIViewBase is added before T so T finds it on the same object.
        go.AddComponent<UIViewBase>();
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Makes (or reuses) the window named after its entry. CloseAll closes every open window
    /// first; CloseCurrent the last one opened; HideCurrent and None leave them.
    /// </summary>
    public T OpenWindow<T>(WinName name, CloseUIEvent closeEvent = CloseUIEvent.None) where T : WindowBase
    {
        if (closeEvent == CloseUIEvent.CloseAll)
        {
            CloseAllOpenWin();
        }
        else if (closeEvent == CloseUIEvent.CloseCurrent && mOpenWindows.Count > 0)
        {
            // With no open window, CloseCurrent does nothing.
            mOpenWindows[mOpenWindows.Count - 1].CloseWindow(CloseActionType.None);
        }
        Transform found = transform.Find(name.ToString());
        // A window that raised itself to the top layer is reused there.
        if (found == null && mTopLobby != null)
        {
            // Transform.Find returns the first child with that name.
            found = mTopLobby.Find(name.ToString());
        }
        // A found object lacking T leads to a second object with the same name.
        T window = found != null ? found.GetComponent<T>() : null;
        if (window == null)
        {
            window = CreateView<T>(name.ToString());
            // The window comes back inactive; opening it is left to the caller.
            window.WinName = name;
        }
        return window;
    }

    public T GetOpenWindow<T>(WinName name) where T : WindowBase
    {
        // Searches in opening order and returns the first match.
        foreach (WindowBase window in mOpenWindows)
        {
            if (window.WinName == name && window is T)
            {
                return (T)window;
            }
        }
        return null;
    }

    public T GetOpenListWindow<T>(WinName name) where T : WindowBase
    {
        return GetOpenWindow<T>(name);
    }

    public bool IsAnyWindowInOpen(WinName[] names)
    {
        foreach (WindowBase window in mOpenWindows)
        {
            // An empty names array gives false.
            if (System.Array.IndexOf(names, window.WinName) >= 0)
            {
                return true;
            }
        }
        return false;
    }

    public void CloseAllOpenWin()
    {
        // Iterates a snapshot, since OnWindowClosed removes entries from mOpenWindows while the
        // loop runs.
        foreach (WindowBase window in mOpenWindows.ToArray())
        {
            window.CloseWindow(CloseActionType.None);
        }
    }

    public void FreshBadgeInOpenWindow()
    {
        foreach (WindowBase window in mOpenWindows.ToArray())
        {
            window.FreshBadge();
        }
    }

    /// <summary>
    /// Raises a window's panel to the top layer, above every window; it is hidden again when that
    /// window closes.
    /// </summary>
    public void SetRootInTopLobby(WinName winName, Transform root, bool worldPositionStays = true)
    {
        if (mTopLobby == null)
        {
            mTopLobby = new GameObject("TopLobby", typeof(RectTransform)).transform;
            mTopLobby.SetParent(transform, false);
        }
        // Raised on every call so the top layer stays above windows created later.
        mTopLobby.SetAsLastSibling();
        root.SetParent(mTopLobby, worldPositionStays);
        root.SetAsLastSibling();
        List<Transform> roots;
        if (!mTopRoots.TryGetValue(winName, out roots))
        {
            mTopRoots[winName] = roots = new List<Transform>();
        }
        // The same root is listed only once per window, however often it is raised.
        if (!roots.Contains(root))
        {
            roots.Add(root);
        }
    }

    internal void OnWindowOpened(WindowBase window)
    {
        // Remove then Add moves a reopened window to the end, so CloseCurrent always hits the most
        // recently opened window and the list holds no duplicates.
        mOpenWindows.Remove(window);
        mOpenWindows.Add(window);
        if (mLoading != null)
        {
            // Keeps the loading mask above a newly opened window.
            mLoading.transform.SetAsLastSibling();
        }
    }

    internal void OnWindowClosed(WindowBase window)
    {
        // Roots stay listed and under the top layer; they are only hidden, and nothing here shows
        // them again.
        mOpenWindows.Remove(window);
        List<Transform> roots;
        if (mTopRoots.TryGetValue(window.WinName, out roots))
        {
            foreach (Transform root in roots)
            {
                // Skips roots already destroyed, which Unity compares equal to null.
                if (root != null)
                {
                    root.gameObject.SetActive(false);
                }
            }
        }
    }
}
