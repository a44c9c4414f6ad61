/*
 * Exchanges diamonds for gold, taking the diamond price of each exchange from
 * GameConstUtils.array_exchange_gold by how many exchanges the player has already made. OpenWindow
 * defers Init until the daily refresh check calls back. Init shows the next price and the gold it
 * buys, and the OK button validates limits before sending the request. The server reply shows the
 * gold gained and runs Init again so the next price appears.
 */
using UnityEngine;
using System.IO;
public class Window_ExchangeGold : WindowBase
{
    public class ViewObj
    {
        public UnityEngine.UI.Button MaskBtn;
        public UnityEngine.UI.Text TextTitle;
        public UnityEngine.UI.Text TextGoldAmount;
        public UnityEngine.UI.Text TextDiamondAmount;

        public UnityEngine.UI.Text TextDesc;
        public UnityEngine.UI.Text TextExchangeNum;

        public TextButton TBtnOk;
        public ViewObj(UIViewBase view)
        {
            if (this.MaskBtn != null)
            {
                return;
            }
            MaskBtn = (UnityEngine.UI.Button)view.GetCommon<UnityEngine.UI.Button>("MaskBtn");
            TextTitle = (UnityEngine.UI.Text)view.GetCommon<UnityEngine.UI.Text>("TextTitle");
            TextGoldAmount = (UnityEngine.UI.Text)view.GetCommon<UnityEngine.UI.Text>("TextGoldAmount");
            TextDiamondAmount = (UnityEngine.UI.Text)view.GetCommon<UnityEngine.UI.Text>("TextDiamondAmount");
            TextDesc = (UnityEngine.UI.Text)view.GetCommon<UnityEngine.UI.Text>("TextDesc");
            TextExchangeNum = (UnityEngine.UI.Text)view.GetCommon<UnityEngine.UI.Text>("TextExchangeNum");
            TBtnOk = (TextButton)view.GetCommon<TextButton>("TBtnOk");
        }
    }
    private ViewObj mViewObj;
    public void OpenWindow()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(this.mViewBase);
        }
        this.OpenWin();
        // Init runs inside the callback, so the exchange count it shows is read after the daily
        // refresh check.
        PlayerPrefsBridge.CheckDailyRefreshTime(() => { this.Init(); });
    }

    public override void CloseWindow(CloseActionType actionType = CloseActionType.None)
    {
        base.CloseWindow(actionType);
    }

    private void Init()
    {
        // The count limit is the length of the price array, with one entry per allowed exchange.
        mViewObj.TextExchangeNum.text = string.Format("今日已兑换:{0}/{1}", PlayerPrefsBridge.Instance.PlayerData.ExchangeGoldNum, GameConstUtils.array_exchange_gold.Length);
        UIExtend.SetOnClick(this.mViewObj.MaskBtn, this.BtnEvt_Cancel);
        UIExtend.SetOnAduioClick(this.mViewObj.TBtnOk, this.BtnEvt_Ok);
        int exchangeRate = 0;
        // Once all exchanges are used, the index would fall past the array, so the rate stays 0
        // and both amounts display 0. For example, with 2 exchanges made the rate is array entry
        // 2. If that entry is 40 and the level's GoldExchange is 500, the window shows 40 diamonds
        // for 20000 gold.
        if (PlayerPrefsBridge.Instance.PlayerData.ExchangeGoldNum < GameConstUtils.array_exchange_gold.Length)
        {
            exchangeRate = GameConstUtils.array_exchange_gold[PlayerPrefsBridge.Instance.PlayerData.ExchangeGoldNum];
        }
        HeroLevelUp currentLevelUpData = HeroLevelUp.LevelUpFetcher.GetLevelUpByCopy(PlayerPrefsBridge.Instance.PlayerData.Level);
        var num = currentLevelUpData == null ? 0 : currentLevelUpData.GoldExchange;
        mViewObj.TextGoldAmount.text = TUtility.GetLargerNumStr(num * exchangeRate);
        mViewObj.TextDiamondAmount.text = exchangeRate.ToString();
    }

    public void BtnEvt_Ok()
    {
        if (PlayerPrefsBridge.Instance.PlayerData.Gold >= GameConstUtils.max_gold)
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("灵石已达上限，无法兑换", Color.black);
            return;
        }
        else if (PlayerPrefsBridge.Instance.PlayerData.ExchangeGoldNum >= GameConstUtils.array_exchange_gold.Length && UIRootMgr.Instance.MessageBox.ShowStatus(930050019))
        {
            return;
        }
        else if ((PlayerPrefsBridge.Instance.PlayerData.ExchangeGoldNum < GameConstUtils.array_exchange_gold.Length) && PlayerPrefsBridge.Instance.PlayerData.Diamond < GameConstUtils.array_exchange_gold[PlayerPrefsBridge.Instance.PlayerData.ExchangeGoldNum] && UIRootMgr.Instance.MessageBox.ShowStatus(930010009))
        {
            return;
        }
        else if (PlayerPrefsBridge.Instance.PlayerData.Gold >= GameConstUtils.max_gold && UIRootMgr.Instance.MessageBox.ShowStatus(930010013))
        {
            return;
        }
        // The handler is registered before the request is sent so the reply is caught, and
        // S2C_ExchangeGold unregisters it after the first reply.
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.ExchangeGold, this.S2C_ExchangeGold);
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_ExchangeGold());
        UIRootMgr.Instance.IsLoading = true;
    }
    private void S2C_ExchangeGold(BinaryReader ios)
    {
        UIRootMgr.Instance.IsLoading = false;
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.ExchangeGold, null);
        NetPacket.S2C_ExchangeGold retPacket = MessageBridge.Instance.S2C_ExchangeGold(ios);
        GoodsDrop item = GoodsDrop.CreateWealth(GamePlayer.WealthType.Gold, retPacket.GetGold);
        LobbySceneMainUIMgr.Instance.ShowDropInfo(new GoodsDrop[] { item }, "你进行了灵石兑换");
        this.Init();
    }

    private void BtnEvt_Cancel()
    {
        this.CloseWindow();
    }

}
