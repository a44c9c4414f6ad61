using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A boss city of the cross-server map (the attack or the defence boss): whether the boss is out,
/// the player's fights, damage (attack) or rounds held (defence) and rank, the players' ranking and
/// when the bosses end, from CrossAccessor.CrossBossInfo.
/// </summary>
public class Window_CrossBoss : WindowBase
{
    private ViewObj mViewObj;
    private List<RankItem> mRankItemList = new List<RankItem>();

    /// <summary>
    /// isAtkBoss picks every text and the ranking. Attack shows damage and damage rank, while
    /// defence shows rounds held and defend rank.
    /// </summary>
    public void OpenWindow(bool isAtkBoss, bool isBossExist)
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }
        OpenWin();
        CrossAccessor crossAccessor = PlayerPrefsBridge.Instance.CrossAccessor;
        CrossBossInfo bossInfo = crossAccessor.CrossBossInfo;
        mViewObj.TextTitle.text = isAtkBoss ? "攻城BOSS" : "守城BOSS";
        // isBossExist changes only the state text. Everything else comes from CrossBossInfo.
        mViewObj.TextState.text = isBossExist ? "BOSS已出现" : "BOSS未出现";
        mViewObj.TextMyRank.text = isAtkBoss ? string.Format("伤害排名:{0}", bossInfo.DamageRank) : string.Format("守御排名:{0}", bossInfo.DefendRank);
        mViewObj.TextBattleNum.text = string.Format("挑战次数:{0}", isAtkBoss ? bossInfo.AtkBossBattleNum : bossInfo.DefBossBattleNum);
        mViewObj.TextValue.text = isAtkBoss ? string.Format("伤害:{0}", bossInfo.AtkBossDamage) : string.Format("守御回合:{0}", bossInfo.DefBossRound);
        // Once IsBossFreshEnd holds for this side, "本届BOSS已结束" replaces the end time.
        mViewObj.TextEndTime.text = bossInfo.IsBossFreshEnd(isAtkBoss) ? "本届BOSS已结束" : string.Format("结束时间:{0:yyyy-MM-dd HH:mm}", TUtility.ConvertToDateTime(bossInfo.CrossBossBattleEndTime));
        List<CrossPlayerItem> rankList = isAtkBoss ? bossInfo.AtkBossPlayerRank : bossInfo.DefBossPlayerRank;
        // The rows are sized to the chosen side's ranking. The loop relies on at least that many
        // rows.
        mRankItemList = TAppUtility.Instance.AddViewInstantiate<RankItem>(mRankItemList, mViewObj.Part_ItemCrossBossRank, mViewObj.RootRank, rankList.Count, true);
        for (int i = 0; i < rankList.Count; i++)
        {
            // Ranks are numbered 1-based from list position, so the list order is the shown rank
            // order. Entry 0 reads "1".
            mRankItemList[i].InitItem(crossAccessor, rankList[i], i + 1);
        }
        UIExtend.SetOnAduioClick(mViewObj.BtnClose, () => CloseWindow(CloseActionType.None));
    }

    public class RankItem : SmallViewObj
    {
        public Text TextRank;
        public Text TextName;
        public Text TextServer;
        public Text TextPoint;

        public override void Init(UIViewBase view)
        {
            if (View != null)
            {
                return;
            }
            base.Init(view);
            TextRank = view.GetCommon<Text>("TextRank");
            TextName = view.GetCommon<Text>("TextName");
            TextServer = view.GetCommon<Text>("TextServer");
            TextPoint = view.GetCommon<Text>("TextPoint");
        }

        /// <summary>
        /// The point column shows rankItem.Num for either side, and the server name is looked up by
        /// ServerIdx.
        /// </summary>
        public void InitItem(CrossAccessor crossAccessor, CrossPlayerItem rankItem, int rank)
        {
            TextRank.text = rank.ToString();
            TextName.text = rankItem.PlayerName;
            TextServer.text = crossAccessor.GetServerNameByIdx(rankItem.ServerIdx);
            TextPoint.text = rankItem.Num.ToString();
        }
    }

    public class ViewObj
    {
        public Text TextTitle;
        public Text TextState;
        public Text TextMyRank;
        public Text TextBattleNum;
        public Text TextValue;
        public Text TextEndTime;
        public Transform RootRank;
        public GameObject Part_ItemCrossBossRank;
        public Button BtnClose;

        public ViewObj(UIViewBase view)
        {
            TextTitle = view.GetCommon<Text>("TextTitle");
            TextState = view.GetCommon<Text>("TextState");
            TextMyRank = view.GetCommon<Text>("TextMyRank");
            TextBattleNum = view.GetCommon<Text>("TextBattleNum");
            TextValue = view.GetCommon<Text>("TextValue");
            TextEndTime = view.GetCommon<Text>("TextEndTime");
            RootRank = view.GetCommon<Transform>("RootRank");
            Part_ItemCrossBossRank = view.GetCommon<GameObject>("Part_ItemCrossBossRank");
            BtnClose = view.GetCommon<Button>("BtnClose");
        }
    }
}
