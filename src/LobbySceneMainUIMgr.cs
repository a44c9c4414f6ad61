using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lobby's main view: the role's line (name, level, wealth), the message line, the tips line
/// and the drop notice that screens post to, and the bottom bar. The lobby's own screens lie
/// outside this slice.
/// </summary>
public class LobbySceneMainUIMgr : MonoBehaviour
{
    private static LobbySceneMainUIMgr mInstance;

    private Text mTextRole;
    private Text mTextSystemMsg;
    private Text mTextTips;
    private Text mTextDrop;
    private GameObject mDownRoot;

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
                mInstance.mTextTips = view.GetCommon<Text>("TextTips");
                mInstance.mTextDrop = view.GetCommon<Text>("TextDrop");
                mInstance.mDownRoot = view.GetCommon<GameObject>("DownRoot");
            }
            return mInstance;
        }
    }

    public void Init()
    {
        GamePlayer player = PlayerPrefsBridge.Instance.PlayerData;
        mTextRole.text = string.Format("{0}  等级:{1}  灵石:{2}  仙玉:{3}", player.Name, player.Level, player.Gold, player.Diamond);
        mTextSystemMsg.text = string.Empty;
        gameObject.SetActive(true);
    }

    /// <summary>The lobby has one message line, which every kind of message takes.</summary>
    public void ShowSystemMsg(string msg, LobbyUIMsgType type = LobbyUIMsgType.System)
    {
        mTextSystemMsg.text = msg;
    }

    /// <summary>A tip goes below the ones shown before.</summary>
    public void AppendLobbyTips(string tips)
    {
        mTextTips.text = string.IsNullOrEmpty(mTextTips.text) ? tips : mTextTips.text + "\n" + tips;
    }

    /// <summary>What the player got, as "title: name×amount, …".</summary>
    public void ShowDropInfo(IEnumerable<GoodsDrop> drops, string title = "获得")
    {
        var texts = new List<string>();
        foreach (GoodsDrop drop in drops)
        {
            texts.Add(string.Format("{0}×{1}", Loot.GetGoodsName(drop.Type, drop.GoodsIdx), drop.Amount));
        }
        if (texts.Count == 0)
        {
            mTextDrop.text = string.Empty;
            return;
        }
        mTextDrop.text = string.Format("{0}: {1}", string.IsNullOrEmpty(title) ? "获得" : title, string.Join(", ", texts));
    }

    /// <summary>One thing got that no loot kind names, as "获得: name×amount".</summary>
    public void ShowDropInfo(string name, string amount)
    {
        mTextDrop.text = string.Format("获得: {0}×{1}", name, amount);
    }

    public void ShowAddWealth(GamePlayer.WealthType type, long amount, string title = "获得")
    {
        ShowDropInfo(new[] { GoodsDrop.CreateWealth(type, (int)amount) }, title);
    }

    /// <summary>Shows or hides the lobby's bottom bar, which full-screen windows cover.</summary>
    public void SetDownRoot(bool show)
    {
        mDownRoot.SetActive(show);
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
