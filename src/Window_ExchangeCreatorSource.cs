/*
 * Lets the player pick one of three creator resources and confirm an exchange paid in diamonds or
 * cross gold, then hands the choice to a callback supplied by the caller. OpenWindow stores the
 * wealth type and callback, labels the three source buttons, and starts with nothing selected and
 * the confirm button disabled. Selecting a source highlights it and enables confirm. Confirming
 * checks the daily exchange limit for the wealth type, then asks for confirmation with the cost
 * before invoking the callback. The window sends no exchange request itself, and FreshExcahgeNum
 * redraws the remaining-count text for the stored wealth type.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class Window_ExchangeCreatorSource : WindowBase
{
    private ViewObj mViewObj;
    /// <summary>
    /// Stays None until the player picks a source, and is passed to the callback on confirmation.
    /// </summary>
    private CreateResourceEnum mCurSelectType;

    public class ViewObj
    {
        public UnityEngine.UI.Button MaskBtn;
        public UnityEngine.UI.Text TextTitle;
        public TextButton Source0;
        public TextButton Source1;
        public TextButton Source2;
        public UnityEngine.UI.Text TextExchangeNum;
        public TextButton TBtnOk;

        /// <summary>
        /// The button order matches the index mapping in BtnEvt_SelectSource: Source0 is XuanBing,
        /// Source1 is YangLei and Source2 is BiHuo.
        /// </summary>
        public List<TextButton> SourceBtns = new List<TextButton>();

        public ViewObj(UIViewBase view)
        {
            if (this.MaskBtn != null)
            {
                return;
            }
            MaskBtn = (UnityEngine.UI.Button)view.GetCommon<UnityEngine.UI.Button>("MaskBtn");
            TextTitle = (UnityEngine.UI.Text)view.GetCommon<UnityEngine.UI.Text>("TextTitle");
            Source0 = (TextButton)view.GetCommon<TextButton>("Source0");
            Source1 = (TextButton)view.GetCommon<TextButton>("Source1");
            Source2 = (TextButton)view.GetCommon<TextButton>("Source2");
            TextExchangeNum = (UnityEngine.UI.Text)view.GetCommon<UnityEngine.UI.Text>("TextExchangeNum");
            TBtnOk = (TextButton)view.GetCommon<TextButton>("TBtnOk");
            SourceBtns = new List<TextButton>() { Source0, Source1, Source2 };
        }
    }
    private Action<GamePlayer.WealthType, CreateResourceEnum> mHandle;
    private GamePlayer.WealthType mCurType;

    public void OpenWindow(GamePlayer.WealthType type, Action<GamePlayer.WealthType, CreateResourceEnum> handle)
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(this.mViewBase);
        }
        this.OpenWin();
        this.Init(type, handle);
    }

    private void Init(GamePlayer.WealthType type, Action<GamePlayer.WealthType, CreateResourceEnum> handle)
    {
        this.mCurType = type;
        this.mHandle = handle;
        mCurSelectType = CreateResourceEnum.None;
        mViewObj.Source0.TextBtn.text = CreateResourceEnum.XuanBing.GetDesc();
        mViewObj.Source1.TextBtn.text = CreateResourceEnum.YangLei.GetDesc();
        mViewObj.Source2.TextBtn.text = CreateResourceEnum.BiHuo.GetDesc();
        UIExtend.SetOnAduioClick(mViewObj.Source0, () =>
        {
            this.BtnEvt_SelectSource(CreateResourceEnum.XuanBing);
        });
        UIExtend.SetOnAduioClick(mViewObj.Source1, () =>
        {
            this.BtnEvt_SelectSource(CreateResourceEnum.YangLei);
        });
        UIExtend.SetOnAduioClick(mViewObj.Source2, () =>
        {
            this.BtnEvt_SelectSource(CreateResourceEnum.BiHuo);
        });

        // The confirm button is disabled and greyed before None is selected, because
        // BtnEvt_SelectSource only ever enables it and never turns it back off.
        mViewObj.TBtnOk.enabled = false;
        mViewObj.TBtnOk.TextBtn.color = Color.grey;
        BtnEvt_SelectSource(CreateResourceEnum.None);
        UIExtend.SetOnClick(mViewObj.MaskBtn, () =>
        {
            this.CloseWindow();
        });
        UIExtend.SetOnAduioClick(mViewObj.TBtnOk, () =>
        {
            this.BtnEvt_Exchange(type);
        });
        this.InitExchangeNum(type);
    }

    public void FreshExcahgeNum()
    {
        this.InitExchangeNum(this.mCurType);
    }

    private void InitExchangeNum(GamePlayer.WealthType type)
    {
        WorldCreatorAccessor accessor = PlayerPrefsBridge.Instance.WorldCreatorAccessor;
        bool isVip = PlayerPrefsBridge.Instance.PlayerData.IsVip();
        if (type == GamePlayer.WealthType.Diamond)
        {
            int hadExchangeNum = accessor.GetExchangeNum(GamePlayer.WealthType.Diamond);
            int maxExchangeNum = VipAdditionExt.getValueByVip(VipAddition.MAX_CREATOR_EXCHANGE_DIAMOND_NUM, isVip);
            // Shows remaining over maximum, with the maximum depending on VIP status. For example,
            // a maximum of 5 with 2 used renders 3/5.
            mViewObj.TextExchangeNum.text = string.Format("今日兑换({0}/{1})", (maxExchangeNum - hadExchangeNum), maxExchangeNum);
        }
        else
        {
            int hadExchangeNum = accessor.GetExchangeNum(GamePlayer.WealthType.CrossGold);
            int maxExchangeNum = VipAdditionExt.getValueByVip(VipAddition.MAX_CREATOR_EXCHANGE_CROSSGOLD_NUM, isVip);
            mViewObj.TextExchangeNum.text = string.Format("今日兑换({0}/{1})", (maxExchangeNum - hadExchangeNum), maxExchangeNum);
        }
    }


    private void BtnEvt_SelectSource(CreateResourceEnum resourceEnum)
    {
        this.mCurSelectType = resourceEnum;
        for (int i = 0; i < mViewObj.SourceBtns.Count; i++)
        {
            // Button i is selected when i equals the source's integer value minus one, so a value
            // of 1 highlights Source0. A value whose index falls outside 0 to 2 highlights no
            // button and leaves all three enabled.
            bool sel = (i == (int)resourceEnum - 1);
            mViewObj.SourceBtns[i].enabled = !sel;
            mViewObj.SourceBtns[i].image.color = sel ? TUtility.Color_Tab_Select : Color.white;
        }
        if (resourceEnum != CreateResourceEnum.None)
        {
            mViewObj.TBtnOk.enabled = true;
            mViewObj.TBtnOk.TextBtn.color = Color.white;
        }
    }

    private void BtnEvt_Exchange(GamePlayer.WealthType type)
    {
        bool isVip = PlayerPrefsBridge.Instance.PlayerData.IsVip();

        WorldCreatorAccessor accessor = PlayerPrefsBridge.Instance.WorldCreatorAccessor;

        // The cost is picked from the wealth type and VIP status before the limit check, and is
        // used only in the confirmation prompt.
        int eCost = (type == GamePlayer.WealthType.CrossGold ? accessor.GetCrossGoldExchangeCost(isVip) : accessor.GetDiamondExchangeCost(isVip));
        if (type == GamePlayer.WealthType.Diamond)
        {
            int hadExchangeNum = accessor.GetExchangeNum(GamePlayer.WealthType.Diamond);
            int maxExchangeNum = VipAdditionExt.getValueByVip(VipAddition.MAX_CREATOR_EXCHANGE_DIAMOND_NUM, isVip);
            // The early return needs both an exhausted count and a true result from ShowStatus.
            // Because of short-circuit evaluation, the status message is shown only when the count
            // is exhausted.
            if ((maxExchangeNum - hadExchangeNum) <= 0 && UIRootMgr.Instance.MessageBox.ShowStatus("今日兑换次数已用完"))
            {
                return;
            }
        }
        else
        {
            int hadExchangeNum = accessor.GetExchangeNum(GamePlayer.WealthType.CrossGold);
            int maxExchangeNum = VipAdditionExt.getValueByVip(VipAddition.MAX_CREATOR_EXCHANGE_CROSSGOLD_NUM, isVip);
            if ((maxExchangeNum - hadExchangeNum) <= 0 && UIRootMgr.Instance.MessageBox.ShowStatus("今日兑换次数已用完"))
            {
                return;
            }
        }
        // mCurSelectType is read when the prompt is confirmed, not when it opens, and without a
        // callback confirming does nothing.
        UIRootMgr.Instance.MessageBox.ShowInfo_HaveCancel(string.Format("是否花费{0}{1}兑换？", eCost, type.GetDesc()), () =>
        {
            if (this.mHandle != null)
            {
                this.mHandle(type, this.mCurSelectType);
            }
        });
    }
}
