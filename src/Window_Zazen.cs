/*
 * Shows the zazen income a player would earn from hero level and cave level, and starts a zazen
 * with an item. OpenWindow fills the texts, shows a badge while the sit start time is zero, and
 * registers the ZazenStart reply handler. Clicking the button opens the item picker, and the
 * chosen item index is sent to the server. The reply opens the cave window on its zazen tab.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class Window_Zazen : WindowBase
{
    private ViewObj mViewObj = null;

    public void OpenWindow()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }

        OpenWin();
        Init();
        Fresh();
        FreshBadge();
        // The reply handler clears the loading flag set by SitStart.
        RegisterNetCodeHandler(NetCode_S.ZazenStart, S2C_ZazenStart);
    }

    private void Fresh()
    {
        int playerLevel = (int)PlayerPrefsBridge.Instance.PlayerData.Level;
        HeroLevelUp heroLevel = HeroLevelUp.LevelUpFetcher.GetLevelUpByCopy(playerLevel);
        // A cave level below 1 is looked up as level 1.
        int caveLevel = Mathf.Max(1, PlayerPrefsBridge.Instance.PlayerData.CaveLevel);
        Cave cave = Cave.CaveFetcher.GetCaveByCopy(caveLevel);
        int luck = PlayerPrefsBridge.Instance.PlayerData.GetLuck();
        bool isvip = PlayerPrefsBridge.Instance.PlayerData.IsVip();
        // Dividing by 3600000, the number of milliseconds in an hour, uses integer division:
        // 28800000 gives 8 and 9000000 gives 2.
        int maxHour = GameConstUtils.max_zazen_time / 3600000;
        mViewObj.TextTips.text = string.Format("注:每次打坐最多{0}小时", maxHour);
        // Base income per minute is the hero level value plus the cave value, for both experience
        // and potential.
        mViewObj.TextBaseIncomeExp.text = string.Format("经验: {0}/分钟", heroLevel.AutoExp + cave.BaseExp);
        mViewObj.TextBaseIncomePoten.text = string.Format("潜能: {0}/分钟", heroLevel.AutoPotential + cave.BasePotential);
        // The bonus percentages combine the cave percentage with luck and VIP status.
        mViewObj.TextSitIncomeExp.text = string.Format("经验加成: {0}%", GameUtils.GetPercentZazenAddition(cave.PercentExp, luck, 0, isvip).ToFloat_100());
        mViewObj.TextSitIncomePoten.text = string.Format("潜能加成: {0}%", GameUtils.GetPercentZazenAddition( cave.PercentPotential, luck, 0, isvip).ToFloat_100());
    }

    public override void CloseWindow(CloseActionType actionType = CloseActionType.None)
    {
        base.CloseWindow(actionType);
    }

    private void Init()
    {
        mViewObj.BtnZazen.SetOnAduioClick(() => BtnEvt_Sit());
        // Guide step 21 starts only for players at level 11 or above who have not finished it; its
        // callback runs the same handler as the button.
        if (!Window_Guide.IsStepFinished((int)GuideStepNum._21) && (int)PlayerPrefsBridge.Instance.PlayerData.Level >= 11)
        {
            Window_Guide.CheckGuide((int)GuideStepNum._21, mViewObj.BtnZazen.transform, mViewObj.BtnZazen, () => { BtnEvt_Sit(); });
        }
    }

    public override void FreshBadge()
    {
        base.FreshBadge();
        if (PlayerPrefsBridge.Instance.GetCurSitStartTime() == 0)
        {
            // The badge is placed on the button with an offset of -15 and -25.
            BadgeTips.SetBadgeView(mViewObj.BtnZazen.transform, -15, -25);
        }
    }

    /// <summary>
    /// 道具方式打坐
    /// </summary>
    public void BtnEvt_Sit()
    {
        // Opens the item window for zazen items, passing SitStart as the callback that receives
        // the chosen item index.
        UIRootMgr.Instance.OpenWindow<Window_MedicineUse>(WinName.Window_MedicineUse, CloseUIEvent.None).OpenWindow(Item.ItemEffectType.Zazen, SitStart);
    }

    private void SitStart(int itemIdx)
    {
        // Cleared in S2C_ZazenStart when the reply arrives.
        UIRootMgr.Instance.IsLoading = true;
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_ZazenStart(itemIdx));

    }

    public void S2C_ZazenStart(BinaryReader ios)
    {
        NetPacket.S2C_ZazenStart packet = MessageBridge.Instance.S2C_ZazenStart(ios);
        UIRootMgr.Instance.IsLoading = false;
        // If the cave window is already open, its background is switched off before it is opened
        // again on the zazen tab with CloseCurrent.
        WindowBig_CaveChoose window = UIRootMgr.Instance.GetOpenWindow<WindowBig_CaveChoose>(WinName.WindowBig_CaveChoose);
        if (window != null)
        {
            window.SetCaveBg(false);
        }
        UIRootMgr.Instance.OpenWindow<WindowBig_CaveChoose>(WinName.WindowBig_CaveChoose, CloseUIEvent.CloseCurrent).OpenWindow(WindowBig_CaveChoose.ChildTab.Zazen, true);
    }

    public class ViewObj
    {
        public Button BtnZazen;
        public Text TextTitleBaseIncome;
        public Text TextTitleSitIncome;
        public Text TextBaseIncomeExp;
        public Text TextSitIncomeExp;
        public Text TextBtnSitB;
        public Text TextBaseIncomePoten;
        public Text TextSitIncomePoten;
        public Text TextTips;

        public ViewObj(UIViewBase view)
        {
            TextBtnSitB = view.GetCommon<Text>("TextBtnSitB");
            BtnZazen = view.GetCommon<Button>("BtnZazen");
            TextTitleBaseIncome = view.GetCommon<Text>("TextTitleBaseIncome");
            TextTitleSitIncome = view.GetCommon<Text>("TextTitleSitIncome");
            TextBaseIncomeExp = view.GetCommon<Text>("TextBaseIncomeExp");
            TextSitIncomeExp = view.GetCommon<Text>("TextSitIncomeExp");
            TextBaseIncomePoten = view.GetCommon<Text>("TextBaseIncomePoten");
            TextSitIncomePoten = view.GetCommon<Text>("TextSitIncomePoten");
            TextTips = view.GetCommon<Text>("TextTips");
        }
    }
}
