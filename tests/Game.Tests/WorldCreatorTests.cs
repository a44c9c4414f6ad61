using System;
using System.Collections.Generic;
using GameServer;
using Xunit;

/// <summary>
/// The world creator reached from the cave hub (WindowBig_CaveChoose, BtnWorldCreator): the map
/// with its lands, buildings and exchanges, the building windows, the sage point collection, the
/// sage level rewards, the sage boss and the rankings, against the worlds the server keeps.
/// </summary>
public class WorldCreatorTests
{
    /// <summary>
    /// Map items are numbered from 1 and sites from 0: item #13 is site 12, the only land in most
    /// worlds here. Item #8 is site 7, five before it.
    /// </summary>
    private const string Center = "Part_WorldCreatorMapItem#13";
    private const string Above = "Part_WorldCreatorMapItem#8";
    /// <summary>
    /// The first message line of the scroll view. A later line carries a suffix such as "#2".
    /// </summary>
    private const string MsgLine = "WindowBig_WorldCreator/TextScrollView/RootTextItem/TextLine";

    /// <summary>A role past the open level whose world is open: lands and buildings by position (land, building, level).</summary>
    private static Action<Role> World(int[,] sites, int xuanBing = 0, int yangLei = 0, int biHuo = 0, Action<Role> more = null)
    {
        // Each row of sites is (position, land, building, building level). Resources not given
        // start at 0.
        return role =>
        {
            // Below this level the hub button only shows a message instead of opening the map.
            role.Level = GameConstUtils.world_creator_open_level;
            WorldCreatorAccessor data = role.Part<WorldCreatorRequests.World>().Data;
            // IsOpened and IsInit mark the world as entered before, so the first-entry dialog does
            // not come up.
            data.IsOpened = true;
            data.IsInit = true;
            for (int i = 0; i < sites.GetLength(0); i++)
            {
                data.CurMapItemDic[sites[i, 0]] = new CreatorSiteData { Land = sites[i, 1], Building = sites[i, 2], BuildingLevel = sites[i, 3] };
            }
            data.RescoureDic[CreateResourceEnum.XuanBing] = xuanBing;
            data.RescoureDic[CreateResourceEnum.YangLei] = yangLei;
            data.RescoureDic[CreateResourceEnum.BiHuo] = biHuo;
            if (more != null)
            {
                more(role);
            }
        };
    }

    private static string OpenWorldCreator(GameSession game)
    {
        game.Host.Open("WindowBig_CaveChoose", new[] { "CaveInfo", "false" });
        game.Click("WindowBig_CaveChoose/BtnWorldCreator");
        // TextSource0 is the first resource line of the map window. Once it shows, the map is
        // drawn.
        return game.WaitFor("Window_WorldCreatorMap/TextSource0");
    }

    private static WorldCreatorRequests.CrossSage CrossSage(GameSession game)
    {
        // All roles here are on server 1, so their bosses and damage live in that server's cross
        // group.
        return WorldCreatorRequests.CrossSageOf(game.Server.State, CrossGroup.CrossGroupFetcher.GetCurServerCrossGroup(1));
    }

    [Fact]
    public void TheCaveHubOpensTheWorldCreatorWithTheFirstEntryDialogAndItsExitGoesBack()
    {
        using (var game = new GameSession())
        {
            // No World setup here, so the world is not opened yet and the first-entry dialog
            // shows.
            game.EnterLobby(role => role.Level = GameConstUtils.world_creator_open_level);
            string screen = OpenWorldCreator(game);
            Assert.Contains("Window_FullScreenDialog/TextDialog: 混沌初分", game.WaitFor("Window_FullScreenDialog"));
            Assert.Contains("BtnFreeExchange/Text: 盘古开天（5）", screen);
            Assert.Contains("[WindowBig_WorldCreator/ButtonTab0] (disabled)", screen);
            // The world starts with one land in the middle: its tile takes a building.
            game.Click("Window_FullScreenDialog/BtnClose");
            game.Click(Center + "/IconLand");
            Assert.Contains("Window_WorldCreatorCreate/TextTitle: 建筑建造", game.Host.Show());

            game.Click("WindowBig_WorldCreator/ButtonExit");
            screen = game.WaitFor("WindowBig_CaveChoose/BtnWorldCreator");
            Assert.DoesNotContain("WindowBig_WorldCreator", screen);
            Assert.DoesNotContain("Window_WorldCreatorMap", screen);
        }
    }

