using UnityEngine.UI;

/// <summary>
/// The distributed diamonds tab of the compensation window: the diamonds due to the player, the
/// diamond quota, when they may be taken and whether they can be or were taken (CompensateAccessor).
/// </summary>
public class Window_GetDistributeDiamond : WindowBase
{
    private ViewObj mViewObj;

    public void OpenWindow()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }
        OpenWin();
        Init();
    }

    private void Init()
    {
        CompensateAccessor accessor = PlayerPrefsBridge.Instance.CompensateAccessor;
        mViewObj.TextDiamond.text = string.Format("应补仙玉:{0}", accessor.DistributeDiamond);
        mViewObj.TextAccumulate.text = string.Format("仙玉配额:{0}", accessor.AccumulateDiamond);
        mViewObj.TextTime.text = string.Format("领取时间:{0:yyyy-MM-dd HH:mm} 至 {1:yyyy-MM-dd HH:mm}", TUtility.ConvertToDateTime(accessor.StartGetRewardTime), TUtility.ConvertToDateTime(accessor.EndGetRewardTime));
        mViewObj.TextState.text = accessor.IsGetDistributeDiamond ? "已领取" : accessor.CanGetDiamond ? "可领取" : "不可领取";
    }

    public class ViewObj
    {
        public Text TextDiamond;
        public Text TextAccumulate;
        public Text TextTime;
        public Text TextState;

        public ViewObj(UIViewBase view)
        {
            TextDiamond = view.GetCommon<Text>("TextDiamond");
            TextAccumulate = view.GetCommon<Text>("TextAccumulate");
            TextTime = view.GetCommon<Text>("TextTime");
            TextState = view.GetCommon<Text>("TextState");
        }
    }
}
