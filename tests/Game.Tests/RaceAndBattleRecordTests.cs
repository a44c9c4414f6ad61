/*
 * Each test starts a GameSession whose server settings fix the race stage and the stage's start
 * offset in minutes, enters the lobby with a fresh role, opens a window by name through Host.Open,
 * then waits for text and asserts on the lines Host.Show lists. Row names such as
 * Part_ItemRaceRank#1 come from Host numbering siblings that share a name. The last test uses
 * default settings instead: it fights one king race and checks the saved record in the battle
 * record window before deleting it.
 */
using System;
using GameServer;
using Xunit;

/// <summary>
/// The old race lobby (WindowBig_Race) at each stage of the server's race schedule, its entrants
/// the roles on that server, and the battle records (Window_BattleRecord) with the king race fights
/// saved on this machine.
/// </summary>
public class RaceAndBattleRecordTests
{
    /// <summary>Session 2 at the stage, begun so many minutes ago; two roles on the player's server, stronger than the player and the nameless.</summary>
    private static GameSession Race(RaceStage stage, int startMinutes)
    {
        // The callback runs before GameServerHost is built from the settings, so the stage and the
        // two extra roles exist when the server starts.
        return new GameSession(settings =>
        {
            settings.Race.Session = 2;
            settings.Race.Stage = (int)stage;
            settings.Race.StartMinutes = startMinutes;
            // The levels fix the order in the asserts: 剑一 (30) ranks above 剑二 (20), and the
            // player's new role 少侠 comes third.
            settings.Roles.Add(new ServerSettings.ExistingRole { Account = "jian1", Password = "secret1", ServerId = 1, Name = "剑一", Level = 30 });
            settings.Roles.Add(new ServerSettings.ExistingRole { Account = "jian2", Password = "secret1", ServerId = 1, Name = "剑二", Level = 20 });
        });
    }

    /// <summary>The stage and the sessions come with the race pulled on entering: the lobby opens on them.</summary>
    [Fact]
    public void AfterTheBreakoutTheLobbyShowsTheSectQualifiersAndTheGroupWinners()
    {
        using (var game = Race(RaceStage.RaceBreakoutEnd, -60))
        {
            game.EnterLobby();
            // The string is converted to the parameter type of the window's one-argument
            // OpenWindow, so it must name a value of that type.
            game.Host.Open("WindowBig_Race", new[] { "Race0" });

            // WaitFor returns the screen that held the text, so the asserts below all read that
            // one listing.
            string screen = game.WaitFor("Window_RaceResult/TextResult: 入围3人");
            Assert.Contains("Window_RaceResult/TextTitle: 宗门赛结果", screen);
            Assert.Contains("Part_ItemRaceRank#1/TextName: 剑一", screen);
            Assert.Contains("Part_ItemRaceRank#3/TextPoint: 积分：0", screen);
            // BtnRace2 is missing from the listing rather than disabled; Show skips inactive
            // objects entirely.
            Assert.Contains("[WindowBig_Race/BtnRace0] (disabled)", screen);
            Assert.Contains("[WindowBig_Race/BtnRace1]", screen);
            Assert.DoesNotContain("BtnRace2", screen);

            // Click waits 0.05 s after the press, but the new tab's rows may take longer, hence
            // the WaitFor.
            game.Click("WindowBig_Race/BtnRace1");
            screen = game.WaitFor("Window_RaceResult/TextResult: 入围8人");
            Assert.Contains("Window_RaceResult/TextTitle: 突围赛结果", screen);
            Assert.Contains("Part_ItemRaceRank#2/TextName: 剑二", screen);
            Assert.Contains("Part_ItemRaceRank#8/TextRank: 第8组", screen);

            game.Click("WindowBig_Race/BtnExit");
            screen = game.WaitFor("WindowBig_Activity/TextTitle: 日常活动");
            Assert.DoesNotContain("WindowBig_Race", screen);
        }
    }

    /// <summary>In the sect race each role meets every other once, the higher level winning.</summary>
    [Fact]
    public void DuringTheSectStageTheFirstTabShowsTheSectRaceAndItsRank()
    {
        using (var game = Race(RaceStage.RaceSect, -60))
        {
            game.EnterLobby();
            game.Host.Open("WindowBig_Race", new[] { "Race0" });

            string screen = game.WaitFor("Window_RaceSect/TextTitle: 第2届宗门赛");
            // The player holds 0 points and rank 3, below the two stronger roles.
            Assert.Contains("Window_RaceSect/TextMyInfo: 我的积分：0  我的排名：3", screen);
            Assert.Contains("Window_RaceSect/TextChallenge: 免费挑战：5/5", screen);
            Assert.Contains("Window_RaceSect/TextTime: 挑战剩余时间：22:5", screen);
            Assert.Contains("距赛事结束：1天22:5", screen);
            Assert.Contains("Part_ItemRaceRank#1/TextName: 剑一", screen);
            // With each pair meeting once and the higher level winning, 剑一 beats both others (2
            // points), 剑二 beats the player (1), and the player has 0.
            Assert.Contains("Part_ItemRaceRank#1/TextPoint: 积分：2", screen);
            Assert.Contains("Part_ItemRaceRank#2/TextPoint: 积分：1", screen);
            Assert.Contains("Part_ItemRaceRank#3/TextName: 少侠", screen);
        }
    }

