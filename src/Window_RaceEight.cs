using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// The final eight tab of the race lobby: each of the eight with points and wins, the bracket up to
/// the current round with each pair's winner once decided, and the champion, from RaceAccessor.
/// </summary>
public class Window_RaceEight : WindowBase
{
    private ViewObj mViewObj;

    public class ViewObj
    {
        public Text TextTitle;
        public Text TextState;
        public Text TextPlayers;
        public Text TextBracket;
        public Text TextChampion;

        public ViewObj(UIViewBase view)
        {
            TextTitle = view.GetCommon<Text>("TextTitle");
            TextState = view.GetCommon<Text>("TextState");
            TextPlayers = view.GetCommon<Text>("TextPlayers");
            TextBracket = view.GetCommon<Text>("TextBracket");
            TextChampion = view.GetCommon<Text>("TextChampion");
        }
    }

    public void OpenWindow()
    {
        if (mViewObj == null)
        {
            mViewObj = new ViewObj(mViewBase);
        }
        OpenWin();
        RaceAccessor race = PlayerPrefsBridge.Instance.RaceAccessor;
        mViewObj.TextTitle.text = string.Format("第{0}届八强赛", race.EightRaceSession);
        EightRaceState curState = RaceAccessor.GetEightState(race.EightRaceDay);
        mViewObj.TextState.text = curState == EightRaceState.FinalEnd ? "已结束" : string.Format("{0}  第{1}天  已战{2}/{3}轮", RaceAccessor.GetEightStateStr(race.EightRaceDay), race.EightRaceDay, race.EightTodayBattleRound, GameConstUtils.num_eight_race_daily_battle);
        var lines = new List<string>();
        foreach (EightPlayer player in race.EightPlayerList)
        {
            lines.Add(string.Format("{0}  积分:{1}  胜:{2}", player.Name, player.Point, player.WinNum));
        }
        mViewObj.TextPlayers.text = string.Join("\n", lines);
        // Each round's pairs, four, two, then one, up to the current round.
        var bracket = new List<string>();
        for (EightRaceState state = EightRaceState.Eight; state <= EightRaceState.Final && state <= curState; state++)
        {
            for (int pkIndex = 0; pkIndex < 4 >> (state - EightRaceState.Eight); pkIndex++)
            {
                EightPlayer[] pkPlayers = race.GetPKPlayer(state, pkIndex);
                EightPlayer winner;
                race.EightBreakoutDic.TryGetValue(RaceAccessor.GetRusultKey(state, pkIndex), out winner);
                bracket.Add(string.Format("{0}  {1} 对 {2}  {3}", state.GetDesc(), pkPlayers[0].Name, pkPlayers[1].Name, winner != null ? winner.Name + "胜" : "未决"));
            }
        }
        mViewObj.TextBracket.text = string.Join("\n", bracket);
        mViewObj.TextChampion.text = race.EightRaceChampion != null ? string.Format("冠军：{0}", race.EightRaceChampion.Name) : "冠军：未决";
    }
}
