using UnityEngine.UI;

/// <summary>
/// The disciples' world boss of the festival: the player's damage and the boss's, from
/// FestivityAccessor.
/// </summary>
public class Window_ChildWorldBoss : WindowBase
{
    private Text mTextMyDamage;
    private Text mTextBossDamage;

    public void OpenWindow()
    {
        if (mTextMyDamage == null)
        {
            mTextMyDamage = mViewBase.GetCommon<Text>("TextMyDamage");
            mTextBossDamage = mViewBase.GetCommon<Text>("TextBossDamage");
        }
        OpenWin();
        FestivityAccessor festivity = PlayerPrefsBridge.Instance.FestivityAccessor;
        mTextMyDamage.text = string.Format("累计伤害:{0}", festivity.ChildWorldBossDamageAll);
        mTextBossDamage.text = string.Format("BOSS已承受伤害:{0}", festivity.CurBossSufferDamage);
    }
}
