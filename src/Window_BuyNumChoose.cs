/*
 * Lets the player pick how many units of one commodity to buy, from 1 up to a given maximum, and
 * shows the total price. OpenWindow stores the callback, opens the window and calls Init, which
 * fetches the commodity, binds the buttons and starts at 1. Add, subtract and slider changes all
 * go through FreshNum, which updates the texts and which buttons are enabled. Ok checks the
 * player's diamonds or gold against the first cost times the quantity, then closes and passes the
 * commodity Idx and quantity to the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using NetPacket;

public class Window_BuyNumChoose : WindowBase
{
    private ViewObj mViewObj;

    /// <summary>
    /// Receives the commodity Idx and the chosen quantity, only after Ok passes its currency check.
    /// </summary>
    private System.Action<int, int> mChooseOver;

    int mMaxNum;
    int mCurNum;
    Commodity mCurCommodity;
    public Window_BuyNumChoose()
    {

    }

    public class ViewObj
    {

        public Text TextPirceTips;

        public Text TextInputNum;

        public Button BtnSub;

        public Button BtnAdd;

        public Button BtnOk;


        public Button BtnCancel;

        public Text TextNameNum;

        public ViewObj(UIViewBase view)
        {
            TextPirceTips = view.GetCommon<Text>("TextPirceTips");
            TextInputNum = view.GetCommon<Text>("TextInputNum");
            BtnSub = view.GetCommon<Button>("BtnSub");
            BtnAdd = view.GetCommon<Button>("BtnAdd");
            BtnOk = view.GetCommon<Button>("BtnOk");
            BtnCancel = view.GetCommon<Button>("BtnCancel");
            TextNameNum = view.GetCommon<Text>("TextNameNum");
        }
    }


    public void OpenWindow(int idx, System.Action<int, int> chooseOver, int maxNum)
    {
        if (mViewObj == null)
            mViewObj = new ViewObj(mViewBase);
        mChooseOver = chooseOver;
        OpenWin();
        Init(idx, maxNum);
    }

    public override void CloseWindow(CloseActionType actionType = CloseActionType.None)
    {
        base.CloseWindow(actionType);
    }

    /// <summary>
    /// If no commodity matches idx, Init returns before binding buttons or drawing a quantity.
    /// </summary>
    void Init(int idx, int maxNum)
    {
        mMaxNum = maxNum;
        mCurCommodity = Commodity.CommodityFetcher.GetCommodityByCopy(idx);
        if (mCurCommodity == null)
        {
            return;
        }
        UIExtend.SetOnAduioClick(mViewObj.BtnAdd, () => { BtnEvt_AddNum(1); });
        UIExtend.SetOnAduioClick(mViewObj.BtnSub, () => { BtnEvt_AddNum(-1); });
        UIExtend.SetOnAduioClick(mViewObj.BtnOk, BtnEvt_Ok);
        UIExtend.SetOnClick(mViewObj.BtnCancel, () => { CloseWindow(); });
        FreshNum(1);
    }

    /// <summary>
    /// Example: a first cost of 20 at quantity 3 shows 60; subtract is enabled only above 1 and add
    /// only below mMaxNum.
    /// </summary>
    void FreshNum(int curNum)
    {
        mCurNum = curNum;
        mViewObj.BtnSub.enabled = curNum > 1;
        mViewObj.BtnAdd.enabled = curNum < mMaxNum;
        mViewObj.TextInputNum.text = mCurNum.ToString();
        mViewObj.TextPirceTips.text = string.Format("是否花费<color=#004B06FF>{0}</color>仙玉购买", mCurCommodity.GetCostNum(0) * curNum);
        mViewObj.TextNameNum.text = string.Format("<color=#004B06FF>{0}</color>份{1}？", mCurNum, mCurCommodity.Name);
    }


    /// <summary>
    /// Maps the slider value onto the maximum; e.g. maxNum 10 and val 0.34 round to 3.
    /// </summary>
    public void BtnEvt_SliderChange(float val)
    {
        FreshNum(Mathf.RoundToInt(mMaxNum * val));
    }

    /// <summary>
    /// Clamped to 1..mMaxNum; at maximum 5, adding 1 to 5 stays at 5.
    /// </summary>
    public void BtnEvt_AddNum(int num)
    {
        int tempNum = mCurNum + num;
        tempNum = Mathf.Clamp(tempNum, 1, mMaxNum);
        mViewObj.BtnSub.enabled = tempNum > 1;
        mViewObj.BtnAdd.enabled = tempNum < mMaxNum;
        FreshNum(tempNum);
    }

    /// <summary>
    /// Only Diamond and Gold costs are checked against the player's balance; any other type goes
    /// straight on, and each check stops only when ShowStatus returns true.
    /// </summary>
    public void BtnEvt_Ok()
    {
        var type = mCurCommodity.GetCostType(0);
        var value = mCurCommodity.GetCostNum(0);
        if (type == GamePlayer.WealthType.Diamond)
        {
            if (PlayerPrefsBridge.Instance.PlayerData.Diamond < value * mCurNum &&
                UIRootMgr.Instance.MessageBox.ShowStatus(ServerStatusCode.GLOBAL_WARN_CODE_ZHUAN_SHI_BU_ZU))
                return;
        }
        else if (type == GamePlayer.WealthType.Gold)
        {
            if (PlayerPrefsBridge.Instance.PlayerData.Gold < value * mCurNum &&
                UIRootMgr.Instance.MessageBox.ShowStatus(ServerStatusCode.GLOBAL_WARN_CODE_JIN_BI_BU_ZU))
                return;
        }


        // The window closes before the callback runs.
        CloseWindow();
        if (mChooseOver != null)
            mChooseOver(mCurCommodity.Idx, mCurNum);

    }
}
