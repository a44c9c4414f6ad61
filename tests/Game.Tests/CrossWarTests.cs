using System;
using System.Linq;
using GameServer;
using Xunit;

/// <summary>
/// The cross-server war: the intro and its first setup, the specialisation reset, the main window's
/// tabs, the assembly and its spell order, this server's standing and the war merit store.
/// </summary>
public class CrossWarTests
{
    private const int Idle = 10010;
    private const int Attack = 10000;

    /// <summary>The first setup lists the spell bar: the settings' spell on slot 4, a normal attack on slot 5, the slots' defaults on the others.</summary>
    [Fact]
    public void TheIntroSavesTheWarPlayerAndOpensTheWarWindow()
    {
        using (var game = new GameSession(settings => settings.NewRole.SpellList = new[] { 0, 0, 0, 10100, 0, 0 }))
        {
            Role role = game.EnterLobby(r => r.SpellList[4] = -2);
            string screen = SetUp(game);

            Assert.Contains("[WindowBig_CrossRace/ButtonMain] (disabled)", screen);
            Assert.Contains("Window_CrossMap", screen);
            CrossPlayer player = role.Part<CrossPlayer>();
            Assert.True(player.IsSaved);
            Assert.Equal(7, player.PromIdx);
            Assert.Equal(new[] { 10100, Attack, Attack, Attack, Idle, Attack }, player.Spells);
        }
    }

    [Fact]
    public void TheResetSwitchesTheSpecialisationForDiamondsWhileTheyLast()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby(r =>
            {
                r.Diamond = 250;
                Saved(r);
            });
            ChooseProm(game, true, 4, 1);
            game.WaitFor("是否花费200仙玉切换化身?");
            game.Click("Window_MessageBox/BtnOk");
            game.WaitUntil(() => !game.Host.Show().Contains("Window_CrossPromChoose"), () => "timed out", 5);
            Assert.Equal(50, PlayerPrefsBridge.Instance.PlayerData.Diamond);
            Assert.Equal(13, role.Part<CrossPlayer>().PromIdx);

