using System;
using System.Collections.Generic;
using GameServer;
using Xunit;

/// <summary>
/// The companion buildings of the world creator map: recruiting visitors, raising affection with
/// the material, the requests that raise a companion past a level's cap, assembling with a
/// companion at the top level, and the material building's output.
/// </summary>
public class CompanionTests
{
    /// <summary>
    /// The UI item number is the map key plus one: RecruitSite #13 is CurMapItemDic[12], MatSite #8
    /// is [7] and EventSite #14 is [13].
    /// </summary>
    private const string RecruitSite = "Part_WorldCreatorMapItem#13";
    private const string MatSite = "Part_WorldCreatorMapItem#8";
    private const string EventSite = "Part_WorldCreatorMapItem#14";
    private const string MsgLine = "WindowBig_WorldCreator/TextScrollView/RootTextItem/TextLine";

    /// <summary>A role in sect 1 with its world open: the recruit building, the mine and the request building.</summary>
    private static Action<Role> World(Action<Role> more = null)
    {
        return role =>
        {
            role.Level = GameConstUtils.world_creator_open_level;
            role.Sect = 1;
            WorldCreatorAccessor data = role.Part<WorldCreatorRequests.World>().Data;
            data.IsOpened = true;
            data.IsInit = true;
            // Building 2 is the recruit building, 3 the mine and 4 the request building. These
            // keys must stay paired with the site constants above.
            data.CurMapItemDic[12] = new CreatorSiteData { Land = 1, Building = 2 };
            data.CurMapItemDic[7] = new CreatorSiteData { Land = 1, Building = 3 };
            data.CurMapItemDic[13] = new CreatorSiteData { Land = 1, Building = 4 };
            if (more != null)
            {
                more(role);
            }
        };
    }

    private static CompanionData Own(Role role, int idx, int level, int point)
    {
        // Both aptitudes at 6000 read as 0.60 on screen.
        var companion = new CompanionData { Idx = idx, Sex = 2, Level = level, Point = point, AttArray = new[] { 6000, 6000 } };
        role.Part<WorldCreatorRequests.World>().Companions[idx] = companion;
        return companion;
    }

    private static void OpenBuilding(GameSession game, string site)
    {
        // The map is entered from the cave choice window. TextSource0 appears once the map has
        // loaded, before any site can be clicked.
        game.Host.Open("WindowBig_CaveChoose", new[] { "CaveInfo", "false" });
        game.Click("WindowBig_CaveChoose/BtnWorldCreator");
        game.WaitFor("Window_WorldCreatorMap/TextSource0");
        game.Click(site + "/IconLand");
    }

    [Fact]
    public void TheRecruitBuildingCallsThreeVisitorsAndTheChosenOneJoins()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby(World());
            OpenBuilding(game, RecruitSite);
            game.WaitFor("Window_WorldCreatorCompanion/BtnRecruit/Text: 招募（3）");
            game.Click("Window_WorldCreatorCompanion/BtnRecruit");

            // Waiting for the third grid item makes sure all three visitors are shown. Grid items
            // count from 1, so Visitors[0] is #1.
            string screen = game.WaitFor("Grid/Part_ItemCompanion#3/BtnCompanion/Text: ");
            Assert.Contains("Window_WorldCreatorCompanion/BtnRecruit/Text: 招募（2）", screen);
            Assert.Contains("PanelCompanionRecruit/TextDesc0: 未结识", screen);
            Assert.Contains("[Window_WorldCreatorCompanion/PanelCompanionRecruit/BtnCompanion] (disabled)", screen);
            CompanionData visitor = role.Part<CompanionRequests.CompanionState>().Visitors[0];
            Assert.Contains("Grid/Part_ItemCompanion#1/BtnCompanion/Text: " + visitor.GetCompanionName(), screen);

