using System.IO;
using UnityEngine.UI;

/// <summary>
/// The sect notice tab of the sect activity window: who set the sect's notice, when, and what it
/// says. The notice is pulled again once SectNoticeAccessor.NextFreshTime has passed.
/// </summary>
public class Window_SectNotice : WindowBase
{
    private ViewObj mViewObj;

    public class ViewObj
    {
        public Text TextTitle;
        public Text TextPlayerName;
        public Text TextSetTime;
        public Text TextContent;

        public ViewObj(UIViewBase view)
        {
            TextTitle = view.GetCommon<Text>("TextTitle");
            TextPlayerName = view.GetCommon<Text>("TextPlayerName");
            TextSetTime = view.GetCommon<Text>("TextSetTime");
            TextContent = view.GetCommon<Text>("TextContent");
        }
    }

    public void OpenWindow()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }
        OpenWin();
        mViewObj.TextTitle.text = "宗门公告";
        SectNoticeAccessor notice = PlayerPrefsBridge.Instance.SectNoticeAccessor;
        if (AppTimer.CurTimeStampMsSecond >= notice.NextFreshTime)
        {
            RegisterNetCodeHandler(NetCode_S.PullInfo, S2C_PullInfo);
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullInfo(PullInfoType.GetSectNotice, 0));
            return;
        }
        // An empty notice shows its own line, without a setter or a time.
        bool isEmpty = string.IsNullOrEmpty(notice.Content);
        mViewObj.TextPlayerName.gameObject.SetActive(!isEmpty);
        mViewObj.TextSetTime.gameObject.SetActive(!isEmpty);
        mViewObj.TextPlayerName.text = string.Format("发布者：{0}", notice.PlayerName);
        mViewObj.TextSetTime.text = string.Format("发布时间：{0:yyyy-MM-dd HH:mm}", TUtility.ConvertToDateTime(notice.SetTime));
        mViewObj.TextContent.text = isEmpty ? "暂无宗门公告" : notice.Content;
    }

    /// <summary>The notice has come and is shown.</summary>
    private void S2C_PullInfo(BinaryReader ios)
    {
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullInfo, null);
        OpenWindow();
    }
}
