using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The final eight tab of the race lobby: each of the eight with points and wins, the bracket up to
/// the current round with each pair's winner once decided, and the champion, from RaceAccessor.
/// </summary>
public class Window_RaceEight : WindowBase
{
    private ViewObj mViewObj;
    private List<PlayerObj> mPlayerObjs = new List<PlayerObj>();
    private List<PkObj> mPkObjs = new List<PkObj>();

    public class ViewObj
    {
        public Text TextTitle;
        public Text TextState;
        public Transform RootPlayer;
        public GameObject Part_ItemEightPlayer;
        public Transform RootPk;
        public GameObject Part_ItemEightPk;
        public Text TextChampion;

        public ViewObj(UIViewBase view)
        {
            TextTitle = view.GetCommon<Text>("TextTitle");
            TextState = view.GetCommon<Text>("TextState");
            RootPlayer = view.GetCommon<Transform>("RootPlayer");
            Part_ItemEightPlayer = view.GetCommon<GameObject>("Part_ItemEightPlayer");
            RootPk = view.GetCommon<Transform>("RootPk");
            Part_ItemEightPk = view.GetCommon<GameObject>("Part_ItemEightPk");
            TextChampion = view.GetCommon<Text>("TextChampion");
        }
    }

    public class PlayerObj : SmallViewObj
    {
        public Text TextName;
        public Text TextPoint;
        public Text TextWin;

        public override void Init(UIViewBase view)
        {
            if (View != null) return;
            base.Init(view);
            TextName = view.GetCommon<Text>("TextName");
            TextPoint = view.GetCommon<Text>("TextPoint");
            TextWin = view.GetCommon<Text>("TextWin");
        }
    }

    public class PkObj : SmallViewObj
    {
        public Text TextState;
        public Text TextPk;
        public Text TextWinner;

        public override void Init(UIViewBase view)
        {
            if (View != null) return;
            base.Init(view);
            TextState = view.GetCommon<Text>("TextState");
            TextPk = view.GetCommon<Text>("TextPk");
            TextWinner = view.GetCommon<Text>("TextWinner");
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
        // The stage is derived from the race day alone.
        EightRaceState curState = RaceAccessor.GetEightState(race.EightRaceDay);
        // Once the final has ended only "ended" is shown, without the day or rounds.
        mViewObj.TextState.text = curState == EightRaceState.FinalEnd ? "已结束" : string.Format("{0}  第{1}天  已战{2}/{3}轮", RaceAccessor.GetEightStateStr(race.EightRaceDay), race.EightRaceDay, race.EightTodayBattleRound, GameConstUtils.num_eight_race_daily_battle);
        List<EightPlayer> players = race.EightPlayerList;
        // The returned list replaces the old one and must hold at least players.Count rows.
        mPlayerObjs = TAppUtility.Instance.AddViewInstantiate<PlayerObj>(mPlayerObjs, mViewObj.Part_ItemEightPlayer, mViewObj.RootPlayer, players.Count, true);
        for (int i = 0; i < players.Count; i++)
        {
            mPlayerObjs[i].TextName.text = players[i].Name;
            mPlayerObjs[i].TextPoint.text = string.Format("积分:{0}", players[i].Point);
            mPlayerObjs[i].TextWin.text = string.Format("胜:{0}", players[i].WinNum);
        }
        // Each round's pairs, four, two, then one, up to the current round.
        var pks = new List<KeyValuePair<EightRaceState, int>>();
        // This relies on EightRaceState running Eight, then the next stage, then Final as
        // consecutive values. The loop stops at Final even when curState lies beyond it.
        for (EightRaceState state = EightRaceState.Eight; state <= EightRaceState.Final && state <= curState; state++)
        {
            // The shift gives 4 >> 0 = 4, 4 >> 1 = 2 and 4 >> 2 = 1, so a race at its final lists
            // 7 pairs.
            for (int pkIndex = 0; pkIndex < 4 >> (state - EightRaceState.Eight); pkIndex++)
            {
                pks.Add(new KeyValuePair<EightRaceState, int>(state, pkIndex));
            }
        }
        mPkObjs = TAppUtility.Instance.AddViewInstantiate<PkObj>(mPkObjs, mViewObj.Part_ItemEightPk, mViewObj.RootPk, pks.Count, true);
        for (int i = 0; i < pks.Count; i++)
        {
            // Both [0] and [1] are read, so every pair listed must have two players.
            EightPlayer[] pkPlayers = race.GetPKPlayer(pks[i].Key, pks[i].Value);
            EightPlayer winner;
            // When the key is absent TryGetValue leaves winner null, which shows as undecided.
            race.EightBreakoutDic.TryGetValue(RaceAccessor.GetRusultKey(pks[i].Key, pks[i].Value), out winner);
            mPkObjs[i].TextState.text = pks[i].Key.GetDesc();
            mPkObjs[i].TextPk.text = string.Format("{0} 对 {1}", pkPlayers[0].Name, pkPlayers[1].Name);
            mPkObjs[i].TextWinner.text = winner != null ? winner.Name + "胜" : "未决";
        }
        // A null champion reads as undecided.
        mViewObj.TextChampion.text = race.EightRaceChampion != null ? string.Format("冠军：{0}", race.EightRaceChampion.Name) : "冠军：未决";
    }
}
