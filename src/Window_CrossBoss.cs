using UnityEngine.UI;

/// <summary>
/// A boss city of the cross-server map (the attack or the defence boss): whether the boss is out
/// and the player's rank, from CrossAccessor.CrossBossInfo.
/// </summary>
public class Window_CrossBoss : WindowBase
{
    private Text mTextTitle;
    private Text mTextState;
    private Text mTextMyRank;
    private Button mBtnClose;

    public void OpenWindow(bool isAtkBoss, bool isBossExist)
    {
        if (mTextTitle == null)
        {
            mTextTitle = mViewBase.GetCommon<Text>("TextTitle");
            mTextState = mViewBase.GetCommon<Text>("TextState");
            mTextMyRank = mViewBase.GetCommon<Text>("TextMyRank");
            mBtnClose = mViewBase.GetCommon<Button>("BtnClose");
        }
        OpenWin();
        CrossBossInfo bossInfo = PlayerPrefsBridge.Instance.CrossAccessor.CrossBossInfo;
        mTextTitle.text = isAtkBoss ? "攻城BOSS" : "守城BOSS";
        mTextState.text = isBossExist ? "BOSS已出现" : "BOSS未出现";
        mTextMyRank.text = isAtkBoss ? string.Format("伤害排名:{0}", bossInfo.DamageRank) : string.Format("守御排名:{0}", bossInfo.DefendRank);
        UIExtend.SetOnAduioClick(mBtnClose, () => CloseWindow(CloseActionType.None));
    }
}
