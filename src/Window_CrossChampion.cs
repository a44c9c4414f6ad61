using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The champion city of the cross-server map: today's round, and BtnPlayBack opening the round
/// replays (Panel_CrossChampionPlayBack).
/// </summary>
public class Window_CrossChampion : WindowBase
{
    private Text mTextRound;
    private Button mBtnPlayBack;
    private Button mBtnClose;
    private Panel_CrossChampionPlayBack mPanelPlayBack;

    public void OpenWindow()
    {
        if (mTextRound == null)
        {
            mTextRound = mViewBase.GetCommon<Text>("TextRound");
            mBtnPlayBack = mViewBase.GetCommon<Button>("BtnPlayBack");
            mBtnClose = mViewBase.GetCommon<Button>("BtnClose");
            mPanelPlayBack = UIExtend.CheckAddComponent<Panel_CrossChampionPlayBack>(mViewBase.GetCommon<GameObject>("Panel_CrossChampionPlayBack"));
        }
        OpenWin();
        int round = PlayerPrefsBridge.Instance.CrossAccessor.CrossChampionInfo.TodayBattleRound;
        mTextRound.text = string.Format("今日第{0}轮", round + 1);
        mPanelPlayBack.gameObject.SetActive(false);
        UIExtend.SetOnAduioClick(mBtnPlayBack, () =>
        {
            mPanelPlayBack.gameObject.SetActive(true);
            mPanelPlayBack.InitPanel(round);
        });
        UIExtend.SetOnAduioClick(mBtnClose, () => CloseWindow(CloseActionType.None));
    }
}
