using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// The old race lobby (WindowBig_Race) at each stage of the server's race schedule, its entrants
/// the roles on that server, and the battle records (Window_BattleRecord) with the battles saved on
/// this machine.
/// </summary>
public class RaceAndBattleRecordTests
{
    /// <summary>Session 2 at the stage, begun so many minutes ago; two roles on the player's server, stronger than the player and the nameless.</summary>
    private static GameSession Race(RaceStage stage, int startMinutes)
    {
        return new GameSession(settings =>
        {
            settings.Race.Session = 2;
            settings.Race.Stage = (int)stage;
            settings.Race.StartMinutes = startMinutes;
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
            game.Host.Open("WindowBig_Race", new[] { "Race0" });

            string screen = game.WaitFor("Window_RaceResult/TextResult: 入围3人");
            Assert.Contains("Window_RaceResult/TextTitle: 宗门赛结果", screen);
            Assert.Contains("[WindowBig_Race/BtnRace0] (disabled)", screen);
            Assert.Contains("[WindowBig_Race/BtnRace1]", screen);
            Assert.DoesNotContain("BtnRace2", screen);

            game.Click("WindowBig_Race/BtnRace1");
            Assert.Contains("Window_RaceResult/TextTitle: 突围赛结果", game.WaitFor("Window_RaceResult/TextResult: 入围8人"));

            game.Click("WindowBig_Race/BtnExit");
            screen = game.WaitFor("WindowBig_Activity/TextTitle: 日常活动");
            Assert.DoesNotContain("WindowBig_Race", screen);
        }
    }

    [Fact]
    public void TheBattleRecordReplaysASavedBattleAndDeletesOneAfterConfirming()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby();
            string key = "BattleSave" + role.Uid;
            PlayerPrefs.SetString(key, "7\t1700000000\t1\t张三\t李四\n8\t1700100000\t0\t王五\t赵六");
            game.Host.Open("Window_BattleRecord", new string[0]);

            string screen = game.WaitFor("Window_BattleRecord/TextRecordCount: 2/50");
            Assert.Contains("Window_BattleRecord/TextWinRate: 战斗总胜率：0%", screen);
            Assert.Contains("Part_BattleRecord#1/TextBattleTitle: 张三决战李四", screen);
            Assert.Contains("Part_BattleRecord#1/TextTime: 11月15号", screen);
            Assert.Contains("Part_BattleRecord#2/TextBattleResult: 负", screen);

            game.Click("Part_BattleRecord#2/BtnDetial");
            Assert.Contains("Window_BattleRecord/TextName1: 赵六", game.Host.Show());
            game.Click("Window_BattleRecord/BtnPlay");
            game.WaitFor("Lobby/TextSystemMsg: 王五决战赵六，赵六获胜");

            game.Click("Part_BattleRecord#1/BtnDetial");
            game.Click("Window_BattleRecord/BtnDelete");
            game.WaitFor("是否删除该对战记录?");
            game.Click("Window_MessageBox/BtnCancel");
            Assert.Contains("2/50", game.Host.Show());

            game.Click("Window_BattleRecord/BtnDelete");
            game.Click("Window_MessageBox/BtnOk");
            screen = game.WaitFor("Window_BattleRecord/TextRecordCount: 1/50");
            Assert.Contains("Part_BattleRecord#1/TextBattleTitle: 王五决战赵六", screen);
            Assert.DoesNotContain("张三", PlayerPrefs.GetString(key));
        }
    }
}
