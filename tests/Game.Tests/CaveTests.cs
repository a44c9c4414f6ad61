using System;
using GameServer;
using Xunit;

/// <summary>
/// The cave hub and the screens around it: cave upgrade, meditation, the breakthrough retreat and its
/// result, the production, the camp prestige, the journey story, the beasts, the god positions and
/// the pet level-up.
/// </summary>
public class CaveTests
{
    /// <summary>
    /// Opens the hub on the given tab and waits for its cave level, so what follows reads a hub
    /// that is drawn.
    /// </summary>
    private static void OpenCave(GameSession game, string tab = "CaveInfo")
    {
        game.Host.Open("WindowBig_CaveChoose", new[] { tab, "false" });
        game.WaitFor("WindowBig_CaveChoose/TextCaveLv");
    }

    [Fact]
    public void TheHubShowsOneTabAtATimeAndItsButtonsOpenTheirWindows()
    {
        using (var game = new GameSession())
        {
            // Level 16 is past what godhood and camp need in the next test, so each button here
            // opens its window.
            game.EnterLobby(role => role.Level = 16);
            OpenCave(game);
            Assert.Contains("WindowBig_CaveChoose/TextCaveLv: 茅庐", game.Host.Show());
            game.Click("BtnZazen");
            string screen = game.WaitFor("Window_Zazen/TextTips");
            // The meditation tab replaces the cave info window: one tab's window at a time.
            Assert.DoesNotContain("Window_CaveInfo", screen);
            game.Click("BtnRetreat");
            // Read without waiting: the retreat tab is expected to be shown as soon as the click
            // returns.
            Assert.Contains("Window_Retreat/TextState: 当前境界: 元婴初期", game.Host.Show());
            game.Click("BtnLifeSkill");
            screen = game.WaitFor("Window_Recipe/TextNull: 暂无炼制");
            Assert.DoesNotContain("Window_Retreat/", screen);
            game.Click("BtnCamp");
            screen = game.WaitFor("Window_CampPrestige/TextCamp: 阵营: 无");
            Assert.DoesNotContain("PanelCurLevel", screen);
            OpenCave(game);
            game.Click("BtnEnterNimbus");
            game.WaitFor("Window_Nimbus/Panel_ChallengeWorm/TextWormName: 三尸虫");
        }
    }

    [Fact]
    public void BelowTheirLevelsGodhoodAndCampSayWhenTheyOpen()
    {
        using (var game = new GameSession())
        {
            // The default role's level is below both thresholds, so each button gives a message
            // box instead of its window.
            game.EnterLobby();
            OpenCave(game);
            game.Click("BtnGodhood");
            game.WaitFor("Window_MessageBox/TextMsg: 神位挑战元婴初期开放");
            // The box is closed first so that the camp click reaches the hub.
            game.Click("Window_MessageBox/BtnOk");
            game.Click("BtnCamp");
            string screen = game.WaitFor("Window_MessageBox/TextMsg: 阵营声望金丹后期开放");
            Assert.DoesNotContain("Window_CampPrestige", screen);
        }
    }

    [Fact]
    public void TheLifeSkillTabCountsDownWhatIsMadeAndNamesWhatIsDone()
    {
        using (var game = new GameSession())
        {
            // now is taken before the lobby, so the two-hour product (7200000 ms) shows 01:59 left
            // by the time the screen is read; seconds are not checked.
            long now = AppTimer.CurTimeStampMsSecond;
            game.EnterLobby(r => r.Part<PlayerDataRequests.ProducePart>().Items.AddRange(new[]
            {
                new PlayerDataRequests.ProducePart.Item { RecipeId = 6001, Num = 2, FinishTime = now + 7200000 },
                new PlayerDataRequests.ProducePart.Item { RecipeId = 6101, Num = 1, FinishTime = now },
            }));
            OpenCave(game, "LifeSkill");
            string screen = game.Host.Show();
            Assert.Contains("Part_ItemProduce#1/TextName: 聚气丹方", screen);
            Assert.Contains("Part_ItemProduce#1/TextNum: ×2", screen);
            Assert.Contains("Part_ItemProduce#1/TextTime: 剩余01:59:", screen);
            // FinishTime = now is already past when the screen is read, so the second product
            // reads as done.
            Assert.Contains("Part_ItemProduce#2/TextTime: 已完成", screen);
            // The one done product, recipe 6101, is also named in the window's finish line.
            Assert.Contains("Window_Recipe/TextFinish: 已完成：青锋剑图", screen);
        }
    }