    /// <summary>The sect race's first three head the first three groups; two of the day's three rounds are fought.</summary>
    [Fact]
    public void TheBreakoutShowsEachGroupWithTheRoundsFoughtSoFar()
    {
        using (var game = Race(RaceStage.RaceBreakout, -721))
        {
            game.EnterLobby();
            game.Host.Open("WindowBig_Race", new[] { "Race1" });

            string screen = game.WaitFor("Window_RaceBreakout/TextDay: 第1天  已战2/3轮");
            Assert.Contains("Window_RaceBreakout/TextTitle: 第2届突围赛", screen);
            Assert.Contains("Part_ItemRaceGroup#1/RootPlayer/Part_ItemRacePlayer#1/TextName: 剑一", screen);
            Assert.Contains("Part_ItemRaceGroup#1/RootPlayer/Part_ItemRacePlayer#1/TextResult: 胜胜", screen);
            Assert.Contains("Part_ItemRaceGroup#2/RootPlayer/Part_ItemRacePlayer#1/TextName: 剑二", screen);
            Assert.Contains("Part_ItemRaceGroup#2/RootPlayer/Part_ItemRacePlayer#1/TextPoint: 积分：2", screen);
            Assert.Contains("Part_ItemRaceGroup#8/TextGroup: 第8组", screen);
        }
    }

    /// <summary>
    /// On the final's day with one of its bouts fought: the group winners' quarterfinal and the
    /// semifinal are decided by points, the final and the champion not yet.
    /// </summary>
    [Fact]
    public void TheFinalEightShowTheBracketUpToTheFinal()
    {
        // 3 * 1440 + 400 is 4720 minutes, that is 3 days and 400 minutes before now, which the
        // screen shows as day 4.
        using (var game = Race(RaceStage.EightRace, -(3 * 1440 + 400)))
        {
            game.EnterLobby();
            game.Host.Open("WindowBig_Race", new[] { "Race2" });

            string screen = game.WaitFor("Window_RaceEight/TextTitle: 第2届八强赛");
            Assert.Contains("Window_RaceEight/TextState: 总决赛  第4天  已战1/3轮", screen);
            Assert.Contains("Part_ItemEightPlayer#1/TextWin: 胜:7", screen);
            Assert.Contains("Part_ItemEightPlayer#2/TextName: 剑二", screen);
            Assert.Contains("Part_ItemEightPk#1/TextPk: 剑一 对 剑二", screen);
            Assert.Contains("Part_ItemEightPk#1/TextWinner: 剑一胜", screen);
            // Only the left name is asserted for these bouts, so the text is matched as a prefix.
            Assert.Contains("Part_ItemEightPk#5/TextPk: 剑一 对 ", screen);
            Assert.Contains("Part_ItemEightPk#7/TextPk: 剑一 对 ", screen);
            Assert.Contains("Part_ItemEightPk#7/TextWinner: 未决", screen);
            Assert.Contains("Window_RaceEight/TextChampion: 冠军：未决", screen);
        }
    }

    [Fact]
    public void AKingRaceFightIsRecordedReplayedAndDeletedAfterConfirming()
    {
        using (var game = new GameSession())
        {
            // setup changes the role on the server before any login step runs, so the client first
            // sees these values.
            game.EnterLobby(role =>
            {
                role.Level = 10;
                role.Part<KingRaceRecord>().PropertySession = 1;
            });
            game.Host.Open("WindowBig_KingRace", new string[0]);
            game.WaitFor("剩余场次：5");
            // A fight's result screen shows the 返  回 text, and BtnEnter leaves it.
            game.Click("BtnBattle");
            game.WaitFor("返  回");
            game.Click("BtnEnter");
            game.Click("WindowBig_KingRace/BtnExit");
            // The record list is read from battles saved on this machine, so it holds the fight
            // just played.
            game.Host.Open("Window_BattleRecord", new string[0]);

            string screen = game.WaitFor("Window_BattleRecord/TextRecordCount: 1/50");
            // The expected date is computed in UTC+8, written as month then day, the form the
            // record's time line uses.
            DateTime today = DateTimeOffset.UtcNow.ToOffset(TimeSpan.FromHours(8)).DateTime;
            Assert.Contains("Part_BattleRecord/TextBattleTitle: 少侠10001决战黑衣人", screen);
            Assert.Contains("Part_BattleRecord/TextTime: " + today.Month + "月" + today.Day + "号", screen);
            Assert.Contains("Part_BattleRecord/TextBattleResult: 胜", screen);

            // BtnDetial is the button's name as it stands; the detail view's names are checked
            // right after Click's short wait.
            game.Click("Part_BattleRecord/BtnDetial");
            Assert.Contains("Window_BattleRecord/TextName1: 黑衣人", game.Host.Show());
            game.Click("Window_BattleRecord/BtnPlay");
            // Replaying reports its result in the lobby's system message line.
            game.WaitFor("Lobby/TextSystemMsg: 少侠10001决战黑衣人，少侠10001获胜");

            game.Click("Part_BattleRecord/BtnDetial");
            game.Click("Window_BattleRecord/BtnDelete");
            game.WaitFor("是否删除该对战记录?");
            // Cancelling must keep the record, so the count still reads 1/50.
            game.Click("Window_MessageBox/BtnCancel");
            Assert.Contains("1/50", game.Host.Show());

            game.Click("Window_BattleRecord/BtnDelete");
            game.Click("Window_MessageBox/BtnOk");
            game.WaitFor("Window_BattleRecord/TextRecordCount: 0/50");
            // The delete also clears BattleSave's list, not only the window's rows.
            Assert.Empty(BattleSave.GetSaveBattleList());
        }
    }
}
