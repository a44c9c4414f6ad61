using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lobby's main view: the role's line (name, realm, wealth) and the message line that screens
/// post to. The lobby's own screens lie outside this slice.
/// </summary>
public class LobbySceneMainUIMgr : MonoBehaviour
{
    private static LobbySceneMainUIMgr mInstance;

    private Text mTextRole;
    private Text mTextSystemMsg;

    public static LobbySceneMainUIMgr Instance
    {
        get
        {
            if (mInstance == null)
            {
                var go = new GameObject("Lobby", typeof(RectTransform));
                go.SetActive(false);
                go.transform.SetParent(UIRootMgr.Instance.transform, false);
                go.transform.SetAsFirstSibling();
                UIViewBase view = go.AddComponent<UIViewBase>();
                mInstance = go.AddComponent<LobbySceneMainUIMgr>();
                mInstance.mTextRole = view.GetCommon<Text>("TextRole");
                mInstance.mTextSystemMsg = view.GetCommon<Text>("TextSystemMsg");
            }
            return mInstance;
        }
    }

    public void Init()
    {
        GamePlayer player = PlayerPrefsBridge.Instance.PlayerData;
        mTextRole.text = string.Format("{0}  等级:{1}  金币:{2}  仙玉:{3}", player.Name, player.Level, player.Gold, player.Diamond);
        mTextSystemMsg.text = string.Empty;
        gameObject.SetActive(true);
    }

    public void ShowSystemMsg(string msg)
    {
        mTextSystemMsg.text = msg;
    }

    /// <summary>Shows the role's line again after the role changed.</summary>
    public void SetWindowSp()
    {
        Init();
    }

    /// <summary>The money tips pop up over the lobby when wealth changes; none is kept here.</summary>
    public void CloseMoneyTips()
    {
    }

    /// <summary>The vice role may go back to its main role: the message line says so.</summary>
    public void RegisterReinRebirthMsg()
    {
        ShowSystemMsg("转世修炼已圆满，可以返回前世");
    }
}
