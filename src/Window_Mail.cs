using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The mail tab of the settings window: a row per mail of MailAccessor, badged while unread
/// (its id in NewMailList). The mailbox is pulled (PullInfoType.MailList) on the first open.
/// </summary>
public class Window_Mail : WindowBase
{
    public class MailObj : SmallViewObj
    {
        public Text TextTitle;

        public override void Init(UIViewBase view)
        {
            if (View != null) return;

            base.Init(view);
            TextTitle = view.GetCommon<Text>("TextTitle");
        }
    }

    private GameObject mPartItemMail;
    private Transform mRootMail;
    private Text mTextNull;
    private List<MailObj> mMailList;

    public void OpenWindow()
    {
        if (mPartItemMail == null)
        {
            mPartItemMail = mViewBase.GetCommon<GameObject>("Part_ItemMail");
            mRootMail = mViewBase.GetCommon<Transform>("RootMail");
            mTextNull = mViewBase.GetCommon<Text>("TextNull");
        }
        OpenWin();
        MailAccessor accessor = PlayerPrefsBridge.Instance.MailAccessor;
        if (!accessor.Inited)
        {
            UIRootMgr.Instance.IsLoading = true;
            RegisterNetCodeHandler(NetCode_S.PullInfo, S2C_PullInfo);
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullInfo(PullInfoType.MailList, 0));
            return;
        }
        mTextNull.text = "暂无邮件";
        mTextNull.gameObject.SetActive(accessor.MailList.Count == 0);
        mMailList = TAppUtility.Instance.AddViewInstantiate(mMailList, mPartItemMail, mRootMail, accessor.MailList.Count, true);
        for (int i = 0; i < accessor.MailList.Count; i++)
        {
            Mail mail = accessor.MailList[i];
            mMailList[i].TextTitle.text = mail.Title;
            BadgeTips.SetBadgeViewFalse(mMailList[i].View.transform);
            if (accessor.NewMailList.Contains(mail.MailId))
            {
                BadgeTips.SetBadgeView(mMailList[i].View.transform);
            }
        }
    }

    /// <summary>The mailbox has come: the list is shown, and the badges of the open windows follow it.</summary>
    private void S2C_PullInfo(System.IO.BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullInfo, null);
        OpenWindow();
        UIRootMgr.Instance.FreshBadgeInOpenWindow();
    }
}
