using System;
using System.Collections.Generic;
using GameServer;
using Xunit;

/// <summary>
/// The sect: the hub and its alliance tabs, the ally expedition, the sect activity, visiting the
/// sects, the partner bonds and the visit wheel, the resource maps and their dice, and keeping or
/// replacing a developed avatar, against the server stand-in.
/// </summary>
public class SectTests
{
    private static SectRequests.SectPart Part(Role role)
    {
        return role.Part<SectRequests.SectPart>();
    }

    private static void OpenTravel(GameSession game)
    {
        Assert.Null(game.Host.Open("WindowBig_Sect", new string[0]));
        game.Click("BtnAlly");
        game.Click("BtnChildTravel");
        // Waiting for the second site means the expedition list has been pulled and drawn.
        game.WaitFor("Part_ItemChildTravel#2/TextSiteName: 万兽山");
    }

    private static void EnterFirstMap(GameSession game)
    {
        Assert.Null(game.Host.Open("Window_ResMapList", new string[0]));
        game.Click("Part_ResMapItem#1/BtnEnter");
        // Entering a map always starts at step 0.
        game.WaitFor("TextPos: 当前位置：第0步");
    }

    [Fact]
    public void TheSectTabListsTheSectsWithoutASectAndZhongLiShowsItsMap()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby();
            Assert.Null(game.Host.Open("WindowBig_Sect", new string[0]));
            string screen = game.WaitFor("Window_SectList/TextSects: 剑宗");
            // The sect tab is the current one, so its own button is disabled; without a sect it
            // lists the sects and no map.
            Assert.Contains("[WindowBig_Sect/BtnSect] (disabled)", screen);
            Assert.DoesNotContain("Window_SectMap", screen);

