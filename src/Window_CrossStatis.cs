using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The statistics tab of the cross-server war window: each server's boss, city, champion and total
/// points (CrossAccessor.GetCrossStatisRankList) and the reward points of the player's server.
/// </summary>
public class Window_CrossStatis : WindowBase
{
    private ViewObj mViewObj;
    private List<ServerItem> mServerItemList = new List<ServerItem>();

    public void OpenWindow()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }
        // No close handler is set in this window.
        OpenWin();
        Init();
    }

    private void Init()
    {
        CrossAccessor crossAccessor = PlayerPrefsBridge.Instance.CrossAccessor;
        // Rows are shown in the order GetCrossStatisRankList returns, with no sorting here.
        List<CrossServerRankItem> rankList = crossAccessor.GetCrossStatisRankList();
        // The returned list replaces the old one and must hold at least rankList.Count rows.
        mServerItemList = TAppUtility.Instance.AddViewInstantiate<ServerItem>(mServerItemList, mViewObj.Part_ItemCrossStatis, mViewObj.RootServer, rankList.Count, true);
        for (int i = 0; i < rankList.Count; i++)
        {
            mServerItemList[i].InitItem(crossAccessor, rankList[i]);
        }
        // Reward points are looked up by the player's CurServerId, while the rows use each item's
        // ServerIdx.
        mViewObj.TextRewardPoint.text = string.Format("奖励积分:{0}", crossAccessor.GetPlayerRewardPoint(PlayerPrefsBridge.Instance.PlayerData.CurServerId));
    }

    public class ServerItem : SmallViewObj
    {
        public Text TextServer;
        public Text TextBoss;
        public Text TextCity;
        public Text TextChampion;
        public Text TextTotal;

        /// <summary>
        /// This runs the lookups only once per item.
        /// </summary>
        public override void Init(UIViewBase view)
        {
            if (View != null)
            {
                return;
            }
            base.Init(view);
            TextServer = view.GetCommon<Text>("TextServer");
            TextBoss = view.GetCommon<Text>("TextBoss");
            TextCity = view.GetCommon<Text>("TextCity");
            TextChampion = view.GetCommon<Text>("TextChampion");
            TextTotal = view.GetCommon<Text>("TextTotal");
        }

        public void InitItem(CrossAccessor crossAccessor, CrossServerRankItem item)
        {
            TextServer.text = crossAccessor.GetServerNameByIdx(item.ServerIdx);
            TextBoss.text = item.PointBoss.ToString();
            TextCity.text = item.PointCity.ToString();
            TextChampion.text = item.PointChampion.ToString();
            // The total is shown as given, not summed from the boss, city and champion points.
            TextTotal.text = item.PointTotal.ToString();
        }
    }

    public class ViewObj
    {
        public Transform RootServer;
        public GameObject Part_ItemCrossStatis;
        public Text TextRewardPoint;

        public ViewObj(UIViewBase view)
        {
            RootServer = view.GetCommon<Transform>("RootServer");
            Part_ItemCrossStatis = view.GetCommon<GameObject>("Part_ItemCrossStatis");
            TextRewardPoint = view.GetCommon<Text>("TextRewardPoint");
        }
    }
}
