using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A resource map entered from the map list: its name and description from the MapData table.
/// Entering counts as one of today's entries; BtnDice throws the dice, which Panel_ResMapDiceAnimation
/// rolls before the place reached is shown.
/// </summary>
public class Window_ResourceMap : WindowBase
{
    private Text mTextMapName;
    private Text mTextDesc;
    private Text mTextPos;
    private Button mBtnDice;
    private Button mBtnClose;
    private Panel_ResMapDiceAnimation mPanelDice;

    public void OpenWindow(int mapIdx)
    {
        // All the parts are found together on the first open, and mTextMapName stands in for them
        // all in this check.
        if (mTextMapName == null)
        {
            mTextMapName = mViewBase.GetCommon<Text>("TextMapName");
            mTextDesc = mViewBase.GetCommon<Text>("TextDesc");
            mTextPos = mViewBase.GetCommon<Text>("TextPos");
            mBtnDice = mViewBase.GetCommon<Button>("BtnDice");
            mBtnClose = mViewBase.GetCommon<Button>("BtnClose");
            mPanelDice = UIExtend.CheckAddComponent<Panel_ResMapDiceAnimation>(mViewBase.GetCommon<GameObject>("Panel_ResMapDiceAnimation"));
        }
        OpenWin();
        // The dice panel stays hidden on each open until a throw's answer arrives.
        mPanelDice.gameObject.SetActive(false);
        MapData map = MapData.MapDataFetcher.GetMapDataByCopy(mapIdx);
        // An index with no MapData leaves the name and description empty.
        mTextMapName.text = map != null ? map.Name : string.Empty;
        mTextDesc.text = map != null ? LobbyDialogue.RemoveN(map.Desc) : string.Empty;
        mTextPos.text = string.Empty;
        UIExtend.SetOnAduioClick(mBtnClose, () => CloseWindow(CloseActionType.None));
        UIExtend.SetOnAduioClick(mBtnDice, BtnEvt_Dice);
        // The handlers are registered before the request is sent, so the answer has somewhere to
        // arrive.
        RegisterNetCodeHandler(NetCode_S.EnterResMap, S2C_EnterResMap);
        RegisterNetCodeHandler(NetCode_S.ResMapDice, S2C_ResMapDice);
        // The loading state lasts until the server answers. Both S2C handlers clear it.
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_EnterResMap(mapIdx));
    }

    private void BtnEvt_Dice()
    {
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_ResMapDice());
    }

    private void S2C_EnterResMap(BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        FreshPos();
    }

    private void S2C_ResMapDice(BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        // FreshPos is handed to the panel, so the position text updates only after the dice have
        // rolled.
        mPanelDice.Init(MessageBridge.Instance.S2C_ResMapDice(ios).DiceNum, PlayerPrefsBridge.Instance.ActivityData.resMapEvent, FreshPos);
    }

    private void FreshPos()
    {
        mTextPos.text = string.Format("当前位置：第{0}步", PlayerPrefsBridge.Instance.ActivityData.resMapMoveIndex);
    }
}
