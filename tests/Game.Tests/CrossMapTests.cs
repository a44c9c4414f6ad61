using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using Xunit;

/// <summary>
/// The cross-server war's map: the cities and their owners, a city's teams and battle reports,
/// the champion, solo, boss and clan cities, their ranks and playbacks, the clan expedition.
/// </summary>
public class CrossMapTests
{
    /// <summary>
    /// City buttons are told apart by the number after '#'.
    /// </summary>
    private const string Map = "Window_CrossMap/NodeRoot/Part_CrossMapBtnItem#";

    [Fact]
    public void TheMapShowsTheCityOwnersAndAnOpenCityShowsItsTeams()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(Saved);
            string screen = OpenMap(game);
            Assert.Contains(Map + "1/NameText: 青云山", screen);
            Assert.Contains(Map + "4/NameText: 昆仑墟", screen);
            Assert.Contains(Map + "9/NameText: 暂无", screen);
            Assert.Contains(Map + "2/NameText: 青石关", screen);
            // With a saved war player the map opens without the not-open message.
            Assert.DoesNotContain("该功能暂未开放", screen);

            game.Click(Map + "2/IconImage");
            screen = game.WaitFor("Window_CrossCityTeam/RootTeam/Part_ItemCrossCityTeam#3");
            Assert.Contains("WindowBig_CrossCity/TextCityName: 青石关", screen);
            Assert.Contains("WindowBig_CrossCity/TextOwner: 所属阵营：暂无", screen);
            Assert.Contains("WindowBig_CrossCity/TextPoint: 城池积分：100", screen);
            // Only the start of the countdown is matched, so the ticking seconds do not matter.
            Assert.Contains("WindowBig_CrossCity/TextTime: 00:2", screen);
            // Group names are drawn vertically: each character is on its own indented line.
            Assert.Contains("Part_ItemCrossCityTeam#1/TextGroupName: 进\r\n    攻\r\n    一", screen);
            Assert.Contains("[WindowBig_CrossCity/BtnTeamSetting] (disabled)", screen);
        }
    }

    [Fact]
    public void AnEmptySeatIsJoinedAndTheTeamQuit()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby(Saved);
            OpenMap(game);
            game.Click(Map + "2/IconImage");
            game.WaitFor("[Window_CrossCityTeam/RootTeam/Part_ItemCrossCityTeam#2/BtnQuit] (disabled)");
            game.Click("Part_ItemCrossCityTeam#2/ItemTeam3/BtnHeadIcon");
            string screen = game.WaitFor("[Window_CrossCityTeam/RootTeam/Part_ItemCrossCityTeam#2/BtnQuit]\n");
            Assert.Contains("[Window_CrossCityTeam/RootTeam/Part_ItemCrossCityTeam#2/ItemTeam3/BtnHeadIcon] (disabled)", screen);
            // Part_ItemCrossCityTeam#2 is team index 1, and the clicked ItemTeam3 is seat index 3.
            Assert.Same(role, War(game).Members(1, 1, 1)[3]);

            game.Click("Part_ItemCrossCityTeam#2/BtnQuit");
            screen = game.WaitFor("[Window_CrossCityTeam/RootTeam/Part_ItemCrossCityTeam#2/ItemTeam3/BtnHeadIcon]\n");
            Assert.Empty(War(game).Members(1, 1, 1));
            // After quitting, the client's joined city is reset to -1.
            Assert.Equal(-1, PlayerPrefsBridge.Instance.CrossAccessor.MyJoinTeamInfo.CurJoinCity);
        }
    }

    [Fact]
    public void NoSeatIsTakenCloseToTheBattle()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby(Saved);
            lock (game.Server.State)
            {
                // The state is locked while changed, since the server uses it alongside; the start
                // moves back to leave two minutes before the battle, past the time for forming
                // teams.
                War(game).Start -= CrossMapWar.CityBattlePeriod - 2 * CrossMapWar.Minute;
            }
            OpenMap(game);
            game.Click(Map + "2/IconImage");
            game.WaitFor("Window_CrossCityTeam/RootTeam/Part_ItemCrossCityTeam#3");
            game.Click("Part_ItemCrossCityTeam#1/ItemTeam0/BtnHeadIcon");
            game.WaitFor("Window_MessageBox/TextMsg: 当前不在组队时间内，无法加入队伍。");
            Assert.Empty(War(game).Members(1, 1, 0));
        }
    }

    /// <summary>Alone against the city's guard the team loses; the report's BtnPlay replays the fight.</summary>
    [Fact]
    public void TheBattleReportShowsTheRoundsFightsAndPlaysThem()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby(Saved);
            lock (game.Server.State)
            {
                CrossMapWar war = War(game);
                war.Members(2, 1, 1)[0] = role;
                // Moving the start back a whole battle period makes this city's battle already
                // fought, with the role alone in its team.
                war.Start -= CrossMapWar.CityBattlePeriod;
            }
            OpenMap(game);
            game.Click(Map + "3/IconImage");
            string screen = game.WaitFor("Window_CrossCityBattleReport/RootReport/Panel_BattleReport/TextRound: 第一轮：");
            Assert.Contains("Window_CrossCityBattleReport/TextServers: 青云山  无阵营  ", screen);
            Assert.Contains("Panel_BattleReport/Root/Part_CrossPlayBack/TextNameL: 青云山进攻 二队", screen);
            Assert.Contains("Panel_BattleReport/Root/Part_CrossPlayBack/TextResultL: 负", screen);
            Assert.Contains("Panel_BattleReport/TextResultR: 胜", screen);
            game.Click("Part_CrossPlayBack/BtnPlay");
            game.WaitFor("Lobby/TextSystemMsg: 青云山二队决战守关妖王，守关妖王获胜");
        }
    }

    /// <summary>A team stronger than the guard takes the city and its score; two reports a page.</summary>
    [Fact]
    public void TheStrongerSideTakesTheCityAndTheReportsTurnPages()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby(Saved);
            lock (game.Server.State)
            {
                CrossMapWar war = War(game);
                for (int round = 0; round < 3; round++)
                {
                    // The first two rounds field one level-20 member and lose; the third fields
                    // three and takes the city, as the reports show.
                    for (int seat = 0; seat < (round < 2 ? 1 : 3); seat++)
                    {
                        Role member = game.Server.State.CreateRole("other" + seat, 1, 1);
                        member.Level = 20;
                        war.Members(1, 1, 0)[seat] = member;
                    }
                    war.Start -= CrossMapWar.CityBattlePeriod;
                    // Of is called after each shift, before the next round's members are seated.
                    CrossMapWar.Of(game.Server.State, 1);
                }
            }
            string screen = OpenMap(game);
            // The taken city's 100 points show in the server's own panel.
            Assert.Contains("PanelMyServerInfo/TextPointCity: 城池积分：100", screen);
            game.Click(Map + "2/IconImage");
            screen = game.WaitFor("WindowBig_CrossCity/TextOwner: 所属阵营：青云山");
            Assert.Contains("Part_ItemCrossCityTeam#1/TextGroupName: 防", screen);
            game.Click("WindowBig_CrossCity/BtnBattleReport");
            // Two reports a page: three rounds put rounds one and two on the first page and round
            // three alone on the second, where BtnPageNext is disabled.
            screen = game.WaitFor("Window_CrossCityBattleReport/TextPage: 第一页");
            Assert.Contains("Panel_BattleReport#2/TextRound: 第二轮：", screen);
            Assert.Contains("Panel_BattleReport#1/TextResultL: 负", screen);
            game.Click("Window_CrossCityBattleReport/BtnPageNext");
            screen = game.WaitFor("Window_CrossCityBattleReport/TextPage: 第二页");
            Assert.Contains("Panel_BattleReport#1/TextRound: 第三轮：", screen);
            Assert.Contains("Panel_BattleReport#1/TextResultL: 胜", screen);
            Assert.Contains("[Window_CrossCityBattleReport/BtnPageNext] (disabled)", screen);
        }
    }

    [Fact]
    public void TheChampionCityPlaysBackTheRoundsBouts()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby(r =>
            {
                Saved(r);
                r.Titles.Add(GameConstUtils.id_race_champion_title);
                r.Level = 20;
            });
            Role rival;
            lock (game.Server.State)
            {
                // A rival on another server with the same title gives the champion city a pairing.
                rival = game.Server.State.CreateRole("rival", 2, 2);
                rival.Titles.Add(GameConstUtils.id_race_champion_title);
            }
            OpenMap(game);
            game.Click(Map + "6/IconImage");
            // With the map started, the day's only round is fought.
            Assert.Contains("Window_CrossChampion/TextRoundNum: 已战1轮/共1轮", game.WaitFor("Window_CrossChampion/TextRound: 今日第1轮"));
            game.Click("Window_CrossChampion/BtnPlayBack");
            string screen = game.WaitFor("root/Part_RacePlayBack#3/TextRound: 第3场");
            Assert.Contains("Panel_CrossChampionPlayBack/TextPageNum: 第1轮", screen);
            Assert.Contains("Part_RacePlayBack#2/TextNameL: " + role.Name, screen);
            Assert.Contains("Part_RacePlayBack#2/TextNameR: " + rival.Name, screen);
            Assert.Contains("Part_RacePlayBack#2/TextResultL: 胜", screen);
            game.Click("Part_RacePlayBack#3/BtnPlay");
            game.WaitFor("Lobby/TextSystemMsg: " + role.Name + "决战" + rival.Name + "，" + role.Name + "获胜");
        }
    }

    [Fact]
    public void NoChampionRoundIsFoughtBeforeTheMapStarts()
    {
        // The map starts in 60 minutes, so no round has been fought yet.
        using (var game = new GameSession(settings => settings.CrossMapStartMinutes = 60))
        {
            game.EnterLobby(r =>
            {
                Saved(r);
                r.Titles.Add(GameConstUtils.id_race_champion_title);
            });
            OpenMap(game);
            game.Click(Map + "6/IconImage");
            Assert.Contains("Window_CrossChampion/TextRoundNum: 已战0轮/共1轮", game.WaitFor("Window_CrossChampion/TextRound"));
        }
    }

    /// <summary>A bout the reply lacks leaves its row, and the match's other bouts keep their pair.</summary>
    [Fact]
    public void AMissingBoutKeepsTheOtherBoutsPair()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(r =>
            {
                Saved(r);
                r.Titles.Add(GameConstUtils.id_race_champion_title);
            });
            OpenMap(game);
            game.Click(Map + "6/IconImage");
            game.Click("Window_CrossChampion/BtnPlayBack");
            game.WaitFor("root/Part_RacePlayBack#3/TextRound: 第3场");
            // One bout is removed from the kept history; reopening the playback reads that
            // history, and the third row still shows its own opponent.
            PlayerPrefsBridge.Instance.CrossAccessor.CrossChampionInfo.BattleHistoryDic.Remove(CrossChampionInfo.GetBattleKey(0, 0, 1));
            game.Click("Panel_CrossChampionPlayBack/BtnMask");
            game.Click("Window_CrossChampion/BtnPlayBack");
            Assert.Contains("Part_RacePlayBack#3/TextNameR: 守关妖王", game.WaitFor("Panel_CrossChampionPlayBack/TextPageNum: 第1轮"));
        }
    }

    /// <summary>The opponents come with the position pull, which the city sends once the solo info is in.</summary>
    [Fact]
    public void ThePvpCityShowsTheSoloGroupAndOpponentsAndItsRankListsTheWarsRoles()
    {
        using (var game = new GameSession(settings =>
        {
            settings.NewRole.CrossSoloPoint = 30;
            // The new role starts with 30 points and 3 challenges; the rival's 50 puts it second.
            settings.NewRole.CrossSoloChallenges = 3;
        }))
        {
            Role role = game.EnterLobby(Saved);
            Role rival;
            lock (game.Server.State)
            {
                rival = game.Server.State.CreateRole("rival", 2, 2);
                Saved(rival);
                rival.Sect = 3;
                rival.Part<CrossMapPlayer>().SoloPoint = 50;
            }
            OpenMap(game);
            game.Click(Map + "7/IconImage");
            string screen = game.WaitFor("Window_CrossSolo/TextRank: 排名:2");
            Assert.Contains("Window_CrossSolo/TextGroup: 大乘", screen);
            Assert.Contains("Window_CrossSolo/TextPoint: 积分:30", screen);
            Assert.Contains("Window_CrossSolo/TextChallengeNum: 剩余挑战次数:3", screen);
            // Closing and reopening gives the position pull time to arrive: the opponents show on
            // the second open.
            game.Click("Window_CrossSolo/BtnClose");
            game.Click(Map + "7/IconImage");
            screen = game.WaitFor("RootPlayer/Part_ItemCrossSolo/TextName: " + rival.Name);
            Assert.Contains("RootPlayer/Part_ItemCrossSolo/TextServer: 昆仑墟", screen);
            Assert.Contains("RootPlayer/Part_ItemCrossSolo/TextSect: 符宗", screen);
            Assert.Contains("RootPlayer/Part_ItemCrossSolo/TextPoint: 50", screen);

            game.Click("Window_CrossSolo/BtnRank");
            screen = game.WaitFor("RootPointRank/Part_ItemCrossSoloRank#2/TextName: " + role.Name);
            Assert.Contains("RootPointRank/Part_ItemCrossSoloRank#1/TextName: " + rival.Name, screen);
            Assert.Contains("RootPointRank/Part_ItemCrossSoloRank#2/TextPoint: 30", screen);
        }
    }

    /// <summary>A row for each solo group in order: its best, or a nameless entrant where nobody scored.</summary>
    [Fact]
    public void AfterTheSoloBattlesThePvpCityShowsEachGroupsBest()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby(r =>
            {
                Saved(r);
                r.Level = 20;
                r.Part<CrossMapPlayer>().SoloPoint = 30;
            });
            Role rival;
            lock (game.Server.State)
            {
                rival = game.Server.State.CreateRole("rival", 2, 2);
                Saved(rival);
                rival.Part<CrossMapPlayer>().SoloPoint = 50;
                // Moving the start back by SoloBattleTime puts the map past the solo battles, so
                // the city opens the reward window.
                War(game).Start -= CrossMapWar.SoloBattleTime;
            }
            OpenMap(game);
            game.Click(Map + "7/IconImage");
            string screen = game.WaitFor("Window_CrossSoloReward/TextSoloPoint: 单挑积分:30");
            // The rival leads the first group's row and the level-20 role the fourth's; a group
            // where nobody scored shows a nameless entrant.
            Assert.Contains("Part_ItemCrossSoloChampion#1/TextGroup: 大\r\n    乘", screen);
            Assert.Contains("Part_ItemCrossSoloChampion#1/TextName: " + rival.Name, screen);
            Assert.Contains("Part_ItemCrossSoloChampion#1/TextServer: 昆仑墟", screen);
            Assert.Contains("Part_ItemCrossSoloChampion#2/TextName: 无名修士", screen);
            Assert.Contains("Part_ItemCrossSoloChampion#4/TextGroup: 玄\r\n    仙", screen);
            Assert.Contains("Part_ItemCrossSoloChampion#4/TextName: " + role.Name, screen);
        }
    }

    /// <summary>
    /// Each boss has its own fights, score, ranking and place, a role of the settings' its own
    /// score; the times tell when both bosses end.
    /// </summary>
    [Fact]
    public void TheBossCitiesShowWhetherTheirBossIsOutAndTheirRanking()
    {
        using (var game = new GameSession(settings =>
        {
            // The first entry of each array is for the attack boss (button 5), the second for the
            // defence boss (button 8).
            settings.NewRole.CrossBossBattles = new[] { 3, 2 };
            settings.NewRole.CrossBossScores = new[] { 1500, 6 };
            settings.Roles.Add(new ServerSettings.ExistingRole { Account = "rival", Password = "secret1", ServerId = 2, Name = "敌手", CrossBossScores = new[] { 2000, 4 } });
        }))
        {
            Role role = game.EnterLobby(Saved);
            OpenMap(game);
            game.Click(Map + "5/IconImage");
            string screen = game.WaitFor("Window_CrossBoss/TextTitle: 攻城BOSS");
            Assert.Contains("Window_CrossBoss/TextState: BOSS已出现", screen);
            Assert.Contains("Window_CrossBoss/TextBattleNum: 挑战次数:3", screen);
            Assert.Contains("Window_CrossBoss/TextValue: 伤害:1500", screen);
            // The rival's 2000 damage beats 1500, so the role is second; on defence its 6 rounds
            // beat the rival's 4.
            Assert.Contains("Window_CrossBoss/TextMyRank: 伤害排名:2", screen);
            // The end time is the start plus two boss periods, when both bosses are over.
            Assert.Contains("Window_CrossBoss/TextEndTime: 结束时间:" + TUtility.ConvertToDateTime(War(game).Start + 2 * CrossMapWar.BossTime).ToString("yyyy-MM-dd HH:mm"), screen);
            Assert.Contains("Part_ItemCrossBossRank#1/TextName: 敌手", screen);
            Assert.Contains("Part_ItemCrossBossRank#1/TextPoint: 2000", screen);
            Assert.Contains("Part_ItemCrossBossRank#2/TextServer: 青云山", screen);
            game.Click("Window_CrossBoss/BtnClose");
            game.Click(Map + "8/IconImage");
            screen = game.WaitFor("Window_CrossBoss/TextTitle: 守城BOSS");
            Assert.Contains("Window_CrossBoss/TextState: BOSS未出现", screen);
            Assert.Contains("Window_CrossBoss/TextBattleNum: 挑战次数:2", screen);
            Assert.Contains("Window_CrossBoss/TextValue: 守御回合:6", screen);
            Assert.Contains("Window_CrossBoss/TextMyRank: 守御排名:1", screen);
            Assert.Contains("Part_ItemCrossBossRank#1/TextName: " + role.Name, screen);
        }
    }

    /// <summary>The schedule began two hours ago: both bosses (an hour each) are gone for this session.</summary>
    [Fact]
    public void ABossThatHasGoneIsOverForTheSession()
    {
        // A start 121 minutes ago puts both hour-long bosses in the past.
        using (var game = new GameSession(settings => settings.CrossMapStartMinutes = -121))
        {
            game.EnterLobby(Saved);
            OpenMap(game);
            game.Click(Map + "5/IconImage");
            string screen = game.WaitFor("Window_CrossBoss/TextTitle: 攻城BOSS");
            Assert.Contains("Window_CrossBoss/TextState: BOSS未出现", screen);
            Assert.Contains("Window_CrossBoss/TextEndTime: 本届BOSS已结束", screen);
        }
    }

    [Fact]
    public void TheExpeditionPutsAChildInASlot()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby(Saved);
            // The sect's children, as the sect's pull brings them.
            foreach (int idx in new[] { 1, 2 })
            {
                // The children are put straight into the client's copy, as that pull would.
                PlayerPrefsBridge.Instance.ChildAccessor.ChildDic[idx] = new ChildData(Child.ChildFetcher.GetChildByCopy(idx));
            }
            OpenMap(game);
            game.Click(Map + "11/IconImage");
            Assert.Contains("Window_CrossChildExpedition/TextStatus: 未出征", game.WaitFor("Window_CrossChildExpedition/TextTower: 远征第0层"));
            game.Click("Panel_CrossChildGroup/Child2/BtnSet");
            game.WaitFor("Part_ItemChildTower#2/TextName");
            game.Click("Part_ItemChildTower#2/BtnBattle");
            string screen = game.WaitFor("Panel_CrossChildGroup/Child2/BtnSet/Text: 更换");
            Assert.Contains("Panel_CrossChildGroup/Child2/TextName: " + Child.ChildFetcher.GetChildByCopy(2).Name, screen);
            Assert.Contains("Window_CrossChildExpedition/TextStatus: 远征中", screen);
            Assert.DoesNotContain("Window_CrossChildExpeditionList", screen);
            // Slot 2 holds the child with idx 2.
            Assert.Equal(2, role.Part<CrossMapPlayer>().ChildSlots[2]);

            game.Click("Panel_CrossChildGroup/Child0/BtnSet");
            screen = game.WaitFor("Part_ItemChildTower#1/TextName: " + Child.ChildFetcher.GetChildByCopy(1).Name);
            // A child already in a slot is left out of the list for another slot.
            Assert.DoesNotContain("Part_ItemChildTower#2/TextName", screen);
        }
    }

    [Fact]
    public void TheTowerRankShowsTheFloorsAndThePlayersPlace()
    {
        using (var game = new GameSession(settings => settings.NewRole.CrossChildRevives = 2))
        {
            Role role = game.EnterLobby(r =>
            {
                Saved(r);
                r.Part<CrossMapPlayer>().ChildSlots[0] = 1;
                r.Part<CrossMapPlayer>().ChildTower = 12;
            });
            lock (game.Server.State)
            {
                // The rival's floor 20 beats the player's 12, so the player ranks second.
                game.Server.State.CreateRole("rival", 2, 2).Part<CrossMapPlayer>().ChildTower = 20;
            }
            OpenMap(game);
            game.Click(Map + "11/IconImage");
            string screen = game.WaitFor("Window_CrossChildExpedition/TextTower: 远征第12层");
            Assert.Contains("Window_CrossChildExpedition/TextReviveNum: 复活次数:2", screen);
            Assert.Contains("Window_CrossChildExpedition/TextStatus: 远征中", screen);
            game.Click("Window_CrossChildExpedition/BtnRank");
            screen = game.WaitFor("Window_CrossChildTowerRank/TextSelfRank: 2");
            Assert.Contains("Part_ItemCrossChildRank#1/TextPoint: 20", screen);
            Assert.Contains("Part_ItemCrossChildRank#2/TextName: " + role.Name, screen);
            Assert.Contains("Window_CrossChildTowerRank/TextSelfPoint: 12", screen);
        }
    }

    /// <summary>The knockout's group: each seat against each other, then the best two three times.</summary>
    [Fact]
    public void TheKnockoutShowsTheScoreAndItsGroupsFightsPlayBack()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby(r =>
            {
                Saved(r);
                r.Part<CrossMapPlayer>().ChildSlots[0] = 1;
                r.Part<CrossMapPlayer>().ChildTower = 30;
            });
            lock (game.Server.State)
            {
                Role rival = game.Server.State.CreateRole("rival", 2, 2);
                rival.Part<CrossMapPlayer>().ChildSlots[0] = 2;
                rival.Part<CrossMapPlayer>().ChildTower = 10;
                // Moving the start back by ExpeditionTime puts the map in the knockout, where the
                // city opens that window.
                War(game).Start -= CrossMapWar.ExpeditionTime;
            }
            OpenMap(game);
            game.Click(Map + "11/IconImage");
            // The next match time is the knockout's first period after the expedition ends.
            string screen = game.WaitFor("Window_CrossChildKnockout/TextScore: 积分:6");
            Assert.Contains("Window_CrossChildKnockout/TextBattleNum: 已战:6场", screen);
            Assert.Contains("Window_CrossChildKnockout/TextTeam: 第1组/共16组", screen);
            Assert.Contains("Window_CrossChildKnockout/TextNextTime: 下场时间:" + TUtility.ConvertToDateTime(War(game).Start + CrossMapWar.ExpeditionTime + CrossMapWar.KnockoutTime).ToString("yyyy-MM-dd HH:mm"), screen);
            game.Click("Window_CrossChildKnockout/BtnBattlePlay");
            // The playback opens on the later round; BtnPre steps back to the first.
            screen = game.WaitFor("Window_CrossChildBattlePlay/TextPageNum: 第二轮");
            Assert.Contains("root/Part_RacePlayBack#3/TextNameL: " + role.Name, screen);
            // The rival is named with the prefix and the player's uid plus one.
            Assert.Contains("root/Part_RacePlayBack#3/TextNameR: " + "仙子" + (role.Uid + 1), screen);
            Assert.Contains("root/Part_RacePlayBack#3/TextResultL: 胜", screen);
            game.Click("Window_CrossChildBattlePlay/BtnPre");
            screen = game.WaitFor("Window_CrossChildBattlePlay/TextPageNum: 第一轮");
            // An empty seat in the group shows as a nameless entrant.
            Assert.Contains("root/Part_RacePlayBack#6/TextNameL: 无名修士", screen);
            game.Click("root/Part_RacePlayBack#1/BtnPlay");
            game.WaitFor("Lobby/TextSystemMsg: " + role.Name + "决战仙子" + (role.Uid + 1) + "，" + role.Name + "获胜");
        }
    }

    /// <summary>A role that set up its war player before.</summary>
    private static void Saved(Role role)
    {
        CrossPlayer player = role.Part<CrossPlayer>();
        player.IsSaved = true;
        player.PromIdx = 1;
        player.Spells = Enumerable.Repeat(10000, 6).ToList();
        player.TakeAssembly(role);
    }

    private static CrossMapWar War(GameSession game)
    {
        return CrossMapWar.Of(game.Server.State, 1);
    }

    /// <summary>The war window on its map, as ButtonMain shows it, once the map's first pulls are in.</summary>
    private static string OpenMap(GameSession game)
    {
        game.Host.Open("WindowBig_CrossRace", new[] { "Main" });
        // Button 12 is the last city, so the map is built; the extra second lets the first pulls
        // arrive before the dump.
        game.WaitFor(Map + "12/NameText");
        game.Host.Wait(1f);
        return game.Host.Show();
    }
}
