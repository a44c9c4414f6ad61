/*
 * Shows the cross-server solo ranking as a popup list. Opening the window builds its view lookups,
 * sets the mask button to close it, then fills one row for each entry in the player's cross solo
 * rank list. Each row shows the name, points and server name, and entries with a negative uid take
 * a default hero's name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class Window_CrossSoloRank : WindowBase
{
	ViewObj mViewObj;

	List<RankItem> mRankItemList = new List<RankItem>();

	public Window_CrossSoloRank()
        : base()
	{
       
    }

	public void OpenWindow()
    {
		if (mViewObj == null)
        {
            // ViewObj is created on the first open and reused afterwards, so the lookups by name
            // run once.
            mViewObj = new ViewObj(mViewBase);
        }
        OpenWin();
        mViewObj.BtnMask.SetOnClick(() =>
			{
				CloseWindow(CloseActionType.None);
			});
		Init();
    }

	public class RankItem:SmallViewObj
	{
		public Text TextName;
		public Text TextPoint;
		public Text TextServer;
		/// <summary>
		/// Returns early when View is already set, so a reused row keeps the Text references it
		/// already has.
		/// </summary>
		public override void Init(UIViewBase view)
        {
            if (View != null)
            {
                return;
            }
            base.Init(view);
			TextName = view.GetCommon<Text>("TextName");
			TextPoint = view.GetCommon<Text>("TextPoint");
			TextServer = view.GetCommon<Text>("TextServer");
        }
        public void InitItem(CrossAccessor crossAccessor, CrossPlayerItem rankItem)
        {
            // An entry with a negative PlayerUid gets the name of the default hero copy, written
            // back into the entry itself. If no hero is found, the stored name stays.
            if (rankItem.PlayerUid < 0)
            {
                Hero mHero = Hero.HeroFetcher.GetHeroByCopy (GameConstUtils.id_sect_race_default_hero);
                if (mHero != null)
                {
                    rankItem.PlayerName = mHero.Name;
                }
            }
            TextName.text = rankItem.PlayerName;
            TextPoint.text = rankItem.Num.ToString();
            TextServer.text = crossAccessor.GetServerNameByIdx(rankItem.ServerIdx);
        }
	}

	void Init()
    {
        CrossAccessor crossAccessor = PlayerPrefsBridge.Instance.CrossAccessor;
        var rankList = crossAccessor.CrossSoloInfo.SoloRankList;
		
		// The empty-list label is shown only when the rank list has no entries.
		mViewObj.TextNull.SetActive(rankList.Count <= 0);
        if (mRankItemList == null)
        {
			mRankItemList = new List<RankItem>();
        }
		mRankItemList = TAppUtility.Instance.AddViewInstantiate<RankItem>(mRankItemList, mViewObj.Part_ItemCrossSoloRank, mViewObj.RootPointRank, rankList.Count, true);

        // The loop indexes the returned list up to rankList.Count and relies on it holding at
        // least that many rows.
        for (int i = 0; i < rankList.Count; i++)
        {
			mRankItemList [i].InitItem (crossAccessor, rankList [i]);
        }
    }

	public class ViewObj
    {
        public Button BtnMask;
		public Transform RootPointRank;
		public GameObject Part_ItemCrossSoloRank;
		public GameObject TextNull;
        public ViewObj(UIViewBase view)
        {
            if (BtnMask != null)
            {
                return;
            }
            BtnMask = view.GetCommon<Button>("BtnMask");
			RootPointRank = view.GetCommon<Transform>("RootPointRank");
			Part_ItemCrossSoloRank = view.GetCommon<GameObject>("Part_ItemCrossSoloRank");
			TextNull = view.GetCommon<GameObject>("TextNull");
        }

    }
}
