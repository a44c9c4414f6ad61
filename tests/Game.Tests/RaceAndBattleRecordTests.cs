using System;
using GameServer;
using Xunit;

/// <summary>
/// The old race lobby (WindowBig_Race) with the race data the server holds, and the battle records
/// (Window_BattleRecord) with the king race fights saved on this machine.
/// </summary>
public class RaceAndBattleRecordTests
{
    private static void AddSectQualifiers(Role role, int count)
    {
        for (int i = 0; i < count; i++)
        {
            role.Part<RaceRequests.Race>().SectEnd.Add(new NetRankBotting.RankItem());
        }
    }

    [Fact]
    public void TheRaceLobbyPullsAndShowsTheSectRaceResultAndExitsToTheActivities()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(role => AddSectQualifiers(role, 2));
            game.Host.Open("WindowBig_Race", new[] { "Race0" });

            string screen = game.WaitFor("Window_RaceResult/TextResult: 入围2人");
            Assert.Contains("Window_RaceResult/TextTitle: 宗门赛结果", screen);
            Assert.Contains("[WindowBig_Race/BtnRace0] (disabled)", screen);
            Assert.DoesNotContain("BtnRace1", screen);
            Assert.DoesNotContain("BtnRace2", screen);

            game.Click("WindowBig_Race/BtnExit");
            screen = game.WaitFor("WindowBig_Activity/TextTitle: 日常活动");
            Assert.DoesNotContain("WindowBig_Race", screen);
            Assert.DoesNotContain("Window_RaceResult", screen);
        }
    }

    /// <summary>A pulled list stays in RaceAccessor: the next opening shows it without asking again.</summary>
    [Fact]
    public void TheSectRaceResultIsPulledOnlyOnce()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby(r => AddSectQualifiers(r, 2));
            game.Host.Open("WindowBig_Race", new[] { "Race0" });
            game.WaitFor("入围2人");
            game.Click("WindowBig_Race/BtnExit");

            AddSectQualifiers(role, 1);
            game.Host.Open("WindowBig_Race", new[] { "Race0" });
            game.Host.Wait(0.3f);
            Assert.Contains("Window_RaceResult/TextResult: 入围2人", game.Host.Show());
        }
    }

    /// <summary>During the sect stage the first tab pulls the sect race's positions and shows the stage.</summary>
    [Fact]
    public void DuringTheSectStageTheFirstTabShowsTheSectRace()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby();
            RaceAccessor race = PlayerPrefsBridge.Instance.RaceAccessor;
            race.CurStage = RaceStage.RaceSect;
            race.SectSessionNum = 3;
            race.Point = 12;
            game.Host.Open("WindowBig_Race", new[] { "Race0" });

            Assert.Contains("Window_RaceSect/TextMyInfo: 积分:12", game.WaitFor("Window_RaceSect/TextTitle: 第3届宗门赛"));
            Assert.NotNull(race.RaceSectPosList);
        }
    }

    /// <summary>
    /// With sessions of the later stages (sent by the race's push, outside this slice) their tabs
    /// show; after the breakout its winners are pulled, and the final eight come with their points.
    /// </summary>
    [Fact]
    public void TheLaterStagesTabsPullTheBreakoutWinnersAndTheFinalEight()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(role =>
            {
                RaceRequests.Race held = role.Part<RaceRequests.Race>();
                held.BreakoutEnd[1] = new NetRankBotting.RankItem();
                held.BreakoutEnd[2] = new NetRankBotting.RankItem();
                held.BreakoutEnd[3] = new NetRankBotting.RankItem();
                held.Eight.Add(new EightPlayer { Name = "剑一", Point = 2, PlayerUid = 20001, WinNum = 1 });
                held.Eight.Add(new EightPlayer { Name = "剑二", Point = 0, PlayerUid = 20002, WinNum = 0 });
            });
            RaceAccessor race = PlayerPrefsBridge.Instance.RaceAccessor;
            race.CurStage = RaceStage.EightRace;
            race.BreakoutSessionNum = 1;
            race.EightRaceSession = 1;
            game.Host.Open("WindowBig_Race", new[] { "Race1" });

            string screen = game.WaitFor("Window_RaceResult/TextResult: 入围3人");
            Assert.Contains("Window_RaceResult/TextTitle: 突围赛结果", screen);
            Assert.Contains("[WindowBig_Race/BtnRace1] (disabled)", screen);

            game.Click("WindowBig_Race/BtnRace2");
            Assert.Contains("Window_RaceEight/TextPlayers: 剑一  积分:2  胜:1\n    剑二  积分:0  胜:0", game.WaitFor("Window_RaceEight/TextTitle: 第1届八强赛"));
        }
    }

    [Fact]
    public void AKingRaceFightIsRecordedReplayedAndDeletedAfterConfirming()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(role =>
            {
                role.Level = 10;
                role.Part<KingRaceRecord>().PropertySession = 1;
            });
            game.Host.Open("WindowBig_KingRace", new string[0]);
            game.WaitFor("剩余场次：5");
            game.Click("BtnBattle");
            game.WaitFor("返  回");
            game.Click("BtnEnter");
            game.Click("WindowBig_KingRace/BtnExit");
            game.Host.Open("Window_BattleRecord", new string[0]);

            string screen = game.WaitFor("Window_BattleRecord/TextRecordCount: 1/50");
            DateTime today = DateTimeOffset.UtcNow.ToOffset(TimeSpan.FromHours(8)).DateTime;
            Assert.Contains("Part_BattleRecord/TextBattleTitle: 少侠10001决战黑衣人", screen);
            Assert.Contains("Part_BattleRecord/TextTime: " + today.Month + "月" + today.Day + "号", screen);
            Assert.Contains("Part_BattleRecord/TextBattleResult: 胜", screen);

            game.Click("Part_BattleRecord/BtnDetial");
            Assert.Contains("Window_BattleRecord/TextName1: 黑衣人", game.Host.Show());
            game.Click("Window_BattleRecord/BtnPlay");
            game.WaitFor("Lobby/TextSystemMsg: 少侠10001决战黑衣人，少侠10001获胜");

            game.Click("Part_BattleRecord/BtnDetial");
            game.Click("Window_BattleRecord/BtnDelete");
            game.WaitFor("是否删除该对战记录?");
            game.Click("Window_MessageBox/BtnCancel");
            Assert.Contains("1/50", game.Host.Show());

            game.Click("Window_BattleRecord/BtnDelete");
            game.Click("Window_MessageBox/BtnOk");
            game.WaitFor("Window_BattleRecord/TextRecordCount: 0/50");
            Assert.Empty(BattleSave.GetSaveBattleList());
        }
    }
}
