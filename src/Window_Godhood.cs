using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The godhood window of the cave: the god position the role holds, how many hold each position,
/// from GodhoodAccessor, and a row per god with its seats and who holds them, pulled
/// (PullInfoType.GodhoodPlayerList) on each open.
/// </summary>
public class Window_Godhood : WindowBase
{
    public class GodObj : SmallViewObj
    {
        public Text TextName;
        public Text TextSeats;

        public override void Init(UIViewBase view)
        {
            if (View != null) return;

            base.Init(view);
            TextName = view.GetCommon<Text>("TextName");
            TextSeats = view.GetCommon<Text>("TextSeats");
        }
    }

    private Text mTextGodhood;
    private Text mTextGodNums;
    private Button mBtnClose;
    private GameObject mPartItemGod;
    private Transform mRootGod;
    private List<GodObj> mGodList;
    private List<God> mGods;

    public void OpenWindow()
    {
        if (mTextGodhood == null)
        {
            mTextGodhood = mViewBase.GetCommon<Text>("TextGodhood");
            mTextGodNums = mViewBase.GetCommon<Text>("TextGodNums");
            mBtnClose = mViewBase.GetCommon<Button>("BtnClose");
            mPartItemGod = mViewBase.GetCommon<GameObject>("Part_ItemGod");
            mRootGod = mViewBase.GetCommon<Transform>("RootGod");
        }
        OpenWin();
        mTextGodhood.text = string.Format("当前神位:{0}", God.GetGodhoodName(PlayerPrefsBridge.Instance.PlayerData.Godhood));
        var lines = new List<string>();
        foreach (KeyValuePair<int, int> pair in PlayerPrefsBridge.Instance.GodhoodAccessor.GodhoodNums)
        {
            God god = God.GodFetcher.GetGodByCopy(pair.Key);
            lines.Add(string.Format("{0}({1}) {2}/{3}", god.Name, god.LevelName, pair.Value, god.TotalNum));
        }
        mTextGodNums.text = string.Join("\n", lines);
        UIExtend.SetOnAduioClick(mBtnClose, () => CloseWindow(CloseActionType.None));

        mGods = God.GodFetcher.GetGodAllByCopy();
        FreshSeats(null);
        RegisterNetCodeHandler(NetCode_S.PullInfo, FreshSeats);
        foreach (God god in mGods)
        {
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullInfo(PullInfoType.GodhoodPlayerList, god.Idx));
        }
    }

    /// <summary>Each god's seats as GodhoodAccessor holds them: its NPCs until its pull has come.</summary>
    private void FreshSeats(BinaryReader ios)
    {
        mGodList = TAppUtility.Instance.AddViewInstantiate(mGodList, mPartItemGod, mRootGod, mGods.Count, true);
        for (int i = 0; i < mGods.Count; i++)
        {
            mGodList[i].TextName.text = string.Format("{0}({1})", mGods[i].Name, mGods[i].LevelName);
            var seats = new List<string>();
            foreach (GodhoodPlayer player in PlayerPrefsBridge.Instance.GodhoodAccessor.GetGodChallengePlayers(mGods[i].Idx))
            {
                seats.Add(string.Format("{0}({1})", player.name, player.levelName));
            }
            mGodList[i].TextSeats.text = string.Join("、", seats);
        }
    }
}