            game.Click("BtnZhongLi");
            screen = game.WaitFor("Window_SectMap/TextMapName: 中立之地");
            Assert.Contains("Window_SectMap/TextSectName: 中立之地", screen);
        }
    }

    [Fact]
    public void TheSectTabOfASectMemberShowsItsOwnMap()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(r => r.Sect = 1);
            Assert.Null(game.Host.Open("WindowBig_Sect", new string[0]));
            string screen = game.WaitFor("Window_SectMap/TextMapName: 剑宗·内门");
            Assert.DoesNotContain("Window_SectList", screen);
        }
    }

    /// <summary>The role's formation: 长蛇阵 at its second level, 60 metal and 12 wood souls, and a developed disciple of the spring's fate (metal and water souls).</summary>
    private static void GiveFormation(Role role)
    {
        role.Level = 11;
        PlayerDataRequests.FormatPart format = role.Part<PlayerDataRequests.FormatPart>();
        format.FormatId = 2;
        format.Souls[Soul.SoulType.JIN] = 60;
        format.Souls[Soul.SoulType.MU] = 12;
        // Disciple 1 is placed in the formation and given a fate, so its souls and its row both
        // show.
        format.Children.Add(1);
        Part(role).Disciples[1] = 1;
        Part(role).DiscipleData[1] = new ChildData { FateIdx = 104, SpellList = new List<int>(), PetList = new int[0] };
    }

    [Fact]
    public void TheSoulTabShowsEachElementsSoulsWithTheFormationsDisciplesAndTheFormationSoulsTheyActivate()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(GiveFormation);
            Assert.Null(game.Host.Open("WindowBig_Sect", new string[0]));
            game.Click("BtnAlly");
            // Two elements are trained, metal and wood.
            string screen = game.WaitFor("Window_Soul/TextSoulCount: 已修炼2系灵魂");
            Assert.Contains("[WindowBig_Sect/BtnSoul] (disabled)", screen);
            Assert.Contains("Part_ItemSoul#1/TextName: 金系", screen);
            Assert.Contains("Part_ItemSoul#1/TextLevel: 修炼: 60(地魂)", screen);
            // The soul power is above the souls trained: 80 for 60 metal, and 10 for water with
            // none trained. The difference comes from the disciple.
            Assert.Contains("Part_ItemSoul#1/TextPoint: 灵魂之力: 80 <color=#3fa8ffff>地魂</color>", screen);
            Assert.Contains("Part_ItemSoul#3/TextPoint: 灵魂之力: 10 <color=#ffffffff>灵魂</color>", screen);
            Assert.Contains("Part_ItemFormationSoul#1/TextActive: 已激活", screen);
            Assert.Contains("Part_ItemFormationSoul#2/TextActive: 未激活", screen);
        }
    }

    [Fact]
    public void TheFormationTabShowsTheFormationInUseItsBonusesAndDisciples()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(GiveFormation);
            Assert.Null(game.Host.Open("WindowBig_Sect", new string[0]));
            game.Click("BtnAlly");
            game.Click("BtnFormation");
            string screen = game.WaitFor("Window_Format/TextName: 长蛇阵");
            Assert.Contains("Window_Format/TextSlot: 弟子位: 2", screen);
            Assert.Contains("Window_Format/TextRune: 小符位: 3  大符位: 1", screen);
            // The cost shown is for raising 长蛇阵 from its second level.
            Assert.Contains("Window_Format/TextCost: 升级消耗: 80000灵石", screen);
            Assert.Contains("Part_ItemProm#1/TextLine: 攻击+200", screen);
            Assert.Contains("Part_ItemProm#2/TextLine: 生命+600", screen);
            Assert.Contains("Part_ItemChild/TextLine: 林小虎", screen);
        }
    }

    [Fact]
    public void BelowItsLevelTheAllyTabOnlySaysWhenItOpens()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(r => r.Level = 10);
            Assert.Null(game.Host.Open("WindowBig_Sect", new string[0]));
            game.Click("BtnAlly");
            // At level 10 the ally tab only says when it opens, and the soul tab never shows.
            string screen = game.WaitFor("Window_MessageBox/TextMsg: 仙盟筑基中期开放，不限制宗门");
            Assert.DoesNotContain("Window_Soul", screen);
        }
    }

    [Fact]
    public void BtnChildPullsTheDevelopmentAndTheDisciplesWithThePartnersThenShowsThem()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(r =>
            {
                r.Level = 20;
                Part(r).Disciples[1] = 1;
                Part(r).Develop = new ChildDevelopAccessor
                {
                    ChildIdx = 2, Step = 2, CurEventIdx = 3, BirthIdx = 102, DevelopNum = 1,
                    EventList = { 2, 1 }, ResultList = { 102, 101 }, SuccessList = { true, false },
                    PromDic = { { PromType.Hit, 5 } },
                };
            });
            Assert.Null(game.Host.Open("WindowBig_Sect", new string[0]));
            game.Click("BtnAlly");
            game.Click("BtnChild");
            string screen = game.WaitFor("Window_Child/RootChild/Part_ItemChild/TextName: 林小虎");
            Assert.True(PlayerPrefsBridge.Instance.PartnerAccessor.IsInit);
            Assert.Contains("Window_Child/TextDevelopChild: 培养弟子:苏灵儿", screen);
            Assert.Contains("Window_Child/TextStep: 培养中 2/4", screen);
            Assert.Contains("Window_Child/TextCurEvent: 当前事件:灵泉 弟子在游历途中发现一眼灵泉。", screen);
            Assert.Contains("Window_Child/TextBirth: 出身:天降异象", screen);
            Assert.Contains("Window_Child/TextDisposition: 性情:未定", screen);
            // Each prom starts at 10, and the preset 5 adds to hit: 10 + 5 = 15.
            Assert.Contains("Window_Child/TextProm: 命中+15 闪避+10 暴击+10 韧性+10 格挡+10 破击+10", screen);
            Assert.Contains("Part_ItemEvent#1/TextResult: 天降异象:弟子出生时霞光满天，天资不凡。", screen);
            Assert.Contains("Part_ItemEvent#2/TextResult: 拜师学艺:弟子求师无门，只得回山。", screen);
            Assert.Contains("Window_Child/TextDevelopNum: 今日培养:1次", screen);
        }
    }

    [Fact]
    public void ADisciplesRowShowsItsNatureItsPromsAndItsSpellsAndPetsBySlot()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(r =>
            {
                r.Level = 20;
                r.PetSlots.Add(3001);
                Part(r).Disciples[1] = 1;
                Part(r).DiscipleData[1] = new ChildData
                {
                    BirthIdx = 102, NatureIdx = 2, DispositionIdx = 103, PromDic = { { PromType.Crit, 20 } },
                    SpellList = new List<int> { 10300, 10100 }, PetList = new[] { -1, 0 },
                };
            });
            Assert.Null(game.Host.Open("WindowBig_Sect", new string[0]));
            game.Click("BtnAlly");
            game.Click("BtnChild");
            game.Click("Part_ItemChild/BtnChild");
            string screen = game.WaitFor("Window_ChildInfo/TextName: 林小虎");
            Assert.Contains("Window_ChildInfo/TextBirth: 出身:天降异象", screen);
            Assert.Contains("Window_ChildInfo/TextNature: 天性:灵慧", screen);
            Assert.Contains("Window_ChildInfo/TextDisposition: 性情:性情温和", screen);
            // The preset crit of 20 adds to its base of 10: 10 + 20 = 30.
            Assert.Contains("Window_ChildInfo/TextProm: 命中+10 闪避+10 暴击+30", screen);
            Assert.Contains("Part_ItemSpell#1/TextName: 烈火诀", screen);
            // Spells are shown by their own slot, not by their order in the list, so slot 2 is
            // empty while slot 4 has one.
            Assert.Contains("Part_ItemSpell#2/TextName: 无", screen);
            Assert.Contains("Part_ItemSpell#4/TextName: 金刚护体", screen);
            // A pet index of -1 shows 无; index 0 shows a coloured pet name from the role's pet
            // slots.
            Assert.Contains("Part_ItemPet#1/TextName: 无", screen);
            Assert.Contains("Part_ItemPet#2/TextName: <color=", screen);
            Assert.Contains(">赤焰灵狐</color>", screen);
        }
    }

    [Fact]
    public void TheExpeditionIsPulledOnlyOnce()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby(r =>
            {
                r.Level = 20;
                Part(r).Disciples[1] = 2;
            });
            OpenTravel(game);
            // The start is set on the server after the first pull; reopening the tab must not pull
            // again, so no timer appears.
            Part(role).TravelStartTime = AppTimer.CurTimeStampMsSecond;
            game.Click("BtnSoul");
            game.Click("BtnChildTravel");
            game.Host.Wait(0.5f);
            string screen = game.Host.Show();
            Assert.Contains("Part_ItemChildTravel#2/TextSiteName: 万兽山", screen);
            Assert.DoesNotContain("TextFinishTime", screen);
        }
    }

    [Fact]
    public void WithoutDisciplesNoExpeditionCanStart()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(r => r.Level = 20);
            OpenTravel(game);
            string screen = game.Host.Show();
            // Without disciples the income is 0, and no expedition can start.
            Assert.Contains("Part_ItemChildTravel#1/TextExp: 经验：0/分钟", screen);
            Assert.Contains("[Window_ChildTravel/Panel_ChildTravel/RootTravelItem/Part_ItemChildTravel#1/BtnStart] (disabled)", screen);
            Assert.Contains("[Window_ChildTravel/Panel_ChildTravel/RootTravelItem/Part_ItemChildTravel#2/BtnStart] (disabled)", screen);
        }
    }

    [Fact]
    public void AFreeExpeditionStartsAfterItsConfirmAndCountsDown()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby(r =>
            {
                r.Level = 20;
                Part(r).Disciples[1] = 2;
            });
            OpenTravel(game);
            // The free site gives 10 a minute with one disciple at level 2.
            Assert.Contains("Part_ItemChildTravel#1/TextExp: 经验：10/分钟", game.Host.Show());
            game.Click("Part_ItemChildTravel#1/BtnStart");
            game.WaitFor("Window_MessageBox/TextMsg: 开始探险后收益不会变化，是否开始探险?");
            game.Click("Window_MessageBox/BtnOk");

            // The expedition lasts two hours; the finish button is available after one.
            string screen = game.WaitFor("Part_ItemChildTravel#1/TextTime: 01:59:5");
            Assert.Contains("Part_ItemChildTravel#1/TextFinishTime: 00:59:5", screen);
            Assert.Contains("[Window_ChildTravel/Panel_ChildTravel/RootTravelItem/Part_ItemChildTravel#2/BtnStart] (disabled)", screen);
            Assert.DoesNotContain("BtnFinish", screen);
            Assert.InRange(Part(role).TravelStartTime, AppTimer.CurTimeStampMsSecond - 10000, AppTimer.CurTimeStampMsSecond);
            // The free start leaves the role's 100 diamonds alone.
            Assert.Equal(100, role.Diamond);
        }
    }

    [Fact]
    public void APaidExpeditionTakesItsDiamondsAfterBothConfirms()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby(r =>
            {
                r.Level = 20;
                Part(r).Disciples[1] = 2;
            });
            OpenTravel(game);
            game.Click("Part_ItemChildTravel#2/BtnStart");
            game.WaitFor("Window_MessageBox/TextMsg: 是否花费50仙玉开始盟友探险?");
            game.Click("Window_MessageBox/BtnOk");
            game.WaitFor("Window_MessageBox/TextMsg: 开始探险后收益不会变化");
            game.Click("Window_MessageBox/BtnOk");

            string screen = game.WaitFor("Part_ItemChildTravel#2/TextTime: 01:59:5");
            // The paid site gives 15 a minute against the free site's 10, and it costs 50
            // diamonds: 100 - 50 = 50.
            Assert.Contains("Part_ItemChildTravel#2/TextExp: 经验：15/分钟", screen);
            Assert.Contains("[Window_ChildTravel/Panel_ChildTravel/RootTravelItem/Part_ItemChildTravel#1/BtnStart] (disabled)", screen);
            Assert.Equal(50, role.Diamond);
            // The client's own count is updated along with the server's.
            Assert.Equal(50, PlayerPrefsBridge.Instance.PlayerData.Diamond);
            Assert.True(Part(role).TravelCostDiamond);
        }
    }

    [Fact]
    public void APaidExpeditionWithoutTheDiamondsIsRefused()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby(r =>
            {
                r.Level = 20;
                r.Diamond = 49;
                Part(r).Disciples[1] = 2;
            });
            OpenTravel(game);
            game.Click("Part_ItemChildTravel#2/BtnStart");
            // With 49 diamonds the 50 is refused after the first box, and the second box never
            // comes.
            game.WaitFor("Window_MessageBox/TextMsg: 仙玉不足");
            Assert.DoesNotContain("BtnCancel", game.Host.Show());
            Assert.Equal(0, Part(role).TravelStartTime);
        }
    }

    [Fact]
    public void FinishingAnExpeditionShowsAndAddsTheExpAndPotentialGained()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby(r =>
            {
                r.Level = 20;
                SectRequests.SectPart part = Part(r);
                part.Disciples[1] = 2;
                // Three hours have passed, but only the expedition's two hours count: 120 × 10 =
                // 1200 exp and 120 × 5 = 600 potential.
                part.TravelStartTime = AppTimer.CurTimeStampMsSecond - 3 * 3600000L;
                part.TravelIncomeExp = 10;
                part.TravelIncomePotential = 5;
            });
            OpenTravel(game);
            game.Click("BtnFinish");

            string screen = game.WaitFor("Lobby/TextTips: 获得 经验×1200\n    获得 潜能×600");
            Assert.Contains("Lobby/TextSystemMsg: 获得 潜能×600", screen);
            Assert.DoesNotContain("BtnFinish", screen);
            // After finishing, the site shows no countdown.
            Assert.DoesNotContain("TextTime: 0", screen);
            Assert.Equal(1200, PlayerPrefsBridge.Instance.PlayerData.CurLevelExp);
            Assert.Equal(600, PlayerPrefsBridge.Instance.PlayerData.Potential);
            Assert.Equal(1200, role.Exp);
            Assert.Equal(600, role.Potential);
            Assert.Equal(0, Part(role).TravelStartTime);
        }
    }

    [Fact]
    public void FinishingEarlyAsksFirstAndGivesTheMinutesAway()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby(r =>
            {
                r.Level = 20;
                SectRequests.SectPart part = Part(r);
                // Ninety minutes in, 29 minutes are left of the two hours. The early finish pays
                // the 90 minutes passed: 90 × 10 = 900 exp and 90 × 5 = 450 potential.
                part.TravelStartTime = AppTimer.CurTimeStampMsSecond - 90 * 60000L;
                part.TravelIncomeExp = 10;
                part.TravelIncomePotential = 5;
            });
            OpenTravel(game);
            Assert.Contains("Part_ItemChildTravel#1/TextTime: 00:29:5", game.Host.Show());
            game.Click("BtnFinish");
            game.WaitFor("Window_MessageBox/TextMsg: 是否提前结束探险？");
            game.Click("Window_MessageBox/BtnOk");

            game.WaitFor("Lobby/TextTips: 获得 经验×900\n    获得 潜能×450");
            Assert.Equal(900, role.Exp);
        }
    }

    [Fact]
    public void WithTheExpFullTheFinishWarnsAndGivesNoMoreExp()
    {
        using (var game = new GameSession())
        {
            // Twice the level's exp is treated as full here.
            long full = HeroLevelUp.GetCurLevelExp(20) * 2L;
            Role role = game.EnterLobby(r =>
            {
                r.Level = 20;
                r.Exp = full;
                SectRequests.SectPart part = Part(r);
                part.TravelStartTime = AppTimer.CurTimeStampMsSecond - 3 * 3600000L;
                part.TravelIncomeExp = 10;
                part.TravelIncomePotential = 5;
            });
            OpenTravel(game);
            game.Click("BtnFinish");
            game.WaitFor("Window_MessageBox/TextMsg: 经验已满，是否继续领取？");
            game.Click("Window_MessageBox/BtnOk");

            // With full exp the reward gives no exp, but the potential still comes: 600.
            game.WaitFor("Lobby/TextTips: 获得 经验×0\n    获得 潜能×600");
            Assert.Equal(full, role.Exp);
            Assert.Equal(full, PlayerPrefsBridge.Instance.PlayerData.CurLevelExp);
        }
    }

    /// <summary>
    /// The notice comes from the server's settings; each sect's points are its roles' on the server.
    /// Both are pulled again only once stale.
    /// </summary>
    [Fact]
    public void TheSectActivityOpensTheSectsNoticeThenTheSectBattleAboveItsLevel()
    {
        var notice = new ServerSettings.SectNotice { ServerId = 1, Sect = 2, PlayerName = "掌门", SetTime = 1700000000000, Content = "明日论道" };
        using (var game = new GameSession(settings =>
        {
            settings.SectNotices.Add(notice);
            settings.PVPResMapSession = 3;
            settings.PVPResMapRewardSession = 2;
        }))
        {
            // Level 13 is enough for the sect battle, and level 12 is refused in the test below.
            Role role = game.EnterLobby(r =>
            {
                r.Level = 13;
                r.Sect = 2;
                Part(r).PVPResMapNum = 4;
                Part(r).PVPResMapPoint = 30;
            });
            Role other;
            // Roles are added and changed under the state's lock because the server thread reads
            // them as well.
            lock (game.Server.State)
            {
                other = game.Server.State.CreateRole("passport:other", 1, 1);
                other.Sect = 2;
                Part(other).PVPResMapPoint = 20;
                Role third = game.Server.State.CreateRole("passport:third", 1, 1);
                third.Sect = 7;
                Part(third).PVPResMapPoint = 15;
            }
            Assert.Null(game.Host.Open("WindowBig_SectActivity", new string[0]));
            string screen = game.WaitFor("Window_SectNotice/TextContent: 明日论道");
            Assert.Contains("Window_SectNotice/TextTitle: 宗门公告", screen);
            Assert.Contains("Window_SectNotice/TextPlayerName: 发布者：掌门", screen);
            Assert.Contains("Window_SectNotice/TextSetTime: 发布时间：2023-11-15 06:13", screen);
            Assert.Contains("[WindowBig_SectActivity/BtnNotice] (disabled)", screen);

            game.Click("BtnSectBattle");
            screen = game.WaitFor("Window_PVPResMapInfo/TextState: 进行中");
            Assert.Contains("[WindowBig_SectActivity/BtnSectBattle] (disabled)", screen);
            Assert.Contains("Part_ItemSectPoint#2/TextSect: 丹宗", screen);
            // A sect's points are the sum over its roles: 30 + 20 = 50 for sect 2.
            Assert.Contains("Part_ItemSectPoint#2/TextPoint: 50", screen);
            Assert.Contains("Part_ItemSectPoint#7/TextPoint: 15", screen);
            Assert.Contains("Window_PVPResMapInfo/TextSession: 第3届", screen);
            // The participation count and the points are the player's own, taken from its part.
            Assert.Contains("Window_PVPResMapInfo/TextNum: 参战次数:4", screen);
            Assert.Contains("Window_PVPResMapInfo/TextPoint: 个人积分:30", screen);
            Assert.Contains("Window_PVPResMapInfo/TextRewardSession: 已发奖励:第2届", screen);

            // Within SectNoticeAccessor.FreshCD of the pull the notice held is shown again.
            notice.Content = "改日论道";
            lock (game.Server.State)
            {
                Part(other).PVPResMapPoint = 40;
            }
            game.Click("BtnNotice");
            game.WaitFor("Window_SectNotice/TextContent: 明日论道");
            game.Click("BtnSectBattle");
            game.WaitFor("Part_ItemSectPoint#2/TextPoint: 50");
            // Clearing the next pull time makes the sect battle pull again, which shows 30 + 40 =
            // 70.
            PlayerPrefsBridge.Instance.ActivityData.mNextPVPResSectFreshTime = 0;
            game.Click("BtnNotice");
            game.Click("BtnSectBattle");
            game.WaitFor("Part_ItemSectPoint#2/TextPoint: 70");
        }
    }

    [Fact]
    public void ASectWithoutANoticeShowsItsOwnLine()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(r => r.Sect = 2);
            Assert.Null(game.Host.Open("WindowBig_SectActivity", new string[0]));
            string screen = game.WaitFor("Window_SectNotice/TextContent: 暂无宗门公告");
            // Without a notice, no publisher line and no time line are shown.
            Assert.DoesNotContain("TextPlayerName", screen);
            Assert.DoesNotContain("TextSetTime", screen);
        }
    }

    [Fact]
    public void BelowItsLevelTheSectBattleOnlySaysWhenItOpens()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(r => r.Level = 12);
            Assert.Null(game.Host.Open("WindowBig_SectActivity", new string[0]));
            game.Click("BtnSectBattle");
            string screen = game.WaitFor("Window_MessageBox/TextMsg: 金丹初期开放");
            Assert.DoesNotContain("Window_PVPResMapInfo", screen);
            // The battle's button stays enabled, since the tab never switched.
            Assert.Contains("[WindowBig_SectActivity/BtnSectBattle]\n", screen);
        }
    }

    [Fact]
    public void VisitingASectOpensItsFreeMapAndTheOwnSectItsLimitMap()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(r => r.Sect = 2);
            Assert.Null(game.Host.Open("Window_VisitOtherSect", new[] { "3" }));
            string screen = game.WaitFor("ItemVisitSect5/TextName: 魔宗");
            Assert.Contains("ItemVisitSect2/TextName: 器宗", screen);
            Assert.DoesNotContain("符宗", screen);
            // The items run by sect, so sect 2 is at ItemVisitSect1 and carries the own-sect mark.
            Assert.True(UIRootMgr.Instance.transform.Find("Window_VisitOtherSect/ItemVisitSect1/Mark").gameObject.activeSelf);
            Assert.False(UIRootMgr.Instance.transform.Find("Window_VisitOtherSect/ItemVisitSect0/Mark").gameObject.activeSelf);

            game.Click("ItemVisitSect0/BtnBg");
            // Another sect opens its outer map, and the list window closes.
            screen = game.WaitFor("Window_SectMap/TextMapName: 剑宗·外门");
            Assert.DoesNotContain("Window_VisitOtherSect", screen);

            Assert.Null(game.Host.Open("Window_VisitOtherSect", new[] { "3" }));
            game.Click("ItemVisitSect1/BtnBg");
            // The own sect opens its inner map.
            game.WaitFor("Window_SectMap/TextMapName: 丹宗·内门");
        }
    }

    [Fact]
    public void TheBondsShowThePairingsWhosePartnersAreAllFullAndUnlocked()
    {
        using (var game = new GameSession(settings =>
        {
            settings.NewRole.Partners.Add(new PartnerInfo { NpcIdx = 102, Score = 100, MPartnerState = PartnerInfo.PartnerState.Got });
            settings.NewRole.Partners.Add(new PartnerInfo { NpcIdx = 103, Score = 100, MPartnerState = PartnerInfo.PartnerState.UnGot });
            settings.NewRole.Partners.Add(new PartnerInfo { NpcIdx = 104, Score = 100, MPartnerState = PartnerInfo.PartnerState.Lock });
        }))
        {
            game.EnterLobby(r => r.Level = 20);
            // The partners come with the disciples' pull.
            Assert.Null(game.Host.Open("WindowBig_Sect", new string[0]));
            game.Click("BtnAlly");
            game.Click("BtnChild");
            game.WaitFor("Window_Child");

            Assert.Null(game.Host.Open("Window_Relationship", new[] { "60" }));
            string screen = game.WaitFor("Window_Relationship/TextResult0: 苏灵儿");
            Assert.Contains("Window_Relationship/TextName0: 柳如烟\n", screen);
            Assert.Contains("Window_Relationship/TextName1: 萧长风\n", screen);
            Assert.Contains("Window_Relationship/TextName2: 苏青禾\n", screen);
            Assert.DoesNotContain("TextResult1", screen);
            // A pairing that cannot be shown has its TexNull placeholder active and no result
            // text.
            Assert.True(UIRootMgr.Instance.transform.Find("Window_Relationship/TexNull1").gameObject.activeSelf);
            Assert.False(UIRootMgr.Instance.transform.Find("Window_Relationship/TexNull0").gameObject.activeSelf);
        }
    }

    [Fact]
    public void TheVisitWheelStopsOnThePartnerThenRunsTheCallback()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby();
            Assert.Null(game.Host.Open("Window_VisitPartner", new[] { "107", "30", "callback" }));
            string screen = game.WaitFor("Window_VisitPartner/NPCItem0/TextName: 陆离");
            // The callback runs only after the wheel stops, not when it opens.
            Assert.DoesNotContain("callback()", screen);

            screen = game.WaitFor("callback()", 10);
            // The window is closed by the time the callback has run.
            Assert.DoesNotContain("Window_VisitPartner/", screen);
            Assert.Equal("韩寒山", UIRootMgr.Instance.transform.Find("TopLobby/Window_VisitPartner/NPCItemC/TextName").GetComponent<UnityEngine.UI.Text>().text);
        }
    }

    [Fact]
    public void TheMapListShowsTheSectsMapsWithTheirOpenLevel()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(r => { r.Sect = 2; r.Level = 5; });
            Assert.Null(game.Host.Open("Window_ResMapList", new string[0]));
            // A sect 2 role at level 5 has 3 entries a day.
            string screen = game.WaitFor("Window_ResMapList/TextEnterNum: 今日可进入次数：3");
            Assert.Contains("Part_ResMapItem#1/TextSiteName: 落霞峰", screen);
            Assert.Contains("[Window_ResMapList/ItemRoot/Part_ResMapItem#1/BtnEnter]", screen);
            Assert.Contains("Part_ResMapItem#2/TextOpenDemand: 开放境界：筑基初期", screen);
            // A map above the role's level shows its opening level and no enter button.
            Assert.DoesNotContain("Part_ResMapItem#2/BtnEnter", screen);
            // Another sect's maps are not listed.
            Assert.DoesNotContain("灵药谷", screen);
        }
    }

    [Fact]
    public void EachEntryCountsAndNoneIsLeftAfterTheDaysEntries()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby(r => { r.Sect = 1; r.Level = 5; });
            for (int i = 0; i < 3; i++)
            {
                EnterFirstMap(game);
                string screen = game.Host.Show();
                Assert.Contains("Window_ResourceMap/TextMapName: 灵药谷", screen);
                Assert.DoesNotContain("Window_ResMapList", screen);
            }
            // Each entry is counted on the server.
            Assert.Equal(3, Part(role).ResMapNum);

            Assert.Null(game.Host.Open("Window_ResMapList", new string[0]));
            game.WaitFor("TextEnterNum: 今日可进入次数：0");
            game.Click("Part_ResMapItem#1/BtnEnter");
            string last = game.WaitFor("Window_MessageBox/TextMsg: 今日次数不足");
            // The refusal keeps the list open, and the count stays at 3.
            Assert.Contains("Window_ResMapList/TextEnterNum", last);
            Assert.Equal(3, Part(role).ResMapNum);
        }
    }

    [Fact]
    public void TheDiceRollsTheServersThrowAndMovesOnAfterTheRoll()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby(r => { r.Sect = 1; r.Level = 5; });
            EnterFirstMap(game);
            game.Click("BtnDice");

            string screen = game.WaitFor("Panel_ResMapDiceAnimation/TextState: 本次状态:");
            // The state is shown while the position is still at step 0.
            Assert.Contains("TextPos: 当前位置：第0步", screen);
            SectRequests.SectPart part = Part(role);
            // The server's throw is from 1 to 4.
            Assert.InRange(part.ResMapMoveIndex, 1, 4);
            string state = part.ResMapEvent > 0 ? ResourceMapEvent.GetDesc(part.ResMapEvent) : "无";
            Assert.Contains("TextState: 本次状态:" + state, screen);

            // The animation has to end before the position moves to the thrown step.
            screen = game.WaitFor("TextPos: 当前位置：第" + part.ResMapMoveIndex + "步", 5);
            Assert.DoesNotContain("Panel_ResMapDiceAnimation", screen);
        }
    }

    [Fact]
    public void ReplacingTheAvatarKeepsTheDevelopedOne()
    {
        using (var game = new GameSession(settings =>
        {
            settings.NewRole.AvatarSpells = new[] { 10100 };
            settings.NewRole.AvatarPets = new[] { 3001, 3002 };
            settings.NewRole.DevelopedAvatarSpells = new[] { 10100, 10000, 10101, 10300, 10400, 10600 };
            settings.NewRole.DevelopedAvatarPets = new[] { 3003 };
        }))
        {
            Role role = game.EnterLobby();
            Assert.Null(game.Host.Open("Window_AvatarStageOne", new string[0]));
            string screen = game.WaitFor("NewPetRoot/Part_AvatarInfo/NameText: ");
            // The old avatar has more pets than spells: each pet row shows its own pet.
            Assert.Contains("OldPetRoot/Part_AvatarInfo#1/NameText: " + Pet.PetFetcher.GetPetByCopy(3001).ColorName, screen);
            Assert.Contains("OldPetRoot/Part_AvatarInfo#2/NameText: " + Pet.PetFetcher.GetPetByCopy(3002).ColorName, screen);
            Assert.Contains("NewPetRoot/Part_AvatarInfo/NameText: " + Pet.PetFetcher.GetPetByCopy(3003).ColorName, screen);
            // The developed avatar has six spells, so the fourth spell row exists.
            Assert.Contains("NewSpellRoot/Part_AvatarInfo#4/NameText: ", screen);
            Assert.DoesNotContain("TextIntroduce", screen);

            game.Click("BtnReplace");
            screen = game.WaitFor("Window_AvatarStageOne/TextIntroduce: 化身功法:6  化身灵宠:1");
            Assert.DoesNotContain("Panel_Replace/", screen);
            // Replacing takes the developed avatar's lists and clears it.
            Assert.Null(Part(role).DevelopedAvatar);
            Assert.Equal(6, Part(role).Avatar.SpellList.Count);
        }
    }

    [Fact]
    public void AbandoningTheDevelopedAvatarKeepsTheOldOne()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby(r =>
            {
                SectRequests.SectPart part = Part(r);
                part.Avatar.PetList.Add(3001);
                part.DevelopedAvatar = new AvatarData();
                part.DevelopedAvatar.PetList.Add(3003);
            });
            Assert.Null(game.Host.Open("Window_AvatarStageOne", new string[0]));
            game.WaitFor("NewPetRoot/Part_AvatarInfo/NameText: ");
            game.Click("BtnAbandon");

            game.WaitFor("Window_AvatarStageOne/TextIntroduce: 化身功法:0  化身灵宠:1");
            // Abandoning clears the developed avatar and leaves the old pet in place.
            Assert.Equal(3001, Part(role).Avatar.PetList[0]);
            Assert.Null(Part(role).DevelopedAvatar);
        }
    }

    [Fact]
    public void WithoutADevelopedAvatarTheStageShowsTheAvatarHeld()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(r => Part(r).Avatar.SpellList.Add(10100));
            Assert.Null(game.Host.Open("Window_AvatarStageOne", new string[0]));
            string screen = game.WaitFor("Window_AvatarStageOne/TextIntroduce: 化身功法:1  化身灵宠:0");
            // Without a developed avatar there is nothing to compare, so the replace panel is not
            // shown.
            Assert.DoesNotContain("Panel_Replace/", screen);
        }
    }
}
