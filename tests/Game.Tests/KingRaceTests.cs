using System;
using GameServer;
using Xunit;

/// <summary>
/// The king race's screens against the server stand-in, each stage reached through the race's
/// schedule in the server's settings.
/// </summary>
public class KingRaceTests
{
    private static GameSession Race(KingRaceStage stage, int startMinutes)
    {
        return new GameSession(settings =>
        {
            settings.KingRace.Stage = (int)stage;
            settings.KingRace.StartMinutes = startMinutes;
        });
    }

    /// <summary>The role stronger than the nameless entrants, its spell order set for this session.</summary>
    private static void Strong(Role role)
    {
        role.Level = 10;
        role.Part<KingRaceRecord>().PropertySession = 1;
    }

    private static void OpenLobby(GameSession game)
    {
        Assert.Null(game.Host.Open("WindowBig_KingRace", new string[0]));
        game.Host.Wait(0.1f);
    }

    /// <summary>The race's stage was pulled on entering the game: the lobby opens on it.</summary>
    private static void OpenKnockout(GameSession game)
    {
        OpenLobby(game);
        game.WaitFor("Window_KingRaceKnockout/TextTitleName: 第");
    }

    [Fact]
    public void TheLobbyOpensOnTheCurrentStagesTabAndExitsToTheActivityHall()
    {
        using (var game = Race(KingRaceStage.Grade, -60))
        {
            game.EnterLobby(Strong);
            OpenLobby(game);
            string screen = game.WaitFor("Window_KingRaceGrade/PanelMyInfo/TextBattleNum: 剩余场次：5");
            Assert.Contains("[WindowBig_KingRace/BtnTab1] (disabled)", screen);
            game.Click("WindowBig_KingRace/BtnExit");
            string hall = game.WaitFor("WindowBig_Activity/TextTitle: 日常活动");
            Assert.DoesNotContain("WindowBig_KingRace", hall);

            OpenLobby(game);
            game.WaitFor("Window_KingRaceGrade/PanelMyInfo/TextBattleNum: 剩余场次：5");
        }
    }

    [Fact]
    public void ATabBeforeItsStageShowsItIsNotOpen()
    {
        using (var game = Race(KingRaceStage.Entry, -60))
        {
            game.EnterLobby(Strong);
            OpenLobby(game);
            game.WaitFor("Window_KingRaceEntry/TextTitleName");
            game.Click("BtnTab2");

            Assert.Contains("Window_MessageBox/TextMsg: 宗门大比小组赛尚未开启。", game.WaitFor("尚未开启"));
            Assert.DoesNotContain("Window_KingRaceGroup", game.Host.Show());
        }
    }

    [Fact]
    public void AnEntryChallengeShowsEachBoutAndReturnsToTheRefreshedEntry()
    {
        using (var game = Race(KingRaceStage.Entry, -60))
        {
            game.EnterLobby(Strong);
            OpenLobby(game);
            string entry = game.WaitFor("Window_KingRaceEntry/PanelMyInfo/TextBattleNum: 剩余场次：5(20点后增加)");
            Assert.Contains("Part_ItemKingRaceEntry/TextName: 少侠10001", entry);
            Assert.Contains("TextEnemyName: 名称：黑衣人", entry);

            game.Click("BtnBattle");
            string bouts = game.WaitFor("返  回");
            Assert.Contains("Window_SimpleBattleAni/TextName0: 少侠10001", bouts);
            Assert.Contains("Window_SimpleBattleAni/TextName1: 黑衣人", bouts);
            Assert.Contains("Window_SimpleBattleAni/TextScore0: 4胜", bouts);
            Assert.Contains("Window_SimpleBattleAni/TextScore1: 0胜", bouts);

            game.Click("BtnEnter");
            string after = game.WaitFor("我的积分：4");
            Assert.Contains("剩余场次：4(20点后增加)", after);
            Assert.Contains("胜/负场：1/0", after);
            Assert.Contains("Part_ItemKingRaceEntry/TextPoint: 4", after);
            Assert.DoesNotContain("Window_SimpleBattleAni", after);
        }
    }

    [Fact]
    public void EntryChallengesUsedUpLeaveTheBattleButtonDisabled()
    {
        using (var game = Race(KingRaceStage.Entry, -60))
        {
            game.EnterLobby(role =>
            {
                Strong(role);
                role.Part<KingRaceRecord>().EntryChallenges = 5;
            });
            OpenLobby(game);

            string entry = game.WaitFor("剩余场次：0(20点后增加)");
            Assert.Contains("[Window_KingRaceEntry/PanelMyInfo/BtnBattle] (disabled)", entry);
        }
    }

    [Fact]
    public void TheEntryAfterItsStageRefusesAChallenge()
    {
        using (var game = Race(KingRaceStage.Grade, -60))
        {
            game.EnterLobby(Strong);
            OpenLobby(game);
            game.Click("BtnTab0");
            game.WaitFor("Window_KingRaceEntry/TextTitleName");
            game.Click("BtnBattle");

            Assert.Contains("Window_MessageBox/TextMsg: 比斗已结束", game.WaitFor("比斗已结束"));
            Assert.Equal(0, game.Server.State.AllRoles()[0].Part<KingRaceRecord>().EntryChallenges);
        }
    }

