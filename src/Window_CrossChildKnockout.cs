using UnityEngine.UI;

/// <summary>
/// The clan city of the cross-server map in its knockout stage: the player's knockout score,
/// fights, team and the teams of its grade, the next battle's time (CrossChildAccessor), and
/// BtnBattlePlay opening the fights of the player's team.
/// </summary>
public class Window_CrossChildKnockout : WindowBase
{
    private ViewObj mViewObj;

    public void OpenWindow()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }
        OpenWin();
        CrossChildAccessor childAccessor = PlayerPrefsBridge.Instance.CrossChildAccessor;
        mViewObj.TextScore.text = string.Format("积分:{0}", childAccessor.MyKnockoutScore);
        mViewObj.TextBattleNum.text = string.Format("已战:{0}场", childAccessor.KnockoutBattleNum);
        mViewObj.TextTeam.text = string.Format("第{0}组/共{1}组", childAccessor.MyKnockoutTeam + 1, CrossChildAccessor.GetTeamNum(childAccessor.KnockoutGradeIndex));
        mViewObj.TextNextTime.text = string.Format("下场时间:{0:yyyy-MM-dd HH:mm}", TUtility.ConvertToDateTime(childAccessor.KnockoutNextBattleTime));
        UIExtend.SetOnAduioClick(mViewObj.BtnBattlePlay, () =>
        {
            UIRootMgr.Instance.OpenWindow<Window_CrossChildBattlePlay>(WinName.Window_CrossChildBattlePlay).OpenWindow(childAccessor.MyKnockoutTeam);
        });
        UIExtend.SetOnAduioClick(mViewObj.BtnClose, () => CloseWindow(CloseActionType.None));
    }

    public class ViewObj
    {
        public Text TextScore;
        public Text TextBattleNum;
        public Text TextTeam;
        public Text TextNextTime;
        public Button BtnBattlePlay;
        public Button BtnClose;

        public ViewObj(UIViewBase view)
        {
            TextScore = view.GetCommon<Text>("TextScore");
            TextBattleNum = view.GetCommon<Text>("TextBattleNum");
            TextTeam = view.GetCommon<Text>("TextTeam");
            TextNextTime = view.GetCommon<Text>("TextNextTime");
            BtnBattlePlay = view.GetCommon<Button>("BtnBattlePlay");
            BtnClose = view.GetCommon<Button>("BtnClose");
        }
    }
}
