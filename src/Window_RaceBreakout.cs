using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The breakout tab of the race lobby: the day and the rounds fought, and each group's players with
/// their points and the result of each round, pulled on opening into RaceAccessor.
/// </summary>
public class Window_RaceBreakout : WindowBase
{
    private ViewObj mViewObj;
    private List<GroupObj> mGroupObjs = new List<GroupObj>();

    public class ViewObj
    {
        public Text TextTitle;
        public Text TextDay;
        public Transform RootGroup;
        public GameObject Part_ItemRaceGroup;

        public ViewObj(UIViewBase view)
        {
            TextTitle = view.GetCommon<Text>("TextTitle");
            TextDay = view.GetCommon<Text>("TextDay");
            RootGroup = view.GetCommon<Transform>("RootGroup");
            Part_ItemRaceGroup = view.GetCommon<GameObject>("Part_ItemRaceGroup");
        }
    }

    public class GroupObj : SmallViewObj
    {
        public Text TextGroup;
        public Transform RootPlayer;
        public GameObject Part_ItemRacePlayer;
        public List<PlayerObj> PlayerObjs = new List<PlayerObj>();

        public override void Init(UIViewBase view)
        {
            if (View != null) return;
            base.Init(view);
            TextGroup = view.GetCommon<Text>("TextGroup");
            RootPlayer = view.GetCommon<Transform>("RootPlayer");
            Part_ItemRacePlayer = view.GetCommon<GameObject>("Part_ItemRacePlayer");
        }
    }

    public class PlayerObj : SmallViewObj
    {
        public Text TextName;
        public Text TextPoint;
        public Text TextResult;

        public override void Init(UIViewBase view)
        {
            if (View != null) return;
            base.Init(view);
            TextName = view.GetCommon<Text>("TextName");
            TextPoint = view.GetCommon<Text>("TextPoint");
            TextResult = view.GetCommon<Text>("TextResult");
        }
    }

    public void OpenWindow()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }
        OpenWin();
        // The handler is registered before sending so the reply cannot be missed. Rows are drawn
        // only when it arrives.
        RegisterNetCodeHandler(NetCode_S.PullRaceInfo, S2C_PullRaceBreakout);
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullRaceInfo(RaceInfoType.RaceBreakout, false));
    }

    void S2C_PullRaceBreakout(BinaryReader ios)
    {
        // The handler is dropped on the first reply, so a later PullRaceInfo reply does not redraw
        // this tab.
        RegisterNetCodeHandler(NetCode_S.PullRaceInfo, null);
        RaceAccessor race = PlayerPrefsBridge.Instance.RaceAccessor;
        mViewObj.TextTitle.text = string.Format("第{0}届突围赛", race.BreakoutSessionNum);
        mViewObj.TextDay.text = string.Format("第{0}天  已战{1}/{2}轮", race.BreakoutBattleDay, race.BreakoutTodayBattleRound, GameConstUtils.num_breakout_race_daily_battle);
        // Rows follow the dictionary's enumeration order, which is not sorted by GroupNum.
        var groups = new List<RaceBreakoutGroup>(race.BreakoutGroupDic.Values);
        mGroupObjs = TAppUtility.Instance.AddViewInstantiate<GroupObj>(mGroupObjs, mViewObj.Part_ItemRaceGroup, mViewObj.RootGroup, groups.Count, true);
        for (int i = 0; i < groups.Count; i++)
        {
            GroupObj groupObj = mGroupObjs[i];
            // GroupNum counts from zero, so group 0 reads "第1组".
            groupObj.TextGroup.text = string.Format("第{0}组", groups[i].GroupNum + 1);
            List<BreakoutPlayer> players = groups[i].PlayerList;
            // Each group keeps its own player rows, so they are reused on the next reply.
            groupObj.PlayerObjs = TAppUtility.Instance.AddViewInstantiate<PlayerObj>(groupObj.PlayerObjs, groupObj.Part_ItemRacePlayer, groupObj.RootPlayer, players.Count, true);
            for (int j = 0; j < players.Count; j++)
            {
                BreakoutPlayer player = players[j];
                // A bit for each round the player won, read back round by round.
                int winLayer = 0;
                for (int round = 0; round < race.BreakoutTodayBattleRound; round++)
                {
                    foreach (RaceBreakoutGroup.BreakoutHistory history in race.GetGroupHistory(groups[i].GroupNum, round))
                    {
                        // A history counts as won only when the player wins more than half of its
                        // results. For example, 2 of 3 counts and 1 of 2 does not.
                        if (history.ResultList.FindAll(result => result.WinUid == player.PlayerUid).Count * 2 > history.ResultList.Count)
                        {
                            // Round 0 sets bit 1 and round 2 sets bit 4, so wins in rounds 0 and 2
                            // give 5.
                            winLayer |= 1 << round;
                        }
                    }
                }
                string results = string.Empty;
                // One character is added per round fought today. With no rounds fought the result
                // is empty.
                for (int round = 0; round < race.BreakoutTodayBattleRound; round++)
                {
                    results += RaceAccessor.GetResult(winLayer, round) ? "胜" : "负";
                }
                groupObj.PlayerObjs[j].TextName.text = player.Name;
                groupObj.PlayerObjs[j].TextPoint.text = string.Format("积分：{0}", player.Point);
                groupObj.PlayerObjs[j].TextResult.text = results;
            }
        }
    }
}