            game.Click("Grid/Part_ItemCompanion#1/BtnCompanion");
            game.Click("PanelCompanionRecruit/BtnCompanion");
            screen = game.WaitFor("PanelCompanion/TextCompanionLevel: 初识");
            Assert.Contains("PanelCompanion/TextCompanionName: " + visitor.GetCompanionName(), screen);
            Assert.Contains("RootCompanion/Part_ItemCompanion#" + visitor.Idx + "/BtnCompanion/Text: " + visitor.GetCompanionName(), screen);
            Assert.DoesNotContain("Grid/Part_ItemCompanion", screen);
            // Recruiting moves the visitor object itself into Companions under its own Idx and
            // empties the visitor list.
            Assert.Same(visitor, role.Part<WorldCreatorRequests.World>().Companions[visitor.Idx]);
            Assert.Empty(role.Part<CompanionRequests.CompanionState>().Visitors);
        }
    }

    [Fact]
    public void AKnownVisitorIsComparedAndBtnOkGivesTheCompanionItsAptitude()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby(World(r =>
            {
                Own(r, 1, 1, 0);
                r.Part<CompanionRequests.CompanionState>().Visitors.AddRange(new[]
                {
                    new CompanionData { Idx = 1, Sex = 2, Level = 1, AttArray = new[] { 8000, 4000 } },
                    new CompanionData { Idx = 2, Sex = 2, Level = 1, AttArray = new[] { 5000, 5000 } },
                });
            }));
            OpenBuilding(game, RecruitSite);
            // Visitor 1 shares Idx 1 with the owned companion, so it is offered as an aptitude
            // reset; visitor 2 is not yet known.
            string screen = game.WaitFor("PanelCompanionRecruit/TextDesc0: 可重置资质");
            Assert.Contains("PanelCompanionRecruit/TextDesc1: 未结识", screen);

            game.Click("Grid/Part_ItemCompanion#1/BtnCompanion");
            screen = game.WaitFor("PanelCompanionRecruit/TextCompanionName: ");
            Assert.Contains("金灵子", screen);
            // Aptitude shows as value / 10000. The owned 6000 reads 0.60, the visitor's 8000 reads
            // 0.80 in green as higher, and 4000 reads 0.40 in red as lower.
            Assert.Contains("PanelAttr/Part_ItemBuildingLevel#1/Part_ItemBuildingLevel: 攻击:0.60(<color=#004B06>0.80</color>)", screen);
            Assert.Contains("PanelAttr/Part_ItemBuildingLevel#2/Part_ItemBuildingLevel: 生命:0.60(<color=#BA0000>0.40</color>)", screen);

            game.Click("PanelCompanionRecruit/BtnOk");
            screen = game.WaitFor("PanelCompanion/PanelAttr/Part_ItemBuildingLevel#1/Part_ItemBuildingLevel: 攻击:(0.80)");
            Assert.Contains("PanelCompanion/PanelAttr/Part_ItemBuildingLevel#2/Part_ItemBuildingLevel: 生命:(0.40)", screen);
            Assert.Equal(new[] { 8000, 4000 }, role.Part<WorldCreatorRequests.World>().Companions[1].AttArray);
            // Taking visitor 1's aptitude does not add visitor 2 as a companion.
            Assert.False(role.Part<WorldCreatorRequests.World>().Companions.ContainsKey(2));
        }
    }

    /// <summary>A visit waits until its visitors are met or sent away (BtnCancel), and takes a recruit left.</summary>
    [Fact]
    public void TheVisitorsAreMetBeforeTheNextVisitAndNoVisitWithoutARecruitLeft()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby(World(r =>
            {
                Own(r, 1, 1, 0);
                CompanionRequests.CompanionState data = r.Part<CompanionRequests.CompanionState>();
                data.Visitors.Add(new CompanionData { Idx = 1, Sex = 2, Level = 1, AttArray = new[] { 8000, 4000 } });
                data.SelectIdx = 1;
                data.RecruitNum = 1;
                // With the last refresh at now, no recruit comes back while the test runs, so one
                // visit leaves 招募（0）.
                data.LastRecruitFreshTime = AppTimer.CurTimeStampMsSecond;
            }));
            OpenBuilding(game, RecruitSite);
            game.WaitFor("PanelCompanionRecruit/TextCompanionName: ");
            game.Click("Window_WorldCreatorCompanion/BtnRecruit");
            // A visit is refused while a visitor is still unmet.
            game.WaitFor("Window_MessageBox/TextMsg: 请先结识已来访道侣");
            game.Click("Window_MessageBox/BtnOk");

            // Sending the visitor away leaves the companion's aptitude at 0.60 and empties the
            // visitor list.
            game.Click("PanelCompanionRecruit/BtnCancel");
            string screen = game.WaitFor("PanelCompanion/PanelAttr/Part_ItemBuildingLevel#1/Part_ItemBuildingLevel: 攻击:(0.60)");
            Assert.DoesNotContain("PanelCompanionRecruit/TextCompanionName", screen);
            Assert.Empty(role.Part<CompanionRequests.CompanionState>().Visitors);

            game.Click("Window_WorldCreatorCompanion/BtnRecruit");
            screen = game.WaitFor("招募（0）");
            Assert.Contains("[Window_WorldCreatorCompanion/BtnRecruit] (disabled)", screen);
            Assert.Contains("Window_WorldCreatorCompanion/TextTime: 下次恢复时间：", screen);
            // Sent directly because the button is disabled, to check that the server also refuses
            // a visit with no recruit left.
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_CompanionVisit());
            game.WaitFor("Window_MessageBox/TextMsg: 次数已用完");
        }
    }

    [Fact]
    public void RaisingSpendsTheMaterialUpToTheLevelsCap()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby(World(r =>
            {
                Own(r, 1, 1, 30);
                r.Items[10006] = 150;
            }));
            OpenBuilding(game, RecruitSite);
            string screen = game.WaitFor("PanelCompanion/ExpScrollbar/TextValue: 30/100");
            Assert.Contains("PanelCompanion/TextMatNum: 拥有材料数量：150", screen);
            Assert.Contains("PanelCompanion/BtnCompanion/Text: 提升", screen);

            game.Click("PanelCompanion/BtnCompanion");
            screen = game.WaitFor("PanelCompanion/ExpScrollbar/TextValue: 100/100");
            // Point goes from 30 to the cap of 100 for 70 material, so 150 - 70 = 80 are left. A
            // raise spends only what the cap allows, not all that is held.
            Assert.Contains("PanelCompanion/TextMatNum: 拥有材料数量：80", screen);
            Assert.Contains("PanelCompanion/BtnCompanion/Text: 去问道台", screen);
            Assert.Equal(80, role.Items[10006]);
            Assert.Equal(100, role.Part<WorldCreatorRequests.World>().Companions[1].Point);
        }
    }

    /// <summary>A raise needs the material; at the cap the server raises no more and the button leads to the requests.</summary>
    [Fact]
    public void ARaiseNeedsTheMaterialAndAtTheCapTheButtonLeadsToTheRequestBuilding()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(World(r =>
            {
                Own(r, 1, 1, 0);
                // Point 200 at level 2 shows as 100/100, full for that level, so the server
                // refuses a raise with 经验已满.
                Own(r, 2, 2, 200);
            }));
            OpenBuilding(game, RecruitSite);
            game.WaitFor("PanelCompanion/ExpScrollbar/TextValue: 0/100");
            game.Click("PanelCompanion/BtnCompanion");
            game.WaitFor("Window_MessageBox/TextMsg: 材料不足");
            game.Click("Window_MessageBox/BtnOk");

            // Sent straight to the server, because at the cap the button leads to the request
            // building instead of raising.
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_CompanionSensibility(2));
            game.WaitFor("Window_MessageBox/TextMsg: 经验已满");
            game.Click("Window_MessageBox/BtnOk");

            game.Click("RootCompanion/Part_ItemCompanion#2/BtnCompanion");
            string screen = game.WaitFor("PanelCompanion/ExpScrollbar/TextValue: 100/100");
            Assert.Contains("PanelCompanion/TextCompanionLevel: 相知", screen);
            game.Click("PanelCompanion/BtnCompanion");
            screen = game.WaitFor("Window_WorldCreatorCompanionEvent/TextTitle: 问道台");
            Assert.DoesNotContain("Window_WorldCreatorCompanion/", screen);
        }
    }

    [Fact]
    public void ASearchFindsTheRequestOfACompanionAtItsCapAndFinishingItRaisesTheLevel()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby(World(r =>
            {
                Own(r, 1, 1, 100);
                // Companion 1 sits at level 1's cap of 100, so a search finds its request. 8000
                // gold covers the 5000 it asks.
                r.Gold = 8000;
            }));
            OpenBuilding(game, EventSite);
            string screen = game.WaitFor("Window_WorldCreatorCompanionEvent/BtnSearch/Text: 搜寻委托（5）");
            Assert.Contains("Window_WorldCreatorCompanionEvent/TextNull: 暂无伙伴事件，可前往探索寻找。", screen);

            game.Click("Window_WorldCreatorCompanionEvent/BtnSearch");
            screen = game.WaitFor("Part_ItemCompanionEvent/TextReward: 完成委托好感度提升至相知");
            Assert.Contains("Window_WorldCreatorCompanionEvent/BtnSearch/Text: 搜寻委托（4）", screen);
            Assert.Contains("金灵子</color>的委托", screen);
            Assert.Contains("Window_WorldCreatorCompanionEvent/TextDesc: 道友游历途中盘缠用尽，向你求助。", screen);
            Assert.Contains("Window_WorldCreatorCompanionEvent/BtnReciveQuest/Text: 资助", screen);

            game.Click("Window_WorldCreatorCompanionEvent/BtnReciveQuest");
            screen = game.WaitFor("Window_MessageBox/TextMsg: ");
            Assert.Contains("金灵子</color>好感度提升至相知", screen);
            Assert.Contains(MsgLine + ": <color=#3fa8ffff>金灵子</color>的评分提升了。", screen);
            Assert.Contains("Window_WorldCreatorCompanionEvent/TextNull: 暂无伙伴事件，可前往探索寻找。", screen);
            // 8000 before and 3000 after: funding this request costs 5000 gold.
            Assert.Equal(3000, PlayerPrefsBridge.Instance.PlayerData.Gold);
            Assert.Equal(2, role.Part<WorldCreatorRequests.World>().Companions[1].Level);
            Assert.Empty(role.Part<CompanionRequests.CompanionState>().Events);
        }
    }

    /// <summary>
    /// A search takes a search left and finds only the requests the building's level allows and not
    /// yet listed; a request is finished only with what it asks for.
    /// </summary>
    [Fact]
    public void ASearchFindsOnlyWhatTheBuildingsLevelAllowsAndARequestNeedsItsCost()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby(World(r =>
            {
                // Only one request is found at this building's level. The second search finds
                // nothing new and the button is disabled although a search is left.
                Own(r, 1, 3, 400);
                Own(r, 2, 1, 100);
                // With no gold the request is refused: the companion stays at level 1 and event 5
                // stays listed.
                r.Gold = 0;
                CompanionRequests.CompanionState data = r.Part<CompanionRequests.CompanionState>();
                data.EventSearchNum = 2;
                // As with recruits, a fresh time of now keeps the search count at 2.
                data.LastEventFreshTime = AppTimer.CurTimeStampMsSecond;
            }));
            OpenBuilding(game, EventSite);
            game.WaitFor("搜寻委托（2）");
            game.Click("Window_WorldCreatorCompanionEvent/BtnSearch");
            string screen = game.WaitFor("搜寻委托（1）");
            Assert.Contains("木青</color>的委托", screen);
            Assert.DoesNotContain("Part_ItemCompanionEvent#2", screen);

            game.Click("Window_WorldCreatorCompanionEvent/BtnSearch");
            screen = game.WaitFor("Window_MessageBox/TextMsg: 附近暂无可探索的伙伴事件。");
            Assert.Contains("[Window_WorldCreatorCompanionEvent/BtnSearch] (disabled)", screen);
            game.Click("Window_MessageBox/BtnOk");

            game.Click("Window_WorldCreatorCompanionEvent/BtnReciveQuest");
            game.WaitFor("Window_MessageBox/TextMsg: 金币不足");
            Assert.Equal(1, role.Part<WorldCreatorRequests.World>().Companions[2].Level);
            Assert.Equal(new List<int> { 5 }, role.Part<CompanionRequests.CompanionState>().Events);
        }
    }

    [Fact]
    public void ACompanionAtTheTopLevelIsAssembledWithAndItsDropsAreGiven()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby(World(r =>
            {
                // Level 5 with 800 points is the top level, so the bar shows Max and the button
                // assembles.
                Own(r, 1, 5, 800);
                r.Gold = 0;
            }));
            OpenBuilding(game, RecruitSite);
            string screen = game.WaitFor("PanelCompanion/BtnCompanion/Text: 结伴");
            Assert.Contains("PanelCompanion/ExpScrollbar/TextValue: Max", screen);
            Assert.Contains("PanelCompanion/TextCompanionLevel: 生死之交", screen);

            game.Click("PanelCompanion/BtnCompanion");
            screen = game.WaitFor("Lobby/TextDrop: 获得: 烈火诀×1, 灵石×5000");
            Assert.Contains("PanelCompanion/BtnCompanion/Text: 已结伴", screen);
            Assert.Contains("[Window_WorldCreatorCompanion/PanelCompanion/BtnCompanion] (disabled)", screen);
            Assert.Equal(1, PlayerPrefsBridge.Instance.CompanionAccessor.CurCompanion);
            // Gold starts at 0, so the 5000 is exactly the 灵石 drop.
            Assert.Equal(5000, PlayerPrefsBridge.Instance.PlayerData.Gold);
            Assert.Equal(1, role.Part<CompanionRequests.CompanionState>().CurCompanion);
            Assert.Contains(10100, role.SpellSlots);
        }
    }

    /// <summary>The first companion is free; changing to another costs diamonds, asked first, and needs them.</summary>
    [Fact]
    public void ChangingTheAssembledCompanionCostsDiamonds()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby(World(r =>
            {
                Own(r, 1, 5, 800);
                Own(r, 2, 5, 800);
                r.Part<CompanionRequests.CompanionState>().CurCompanion = 1;
                r.Diamond = 150;
            }));
            OpenBuilding(game, RecruitSite);
            game.WaitFor("PanelCompanion/BtnCompanion/Text: 已结伴");
            game.Click("RootCompanion/Part_ItemCompanion#2/BtnCompanion");
            game.Click("PanelCompanion/BtnCompanion");
            game.WaitFor("Window_MessageBox/TextMsg: 是否花费100仙玉与道侣结伴?");
            game.Click("Window_MessageBox/BtnOk");
            game.WaitFor("PanelCompanion/BtnCompanion/Text: 已结伴");
            // 150 less the confirmed 100 leaves 50, below the price, so changing back is refused
            // and CurCompanion stays 2.
            Assert.Equal(50, role.Diamond);
            Assert.Equal(2, role.Part<CompanionRequests.CompanionState>().CurCompanion);

            game.Click("RootCompanion/Part_ItemCompanion#1/BtnCompanion");
            game.Click("PanelCompanion/BtnCompanion");
            game.WaitFor("Window_MessageBox/TextMsg: 钻石不足");
            Assert.Equal(2, PlayerPrefsBridge.Instance.CompanionAccessor.CurCompanion);
        }
    }

    [Fact]
    public void TheMineGivesItsOutputForTheWholeHoursSinceTheLastCollection()
    {
        using (var game = new GameSession())
        {
            // Two hours and five seconds back. At 1000 per hour the whole hours give 2000, and the
            // extra seconds keep the elapsed time over two hours despite any delay before the
            // window reads it. The time text is matched only up to "02:00:0", so the check holds
            // while under ten seconds past.
            Role role = game.EnterLobby(World(r =>
                r.Part<CompanionRequests.CompanionState>().LastRewardTime[3] = AppTimer.CurTimeStampMsSecond - 2 * 3600000L - 5000));
            OpenBuilding(game, MatSite);
            string screen = game.WaitFor("Window_WorldCreatorCompanionMat/TextMatGetNum: 待收取数量：2000/12000");
            Assert.Contains("Window_WorldCreatorCompanionMat/TextMatName: 玄铁精", screen);
            Assert.Contains("Window_WorldCreatorCompanionMat/TextSourcePerHour: 产出效率：1000/小时", screen);
            Assert.Contains("Window_WorldCreatorCompanionMat/TextTime: 累计时间：02:00:0", screen);
            Assert.Contains("Window_WorldCreatorCompanionMat/TextMatNum: 已拥有数量：0", screen);

            game.Click("Window_WorldCreatorCompanionMat/BtnGetReward");
            screen = game.WaitFor("Lobby/TextDrop: 获得: 玄铁精×2000");
            Assert.Contains("Window_WorldCreatorCompanionMat/TextMatNum: 已拥有数量：2000", screen);
            Assert.Contains("Window_WorldCreatorCompanionMat/TextMatGetNum: 待收取数量：0/12000", screen);
            Assert.Contains("[Window_WorldCreatorCompanionMat/BtnGetReward] (disabled)", screen);
            Assert.Equal(2000, role.Items[10006]);
        }
    }

    /// <summary>A mine counts from when it is built, and nothing is given before sage_reward_min_time.</summary>
    [Fact]
    public void ANewMineCountsFromItsBuildingAndGivesNothingBeforeTheMinTime()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby(World(r =>
            {
                WorldCreatorAccessor data = r.Part<WorldCreatorRequests.World>().Data;
                // A bare land at the mine site, with 80 of each resource, so the mine is built in
                // place during the test.
                data.CurMapItemDic[7] = new CreatorSiteData { Land = 1 };
                data.RescoureDic[CreateResourceEnum.XuanBing] = 80;
                data.RescoureDic[CreateResourceEnum.YangLei] = 80;
            }));
            OpenBuilding(game, MatSite);
            game.Click("Part_ItemCreatorObj#2/BtnBuild");
            game.WaitFor(MatSite + "/TextName: 玄铁矿");
            game.Click(MatSite + "/IconLand");
            string screen = game.WaitFor("Window_WorldCreatorCompanionMat/TextTime: 累计时间：00:00:0");
            Assert.Contains("[Window_WorldCreatorCompanionMat/BtnGetReward] (disabled)", screen);
            // The build itself stamps LastRewardTime[3], within ten seconds of now.
            Assert.InRange(AppTimer.CurTimeStampMsSecond - role.Part<CompanionRequests.CompanionState>().LastRewardTime[3], 0, 10000);

            // Sent directly because the button is disabled, to check that the server also gives
            // nothing before sage_reward_min_time.
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_CompanionResReward(3));
            game.WaitFor("Window_MessageBox/TextMsg: 暂无可领取的奖励");
            Assert.False(role.Items.ContainsKey(10006));
        }
    }

    /// <summary>The companion buildings level up and are destroyed as the other buildings; the request building stays.</summary>
    [Fact]
    public void TheCompanionBuildingsLevelUpAndAreDestroyedButNotTheRequestBuilding()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(World(r =>
            {
                WorldCreatorAccessor data = r.Part<WorldCreatorRequests.World>().Data;
                data.RescoureDic[CreateResourceEnum.XuanBing] = 100;
                data.RescoureDic[CreateResourceEnum.YangLei] = 100;
                data.RescoureDic[CreateResourceEnum.BiHuo] = 100;
            }));
            OpenBuilding(game, RecruitSite);
            game.Click("Window_WorldCreatorCompanion/BtnLevelUp");
            string screen = game.WaitFor("Window_WorldCreatorCompanion/TextLevel: 招贤馆2级");
            Assert.Contains(MsgLine + ": 新建筑【招贤馆】落成。", screen);
            // 100 less 30 for the level-up leaves 70 XuanBing.
            Assert.Contains("Window_WorldCreatorMap/TextSource0: XuanBing:70", screen);
            game.Click("Window_WorldCreatorCompanion/Mask");

            game.Click(MatSite + "/IconLand");
            game.Click("Window_WorldCreatorCompanionMat/BtnDestory");
            game.WaitFor("是否将此地形及建筑全部销毁？");
            game.Click("Window_MessageBox/BtnOk");
            // The check is that the window and the mine's name are gone, so there is no text to
            // wait for. Wait a fixed time and read the screen instead.
            game.Host.Wait(0.3f);
            screen = game.Host.Show();
            Assert.DoesNotContain("Window_WorldCreatorCompanionMat", screen);
            Assert.DoesNotContain(MatSite + "/TextName", screen);

            game.Click(EventSite + "/IconLand");
            game.Click("Window_WorldCreatorCompanionEvent/BtnLevelUp");
            game.WaitFor("Window_WorldCreatorCompanionEvent/TextLevel: 问道台2级");
            game.Click("Window_WorldCreatorCompanionEvent/BtnDestory");
            game.WaitFor("是否将此地形及建筑全部销毁？");
            game.Click("Window_MessageBox/BtnOk");
            // The request building refuses destruction and stays as Building 4 at key 13.
            game.WaitFor("Window_MessageBox/TextMsg: 该功能暂未开放");
            Assert.Equal(4, PlayerPrefsBridge.Instance.WorldCreatorAccessor.CurMapItemDic[13].Building);
        }
    }
}