    [Fact]
    public void AProductReachingItsFinishTimeBadgesTheLifeSkillTab()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(r => r.Part<PlayerDataRequests.ProducePart>().Items.Add(
                new PlayerDataRequests.ProducePart.Item { RecipeId = 6001, Num = 1, FinishTime = AppTimer.CurTimeStampMsSecond + 10000 }));
            OpenCave(game);
            // Ten seconds before the finish there is no badge yet; WaitFor then waits for that
            // time to pass.
            Assert.DoesNotContain("BtnLifeSkill/Badge", game.Host.Show());
            game.WaitFor("WindowBig_CaveChoose/BtnLifeSkill/Badge: ●");
        }
    }

    /// <summary>After a relog, a product the role no longer holds badges nothing when its time comes.</summary>
    [Fact]
    public void AProductOfTheRoleBeforeARelogBadgesNothing()
    {
        using (var game = new GameSession())
        {
            long finish = AppTimer.CurTimeStampMsSecond + 10000;
            Role role = game.EnterLobby(r => r.Part<PlayerDataRequests.ProducePart>().Items.Add(
                new PlayerDataRequests.ProducePart.Item { RecipeId = 6001, Num = 1, FinishTime = finish }));
            // Clearing the server's products before the relog leaves the product only in what the
            // first session knew.
            role.Part<PlayerDataRequests.ProducePart>().Items.Clear();
            game.Relog();
            game.Click("Part_ItemServer#1/BtnChoose");
            game.WaitFor("Window_ChooseRole");
            game.Click("Part_ItemRole/BtnChoose");
            game.WaitFor("Lobby/TextRole");
            OpenCave(game);
            // One second past the finish, a timer left from the first session would already have
            // badged the tab.
            game.WaitUntil(() => AppTimer.CurTimeStampMsSecond > finish + 1000, () => "still before the finish");
            Assert.DoesNotContain("BtnLifeSkill/Badge", game.Host.Show());
        }
    }

    [Fact]
    public void TheCampPrestigeShowsTheCampLevelAndTheNextWithTheirSkills()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(r =>
            {
                // Level 15 is 金丹后期, the stage the camp needs according to the message in the
                // earlier test.
                r.Level = 15;
                // Index 102 sets the current camp level; the next panel shows the level above it
                // with one more skill.
                r.CurCampPrestigeIdx = 102;
            });
            OpenCave(game);
            game.Click("BtnCamp");
            string screen = game.WaitFor("Window_CampPrestige/TextCamp: 阵营: 天庭");
            Assert.Contains("PanelCurLevel/TextName: 天庭二阶", screen);
            Assert.Contains("PanelCurLevel/TextPotential: 潜能+300", screen);
            Assert.Contains("PanelCurLevel/TextSpell: 战技: 破军诀", screen);
            Assert.Contains("PanelNextLevel/TextScore: 所需声望: 5000", screen);
            Assert.Contains("PanelNextLevel/TextSpell: 战技: 破军诀、烈焰诀", screen);
        }
    }

    [Fact]
    public void ARunningMeditationOrRetreatOpensItsDetailTab()
    {
        using (var game = new GameSession())
        {
            long now = AppTimer.CurTimeStampMsSecond;
            game.EnterLobby(role =>
            {
                // A meditation and a retreat are both running, so each tab opens its detail window
                // instead of the start window.
                role.ZazenStartTime = now;
                role.RetreatStartTime = now;
                role.RetreatEndTime = now + 3600000;
            });
            OpenCave(game, "Zazen");
            // The end shown is the start plus max_zazen_time, to the minute.
            Assert.Contains("Window_ZazenDetial/TextState: 打坐中，结束于" + TUtility.ConvertToDateTime(now + GameConstUtils.max_zazen_time).ToString("yyyy-MM-dd HH:mm"), game.Host.Show());
            game.Click("BtnRetreat");
            game.WaitFor("Window_RetreatDetial/TextState: 闭关中");
        }
    }

    [Fact]
    public void TheCaveUpgradeTakesGoldAndTheLobbyNamesTheNewCave()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby(r =>
            {
                // Level 3 is what the first upgrade needs; 8000 gold less the 5000 cost leaves
                // 3000.
                r.Level = 3;
                r.Gold = 8000;
            });
            OpenCave(game);
            // With level and gold enough, the cave info tab carries a badge.
            Assert.Contains("WindowBig_CaveChoose/BtnCaveInfo/Badge: ●", game.Host.Show());
            game.Click("BtnLvUpOpen");
            Assert.Contains("Window_CaveLevelUp/TextNumCostUpCave0: 5000", game.WaitFor("Window_CaveLevelUp"));
            game.Click("BtnUpCave0");
            game.WaitFor("是否花费5000灵石升级洞府?");
            game.Click("Window_MessageBox/BtnOk");

            string screen = game.WaitFor("Lobby/TextSystemMsg: 你的洞府升级成为石室");
            Assert.Contains("WindowBig_CaveChoose/TextCaveLv: 石室", screen);
            Assert.Contains("Window_CaveInfo/TextCaveProfitBaseExp: 打坐基础经验+25", screen);
            // The server role and the client data must agree after the upgrade.
            Assert.Equal(2, role.CaveLevel);
            Assert.Equal(3000, role.Gold);
            Assert.Equal(3000, PlayerPrefsBridge.Instance.PlayerData.Gold);
            Assert.Equal(2, PlayerPrefsBridge.Instance.PlayerData.CaveLevel);
        }
    }

    [Fact]
    public void TheDiamondUpgradeTakesDiamondsAndTheServerRefusesWhatTheRoleLacks()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby(r =>
            {
                r.Level = 16;
                r.CaveLevel = 2;
                // From cave level 2 the diamond upgrade costs 120 here: 200 leaves 80.
                r.Diamond = 200;
            });
            OpenCave(game);
            game.Click("BtnLvUpOpen");
            game.Click("BtnUpCave1");
            game.Click("Window_MessageBox/BtnOk");
            game.WaitFor("你的洞府升级成为灵泉小筑");
            Assert.Equal(80, role.Diamond);
            Assert.Equal(80, PlayerPrefsBridge.Instance.PlayerData.Diamond);

            // 80 diamonds fall short of the next upgrade, and a message box says so.
            game.Click("BtnLvUpOpen");
            game.Click("BtnUpCave1");
            Assert.Contains("Window_MessageBox/TextMsg: 钻石不足", game.WaitFor("钻石不足"));
            game.Click("Window_MessageBox/BtnOk");

            // The client is made to believe it has gold the server role lacks, so the request goes
            // out and the server refuses it; the cave stays at 3.
            role.Gold = 0;
            PlayerPrefsBridge.Instance.PlayerData.Gold = 100000;
            game.Click("BtnLvUpOpen");
            game.Click("BtnUpCave0");
            game.Click("Window_MessageBox/BtnOk");
            game.WaitFor("Window_MessageBox/TextMsg: 金币不足");
            Assert.Equal(3, role.CaveLevel);
        }
    }

    [Fact]
    public void TheUpgradeWaitsForTheRolesLevelAndStopsAtTheLastCave()
    {
        using (var game = new GameSession())
        {
            // Level 2 is one short of the 3 the upgrade needs: the button is disabled and no badge
            // shows.
            Role role = game.EnterLobby(r => r.Level = 2);
            OpenCave(game);
            string screen = game.Host.Show();
            Assert.Contains("Window_CaveInfo/TextNeedLevel: <color=#F81414FF>人物等级需求：3级</color>", screen);
            Assert.Contains("[Window_CaveInfo/BtnLvUpOpen] (disabled)", screen);
            Assert.DoesNotContain("BtnCaveInfo/Badge", screen);
        }
        using (var game = new GameSession())
        {
            // Cave level 6 is the last, so there is nothing left to upgrade to.
            game.EnterLobby(r => r.CaveLevel = 6);
            OpenCave(game);
            string screen = game.Host.Show();
            Assert.Contains("Window_CaveInfo/TextNeedLevel: 洞府已达到最高等级", screen);
            Assert.Contains("[Window_CaveInfo/BtnLvUpOpen] (disabled)", screen);
        }
    }

    [Fact]
    public void AMeditationWithAPillTakesItAndReopensTheHubOnTheMeditationTab()
    {
        // The new role starts with two of pill 10002.
        using (var game = new GameSession(settings => settings.NewRole.Items = new[] { new[] { 10002, 2 } }))
        {
            Role role = game.EnterLobby();
            OpenCave(game, "Zazen");
            string screen = game.Host.Show();
            Assert.Contains("Window_Zazen/TextBaseIncomeExp: 经验: 15/分钟", screen);
            Assert.Contains("Window_Zazen/TextSitIncomeExp: 经验加成: 5%", screen);
            game.Click("Window_Zazen/BtnZazen");
            screen = game.WaitFor("Part_ItemMedicine(Clone)/TextItemName: 聚气丹×2");
            Assert.Contains("Part_ItemMedicine(Clone)/TextEffect: 打坐收益加成：10%", screen);
            game.Click("Part_ItemMedicine(Clone)/BtnUse");

            screen = game.WaitFor("Window_ZazenDetial/TextState: 打坐中");
            // Once the pill is used the hub shows the detail window, not the start window.
            Assert.DoesNotContain("Window_Zazen/", screen);
            // One of the two pills is gone, on the server and in the client data alike, and the
            // server records which pill was used.
            Assert.Equal(1, role.Items[10002]);
            Assert.Equal(10002, role.Part<CaveRequests.ZazenPart>().PillIdx);
            Assert.Equal(role.ZazenStartTime, PlayerPrefsBridge.Instance.GetCurSitStartTime());
            Assert.Equal(1, PlayerPrefsBridge.Instance.GetItemByIdx(10002).CurNum);
        }
    }

    [Fact]
    public void WithoutPillsTheMeditationStartsWithNone()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby();
            OpenCave(game, "Zazen");
            game.Click("Window_Zazen/BtnZazen");
            // With no pill the list says so, and BtnNoUse starts the meditation with pill 0.
            Assert.Contains("Window_MedicineUse/TextNull: 暂无可用丹药", game.WaitFor("Window_MedicineUse"));
            game.Click("BtnNoUse");
            game.WaitFor("Window_ZazenDetial/TextState: 打坐中");
            Assert.True(role.ZazenStartTime > 0);
            Assert.Equal(0, role.Part<CaveRequests.ZazenPart>().PillIdx);
        }
    }

    /// <summary>The seeded chance passes the pill's rate: the first draw of seed 1 is 2486 of 10000.</summary>
    [Fact]
    public void ARetreatWithAPillEndsInABreakthroughThatTheHubsBadgeLeadsTo()
    {
        // RetreatSeconds = 1 lets the retreat end within the test.
        using (var game = new GameSession(settings => settings.RetreatSeconds = 1))
        {
            Role role = game.EnterLobby(r =>
            {
                r.Level = 9;
                r.Exp = 8150;
                r.Items[10004] = 1;
            });
            OpenCave(game, "Retreat");
            string screen = game.Host.Show();
            Assert.Contains("Window_Retreat/TextNextState: 突破境界: 筑基初期", screen);
            // 51% is the rate without the pill; the pill adds 20%.
            Assert.Contains("Window_Retreat/TextRetreatProp: 突破成功率: 51%", screen);
            game.Click("Window_Retreat/BtnRetreat");
            Assert.Contains("Part_ItemMedicine(Clone)/TextEffect: 练气九层突破成功率+20%", game.WaitFor("TextItemName: 筑基丹×1"));
            game.Click("Part_ItemMedicine(Clone)/BtnUse");

            game.WaitFor("Window_RetreatDetial/TextState: 闭关中，结束于" + TUtility.ConvertToDateTime(role.RetreatEndTime).ToString("yyyy-MM-dd HH:mm"));
            // The pill is taken when the retreat starts, on the server and in the client.
            Assert.Equal(0, role.Items[10004]);
            Assert.Equal(0, PlayerPrefsBridge.Instance.GetItemNum(10004));
            // The badge is checked only once the client sees the retreat as finished.
            game.WaitUntil(() => PlayerPrefsBridge.Instance.RetreatFinish(), () => "the retreat never ended");
            OpenCave(game);
            Assert.Contains("WindowBig_CaveChoose/BtnRetreat/Badge: ●", game.Host.Show());
            game.Click("BtnRetreat");

            screen = game.WaitFor("Window_RetreatResult/TextReslt: 提升至筑基初期");
            Assert.Contains("Window_Retreat/TextExp: 修为: 50/10000", screen);
            Assert.Equal(10, role.Level);
            // A breakthrough clears the retreat start and counts the retreat.
            Assert.Equal(0, role.RetreatStartTime);
            Assert.Equal(10, PlayerPrefsBridge.Instance.PlayerData.Level);
            Assert.Equal(1, role.Part<PlayerDataRequests.CareerPart>().RetreatCount);
        }
    }

    /// <summary>The first draw of seed 2 is 7710, above the rate of 51%: the level and experience stay.</summary>
    [Fact]
    public void AFailedRetreatKeepsTheLevelAndCountsTheLoss()
    {
        using (var game = new GameSession(settings =>
        {
            settings.Seed = 2;
            // RetreatSeconds = 0 ends the retreat at once, so the result shows right after the
            // start.
            settings.RetreatSeconds = 0;
        }))
        {
            Role role = game.EnterLobby(r =>
            {
                r.Level = 15;
                r.Exp = 22500;
            });
            OpenCave(game, "Retreat");
            game.Click("Window_Retreat/BtnRetreat");
            game.Click("BtnNoUse");
            string screen = game.WaitFor("Window_RetreatResult/TextFailMsg: 境界提升失败");
            Assert.Contains("Window_Retreat/TextState: 当前境界: 金丹后期", screen);
            Assert.Equal(15, role.Level);
            Assert.Equal(22500, role.Exp);
            // A failure still ends the retreat: the client's start time is cleared.
            Assert.Equal(0, PlayerPrefsBridge.Instance.PlayerData.RetreatStartTime);
            Assert.Equal(1, role.Part<PlayerDataRequests.CareerPart>().RetreatLose);
        }
    }

    [Fact]
    public void TheMeditationGuideShowsEachStepOnItsButtonAndATapTakesTheStep()
    {
        using (var game = new GameSession())
        {
            // At level 11 the meditation guide shows on the button.
            Role role = game.EnterLobby(r => r.Level = 11);
            OpenCave(game, "Zazen");
            game.WaitFor("Window_Zazen/BtnZazen/GuideHand: 点击打坐");
            // The tap goes to the guide's hand, which takes the step the button under it would.
            game.Click("Window_Zazen/BtnZazen/GuideHand");
            string screen = game.WaitFor("Window_MedicineUse/BtnNoUse/GuideHand: 不用丹药打坐");
            Assert.DoesNotContain("Window_Zazen/BtnZazen/GuideHand", screen);
            // Each tap on a hand finishes its guide step, 21 and then 22.
            Assert.True(Window_Guide.IsStepFinished((int)GuideStepNum._21));

            game.Click("Window_MedicineUse/BtnNoUse/GuideHand");
            screen = game.WaitFor("Window_ZazenDetial/TextState: 打坐中");
            Assert.DoesNotContain("GuideHand", screen);
            Assert.True(Window_Guide.IsStepFinished((int)GuideStepNum._22));
            Assert.True(role.ZazenStartTime > 0);
        }
    }

    [Fact]
    public void TheBreakthroughResultShowsTheNewStateOrTheFailure()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(r => r.Level = 5);
            // The first argument picks success; with "false" the same window shows the failure
            // further down.
            game.Host.Open("Window_RetreatResult", new[] { "true", "true" });
            string screen = game.WaitFor("Window_RetreatResult/TextReslt: 提升至练气五层");
            Assert.Contains("Window_RetreatResult/TextAtk: 攻击: +12", screen);
            Assert.Contains("Window_RetreatResult/TextFunc0: 炼丹", screen);
            Assert.Contains("Window_RetreatResult/TextFunc1: 炼器", screen);
            game.Click("Window_RetreatResult/BtnOk");
            Assert.DoesNotContain("Window_RetreatResult", game.Host.Show());

            game.Host.Open("Window_RetreatResult", new[] { "false", "true" });
            game.WaitFor("Window_RetreatResult/TextFailMsg: 境界提升失败");
            game.Click("BtnFailOk");
            Assert.DoesNotContain("Window_RetreatResult", game.Host.Show());
        }
    }

    /// <summary>The first close finishes guide step 19; once it is finished, a breakthrough to the fairy map's level tells of it.</summary>
    [Fact]
    public void ABreakthroughToTheFairyMapsLevelOpensItsStoryOnceTheGuideStepIsDone()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(r => r.Level = 10);
            game.Host.Open("Window_RetreatResult", new[] { "true", "false" });
            string screen = game.WaitFor("提升至筑基初期");
            // The step's hand has no tap of its own: the OK button's close finishes the step.
            Assert.Contains("Window_RetreatResult/BtnOk/GuideHand: 确认突破结果", screen);
            Assert.DoesNotContain("[Window_RetreatResult/BtnOk/GuideHand]", screen);
            game.Click("Window_RetreatResult/BtnOk");
            Assert.True(Window_Guide.IsStepFinished((int)GuideStepNum._19));
            Assert.DoesNotContain("Window_FullScreenDialog", game.Host.Show());

            game.Host.Open("Window_RetreatResult", new[] { "true", "false" });
            Assert.DoesNotContain("GuideHand", game.Host.Show());
            game.Click("Window_RetreatResult/BtnOk");
            game.WaitFor("Window_FullScreenDialog/TextDialog: 你的修为已足以踏入仙府秘境");
        }
    }

    [Fact]
    public void ThePlotTabOpensAJourneysStoryWhichExitsBackToIt()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby();
            game.Host.Open("WindowBig_WorldChoose", new[] { "Travel" });
            // Reading story 2 moves the tab's chapter from 第1篇 to 第2篇, as checked after the exit.
            Assert.Contains("Window_SiteHang/TextPlot: 第1篇", game.WaitFor("Part_ItemPlot#3/TextName: 古战场探秘"));
            game.Click("Part_ItemPlot#2/BtnPlot");
            string screen = game.WaitFor("Window_HangUpPlot/TextName: 云梦泽寻药");
            Assert.Contains("TextLine#2: 云梦泽雾气氤氲", screen);
            // A line may hold a newline with its indent, and is matched whole.
            Assert.Contains("TextLine#3: 你循着药香深入泽地。\n    忽有水蛟破浪而出", screen);
            Assert.DoesNotContain("Window_SiteHang", screen);
            game.Click("ButtonExit");
            screen = game.WaitFor("Window_SiteHang/TextPlot: 第2篇");
            Assert.Contains("WindowBig_WorldChoose/TextTitle: 游历", screen);
            Assert.DoesNotContain("Window_HangUpPlot", screen);

            // Any listed story opens, not only the next one.
            game.Click("Part_ItemPlot#3/BtnPlot");
            game.WaitFor("Window_HangUpPlot/TextName: 古战场探秘");
            Assert.Contains("TextLine#4: 参悟半日，你对剑道又多了几分领悟。", game.Host.Show());
        }
    }

    [Fact]
    public void TheBeastPanelListsEachStageAndReturnsToTheHub()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby();
            OpenCave(game);
            game.Click("BtnEnterNimbus");
            // No stage is cut yet: 0 of 3, and the first listed stage shows as not cut.
            string screen = game.WaitFor("Window_Nimbus/Panel_ChallengeWorm/TextProgress: 已斩0/3");
            Assert.Contains("Panel_ChallengeWorm/TextNext: 斩上尸·彭踞", screen);
            game.Click("BtnDetail");
            screen = game.WaitFor("Part_ItemBugProm#3/NameText: 斩下尸·彭蹻");
            Assert.Contains("Part_ItemBugProm#2/PromText: 物防:+40、法防:+40", screen);
            Assert.Contains("Part_ItemBugProm#1/ConditionText: 未斩除", screen);
            game.Click("Window_Nimbus/BtnExit");
            // The exit returns to the hub's cave info tab.
            game.WaitFor("Window_CaveInfo/TextCaveProfitBaseExp");
        }
    }

    /// <summary>The counts are pulled in full on the first visit, kept until their time, then pulled again.</summary>
    [Fact]
    public void GodhoodShowsTheHoldersOfEachPositionAndPullsThemAgainOnlyWhenStale()
    {
        using (var game = new GameSession(settings =>
        {
            // Two roles on server 1 hold position 1, so it shows 2 of its 8 places.
            settings.NewRole.Godhood = 1;
            settings.Roles.Add(new ServerSettings.ExistingRole { Account = "other", Password = "secret1", ServerId = 1, Name = "山人", Godhood = 1 });
        }))
        {
            Role role = game.EnterLobby(r => r.Level = 16);
            OpenCave(game);
            game.Click("BtnGodhood");
            string screen = game.WaitFor("Part_ItemGodNum/TextNum: 2/8");
            Assert.Contains("Part_ItemGodNum/TextName: 土地神(下位神)", screen);
            Assert.Contains("Window_Godhood/TextGodhood: 当前神位:土地神", screen);
            Assert.True(PlayerPrefsBridge.Instance.GodhoodAccessor.IsGodhoodInit);

            // A change on the server is not seen while the counts are fresh: still 2/8.
            role.Godhood = 2;
            game.Click("Window_Godhood/BtnClose");
            OpenCave(game);
            game.Click("BtnGodhood");
            Assert.Contains("Part_ItemGodNum/TextNum: 2/8", game.WaitFor("Part_ItemGodNum/TextNum"));

            // Clearing the next pull time makes the next visit pull again: one holder at position
            // 1 and one at position 2.
            PlayerPrefsBridge.Instance.GodhoodAccessor.NextGetNumsTime = 0;
            game.Click("Window_Godhood/BtnClose");
            OpenCave(game);
            game.Click("BtnGodhood");
            screen = game.WaitFor("Part_ItemGodNum#2/TextName: 山神(中位神)");
            Assert.Contains("Part_ItemGodNum#2/TextNum: 1/4", screen);
            Assert.Contains("Part_ItemGodNum#1/TextNum: 1/8", screen);
        }
    }

    [Fact]
    public void ThePetLevelUpNamesBothStatesAndTheNewSkills()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby();
            game.Host.Open("Window_PetLevelUp", new[] { "3004", "3005" });
            string screen = game.WaitFor("Window_PetLevelUp/TextNameNew: 铜尸傀儡");
            Assert.Contains("Window_PetLevelUp/TextNameOld: 木甲傀儡", screen);
            Assert.DoesNotContain("金刚护体", screen);
            Assert.Contains("Window_PetLevelUp/TextSpellDesc: " + LSpell.SpellFetcher.GetSpellByCopy(10400).Name, screen);
            game.Click("Window_PetLevelUp/BtnOk");
            Assert.DoesNotContain("Window_PetLevelUp", game.Host.Show());
        }
    }
}
