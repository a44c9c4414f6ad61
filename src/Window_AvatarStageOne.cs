using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The avatar's first stage: while a newly developed avatar waits for the player's choice it shows
/// Panel_Replace (keep or replace), otherwise the introduction of the avatar the player has. The
/// avatar is pulled on the first opening.
/// </summary>
public class Window_AvatarStageOne : WindowBase
{
    private Panel_Replace mPanelReplace;
    private GameObject mPanelIntroduce;
    private Text mTextIntroduce;
    private Button mBtnClose;

    public void OpenWindow()
    {
        if (mPanelReplace == null)
        {
            mPanelReplace = UIExtend.CheckAddComponent<Panel_Replace>(mViewBase.GetCommon<GameObject>("Panel_Replace"));
            mPanelIntroduce = mViewBase.GetCommon<GameObject>("PanelIntroduce");
            mTextIntroduce = mViewBase.GetCommon<Text>("TextIntroduce");
            mBtnClose = mViewBase.GetCommon<Button>("BtnClose");
        }
        OpenWin();
        UIExtend.SetOnAduioClick(mBtnClose, () => CloseWindow(CloseActionType.None));
        // The avatar is pulled once; the reply's handler shows it.
        if (!PlayerPrefsBridge.Instance.AvatarAccessor.IsAvatarInit)
        {
            UIRootMgr.Instance.IsLoading = true;
            RegisterNetCodeHandler(NetCode_S.PullInfo, ios =>
            {
                UIRootMgr.Instance.IsLoading = false;
                GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullInfo, null);
                InitPanel();
            });
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullInfo(PullInfoType.AvatarData, 0));
            return;
        }
        InitPanel();
    }

    private void InitPanel()
    {
        if (PlayerPrefsBridge.Instance.AvatarDevelopAccessor.DevelopAvatarData != null)
        {
            mPanelIntroduce.SetActive(false);
            mPanelReplace.Init(this);
        }
        else
        {
            mPanelReplace.gameObject.SetActive(false);
            InitIntroducePanel();
        }
    }

    public void InitIntroducePanel()
    {
        AvatarData avatar = PlayerPrefsBridge.Instance.AvatarAccessor.AvatarData;
        mPanelIntroduce.SetActive(true);
        mTextIntroduce.text = string.Format("化身功法:{0}  化身灵宠:{1}", avatar.SpellList.Count, avatar.PetList.Count);
    }
}
