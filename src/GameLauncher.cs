using UnityEngine;

/// <summary>
/// The first scene's script: loads the config tables, then fills the constants, reads the server
/// list and opens the login screen.
/// </summary>
public class GameLauncher : MonoBehaviour
{
    /// <summary>The player's id at the identity service, once it has one.</summary>
    public static string Pid = string.Empty;
    /// <summary>The signature sent with the player's reports to the identity service.</summary>
    public static string Sig = string.Empty;

    private bool mConfigOver;

    public static void FreshSig(string pid)
    {
        Sig = TUtils.MDEncode(pid + AppTimer.CurTimeStampMsSecond);
    }

    void Start()
    {
        new GameObject("UIRoot", typeof(RectTransform)).AddComponent<UIRootMgr>();
        UIRootMgr.Instance.IsLoading = true;
        GameSDKBridge.Instance.Init();
        // The player has just laid out the tables afresh, which is the reload a mark asks for.
        PlayerPrefs.DeleteKey("ResetGameData");
        AssetsLoader.Instance.LoadConfig();
    }

    void Update()
    {
        if (mConfigOver || !ConfigHelper.Instance.IsInitOver())
        {
            return;
        }
        mConfigOver = true;
        if (AssetsLoader.Instance.ConfigError != null)
        {
            UIRootMgr.Instance.IsLoading = false;
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("本地配置缺失，请重启游戏后重试", Color.black);
            return;
        }
        GameConstUtils.Init();
        ServerAreaInfo.Load(Resources.Load<TextAsset>("ServerList").text);
        MainUIMgrContainer.StartUI.OpenLogin();
    }
}
