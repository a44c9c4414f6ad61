using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The champion city of the cross-server map: today's round, the rounds fought of all the war's
/// rounds, and BtnPlayBack opening the round replays (Panel_CrossChampionPlayBack).
/// </summary>
public class Window_CrossChampion : WindowBase
{
    private ViewObj mViewObj;
    private Panel_CrossChampionPlayBack mPanelPlayBack;

    public void OpenWindow()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
            // The replay panel component is added once, together with the view lookups.
            mPanelPlayBack = UIExtend.CheckAddComponent<Panel_CrossChampionPlayBack>(mViewObj.Panel_CrossChampionPlayBack);
        }
        OpenWin();
        CrossAccessor crossAccessor = PlayerPrefsBridge.Instance.CrossAccessor;
        int round = crossAccessor.CrossChampionInfo.TodayBattleRound;
        // TodayBattleRound counts from 0 and is shown 1-based, so 0 reads "今日第1轮".
        mViewObj.TextRound.text = string.Format("今日第{0}轮", round + 1);
        mViewObj.TextRoundNum.text = string.Format("已战{0}轮/共{1}轮", crossAccessor.CrossChampionInfo.BattleOverDayNum, CrossChampionInfo.GetMaxRound(crossAccessor.ServerList));
        // The replay panel starts hidden on every open and is shown only through BtnPlayBack.
        mPanelPlayBack.gameObject.SetActive(false);
        UIExtend.SetOnAduioClick(mViewObj.BtnPlayBack, () =>
        {
            mPanelPlayBack.gameObject.SetActive(true);
            // round is captured at open, so the replays open at the round read then.
            mPanelPlayBack.InitPanel(round);
        });
        UIExtend.SetOnAduioClick(mViewObj.BtnClose, () => CloseWindow(CloseActionType.None));
    }

    public class ViewObj
    {
        public Text TextRound;
        public Text TextRoundNum;
        public Button BtnPlayBack;
        public Button BtnClose;
        public GameObject Panel_CrossChampionPlayBack;

        public ViewObj(UIViewBase view)
        {
            TextRound = view.GetCommon<Text>("TextRound");
            TextRoundNum = view.GetCommon<Text>("TextRoundNum");
            BtnPlayBack = view.GetCommon<Button>("BtnPlayBack");
            BtnClose = view.GetCommon<Button>("BtnClose");
            Panel_CrossChampionPlayBack = view.GetCommon<GameObject>("Panel_CrossChampionPlayBack");
        }
    }
}
