using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The server's notices (ServerNoticeInfo, from the server list's settings): a row per notice,
/// the notices' end time and the server's closing time.
/// </summary>
public class Window_ServerNotice : WindowBase
{
    public class NoticeItem : SmallViewObj
    {
        public Text TextTitle;
        public Text TextContext;
        public Text TextAuthor;
        public Text TextTime;

        public override void Init(UIViewBase view)
        {
            if (View != null) return;

            base.Init(view);
            TextTitle = view.GetCommon<Text>("TextTitle");
            TextContext = view.GetCommon<Text>("TextContext");
            TextAuthor = view.GetCommon<Text>("TextAuthor");
            TextTime = view.GetCommon<Text>("TextTime");
        }
    }

    public class ViewObj
    {
        public Transform RootNotice;
        public GameObject Part_ItemNotice;
        public Text TextEndTime;
        public Text TextCloseTime;
        public Button BtnClose;

        public ViewObj(UIViewBase view)
        {
            RootNotice = view.GetCommon<Transform>("RootNotice");
            Part_ItemNotice = view.GetCommon<GameObject>("Part_ItemNotice");
            TextEndTime = view.GetCommon<Text>("TextEndTime");
            TextCloseTime = view.GetCommon<Text>("TextCloseTime");
            BtnClose = view.GetCommon<Button>("BtnClose");
        }
    }

    private ViewObj mViewObj;
    private List<NoticeItem> mNoticeList;

    public void OpenWindow()
    {
        // The view's parts are looked up on the first open only.
        if (mViewObj == null)
            mViewObj = new ViewObj(mViewBase);
        OpenWin();
        List<AppNoticeItem> notices = ServerNoticeInfo.NoticeList;
        // There is one row per notice, made or reused to the list's count, and each row's fields
        // are filled by index.
        mNoticeList = TAppUtility.Instance.AddViewInstantiate(mNoticeList, mViewObj.Part_ItemNotice, mViewObj.RootNotice, notices.Count, true);
        for (int i = 0; i < notices.Count; i++)
        {
            mNoticeList[i].TextTitle.text = notices[i].Title;
            mNoticeList[i].TextContext.text = notices[i].Context;
            mNoticeList[i].TextAuthor.text = notices[i].Author;
            // The notice's time is shown as given, with no conversion.
            mNoticeList[i].TextTime.text = notices[i].Time;
        }
        // The end time is converted from a stamp and shown to the minute in yyyy-MM-dd HH:mm form.
        mViewObj.TextEndTime.text = string.Format("公告截止:{0:yyyy-MM-dd HH:mm}", TUtility.ConvertToDateTime(ServerNoticeInfo.EndTime));
        // The maintenance window is shown as start 至 end, both in the same form.
        mViewObj.TextCloseTime.text = string.Format("停服维护:{0:yyyy-MM-dd HH:mm} 至 {1:yyyy-MM-dd HH:mm}", TUtility.ConvertToDateTime(ServerNoticeInfo.CloseStartTime), TUtility.ConvertToDateTime(ServerNoticeInfo.CloseEndTime));
        UIExtend.SetOnAduioClick(mViewObj.BtnClose, () => CloseWindow(CloseActionType.None));
    }
}
