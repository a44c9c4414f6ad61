using System.IO;
using UnityEngine.UI;

/// <summary>
/// The breakthrough tab of the cave hub while a retreat runs: when it ends. Once it has ended,
/// opening the tab finishes it, and the result window tells whether the breakthrough succeeded.
/// </summary>
public class Window_RetreatDetial : WindowBase
{
    private ViewObj mViewObj;

    public class ViewObj
    {
        public Text TextState;

        public ViewObj(UIViewBase view)
        {
            TextState = view.GetCommon<Text>("TextState");
        }
    }

    public void OpenWindow(bool isOrigin)
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }
        OpenWin();
        mViewObj.TextState.text = string.Format("闭关中，结束于{0:yyyy-MM-dd HH:mm}", TUtility.ConvertToDateTime(PlayerPrefsBridge.Instance.PlayerData.RetreatEndTime));
        if (PlayerPrefsBridge.Instance.RetreatFinish())
        {
            RegisterNetCodeHandler(NetCode_S.RetreatFinish, S2C_RetreatFinish);
            UIRootMgr.Instance.IsLoading = true;
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_RetreatFinish());
        }
    }

    private void S2C_RetreatFinish(BinaryReader ios)
    {
        NetPacket.S2C_RetreatFinish packet = MessageBridge.Instance.S2C_RetreatFinish(ios);
        UIRootMgr.Instance.IsLoading = false;
        // The hub reopens on the Retreat tab, no retreat running now, with the result above it.
        UIRootMgr.Instance.OpenWindow<WindowBig_CaveChoose>(WinName.WindowBig_CaveChoose, CloseUIEvent.CloseCurrent).OpenWindow(WindowBig_CaveChoose.ChildTab.Retreat);
        UIRootMgr.Instance.OpenWindow<Window_RetreatResult>(WinName.Window_RetreatResult, CloseUIEvent.None).OpenWindow(packet.IsSuccess, true);
    }
}
