using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The PVP city of the cross-server map in its battle stage: the player's solo group, points, rank
/// and challenges left, the opponents of the group (CrossSoloInfo.SoloPosPlayer), and BtnRank
/// opening the points ranking.
/// </summary>
public class Window_CrossSolo : WindowBase
{
    private ViewObj mViewObj;
    private List<PlayerItem> mPlayerItemList = new List<PlayerItem>();

    /// <summary>
    /// The view is looked up from mViewBase only on the first open and kept for later opens, so a
    /// window that is opened again reuses the same Text and Button references.
    /// </summary>
    public void OpenWindow()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }
        OpenWin();
        UIExtend.SetOnAduioClick(mViewObj.BtnClose, () => CloseWindow(CloseActionType.None));
        UIExtend.SetOnAduioClick(mViewObj.BtnRank, () =>
        {
            UIRootMgr.Instance.OpenWindow<Window_CrossSoloRank>(WinName.Window_CrossSoloRank).OpenWindow();
        });
        // Init runs after OpenWin and draws from CrossSoloInfo as it stands. Nothing is pulled
        // here, so the window shows whatever was last received.
        Init();
    }

    private void Init()
    {
        CrossAccessor crossAccessor = PlayerPrefsBridge.Instance.CrossAccessor;
        CrossSoloInfo soloInfo = crossAccessor.CrossSoloInfo;
        // The group comes from the player's level through the solo area index, not from
        // CrossSoloInfo.
        mViewObj.TextGroup.text = CrossAccessor.GetCrossSoloGroup(CrossAccessor.GetSoloAreaIndex(PlayerPrefsBridge.Instance.PlayerData.Level));
        mViewObj.TextPoint.text = string.Format("积分:{0}", soloInfo.CurPoint);
        mViewObj.TextRank.text = string.Format("排名:{0}", soloInfo.CurPointRank);
        mViewObj.TextChallengeNum.text = string.Format("剩余挑战次数:{0}", soloInfo.SoloChallengeNum);
        List<CrossPlayerItem> players = soloInfo.SoloPosPlayer;
        // The list from the previous open goes in and the returned list replaces it. The loop
        // below indexes it up to players.Count, so it must hold at least that many rows.
        mPlayerItemList = TAppUtility.Instance.AddViewInstantiate<PlayerItem>(mPlayerItemList, mViewObj.Part_ItemCrossSolo, mViewObj.RootPlayer, players.Count, true);
        for (int i = 0; i < players.Count; i++)
        {
            mPlayerItemList[i].InitItem(crossAccessor, players[i]);
        }
    }

    public class PlayerItem : SmallViewObj
    {
        public Text TextName;
        public Text TextServer;
        public Text TextSect;
        public Text TextPoint;

        /// <summary>
        /// This guard makes the lookups run once per item. Later calls keep the Texts found the
        /// first time.
        /// </summary>
        public override void Init(UIViewBase view)
        {
            if (View != null)
            {
                return;
            }
            base.Init(view);
            TextName = view.GetCommon<Text>("TextName");
            TextServer = view.GetCommon<Text>("TextServer");
            TextSect = view.GetCommon<Text>("TextSect");
            TextPoint = view.GetCommon<Text>("TextPoint");
        }

        public void InitItem(CrossAccessor crossAccessor, CrossPlayerItem player)
        {
            TextName.text = player.PlayerName;
            TextServer.text = crossAccessor.GetServerNameByIdx(player.ServerIdx);
            TextSect.text = Sect.GetSectName(player.SectType);
            // Num fills the points column of each opponent.
            TextPoint.text = player.Num.ToString();
        }
    }

    public class ViewObj
    {
        public Text TextGroup;
        public Text TextPoint;
        public Text TextRank;
        public Text TextChallengeNum;
        public Transform RootPlayer;
        public GameObject Part_ItemCrossSolo;
        public Button BtnRank;
        public Button BtnClose;

        public ViewObj(UIViewBase view)
        {
            TextGroup = view.GetCommon<Text>("TextGroup");
            TextPoint = view.GetCommon<Text>("TextPoint");
            TextRank = view.GetCommon<Text>("TextRank");
            TextChallengeNum = view.GetCommon<Text>("TextChallengeNum");
            RootPlayer = view.GetCommon<Transform>("RootPlayer");
            Part_ItemCrossSolo = view.GetCommon<GameObject>("Part_ItemCrossSolo");
            BtnRank = view.GetCommon<Button>("BtnRank");
            BtnClose = view.GetCommon<Button>("BtnClose");
        }
    }
}
