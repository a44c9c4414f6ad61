using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// The disciples' world boss of the festival, from FestivityAccessor: the first single and total
/// damage of the server, the player's damages, the boss's, the rewards and the fallen disciples.
/// </summary>
public class Window_ChildWorldBoss : WindowBase
{
    public class ViewObj
    {
        public Text TextFirstOnce;
        public Text TextFirstTotal;
        public Text TextMyDamage;
        public Text TextMyDamageOnce;
        public Text TextBossDamage;
        public Text TextRewardNum;
        public Text TextDeadChild;

        public ViewObj(UIViewBase view)
        {
            TextFirstOnce = view.GetCommon<Text>("TextFirstOnce");
            TextFirstTotal = view.GetCommon<Text>("TextFirstTotal");
            TextMyDamage = view.GetCommon<Text>("TextMyDamage");
            TextMyDamageOnce = view.GetCommon<Text>("TextMyDamageOnce");
            TextBossDamage = view.GetCommon<Text>("TextBossDamage");
            TextRewardNum = view.GetCommon<Text>("TextRewardNum");
            TextDeadChild = view.GetCommon<Text>("TextDeadChild");
        }
    }

    private ViewObj mViewObj;

    public void OpenWindow()
    {
        if (mViewObj == null)
            mViewObj = new ViewObj(mViewBase);
        OpenWin();
        FestivityAccessor festivity = PlayerPrefsBridge.Instance.FestivityAccessor;
        // FirstDamage shows "暂无" while the server has no first for that ranking.
        mViewObj.TextFirstOnce.text = "单次伤害第一:" + FirstDamage(festivity.FirstDamgeOnce);
        mViewObj.TextFirstTotal.text = "累计伤害第一:" + FirstDamage(festivity.FirstDamgeTotal);
        mViewObj.TextMyDamage.text = string.Format("累计伤害:{0}", festivity.ChildWorldBossDamageAll);
        mViewObj.TextMyDamageOnce.text = string.Format("单次最高伤害:{0}", festivity.ChildWorldBossDamageOnce);
        mViewObj.TextBossDamage.text = string.Format("BOSS已承受伤害:{0}", festivity.CurBossSufferDamage);
        mViewObj.TextRewardNum.text = string.Format("奖励次数:{0}", festivity.BossRewardNum);
        // Each fallen disciple's index maps to its name in list order. An empty list reads "无".
        List<string> dead = festivity.DeadChildList.ConvertAll(idx => Child.ChildFetcher.GetChildByCopy(idx).Name);
        mViewObj.TextDeadChild.text = "阵亡弟子:" + (dead.Count > 0 ? string.Join("、", dead) : "无");
    }

    /// <summary>
    /// This shows the player's name and damage separated by a space, for example "name 12345", or
    /// "暂无" when there is no entry.
    /// </summary>
    private static string FirstDamage(WorldBossDamgeRankItem first)
    {
        return first == null ? "暂无" : string.Format("{0} {1}", first.PlayerName, first.Damge);
    }
}