    [Fact]
    public void AWorldOpenedBeforeOpensWithoutTheDialogAndBelowTheOpenLevelTheButtonOnlyTells()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(World(new[,] { { 12, 1, 0, 0 } }));
            OpenWorldCreator(game);
            // The wait gives the dialog time to appear before the test checks that it did not.
            game.Host.Wait(0.2f);
            Assert.DoesNotContain("Window_FullScreenDialog", game.Host.Show());
            game.Click("WindowBig_WorldCreator/ButtonExit");

            // Only the client's level is lowered. The refusal shown comes from the client before
            // any request.
            PlayerPrefsBridge.Instance.PlayerData.Level = GameConstUtils.world_creator_open_level - 1;
            game.Click("WindowBig_CaveChoose/BtnWorldCreator");
            string screen = game.WaitFor("Window_MessageBox/TextMsg: 开天圣域");
            Assert.DoesNotContain("Window_WorldCreatorMap", screen);
        }
    }

    [Fact]
    public void AnEmptyTileTakesALandAndALandABuildingAndTheMapRedraws()
    {
        using (var game = new GameSession())
        {
            // Resources 300/100/0. The building costs 100 XuanBing and 50 YangLei (300→200,
            // 100→50), and the land after it another 100 XuanBing (200→100).
            game.EnterLobby(World(new[,] { { 12, 1, 0, 0 } }, 300, 100, 0));
            OpenWorldCreator(game);

            game.Click(Center + "/IconLand");
            game.Click("Part_ItemCreatorObj#1/BtnBuild");
            string screen = game.WaitFor(Center + "/TextName: 聚灵阵");
            Assert.Contains("Window_WorldCreatorMap/TextSource0: XuanBing:200", screen);
            Assert.Contains("Window_WorldCreatorMap/TextSource1: YangLei:50", screen);
            Assert.DoesNotContain("Window_WorldCreatorCreate", screen);

            game.Click(Above + "/IconLand");
            Assert.Contains("Window_WorldCreatorCreate/TextTitle: 地形建造", game.Host.Show());
            game.Click("Part_ItemCreatorObj#1/BtnBuild");
            game.WaitFor("Window_WorldCreatorMap/TextSource0: XuanBing:100");
            game.Click(Above + "/IconLand");
            Assert.Contains("Window_WorldCreatorCreate/TextTitle: 建筑建造", game.Host.Show());
            // Clicking item #8 built the land on site 7.
            Assert.Equal(1, PlayerPrefsBridge.Instance.WorldCreatorAccessor.CurMapItemDic[7].Land);
        }
    }

    [Fact]
    public void TheLandsListedAgainAfterTheBuildingsKeepTheTablesOrder()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(World(new[,] { { 12, 1, 0, 0 } }));
            OpenWorldCreator(game);
            game.Click(Above + "/IconLand");
            game.Click("Window_WorldCreatorCreate/Mask");
            game.Click(Center + "/IconLand");
            // The wait makes sure the building list was drawn before the land list is opened
            // again.
            game.WaitFor("Scroller/Part_ItemCreatorObj#3/TextName: 玄铁矿");
            game.Click("Window_WorldCreatorCreate/Mask");
            game.Click(Above + "/IconLand");

            string screen = game.WaitFor("Window_WorldCreatorCreate/TextTitle: 地形建造");
            // The trailing newline keeps a longer name from matching. Item #3 is not checked.
            Assert.Contains("Scroller/Part_ItemCreatorObj#1/TextName: 灵泉\n", screen);
            Assert.Contains("Scroller/Part_ItemCreatorObj#2/TextName: 火山\n", screen);
            Assert.Contains("Scroller/Part_ItemCreatorObj#4/TextName: 平原\n", screen);
        }
    }

    /// <summary>Only the neighbours of a land are open; the server builds only what the resources pay for.</summary>
    [Fact]
    public void ALockedTileIsRefusedAndABuildingTheResourcesDoNotPayForToo()
    {
        using (var game = new GameSession())
        {
            // 99 XuanBing is one short of the 100 the building costs.
            game.EnterLobby(World(new[,] { { 12, 1, 0, 0 } }, 99, 50, 0));
            OpenWorldCreator(game);

            // Item #1 is site 0, which is no neighbour of the land on site 12.
            game.Click("Part_WorldCreatorMapItem#1/IconLand");
            game.WaitFor("Window_MessageBox/TextMsg: 该区域无法建造");
            game.Click("Window_MessageBox/BtnOk");

            game.Click(Center + "/IconLand");
            game.Click("Part_ItemCreatorObj#1/BtnBuild");
            string screen = game.WaitFor("Window_MessageBox/TextMsg: 圣域资源不足");
            // A refused build leaves the resources and the map as they were.
            Assert.Contains("Window_WorldCreatorMap/TextSource0: XuanBing:99", screen);
            Assert.DoesNotContain(Center + "/TextName", screen);
        }
    }

    [Fact]
    public void TheExchangesTakeTheirCostAndAddTheResource()
    {
        using (var game = new GameSession())
        {
            // Five free exchanges, so the button shows 4 after one.
            game.EnterLobby(World(new[,] { { 12, 1, 0, 0 } }, more: r => r.Part<WorldCreatorRequests.World>().Data.FreeExchangeNum = 5));
            OpenWorldCreator(game);

            game.Click("Window_WorldCreatorMap/BtnFreeExchange");
            string screen = game.WaitFor("盘古开天（4）");
            Assert.Contains("Window_WorldCreatorMap/TextRemainTime: 下次恢复时间：", screen);
            Assert.Contains("Lobby/TextDrop: 获得: ", screen);

            game.Click("Window_WorldCreatorMap/BtnDiamond");
            Assert.Contains("Window_ExchangeCreatorSource/TextExchangeNum: 今日兑换(3/3)", game.Host.Show());
            game.Click("Window_ExchangeCreatorSource/Source2");
            game.Click("Window_ExchangeCreatorSource/TBtnOk");
            // The first paid exchange costs 50 and the next one 100. Ending on 50 diamonds means
            // the role held 100.
            game.WaitFor("是否花费50仙玉兑换？");
            game.Click("Window_MessageBox/BtnOk");
            screen = game.WaitFor("今日兑换(2/3)");
            Assert.Contains("BtnDiamond/Text: 仙玉兑换(2/3)", screen);
            Assert.Contains("TextCostDiamond: 本次消耗100仙玉", screen);
            Assert.Contains("Lobby/TextDrop: 获得: BiHuo×", screen);
            Assert.Equal(50, PlayerPrefsBridge.Instance.PlayerData.Diamond);
            // At least 50, since the exchanged amount is not fixed here.
            Assert.True(PlayerPrefsBridge.Instance.WorldCreatorAccessor.GetCreateResourceNum(CreateResourceEnum.BiHuo) >= 50);
        }
    }

    /// <summary>A paid exchange needs its cost and a count left for the day; the free one a count left.</summary>
    [Fact]
    public void AnExchangeIsRefusedWithoutItsCostOrCount()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(World(new[,] { { 12, 1, 0, 0 } }, more: r =>
            {
                WorldCreatorAccessor data = r.Part<WorldCreatorRequests.World>().Data;
                // Plenty of diamonds, so only the used-up count of 3 can refuse the paid exchange.
                r.Diamond = 1000;
                data.ExchangeNumDic[GamePlayer.WealthType.Diamond] = 3;
                // A refresh time never reached keeps the daily reset from giving the counts back.
                data.DailyFreshTime = long.MaxValue;
                // Refreshed just now, so no free exchange has come back and the free button stays
                // disabled.
                data.LastFreeExchangeFreshTime = AppTimer.CurTimeStampMsSecond;
            }));
            string screen = OpenWorldCreator(game);
            Assert.Contains("[Window_WorldCreatorMap/BtnFreeExchange] (disabled)", screen);

            game.Click("Window_WorldCreatorMap/BtnGold");
            game.WaitFor("Window_MessageBox/TextMsg: 金币不足");
            game.Click("Window_MessageBox/BtnOk");

            game.Click("Window_WorldCreatorMap/BtnDiamond");
            game.Click("Window_ExchangeCreatorSource/Source0");
            game.Click("Window_ExchangeCreatorSource/TBtnOk");
            game.WaitFor("Window_MessageBox/TextMsg: 今日兑换次数已用完");
            // The refusal added nothing.
            Assert.Equal(0, PlayerPrefsBridge.Instance.WorldCreatorAccessor.GetCreateResourceNum(CreateResourceEnum.XuanBing));
        }
    }

    [Fact]
    public void TheBuildingWindowsLevelUpAndTheStationIsDestroyedAfterConfirming()
    {
        using (var game = new GameSession())
        {
            // The level shown is the stored level plus one. Site 12 stores 0 and shows level 1
            // going to 2. Site 7 stores 1 and shows 2 going to 3, which is full.
            game.EnterLobby(World(new[,] { { 12, 1, 1, 0 }, { 7, 2, 5, 1 } }, 100, 100, 100));
            OpenWorldCreator(game);

            game.Click(Center + "/IconLand");
            Assert.Contains("Window_WorldCreatorKaiTianTai/TextExpPerHour: 圣域之力：180/小时", game.Host.Show());
            game.Click("Window_WorldCreatorKaiTianTai/BtnLevelUp");
            string screen = game.WaitFor("Window_WorldCreatorKaiTianTai/TextLevel: 聚灵阵2级");
            Assert.Contains("Window_WorldCreatorKaiTianTai/TextExpPerHour: 圣域之力：230/小时", screen);
            Assert.Contains(MsgLine + ": 新建筑【聚灵阵】落成。", screen);
            // The level-up took 20 XuanBing (100→80).
            Assert.Contains("Window_WorldCreatorMap/TextSource0: XuanBing:80", screen);
            game.Click("Window_WorldCreatorKaiTianTai/Mask");

            game.Click(Above + "/IconLand");
            Assert.Contains("Window_WorldCreatorSageAddtion/TextLevel: 经验驿站2级", game.Host.Show());
            game.Click("Window_WorldCreatorSageAddtion/BtnLevelUp");
            screen = game.WaitFor("Window_WorldCreatorSageAddtion/TextLevel: 经验驿站3级");
            Assert.Contains("[Window_WorldCreatorSageAddtion/BtnLevelUp] (disabled)", screen);
            Assert.Contains("Window_WorldCreatorSageAddtion/TextCondition: 等级已满", screen);

            game.Click("Window_WorldCreatorSageAddtion/BtnDestory");
            game.WaitFor("是否将此地形及建筑全部销毁？");
            // Cancelling the confirmation leaves the building standing.
            game.Click("Window_MessageBox/BtnCancel");
            Assert.Contains(Above + "/TextName: 经验驿站", game.Host.Show());
            game.Click("Window_WorldCreatorSageAddtion/BtnDestory");
            game.Click("Window_MessageBox/BtnOk");
            // The wait gives the server's reply time to remove the site.
            game.Host.Wait(0.3f);
            screen = game.Host.Show();
            Assert.DoesNotContain("Window_WorldCreatorSageAddtion", screen);
            Assert.DoesNotContain(Above + "/TextName", screen);
            Assert.False(PlayerPrefsBridge.Instance.WorldCreatorAccessor.CurMapItemDic.ContainsKey(7));
        }
    }

    [Fact]
    public void TheKaiTianTaiCollectsTheSagePointsOfTheHoursSinceTheLastCollection()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(World(new[,] { { 12, 1, 1, 1 } }, more: r =>
                r.Part<WorldCreatorRequests.World>().Data.LastSageRewardTime = AppTimer.CurTimeStampMsSecond - 2 * 3600000L - 1000));
            OpenWorldCreator(game);
            game.Click(Center + "/IconLand");
            game.Click("Window_WorldCreatorKaiTianTai/BtnGet");

            string screen = game.WaitFor(MsgLine + ": 获得圣人点数300。");
            Assert.Contains("Lobby/TextDrop: 获得: 圣人点×300", screen);
            Assert.Contains("[Window_WorldCreatorKaiTianTai/BtnGet] (disabled)", screen);
            Assert.Equal(300, PlayerPrefsBridge.Instance.PlayerData.SagePoint);
        }
    }

    /// <summary>The hours count up to sage_reward_max_time; before sage_reward_min_time nothing is given.</summary>
    [Fact]
    public void TheSagePointsStopAtTheMaxTimeAndComeOnlyAfterTheMinTime()
    {
        using (var game = new GameSession())
        {
            // With no last collection time set, the time shown is at the cap of 12:00:00, and the
            // collection gives 1200.
            Role role = game.EnterLobby(World(new[,] { { 12, 1, 1, 0 } }));
            OpenWorldCreator(game);
            game.Click(Center + "/IconLand");
            Assert.Contains("Window_WorldCreatorKaiTianTai/TextTime: 已祈祷时间：12:00:00", game.Host.Show());
            game.Click("Window_WorldCreatorKaiTianTai/BtnGet");
            game.WaitFor(MsgLine + ": 获得圣人点数1200。");

            // Sent straight to the server, since the button is disabled by now. Less than the
            // minimum time has passed, so nothing is given.
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_CreatorSageReward());
            game.WaitFor("Window_MessageBox/TextMsg: 暂无可领取的奖励");
            Assert.Equal(1200, PlayerPrefsBridge.Instance.PlayerData.SagePoint);
            Assert.Equal(1200, role.SagePoint);
        }
    }

    [Fact]
    public void TheSageRewardTabPullsTheRankAndGivesTheRewardOfTheLevelReached()
    {
        using (var game = new GameSession())
        {
            // Gold starts at 0, so the 5000 read afterwards is the reward alone.
            game.EnterLobby(World(new[,] { { 12, 1, 0, 0 } }, more: r => { r.SagePoint = 150; r.Sect = 1; r.Gold = 0; }));
            OpenWorldCreator(game);
            game.Click("WindowBig_WorldCreator/ButtonTab1");

            string screen = game.WaitFor("Window_WorldSageReward/TextRank: 圣域排名：1");
            Assert.Contains("Window_WorldSageReward/TextSageExp: 圣域之力：150", screen);
            Assert.Contains("Window_WorldSageReward/TextPhyDef: 物防：200", screen);
            Assert.Contains("Part_ItemSageReward#1/TextLevel: 小有名气", screen);
            Assert.Contains("Part_ItemSageReward#1/BtnGetReward/Text: 可领取", screen);
            Assert.Contains("[Window_WorldSageReward/Scroller/Part_ItemSageReward#2/BtnGetReward] (disabled)", screen);

            game.Click("Part_ItemSageReward#1/BtnGetReward");
            screen = game.WaitFor("Lobby/TextDrop: 获得: ");
            Assert.DoesNotContain("Part_ItemSageReward#1/BtnGetReward", screen);
            Assert.Contains("灵石×5000", screen);
            Assert.Equal(5000, PlayerPrefsBridge.Instance.PlayerData.Gold);
            Assert.Equal(2, PlayerPrefsBridge.Instance.WorldCreatorAccessor.SageLevelRewardedLevel);
        }
    }

    /// <summary>The rank is pulled on the first visit only; a level not reached is refused by the server too.</summary>
    [Fact]
    public void TheSelfRankIsPulledOnceAndALevelNotReachedIsRefused()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(World(new[,] { { 12, 1, 0, 0 } }, more: r => r.SagePoint = 150));
            OpenWorldCreator(game);
            game.Click("WindowBig_WorldCreator/ButtonTab1");
            game.WaitFor("圣域排名：1");

            // The rival has more points but comes after the first pull. Rank 1 still showing
            // proves the tab does not ask again.
            Role other = game.Server.State.CreateRole("passport:rival", 2, 2);
            other.SagePoint = 500;
            game.Click("WindowBig_WorldCreator/ButtonTab0");
            game.Click("WindowBig_WorldCreator/ButtonTab1");
            game.Host.Wait(0.3f);
            Assert.Contains("Window_WorldSageReward/TextRank: 圣域排名：1", game.Host.Show());

            // Level 4 is beyond what 150 points reach, so the server refuses it.
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_CreatorSageLevelReward(4));
            game.WaitFor("Window_MessageBox/TextMsg: 暂无可领取的奖励");
            Assert.Equal(0, PlayerPrefsBridge.Instance.WorldCreatorAccessor.SageLevelRewardedLevel);
        }
    }

    [Fact]
    public void TheSageBossTabChallengesABossAndBuysAChallengeWhenNoneIsLeft()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby(World(new[,] { { 12, 1, 0, 0 } }, more: r => r.Diamond = 80));
            OpenWorldCreator(game);
            game.Click("WindowBig_WorldCreator/ButtonTab2");
            string screen = game.WaitFor("Window_WorldSagePVE/TextChallengeNum: 可挑战次数：3");
            Assert.Contains("Part_ItemSageBossInfo#1/TextName: 山野妖狐", screen);
            Assert.Contains("Part_ItemSageBossInfo#2/TextHp: 100%", screen);
            Assert.DoesNotContain("Part_ItemSageBossInfo#3", screen);
            // Buying is disabled while challenges remain.
            Assert.Contains("[Window_WorldSagePVE/BtnAddChallenge] (disabled)", screen);

            game.Click("Part_ItemSageBossInfo#2/BtnChallenge");
            screen = game.WaitFor("可挑战次数：2");
            long damage = CrossSage(game).DamageOn(2);
            Assert.InRange(damage, 200, 2000);
            Assert.Contains(MsgLine + ": 你对黑风老妖造成了" + damage + "点伤害。", screen);
            // Boss #2 has 30000 hp, and the percentage rounds up. For example, 1000 damage gives
            // ceil(96.67) = 97%.
            Assert.Contains("Part_ItemSageBossInfo#2/TextHp: " + UnityEngine.Mathf.CeilToInt((30000 - damage) / 30000f * 100f) + "%", screen);
            Assert.Contains("Part_ItemSageBossInfo#2/TextFirstName: " + ServerSetting.GetServerName(1) + "-" + role.Name, screen);

            game.Click("Part_ItemSageBossInfo#2/BtnChallenge");
            game.WaitFor("可挑战次数：1");
            game.Click("Part_ItemSageBossInfo#2/BtnChallenge");
            game.WaitFor("可挑战次数：0");
            game.Click("Window_WorldSagePVE/BtnAddChallenge");
            game.WaitFor("是否消耗50仙玉增加挑战次数？");
            game.Click("Window_MessageBox/BtnOk");
            game.WaitFor("可挑战次数：1");
            Assert.Equal(30, PlayerPrefsBridge.Instance.PlayerData.Diamond);
        }
    }

    /// <summary>The server counts the challenges and the bought ones against the diamonds held.</summary>
    [Fact]
    public void AChallengeWithoutChallengesLeftAndABuyWithoutDiamondsAreRefused()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby(World(new[,] { { 12, 1, 0, 0 } }, more: r => r.Diamond = 10));
            // The server state is changed under its lock.
            lock (game.Server.State)
            {
                // ChallengeNum counts challenges used, so 3 leaves 0.
                CrossSage(game).FighterOf(role).ChallengeNum = 3;
            }
            OpenWorldCreator(game);
            game.Click("WindowBig_WorldCreator/ButtonTab2");
            game.WaitFor("可挑战次数：0");

            game.Click("Part_ItemSageBossInfo#1/BtnChallenge");
            game.WaitFor("Window_MessageBox/TextMsg: 挑战次数不足");
            game.Click("Window_MessageBox/BtnOk");
            // The refused challenge dealt no damage.
            Assert.Equal(0, CrossSage(game).DamageOn(1));

            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_CrossSageBuyChallenge());
            game.WaitFor("Window_MessageBox/TextMsg: 钻石不足");
            Assert.Equal(0, PlayerPrefsBridge.Instance.SageBossAccessor.SageBossChallengeBuy);
        }
    }

    [Fact]
    public void AChallengeBoughtWithNoneLeftOpensTheFinalBoss()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby(World(new[,] { { 12, 1, 0, 0 } }, more: r => r.Diamond = 80));
            lock (game.Server.State)
            {
                // 30000 on boss 2, its full hp, marks the regular bosses as beaten, so only the
                // challenge count keeps the final boss locked.
                CrossSage(game).Damage[1] = new Dictionary<Role, long> { { role, 10000 } };
                CrossSage(game).Damage[2] = new Dictionary<Role, long> { { role, 30000 } };
                CrossSage(game).FighterOf(role).ChallengeNum = 3;
            }
            OpenWorldCreator(game);
            game.Click("WindowBig_WorldCreator/ButtonTab2");
            Assert.Contains("[Window_WorldSagePVE/PanelFinalBoss/BtnChallenge] (disabled)", game.WaitFor("可挑战次数：0"));

            game.Click("Window_WorldSagePVE/BtnAddChallenge");
            game.Click("Window_MessageBox/BtnOk");
            // The newline right after the path means the button carries no "(disabled)" mark.
            Assert.Contains("[Window_WorldSagePVE/PanelFinalBoss/BtnChallenge]\n", game.WaitFor("可挑战次数：1"));
        }
    }

    /// <summary>
    /// With the regular bosses beaten the final boss comes; when it falls the bosses go a level up and
    /// each fighter's share of the level's hp is its reward, the best on the final boss its MVP.
    /// </summary>
    [Fact]
    public void TheFinalBossFallsAndTheRewardIsTheShareOfTheLevelDealt()
    {
        using (var game = new GameSession(settings => settings.Roles.Add(
            new ServerSettings.ExistingRole { Account = "rival", Password = "secret1", ServerId = 1, Name = "对手", SageBossDamage = new long[] { 0, 30000, 39900 } })))
        {
            Role role = game.EnterLobby(World(new[,] { { 12, 1, 0, 0 } }));
            Role rival = game.Server.State.ServerRoles(1).Find(r => r.Name == "对手");
            WorldCreatorRequests.CrossSage sage = CrossSage(game);
            lock (game.Server.State)
            {
                // Damage[1] is replaced whole, while Damage[3] only gets the role's entry added to
                // what the settings put there.
                sage.Damage[1] = new Dictionary<Role, long> { { role, 10000 } };
                sage.Damage[3][role] = 60000;
            }
            OpenWorldCreator(game);
            game.Click("WindowBig_WorldCreator/ButtonTab2");
            string screen = game.WaitFor("Window_WorldSagePVE/PanelFinalBoss/TextTitle: 血海魔尊来袭");
            Assert.Contains("[Window_WorldSagePVE/BtnGetReward] (disabled)", screen);
            Assert.Contains("Part_ItemSageBossInfo#2/BtnChallenge/Text: 已击败", screen);

            game.Click("PanelFinalBoss/BtnChallenge");
            screen = game.WaitFor("击败2级宙斯");
            Assert.Contains(MsgLine + ": 你对血海魔尊造成了100点伤害。", screen);
            Assert.DoesNotContain("PanelFinalBoss/TextTitle", screen);
            Assert.Contains("Part_ItemSageBossInfo#1/TextHp: 100%", screen);
            // The fall of the final boss raises the boss level, restores the hp and resets the
            // challenges to 3.
            Assert.Contains("Window_WorldSagePVE/TextChallengeNum: 可挑战次数：3", screen);

            game.Click("Window_WorldSagePVE/BtnGetReward");
            screen = game.WaitFor(MsgLine + "#2: 圣域首领已被击败，你获得了最佳输出奖励！");
            Assert.Contains("Lobby/TextDrop: 获得: 圣人点×51", screen);
            Assert.Contains("[Window_WorldSagePVE/BtnGetReward] (disabled)", screen);
            Assert.Equal(51, PlayerPrefsBridge.Instance.PlayerData.SagePoint);
            // The rival is not playing, so its share waits on the server as pending points.
            Assert.Equal(50, sage.FighterOf(rival).PendingPoint);
        }
    }

    [Fact]
    public void TheRankTabShowsTheTopTenBySagePointsAndTheCompanionsByScore()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby(World(new[,] { { 12, 1, 0, 0 } }, more: r => r.SagePoint = 55));
            Role other = null;
            // Roles sage1 to sage11 have 10 to 110 points, on server 2 when i is odd and server 1
            // when even. The top is sage11 with 110 on server 2. The role's 55 comes after six
            // others, so rank 7. Tenth place is 30.
            for (int i = 1; i <= 11; i++)
            {
                other = game.Server.State.CreateRole("passport:sage" + i, 1 + i % 2, 1);
                other.SagePoint = i * 10;
            }
            lock (game.Server.State)
            {
                // Only two roles have companions, so the list has two rows. This tab has no
                // own-rank row.
                role.Part<WorldCreatorRequests.World>().Companions[2] = new CompanionData { Idx = 2, Sex = 1, Point = 80 };
                other.Part<WorldCreatorRequests.World>().Companions[4] = new CompanionData { Idx = 4, Sex = 2, Point = 95 };
            }
            OpenWorldCreator(game);
            game.Click("WindowBig_WorldCreator/ButtonTab3");

            string screen = game.WaitFor("Window_WorldCreatorRank/MyRankItem/TextRank: 7");
            Assert.Contains("Part_ItemRanking#1/TextContent1: 110", screen);
            Assert.Contains("Part_ItemRanking#1/TextContent0: " + ServerSetting.GetServerName(2), screen);
            Assert.Contains("Part_ItemRanking#7/TextName: " + role.Name, screen);
            Assert.Contains("Part_ItemRanking#10/TextContent1: 30", screen);
            Assert.DoesNotContain("Part_ItemRanking#11", screen);
            Assert.Contains("Window_WorldCreatorRank/MyRankItem/TextContent1: 55", screen);

            game.Click("Window_WorldCreatorRank/BtnTab1");
            screen = game.WaitFor("Window_WorldCreatorRank/TextTitle1: 资质");
            Assert.Contains("Part_ItemRanking#1/TextName: " + other.Name, screen);
            Assert.Contains("Part_ItemRanking#1/TextContent1: 95", screen);
            Assert.Contains("Part_ItemRanking#2/TextName: " + role.Name, screen);
            Assert.Contains("Part_ItemRanking#2/TextContent1: 80", screen);
            Assert.DoesNotContain("Part_ItemRanking#3", screen);
            Assert.DoesNotContain("MyRankItem/TextRank", screen);

            game.Click("Window_WorldCreatorRank/BtnTab2");
            // The third tab lists nothing.
            Assert.DoesNotContain("Part_ItemRanking#1", game.Host.Show());
        }
    }
}
