using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The account's roles on the chosen server; choosing one enters the game with it.
/// </summary>
public class Window_ChooseRole : WindowBase
{
    public class RoleObj : SmallViewObj
    {
        public Text TextRole;
        public Button BtnChoose;

        public override void Init(UIViewBase view)
        {
            if (View != null) return;

            base.Init(view);
            TextRole = view.GetCommon<Text>("TextRole");
            BtnChoose = view.GetCommon<Button>("BtnChoose");
        }
    }

    private GameObject mPartItemRole;
    private Transform mRootItem;
    private List<RoleObj> mRoleList;

    public void OpenWindow(NetMiniPlayer[] roles)
    {
        if (mPartItemRole == null)
        {
            mPartItemRole = mViewBase.GetCommon<GameObject>("Part_ItemRole");
            mRootItem = mViewBase.GetCommon<Transform>("RootItem");
        }
        OpenWin();
        // The EnterGame reply handler is registered on every open, before any choice can be sent.
        RegisterNetCodeHandler(NetCode_S.EnterGame, S2C_EnterGame);

        mRoleList = TAppUtility.Instance.AddViewInstantiate(mRoleList, mPartItemRole, mRootItem, roles.Length, true);
        for (int i = 0; i < roles.Length; i++)
        {
            NetMiniPlayer role = roles[i];
            mRoleList[i].TextRole.text = string.Format("{0}  等级:{1}", role.Name, role.Level);
            // role is a per-iteration local, so each button sends its own Idx.
            UIExtend.SetOnAduioClick(mRoleList[i].BtnChoose, () => BtnEvt_Choose(role.Idx));
        }
    }

    void BtnEvt_Choose(int roleUid)
    {
        // IsLoading stays set from the send until S2C_EnterGame clears it.
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_EnterGame(roleUid));
    }

    void S2C_EnterGame(BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        // The player data goes to the SDK bridge only after the reply has arrived.
        GameSDKBridge.Instance.SetPlayerData(PlayerPrefsBridge.Instance.PlayerData, SetPlayerDataScene.LoginGame);
        // The window closes before the start UI enters the role.
        CloseWindow();
        MainUIMgrContainer.StartUI.StartEnterRole();
    }
}
