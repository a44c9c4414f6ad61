using UnityEngine.UI;

/// <summary>
/// The clan city of the cross-server map in its knockout stage: the player's knockout score, from
/// CrossChildAccessor.
/// </summary>
public class Window_CrossChildKnockout : WindowBase
{
    private Text mTextTitle;
    private Text mTextScore;
    private Button mBtnClose;

    public void OpenWindow()
    {
        if (mTextTitle == null)
        {
            mTextTitle = mViewBase.GetCommon<Text>("TextTitle");
            mTextScore = mViewBase.GetCommon<Text>("TextScore");
            mBtnClose = mViewBase.GetCommon<Button>("BtnClose");
        }
        OpenWin();
        mTextTitle.text = "宗族淘汰赛";
        mTextScore.text = string.Format("积分:{0}", PlayerPrefsBridge.Instance.CrossChildAccessor.MyKnockoutScore);
        UIExtend.SetOnAduioClick(mBtnClose, () => CloseWindow(CloseActionType.None));
    }
}
