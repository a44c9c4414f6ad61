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
        public Text TextPlayers;

        public override void Init(UIViewBase view)
        {
            base.Init(view);
            TextGroup = view.GetCommon<Text>("TextGroup");
            TextPlayers = view.GetCommon<Text>("TextPlayers");
        }
    }

    public void OpenWindow()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }
        OpenWin();
        RegisterNetCodeHandler(NetCode_S.PullRaceInfo, S2C_PullRaceBreakout);
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullRaceInfo(RaceInfoType.RaceBreakout, false));
    }

    void S2C_PullRaceBreakout(BinaryReader ios)
    {
        RegisterNetCodeHandler(NetCode_S.PullRaceInfo, null);
        RaceAccessor race = PlayerPrefsBridge.Instance.RaceAccessor;
        mViewObj.TextTitle.text = string.Format("第{0}届突围赛", race.BreakoutSessionNum);
        mViewObj.TextDay.text = string.Format("第{0}天  已战{1}/{2}轮", race.BreakoutBattleDay, race.BreakoutTodayBattleRound, GameConstUtils.num_breakout_race_daily_battle);
        var groups = new List<RaceBreakoutGroup>(race.BreakoutGroupDic.Values);
        mGroupObjs = TAppUtility.Instance.AddViewInstantiate<GroupObj>(mGroupObjs, mViewObj.Part_ItemRaceGroup, mViewObj.RootGroup, groups.Count, true);
        for (int i = 0; i < groups.Count; i++)
        {
            mGroupObjs[i].TextGroup.text = string.Format("第{0}组", groups[i].GroupNum + 1);
            var lines = new List<string>();
            foreach (BreakoutPlayer player in groups[i].PlayerList)
            {
                // A bit for each round the player won, read back round by round.
                int winLayer = 0;
                for (int round = 0; round < race.BreakoutTodayBattleRound; round++)
                {
                    foreach (RaceBreakoutGroup.BreakoutHistory history in race.GetGroupHistory(groups[i].GroupNum, round))
                    {
                        if (history.ResultList.FindAll(result => result.WinUid == player.PlayerUid).Count * 2 > history.ResultList.Count)
                        {
                            winLayer |= 1 << round;
                        }
                    }
                }
                string results = string.Empty;
                for (int round = 0; round < race.BreakoutTodayBattleRound; round++)
                {
                    results += RaceAccessor.GetResult(winLayer, round) ? "胜" : "负";
                }
                lines.Add(string.Format("{0}  积分：{1}  {2}", player.Name, player.Point, results));
            }
            mGroupObjs[i].TextPlayers.text = string.Join("\n", lines);
        }
    }
}
