using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The breakthrough tab of the cave hub while no retreat runs. It shows the state reached, the
/// next one, the experience against what the level needs and the success rate, and starts the
/// retreat with a pill chosen in Window_MedicineUse.
/// </summary>
public class Window_Retreat : WindowBase
{
    private ViewObj mViewObj = null;

    public void OpenWindow()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }

        OpenWin();
        Fresh();
        // The start response is handled here. The request is sent from RetreatStart.
        RegisterNetCodeHandler(NetCode_S.RetreatStart, S2C_RetreatStart);
    }

    private void Fresh()
    {
        GamePlayer player = PlayerPrefsBridge.Instance.PlayerData;
        HeroLevelUp heroLevel = HeroLevelUp.LevelUpFetcher.GetLevelUpByCopy(player.Level);
        Cave cave = Cave.CaveFetcher.GetCaveByCopy(Mathf.Max(1, player.CaveLevel));
        mViewObj.TextState.text = string.Format("当前境界: {0}", heroLevel.Name);
        mViewObj.TextNextState.text = string.Format("突破境界: {0}", HeroLevelUp.GetStateName(player.Level + 1));
        mViewObj.TextExp.text = string.Format("修为: {0}/{1}", player.CurLevelExp, heroLevel.Exp);
        // The level's own rate and the cave bonus, capped at 100, as Window_MedicineUse shows it.
        mViewObj.TextRetreatProp.text = string.Format("突破成功率: {0}%", Mathf.Min(100, heroLevel.CurStateRetreatProp.ToFloat_100() + cave.RetreatProp.ToFloat_100()));
        mViewObj.BtnRetreat.interactable = player.CanRetreat();
        mViewObj.BtnRetreat.SetOnAduioClick(() => BtnEvt_Retreat());
    }

    /// <summary>
    /// 道具方式闭关
    /// </summary>
    public void BtnEvt_Retreat()
    {
        // The pill picker calls RetreatStart with the index of the pill the player chose, 0 for none.
        UIRootMgr.Instance.OpenWindow<Window_MedicineUse>(WinName.Window_MedicineUse, CloseUIEvent.None).OpenWindow(Item.ItemEffectType.Retreat, RetreatStart);
    }

    private void RetreatStart(int itemIdx)
    {
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_RetreatStart(itemIdx));
    }

    public void S2C_RetreatStart(BinaryReader ios)
    {
        MessageBridge.Instance.S2C_RetreatStart(ios);
        UIRootMgr.Instance.IsLoading = false;
        // CloseCurrent closes this window; the hub reopens on the Retreat tab, now its detail.
        UIRootMgr.Instance.OpenWindow<WindowBig_CaveChoose>(WinName.WindowBig_CaveChoose, CloseUIEvent.CloseCurrent).OpenWindow(WindowBig_CaveChoose.ChildTab.Retreat, true);
    }

    public class ViewObj
    {
        public Button BtnRetreat;
        public Text TextState;
        public Text TextNextState;
        public Text TextExp;
        public Text TextRetreatProp;

        public ViewObj(UIViewBase view)
        {
            BtnRetreat = view.GetCommon<Button>("BtnRetreat");
            TextState = view.GetCommon<Text>("TextState");
            TextNextState = view.GetCommon<Text>("TextNextState");
            TextExp = view.GetCommon<Text>("TextExp");
            TextRetreatProp = view.GetCommon<Text>("TextRetreatProp");
        }
    }
}