            ChooseProm(game, true, 1, 1);
            game.Click("Window_MessageBox/BtnOk");
            game.WaitFor("Window_MessageBox/TextMsg: 钻石不足");
            Assert.Equal(50, role.Diamond);
            Assert.Equal(13, role.Part<CrossPlayer>().PromIdx);
        }
    }

    [Fact]
    public void TheAssemblyTabPullsTheRoleInfoAndItsRefreshTakesTheRoleAgain()
    {
        using (var game = new GameSession(settings => settings.NewRole.Pets = new[] { 3001 }))
        {
            Role role = game.EnterLobby(r => Saved(r, 10100, Idle, Attack, Attack, Attack, Attack));
            OpenWarWindow(game);
            Assert.False(PlayerPrefsBridge.Instance.CrossAccessor.IsRoleInfoInit);
            game.Click("ButtonAssem");
            string screen = game.WaitFor("Window_CrossAssem/RootPet");
            Assert.Contains("RootPet/Part_ItemCrossAssem#1/TextName: <color=#3fa8ffff>赤焰灵狐</color>", screen);
            Assert.Contains("RootSpellItem/Part_ItemCrossAssem#1/TextName: <color=#ff4500ff>烈火诀</color>", screen);
            Assert.Contains("RootSpellItem/Part_ItemCrossAssem#2/TextName: 未设心法", screen);

            lock (game.Server.State)
            {
                role.PetSlots.Add(3002);
            }
            game.Click("Window_CrossAssem/BtnRefresh");
            game.WaitFor("刷新将重置当前跨服阵容");
            game.Click("Window_MessageBox/BtnOk");
            Assert.Contains("玄甲灵龟", game.WaitFor("RootPet/Part_ItemCrossAssem#2/TextName: <color="));
        }
    }

    [Fact]
    public void TheSpellOrderFromTheAssemblySendsTheNewOrder()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby(r => Saved(r, 10100, 10300, 10400, 10500, Attack, Idle));
            OpenWarWindow(game);
            game.Click("ButtonAssem");
            game.WaitFor("Window_CrossAssem/BtnAssemSpell");
            game.Click("BtnAssemSpell");
            game.WaitFor("RootWaitSelectItem/Part_BattleSpellSelect#1/TextName: 烈火诀");
            foreach (int slot in new[] { 6, 5, 4, 3, 2, 1 })
            {
                game.Click("RootWaitSelectItem/Part_BattleSpellSelect#" + slot + "/BtnBg");
            }
            game.Click("Window_CrossPrepareSpell/BtnOk");

            string screen = game.WaitFor("RootSpellItem/Part_ItemCrossAssem#1/TextName: 未设心法");
            Assert.Contains("RootSpellItem/Part_ItemCrossAssem#6/TextName: <color=#ff4500ff>烈火诀</color>", screen);
            Assert.DoesNotContain("Window_CrossPrepareSpell", screen);
            Assert.Equal(new[] { Idle, Attack, 10500, 10400, 10300, 10100 }, role.Part<CrossPlayer>().Spells);
        }
    }

    /// <summary>The window is kept between opens: a re-order open must not leave a later first setup re-ordering.</summary>
    [Fact]
    public void AFirstSetupAfterAReorderSavesTheWholeWarPlayer()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(r => Saved(r, 10100, 10300, 10400, 10500, Attack, Idle));
            OpenWarWindow(game);
            game.Click("ButtonAssem");
            game.WaitFor("Window_CrossAssem/BtnAssemSpell");
            game.Click("BtnAssemSpell");
            game.WaitFor("RootWaitSelectItem/Part_BattleSpellSelect#1/TextName: 烈火诀");
            game.Click("Window_CrossPrepareSpell/BtnCancel");

            game.Host.Open("Window_CrossPrepareSpell", new[] { "7" });
            game.WaitFor("RootWaitSelectItem/Part_BattleSpellSelect#1/TextName: 普通攻击");
            PickSixSpells(game);
            game.WaitFor("是否保存当前跨服技能配置？");
        }
    }

    [Fact]
    public void TheProfileAndRankTabsPullFirstTheRankAgainOnlyWhenStaleAndExitLeaves()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(r => Saved(r));
            OpenWarWindow(game);
            CrossAccessor cross = PlayerPrefsBridge.Instance.CrossAccessor;
            game.Click("ButtonProm");
            game.WaitFor("Window_CrossRoleInfo/TextName: 少侠");
            Assert.True(cross.IsRoleInfoInit);

            game.Click("BtnRank");
            game.WaitFor("Window_CrossStatis/TextRewardPoint");
            long next = cross.NextPullCrossStatisTime;
            Assert.True(next > AppTimer.CurTimeStampMsSecond);
            Assert.Equal(new[] { 1, 2 }, cross.ServerScoreDic[CrossActivityType.CrossCity].Keys.OrderBy(k => k));

            game.Click("ButtonMain");
            game.WaitFor("[WindowBig_CrossRace/BtnRank]\n");
            game.Click("BtnRank");
            game.Host.Wait(0.5f);
            Assert.Equal(next, cross.NextPullCrossStatisTime);

            cross.NextPullCrossStatisTime = 0;
            game.Click("ButtonMain");
            game.WaitFor("[WindowBig_CrossRace/BtnRank]\n");
            game.Click("BtnRank");
            game.WaitUntil(() => cross.NextPullCrossStatisTime > 0, () => "timed out", 5);

            game.Click("ButtonExit");
            Assert.DoesNotContain("WindowBig_CrossRace", game.WaitFor("WindowBig_Activity/TextTitle: 日常活动"));
        }
    }

    /// <summary>The specialisation's attributes come from the server; a change redraws the open tab.</summary>
    [Fact]
    public void TheRoleTabShowsTheWarHeroAndItsSpecialisationChangeRedrawsIt()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby(r =>
            {
                r.Level = 12;
                r.Diamond = 200;
                Saved(r);
            });
            OpenWarWindow(game);
            game.Click("ButtonProm");
            string screen = game.WaitFor("Window_CrossRoleInfo/TextLevel: 12级");
            Assert.Contains("RootProm/Part_ItemProm#3/TextName: 攻击", screen);
            Assert.Contains("RootProm/Part_ItemProm#3/TextValue: 20", screen);

            lock (game.Server.State)
            {
                role.Part<CrossPlayer>().Prom[PromType.Attack] = 15;
            }
            game.Click("Window_CrossRoleInfo/BtnChange");
            game.Click("Part_ItemCrossProm#1/BgBtn");
            game.Click("Window_CrossPromChoose/BtnOk");
            game.WaitFor("破军之势");
            game.Click("Part_ItemCrossProm#1/BgBtn");
            game.Click("Window_CrossPromChoose/BtnOk");
            game.Click("Window_MessageBox/BtnOk");
            Assert.DoesNotContain("Window_CrossPromChoose", game.WaitFor("RootProm/Part_ItemProm#3/TextValue: 35"));
        }
    }

    /// <summary>Server 1's champion wins the round against none; each server has its roles' boss scores.</summary>
    [Fact]
    public void TheRankTabListsEachServersPointsAndTheRewardPoints()
    {
        using (var game = new GameSession(Fought))
        {
            game.EnterLobby(r => Saved(r));
            OpenWarWindow(game);
            game.Click("BtnRank");
            string screen = game.WaitFor("Window_CrossStatis/TextRewardPoint: 奖励积分:80");
            Assert.Contains("Part_ItemCrossStatis#1/TextServer: 青云山", screen);
            Assert.Contains("Part_ItemCrossStatis#1/TextBoss: 100", screen);
            Assert.Contains("Part_ItemCrossStatis#1/TextChampion: 500", screen);
            Assert.Contains("Part_ItemCrossStatis#1/TextTotal: 600", screen);
            Assert.Contains("Part_ItemCrossStatis#2/TextServer: 昆仑墟", screen);
            Assert.Contains("Part_ItemCrossStatis#2/TextBoss: 700", screen);
            Assert.Contains("Part_ItemCrossStatis#2/TextChampion: 0", screen);
            Assert.Contains("Part_ItemCrossStatis#2/TextTotal: 700", screen);
        }
    }

    [Fact]
    public void TheServerInfoShowsTheGroupStandingTitleAndWarMerit()
    {
        using (var game = new GameSession(Fought))
        {
            game.EnterLobby(r =>
            {
                r.CrossGold = 12345;
                r.CrossTitle = 1;
            });
            string screen = SetUp(game);

            Assert.Contains("PanelMyServerInfo/TextServer: 青云山信息", screen);
            Assert.Contains("PanelMyServerInfo/TextRank: 当前排名：2", screen);
            Assert.Contains("PanelMyServerInfo/TextPointNum: 总积分：600", screen);
            Assert.Contains("PanelMyServerInfo/TextPointChampion: 至尊积分：500", screen);
            Assert.Contains("PanelMyServerInfo/TextPointBoss: 魔物积分：100", screen);
            Assert.Contains("PanelMyServerInfo/TextPointCity: 城池积分：0", screen);
            Assert.Contains("PanelMyServerInfo/TextMyTitle: 当前称号：武道魁首", screen);
            Assert.Contains("PanelMyServerInfo/TextCossGold: 拥有战功：1.23万", screen);
        }
    }

    [Fact]
    public void AfterTheCompetitionTheWarWindowOffersOnlyTheRanking()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby();
            lock (game.Server.State)
            {
                CrossWar.Of(game.Server.State, 1).Step = CrossAccessor.RaceStageStep.CompeteEnd;
            }
            string screen = SetUp(game, "Window_CrossStatis/TextRewardPoint");

            Assert.Contains("[WindowBig_CrossRace/BtnRank] (disabled)", screen);
            Assert.DoesNotContain("ButtonMain", screen);
            Assert.DoesNotContain("ButtonAssem", screen);
            Assert.DoesNotContain("Window_CrossMap", screen);
        }
    }

    [Fact]
    public void TheStoreOpensWithTheShopInfoPulledOnlyWhenStale()
    {
        using (var game = new GameSession())
        {
            long refresh = AppTimer.CurTimeStampMsSecond + 3600000;
            Role role = game.EnterLobby(r =>
            {
                r.NextDailyRefreshTime = refresh;
                Saved(r);
            });
            OpenWarWindow(game);
            ShopAccessor shop = PlayerPrefsBridge.Instance.ShopAccessor;
            game.Click("BtnCrossShop");
            string screen = game.WaitFor("Window_CrossShop/TextShopName: 战功商店");
            Assert.Contains("WindowBig_CrossStore/BtnMall/Text: 战功商店", screen);
            Assert.DoesNotContain("WindowBig_CrossRace", screen);
            Assert.Equal(refresh, shop.NextRefreshTime);

            lock (game.Server.State)
            {
                role.NextDailyRefreshTime = refresh + 1;
            }
            game.Click("WindowBig_CrossStore/BtnExit");
            game.WaitFor("WindowBig_CrossRace/PanelMyServerInfo/BtnCrossShop");
            game.Click("BtnCrossShop");
            game.WaitFor("Window_CrossShop/TextShopName: 战功商店");
            Assert.Equal(refresh, shop.NextRefreshTime);

            shop.NextRefreshTime = 0;
            game.Click("BtnCrossShop");
            game.WaitUntil(() => shop.NextRefreshTime == refresh + 1, () => "timed out", 5);
        }
    }

    /// <summary>
    /// The war's fights: the new role's attack boss damage, server 1's race champion (title 1), a
    /// role of server 2 with scores on both bosses.
    /// </summary>
    private static void Fought(ServerSettings settings)
    {
        settings.NewRole.CrossBossScores = new[] { 100 };
        settings.Roles.Add(new ServerSettings.ExistingRole { Account = "champion", Password = "secret1", ServerId = 1, Name = "剑尊", Titles = new[] { 1 } });
        settings.Roles.Add(new ServerSettings.ExistingRole { Account = "rival", Password = "secret1", ServerId = 2, Name = "敌手", CrossBossScores = new[] { 300, 400 } });
    }

    /// <summary>A role that set up its war player before: the given spells, or normal attacks.</summary>
    private static void Saved(Role role, params int[] spells)
    {
        CrossPlayer player = role.Part<CrossPlayer>();
        player.IsSaved = true;
        player.PromIdx = 1;
        player.Spells = spells.Length > 0 ? spells.ToList() : Enumerable.Repeat(Attack, 6).ToList();
        player.TakeAssembly(role);
    }

    private static void ChooseProm(GameSession game, bool reset, int first, int second)
    {
        game.Host.Open("Window_CrossPromChoose", new[] { reset.ToString() });
        game.Click("Part_ItemCrossProm#" + first + "/BgBtn");
        game.Click("Window_CrossPromChoose/BtnOk");
        game.WaitFor("破军之势");
        game.Click("Part_ItemCrossProm#" + second + "/BgBtn");
        game.Click("Window_CrossPromChoose/BtnOk");
    }

    private static void PickSixSpells(GameSession game)
    {
        foreach (int slot in new[] { 4, 1, 5, 2, 6, 3 })
        {
            game.Click("RootWaitSelectItem/Part_BattleSpellSelect#" + slot + "/BtnBg");
        }
        game.Click("Window_CrossPrepareSpell/BtnOk");
    }

    /// <summary>The intro's first setup, as a new player makes it; returns the war window's screen.</summary>
    private static string SetUp(GameSession game, string shown = "WindowBig_CrossRace/PanelMyServerInfo/TextRank")
    {
        game.Host.Open("Window_CrossPrepare", new string[0]);
        game.Click("BtnBegin");
        game.Click("Part_ItemCrossProm#2/BgBtn");
        game.Click("Window_CrossPromChoose/BtnOk");
        game.WaitFor("破军之势");
        game.Click("Part_ItemCrossProm#3/BgBtn");
        game.Click("Window_CrossPromChoose/BtnOk");
        game.WaitFor("RootWaitSelectItem/Part_BattleSpellSelect#1/TextName: 普通攻击");
        PickSixSpells(game);
        game.WaitFor("是否保存当前跨服技能配置？");
        game.Click("Window_MessageBox/BtnOk");
        game.WaitFor(shown);
        CloseNotOpen(game);
        return game.Host.Show();
    }

    private static void OpenWarWindow(GameSession game)
    {
        game.Host.Open("WindowBig_CrossRace", new[] { "Main" });
        game.WaitFor("WindowBig_CrossRace/PanelMyServerInfo/TextRank");
        CloseNotOpen(game);
    }

    /// <summary>
    /// The map tab that opens with the war window pulls the boss times; a server that has not
    /// opened them answers so once, and that message is closed.
    /// </summary>
    private static void CloseNotOpen(GameSession game)
    {
        game.Host.Wait(1.5f);
        if (game.Host.Show().Contains("Window_MessageBox/TextMsg: 该功能暂未开放"))
        {
            game.Click("Window_MessageBox/BtnOk");
        }
    }
}