    [Fact]
    public void TheSpellOrderNeedsSixPicksAndOnceSavedIsNotForcedAgain()
    {
        using (var game = Race(KingRaceStage.Entry, -60))
        {
            Role role = game.EnterLobby(r => r.SpellList[3] = -2);
            OpenLobby(game);
            game.WaitFor("Window_KingRaceSpell/BtnOk");
            game.Click("RootWaitSelectItem/Part_BattleSpellSelect#1/BtnBg");
            game.Click("Window_KingRaceSpell/BtnOk");
            game.WaitFor("请先设置完预设技能");
            game.Click("Window_MessageBox/BtnOk");

            for (int i = 2; i <= 6; i++)
            {
                game.Click("RootWaitSelectItem/Part_BattleSpellSelect#" + i + "/BtnBg");
            }
            game.Click("Window_KingRaceSpell/BtnOk");
            game.WaitFor("是否保存当前神位技能配置？");
            game.Click("Window_MessageBox/BtnOk");
            game.Host.Wait(0.3f);
            Assert.DoesNotContain("Window_KingRaceSpell", game.Host.Show());
            KingRaceRecord record = role.Part<KingRaceRecord>();
            Assert.Equal(1, record.PropertySession);
            Assert.Equal(new[] { -2, -2, -2, -2, -1, -1 }, record.Spells);

            game.Click("WindowBig_KingRace/BtnExit");
            OpenLobby(game);
            game.WaitFor("Window_KingRaceEntry/TextTitleName");
            Assert.DoesNotContain("Window_KingRaceSpell", game.Host.Show());
        }
    }

    [Fact]
    public void AGradeChallengeCountsAndAnotherGroupsRankIsPulled()
    {
        using (var game = Race(KingRaceStage.Grade, -60))
        {
            game.EnterLobby(role =>
            {
                Strong(role);
                game.Server.State.CreateRole("passport:other", 2, 2);
            });
            OpenLobby(game);
            game.WaitFor("Window_KingRaceGrade/TextTeam: 第一组");
            game.Click("BtnBattle");
            Assert.Contains("TextScore0: 4胜", game.WaitFor("返  回"));
            game.Click("BtnEnter");
            string after = game.WaitFor("我的积分：4");
            Assert.Contains("剩余场次：4", after);
            Assert.Contains("Scroller/Part_ItemKingRaceEntry/TextPoint: 4", after);

            game.Click("BtnSwitchTeam");
            game.Click("BtnTeam1");
            string team = game.WaitFor("TextTeam: 第二组");
            Assert.Contains("Scroller/Part_ItemKingRaceEntry/TextName: 仙子10002", team);
            Assert.Contains("Scroller/Part_ItemKingRaceEntry/TextServer: 昆仑墟", team);
        }
    }

    [Fact]
    public void TheGroupStageShowsStandingsTeamsAndReplaysABattle()
    {
        using (var game = Race(KingRaceStage.Group, -1300))
        {
            game.EnterLobby(Strong);
            OpenLobby(game);
            string group = game.WaitFor("Window_KingRaceGroup/TextRound: 比赛进程：已结束");
            Assert.Contains("Part_ItemKingRaceEntry#1/TextName: 少侠10001", group);
            Assert.Contains("Part_ItemKingRaceEntry#1/TextWinLose: 12/0", group);
            Assert.Contains("Part_ItemKingRaceEntry#1/TextPoint: 3", group);
            Assert.Contains("Part_KingRaceVsGroup#3/VsItem0/TextResultL: 胜", group);

            game.Click("BtnBattleReport");
            game.WaitFor("Window_KingRaceGroupBattlePlay/Round2/TextTitle: 第三轮");
            game.Click("Round0/RootItem/Part_RacePlayBack#1/BtnPlay");
            game.WaitFor("Lobby/TextSystemMsg: 少侠10001决战黑衣人，少侠10001获胜");

            game.Click("Window_KingRaceGroupBattlePlay/BtnMask");
            game.Click("Part_KingRaceTeam#2/BtnTeam");
            string other = game.WaitFor("[Window_KingRaceGroup/RootTeam/Part_KingRaceTeam#2/BtnTeam] (disabled)");
            Assert.DoesNotContain("TextName: 少侠10001", other);
            Assert.Contains("Part_ItemKingRaceEntry#4/TextName: 黑衣人", other);
        }
    }

    [Fact]
    public void AGroupBattleReportBeforeTheFirstRoundHasNoBattles()
    {
        using (var game = Race(KingRaceStage.Group, -60))
        {
            game.EnterLobby(Strong);
            OpenLobby(game);
            game.WaitFor("Window_KingRaceGroup/TextRound: 比赛进程：第一轮");
            game.Click("BtnBattleReport");

            Assert.Contains("Window_MessageBox/TextMsg: 暂无比斗信息", game.WaitFor("暂无比斗信息"));
            Assert.DoesNotContain("Window_KingRaceGroupBattlePlay", game.Host.Show());
        }
    }

