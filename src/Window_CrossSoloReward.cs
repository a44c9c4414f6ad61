using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The PVP city of the cross-server map in its reward stage: the champion of each solo group
/// (CrossSoloInfo.SoloAreaChampoin, by group) and the player's solo points.
/// </summary>
public class Window_CrossSoloReward : WindowBase
{
    private ViewObj mViewObj;
    private List<ChampionItem> mChampionItemList = new List<ChampionItem>();

    public void OpenWindow()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }
        OpenWin();
        UIExtend.SetOnAduioClick(mViewObj.BtnClose, () => CloseWindow(CloseActionType.None));
        Init();
    }

    /// <summary>
    /// Drawn only from cached CrossSoloInfo, with no pull on opening.
    /// </summary>
    private void Init()
    {
        CrossAccessor crossAccessor = PlayerPrefsBridge.Instance.CrossAccessor;
        List<CrossPlayerItem> champions = crossAccessor.CrossSoloInfo.SoloAreaChampoin;
        // The returned list replaces the old one and must hold at least champions.Count rows for
        // the loop below.
        mChampionItemList = TAppUtility.Instance.AddViewInstantiate<ChampionItem>(mChampionItemList, mViewObj.Part_ItemCrossSoloChampion, mViewObj.RootChampion, champions.Count, true);
        for (int i = 0; i < champions.Count; i++)
        {
            // The group label comes from the row index alone, so SoloAreaChampoin must be ordered
            // by group, with index 0 as the first group.
            mChampionItemList[i].TextGroup.text = CrossAccessor.GetCrossSoloGroup(i, true);
            mChampionItemList[i].TextName.text = champions[i].PlayerName;
            mChampionItemList[i].TextServer.text = crossAccessor.GetServerNameByIdx(champions[i].ServerIdx);
        }
        // This shows CrossSoloPoint, not the CurPoint shown in the battle stage window.
        mViewObj.TextSoloPoint.text = string.Format("单挑积分:{0}", crossAccessor.CrossSoloInfo.CrossSoloPoint);
    }

    public class ChampionItem : SmallViewObj
    {
        public Text TextGroup;
        public Text TextName;
        public Text TextServer;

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
            TextGroup = view.GetCommon<Text>("TextGroup");
            TextName = view.GetCommon<Text>("TextName");
            TextServer = view.GetCommon<Text>("TextServer");
        }
    }

    public class ViewObj
    {
        public Transform RootChampion;
        public GameObject Part_ItemCrossSoloChampion;
        public Text TextSoloPoint;
        public Button BtnClose;

        public ViewObj(UIViewBase view)
        {
            RootChampion = view.GetCommon<Transform>("RootChampion");
            Part_ItemCrossSoloChampion = view.GetCommon<GameObject>("Part_ItemCrossSoloChampion");
            TextSoloPoint = view.GetCommon<Text>("TextSoloPoint");
            BtnClose = view.GetCommon<Button>("BtnClose");
        }
    }
}
