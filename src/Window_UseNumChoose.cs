/*
 * Runs a popup that picks how many of one item to use. OpenWindow stores the callback, builds the
 * widget lookup once, loads the item in Init, and starts the count at 1. The slider and the plus
 * and minus buttons both go through FreshNum, which keeps mCurNum, the slider position and the
 * label in step. OK closes the window first and then passes the item index and count to the
 * callback.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 物品使用数量弹框
/// </summary>
public class Window_UseNumChoose : WindowBase
{
    private ViewObj mViewObj;
    private Action<int, int> mChooseOver;   //参数 物品ID 使用数量
    /// <summary>
    /// Upper bound for the count, and the divisor that maps a count to a slider position.
    /// </summary>
    private int mMaxNum;
    private int mCurNum;
    private int mCurIdx;

    public Window_UseNumChoose()
    {

    }

    public void OpenWindow(int idx, int maxNum, Action<int, int> chooseOver)
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }

        mChooseOver = chooseOver;
        OpenWin();
        // If the item lookup fails, Init returns before setting the texts or any handlers, but
        // FreshNum(1) below still runs.
        Init(idx, maxNum);
        FreshNum(1);
    }


    public override void CloseWindow(CloseActionType actionType = CloseActionType.None)
    {
        base.CloseWindow(actionType);
    }


    private void Init(int idx, int maxNum)
    {
        mMaxNum = maxNum;
        mCurIdx = idx;
        Item item = Item.ItemFetcher.GetItemByCopy(idx);
        if(item == null) //修复窗口报错
        {
            return;
        }
        mViewObj.NameText.text = item.Name;
        mViewObj.PriceText.text = string.Format("出售单价:{0}", item.SellPrice);

        UIExtend.SetOnAduioClick(mViewObj.OkBtn, BtnEvt_Ok);
        UIExtend.SetOnAduioClick(mViewObj.BtnCancel, () => { CloseWindow(); });
        UIExtend.SetOnAduioClick(mViewObj.AddNumBtn, () => { BtnEvt_AddNum(1); });
        UIExtend.SetOnAduioClick(mViewObj.SubNumBtn, () => { BtnEvt_AddNum(-1); });
        UIExtend.SetOnClick(mViewObj.MaskBtn, () => { CloseWindow(); });

        // A fresh event object replaces the slider's onValueChanged, so listeners left from an
        // earlier opening are dropped.
        Slider.SliderEvent sliderEvent = new Slider.SliderEvent();
        sliderEvent.RemoveAllListeners();
        sliderEvent.AddListener(BtnEvt_SliderChange);
        mViewObj.NumSlider.onValueChanged = sliderEvent;
    }

    private void FreshNum(int curNum)
    {
        mCurNum = curNum;
        // Slider position is count / max, for example 3 of 10 gives 0.3.
        mViewObj.NumSlider.value = (float)curNum / mMaxNum;
        mViewObj.TextNum.text = string.Format("使用数量:{0}", mCurNum);
    }

    public void BtnEvt_SliderChange(float val)
    {
        // Maps the slider back to a count, for example 0.34 with max 10 rounds to 3. This path is
        // not clamped, so the slider's left end yields 0.
        FreshNum(Mathf.RoundToInt(mMaxNum * val));
    }

    public void BtnEvt_AddNum(int num)
    {
        int curNum = mCurNum + num;
        // Keeps button steps within 1..max, for example at 1 a step of -1 gives 0, which is
        // clamped back to 1.
        curNum = Mathf.Clamp(curNum, 1, mMaxNum);
        FreshNum(curNum);
    }

    public void BtnEvt_Ok()
    {
        // The window is closed before the callback runs, so the callback sees it already closed.
        CloseWindow();
        if (mChooseOver != null)
        {
            mChooseOver.Invoke(mCurIdx, mCurNum);
        }
    }

    public class ViewObj
    {
        public Button MaskBtn;
        public Text NameText;
        public Text PriceText;
        public Text TextNum;
        public Button SubNumBtn;
        public Button AddNumBtn;
        public Slider NumSlider;
        public Button OkBtn;
        public Button BtnCancel;

        public ViewObj(UIViewBase view)
        {
            if (MaskBtn != null) return;
            MaskBtn = view.GetCommon<Button>("MaskBtn");
            NameText = view.GetCommon<Text>("NameText");
            PriceText = view.GetCommon<Text>("PriceText");
            TextNum = view.GetCommon<Text>("TextNum");
            SubNumBtn = view.GetCommon<Button>("SubNumBtn");
            AddNumBtn = view.GetCommon<Button>("AddNumBtn");
            NumSlider = view.GetCommon<Slider>("NumSlider");
            OkBtn = view.GetCommon<Button>("OkBtn");
            BtnCancel = view.GetCommon<Button>("BtnCancel");
        }
    }
}
