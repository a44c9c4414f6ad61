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
            // This runs the lookups only once per item.
            if (View != null) return;

            base.Init(view);
            TextName = view.GetCommon<Text>("TextName");
            TextSeats = view.GetCommon<Text>("TextSeats");
        }
    }

    public class NumObj : SmallViewObj
    {
        public Text TextName;
        public Text TextNum;

        public override void Init(UIViewBase view)
        {
            if (View != null) return;

            base.Init(view);
            TextName = view.GetCommon<Text>("TextName");
            TextNum = view.GetCommon<Text>("TextNum");
        }
    }

    public class ViewObj
    {
        public Text TextGodhood;
        public Button BtnClose;
        public GameObject Part_ItemGodNum;
        public Transform RootGodNum;
        public GameObject Part_ItemGod;
        public Transform RootGod;

        public ViewObj(UIViewBase view)
        {
            TextGodhood = view.GetCommon<Text>("TextGodhood");
            BtnClose = view.GetCommon<Button>("BtnClose");
            Part_ItemGodNum = view.GetCommon<GameObject>("Part_ItemGodNum");
            RootGodNum = view.GetCommon<Transform>("RootGodNum");
            Part_ItemGod = view.GetCommon<GameObject>("Part_ItemGod");
            RootGod = view.GetCommon<Transform>("RootGod");
        }
    }

    private ViewObj mViewObj;
    private List<NumObj> mNumList;
    private List<GodObj> mGodList;
    private List<God> mGods;

    public void OpenWindow()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }
        OpenWin();
        mViewObj.TextGodhood.text = string.Format("当前神位:{0}", God.GetGodhoodName(PlayerPrefsBridge.Instance.PlayerData.Godhood));
        // Each key of GodhoodNums is a god id and each value is how many hold that god position.
        // The pairs are copied into a list so they can be indexed.
        var nums = new List<KeyValuePair<int, int>>(PlayerPrefsBridge.Instance.GodhoodAccessor.GodhoodNums);
        mNumList = TAppUtility.Instance.AddViewInstantiate(mNumList, mViewObj.Part_ItemGodNum, mViewObj.RootGodNum, nums.Count, true);
        for (int i = 0; i < nums.Count; i++)
        {
            God god = God.GodFetcher.GetGodByCopy(nums[i].Key);
            mNumList[i].TextName.text = string.Format("{0}({1})", god.Name, god.LevelName);
            // This reads as held against total, for example "3/5".
            mNumList[i].TextNum.text = string.Format("{0}/{1}", nums[i].Value, god.TotalNum);
        }
        UIExtend.SetOnAduioClick(mViewObj.BtnClose, () => CloseWindow(CloseActionType.None));

        // The full god table is fetched again on each open, and it fixes the number of seat rows.
        mGods = God.GodFetcher.GetGodAllByCopy();
        // The rows are drawn once from the cached seats before any reply arrives. FreshSeats never
        // reads its argument, so null is passed.
        FreshSeats(null);
        // The handler is registered before the pulls are sent so no reply is missed. It stays
        // registered, so each PullInfo reply redraws every god's row.
        RegisterNetCodeHandler(NetCode_S.PullInfo, FreshSeats);
        foreach (God god in mGods)
        {
            // One pull is sent per god, keyed by its Idx.
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullInfo(PullInfoType.GodhoodPlayerList, god.Idx));
        }
    }

    /// <summary>Each god's seats as GodhoodAccessor holds them: its NPCs until its pull has come.</summary>
    private void FreshSeats(BinaryReader ios)
    {
        mGodList = TAppUtility.Instance.AddViewInstantiate(mGodList, mViewObj.Part_ItemGod, mViewObj.RootGod, mGods.Count, true);
        for (int i = 0; i < mGods.Count; i++)
        {
            mGodList[i].TextName.text = string.Format("{0}({1})", mGods[i].Name, mGods[i].LevelName);
            var seats = new List<string>();
            foreach (GodhoodPlayer player in PlayerPrefsBridge.Instance.GodhoodAccessor.GetGodChallengePlayers(mGods[i].Idx))
            {
                seats.Add(string.Format("{0}({1})", player.name, player.levelName));
            }
            // A god whose GetGodChallengePlayers returns nothing shows an empty line.
            mGodList[i].TextSeats.text = string.Join("、", seats);
        }
    }
}