    [Fact]
    public void AGroupRoundMoreThanTwentyFourDaysAwayCountsDown()
    {
        using (var game = Race(KingRaceStage.Group, 40000))
        {
            game.EnterLobby(Strong);
            OpenLobby(game);

            Assert.Contains("Window_KingRaceGroup/TextTime: 28天", game.WaitFor("比赛进程：第一轮"));
        }
    }

    [Fact]
    public void TheKnockoutShowsTheFinalAndItsChampionAndReplaysTheFinal()
    {
        using (var game = Race(KingRaceStage.Knockout, -1400))
        {
            game.EnterLobby(Strong);
            OpenKnockout(game);
            string knockout = game.WaitFor("Part_KingRaceChampion(Clone)/RoleInfo0/TextName: 少侠10001");
            Assert.Contains("Part_KingRaceKnockoutInfo#2/TextRound: 比赛进程：第八轮", knockout);
            Assert.Contains("Part_KingRaceKnockoutInfo#2/VsGroup0/RootItem/Part_KingRaceKnockoutVsItem/TextResultL: 胜", knockout);
            Assert.Contains("Part_KingRaceChampion(Clone)/RoleInfo1/TextName: 黑衣人", knockout);

            game.Click("Part_KingRaceChampion(Clone)/BtnBattleReport");
            string report = game.WaitFor("Window_KingRaceKnockoutBattlePlay");
            Assert.Contains("Part_RacePlayBack#3/TextRound: 第三场", report);
            game.Click("Part_KingKnockoutBattleGroup/RootItem/Part_RacePlayBack#1/BtnPlay");
            game.WaitFor("Lobby/TextSystemMsg: 少侠10001决战黑衣人，少侠10001获胜");
        }
    }

    [Fact]
    public void TheLosersGroupReplaysItsOwnFights()
    {
        using (var game = Race(KingRaceStage.Knockout, -1215))
        {
            game.EnterLobby(role =>
            {
                Strong(role);
                for (int i = 1; i < 8; i++)
                {
                    game.Server.State.CreateRole("passport:entrant" + i, 1, 1).Level = 10 + i;
                }
            });
            OpenKnockout(game);
            string knockout = game.WaitFor("Part_KingRaceKnockoutInfo#1/VsGroup1/RootItem/Part_KingRaceKnockoutVsItem/TextNameR: 少侠10007");
            Assert.Contains("Part_KingRaceKnockoutInfo#1/VsGroup1/RootItem/Part_KingRaceKnockoutVsItem/TextNameL: 少侠10003", knockout);

            game.Click("Part_KingRaceKnockoutInfo#1/VsGroup1/BtnBattleReport");
            game.WaitFor("Window_KingRaceKnockoutBattlePlay");
            game.Click("Part_KingKnockoutBattleGroup/RootItem/Part_RacePlayBack#1/BtnPlay");
            game.WaitFor("Lobby/TextSystemMsg: 少侠10003决战少侠10007，少侠10007获胜");
        }
    }

    /// <summary>The settings' past champions and this session's, newest first, eight a page.</summary>
    [Fact]
    public void ThePastChampionsArePulledPageByPage()
    {
        using (var game = new GameSession(settings =>
        {
            settings.KingRace.Stage = (int)KingRaceStage.Knockout;
            settings.KingRace.StartMinutes = -1400;
            settings.KingRace.Session = 9;
            for (int session = 1; session < 9; session++)
            {
                settings.KingRace.PastChampions.Add(new PastChampion { Session = session, Name = "冠军" + session, ServerId = session == 1 ? 4 : 2, Sect = 1 });
            }
        }))
        {
            game.EnterLobby(Strong);
            OpenKnockout(game);
            game.Click("Window_KingRaceKnockout/BtnChampionList");

            string champions = game.WaitFor("Window_KingRaceChampion/TextPageNum: 1/2");
            Assert.Contains("Part_KingRaceChampionHis#1/TextName: 少侠10001", champions);
            Assert.Contains("Part_KingRaceChampionHis#1/TextSession: 第9届", champions);
            Assert.Contains("Part_KingRaceChampionHis#1/TextServer: 青云山", champions);
            Assert.Contains("Part_KingRaceChampionHis#8/TextName: 冠军2", champions);
            Assert.Contains("[Window_KingRaceChampion/BtnPre] (disabled)", champions);

            game.Click("Window_KingRaceChampion/BtnNext");
            champions = game.WaitFor("Part_KingRaceChampionHis#1/TextName: 冠军1");
            Assert.Contains("Window_KingRaceChampion/TextPageNum: 2/2", champions);
            Assert.Contains("Part_KingRaceChampionHis#1/TextServer: 蓬莱岛", champions);
            Assert.Contains("Part_KingRaceChampionHis#1/TextSect: 剑宗", champions);
            Assert.DoesNotContain("Part_KingRaceChampionHis#2/", champions);
            game.Click("Window_KingRaceChampion/BtnPre");
            Assert.Contains("Part_KingRaceChampionHis#1/TextName: 少侠10001", game.WaitFor("TextPageNum: 1/2"));
        }
    }
}
