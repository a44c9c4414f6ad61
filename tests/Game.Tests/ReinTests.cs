using GameServer;
using Xunit;

/// <summary>
/// Reincarnation from the cave hub's BtnRebirth: the record and its list, a divided self started
/// and loaded into and back, the diamonds it inherits, the talents and the leaderboard.
/// </summary>
public class ReinTests
{
    /// <summary>
    /// Both roles' stages feed the list: the main role at 20 and a divided self at 15 give the
    /// total of 300 that the talent tab also shows as its points.
    /// </summary>
    [Fact]
    public void BtnRebirthPullsTheRecordWithTheDividedSelfsStagesAndShowsTheTabs()
    {
        using (var game = new GameSession())
        {
            Role main = game.EnterLobby(r => r.Level = 20);
            // The divided self is a second role on the same account and server, linked both ways
            // through MainUid and ReinUid.
            DividedSelf(game, main, 1, 15);

            string list = OpenRein(game);
            Assert.Contains("Window_ReinList/TextCurSect: 转世宗门：剑宗", list);
            Assert.Contains("Window_ReinList/TextPoint: 总轮回点：300", list);
            Assert.Contains("Window_ReinList/TextRank: 我的排名：1", list);
            Assert.Contains("Part_ItemRebirth#1/TextPoint: 400", list);
            Assert.Contains("Part_ItemRebirth#2/TextPoint: 100", list);
            game.Click("WindowBig_Rein/BtnQA");
            game.WaitFor("Window_Introduce/TextDesc: 轮回转世");
            game.Click("WindowBig_Rein/BtnTab1");
            // Tab 1 replaces the list, so the list's window is gone once the talents show.
            Assert.DoesNotContain("Window_ReinList", game.WaitFor("Window_ReinTalent/TextPoint: 轮回点：300/300"));
            game.Click("WindowBig_Rein/BtnExit");
            // Exit closes the whole big window and leaves the cave hub's own button on screen.
            Assert.DoesNotContain("WindowBig_Rein", game.WaitFor("[WindowBig_CaveChoose/BtnRebirth]"));
        }
    }

    [Fact]
    public void BelowItsLevelBtnRebirthOnlySaysWhenItOpens()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(r => r.Level = 10);

            // Below the opening level the hub only reports when reincarnation opens, and the big
            // window never appears.
            Assert.Contains("轮回转世", OpenRein(game, "开放"));
            Assert.DoesNotContain("WindowBig_Rein", game.Host.Show());
        }
    }

    [Fact]
    public void StartingADividedSelfCreatesItWithTheSetDiamondsAndLoadsIntoIt()
    {
        using (var game = new GameSession())
        {
            Role main = game.EnterLobby(r =>
            {
                r.Level = 20;
                r.Diamond = 1000;
                // The diamonds to inherit are set before entering, so the list shows them as
                // 传承仙玉：300.
                r.Part<ReinPart>().ReinDiamond = 300;
            });
            OpenRein(game, "传承仙玉：300");
            game.Click("Window_ReinList/BtnRebirth");
            game.Host.Wait(0.1f);
            game.WaitFor("[Window_CreateRole/StoryBgBtn]");
            game.Click("StoryBgBtn");
            game.WaitFor("拉开序幕。");
            game.Click("StoryBgBtn");
            game.WaitFor("请选择你的性别");
            game.Click("WomanBtn");
            game.WaitFor("一位云游道人叩响了你家的门扉……");
            game.Click("StoryBgBtn");

            game.WaitFor("Window_ReinLoad/DescText: 加载中");
            game.WaitFor("进入转世中，请稍等");
            // The new role's uid follows the main role's 10001.
            game.WaitFor("Lobby/TextRole: 仙子10002  等级:1  灵石:1000  仙玉:400");
            Assert.True(PlayerPrefsBridge.Instance.IsViceRein);
            // Starting the divided self takes the set diamonds from the main role: 1000 - 300 =
            // 700.
            Assert.Equal(700, main.Diamond);
            // The main role now points at the divided self it started.
            Assert.Equal(10002, main.Part<ReinPart>().ReinUid);
        }
    }

    [Fact]
    public void TheDividedSelfSeesItsStagesAndGoesBackToItsMainRole()
    {
        using (var game = new GameSession())
        {
            Role main = game.EnterLobby(r => r.Level = 20);
            // Created at level 12, the divided self brings the total down to 100, against 300 at
            // level 15 in the first test.
            Role vice = DividedSelf(game, main, 1, 12);
            OpenRein(game, "总轮回点：100");
            // Raised only after the list was pulled, so loading into the divided self has to pick
            // up level 15.
            vice.Level = 15;
            game.Click("Window_ReinList/BtnRebirth");

            game.WaitFor("Window_ReinLoad/DescText: 加载中");
            Assert.Contains("Lobby/TextRole: 仙子10002  等级:15", game.WaitFor("转世修炼已圆满，可以返回前世"));
            // Played as the divided self, BtnRebirth opens Window_ViceRein instead of the big
            // window.
            string rows = OpenRein(game, "Window_ViceRein/RootItem");
            // At level 15 the divided self's row is worth 200.
            Assert.Contains("Window_ViceRein/RootItem/Part_ItemRebirth#1/TextPoint: 200", rows);
            Assert.DoesNotContain("WindowBig_Rein", rows);
            game.Click("Window_ViceRein/BtnBackMain");

            game.WaitFor("返回前世中，请稍等");
            game.WaitFor("Lobby/TextRole: 少侠10001  等级:20");
            Assert.False(PlayerPrefsBridge.Instance.IsViceRein);
            // Back on the main role the total is 300 again, taken from the divided self's new
            // level.
            OpenRein(game, "总轮回点：300");
        }
    }

    [Fact]
    public void TheDiamondsToInheritAreClampedToThoseOwnedAndSetAfterTheConfirmation()
    {
        using (var game = new GameSession())
        {
            Role main = game.EnterLobby(r =>
            {
                r.Level = 20;
                r.Diamond = 1000;
            });
            OpenRein(game);
            game.Click("Window_ReinList/BtnDiamond");
            // With 1000 owned, typing 5000 is clamped in the field itself before any button is
            // pressed.
            game.Type("Window_SetReinDiamond/NumInput", "5000");
            Assert.Contains("Window_SetReinDiamond/NumInput [input]: 1000", game.Host.Show());
            game.Click("Window_SetReinDiamond/BtnOk");
            game.WaitFor("设置后转世时将消耗对应仙玉，是否确认？");
            game.Click("Window_MessageBox/BtnOk");

            Assert.DoesNotContain("Window_SetReinDiamond", game.WaitFor("仙玉传承成功"));
            Assert.Equal(1000, main.Part<ReinPart>().ReinDiamond);
            // Both the server's part and the client's accessor hold the amount after the
            // confirmation.
            Assert.Equal(1000, PlayerPrefsBridge.Instance.ReinAccessor.ReinDiamond);
        }
    }

    [Fact]
    public void NoAmountIsRefusedBeforeTheConfirmation()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(r => r.Level = 20);
            OpenRein(game);
            game.Click("Window_ReinList/BtnDiamond");
            // Input that is not a number reads as 0.
            game.Type("Window_SetReinDiamond/NumInput", "abc");
            game.Click("Window_SetReinDiamond/BtnOk");

            // A zero amount is refused with a prompt, and no confirmation box is asked for first.
            Assert.Contains("Window_SetReinDiamond/NumInput [input]: 0", game.WaitFor("请输入想要传承仙玉数量"));
        }
    }

    [Fact]
    public void TalentsRiseWithPointsAndPotentialAndAResetGivesThePointsBack()
    {
        using (var game = new GameSession())
        {
            Role main = game.EnterLobby(r =>
            {
                r.Level = 20;
                r.Diamond = 600;
                r.Potential = 1500;
                r.Part<ReinPart>().ReinPoint = 10;
            });
            OpenRein(game);
            game.Click("WindowBig_Rein/BtnTab1");
            // BtnItem only shows a talent's title and costs; nothing is spent until BtnAdd.
            game.Click("Part_RebirthTalentGroup#1/RootItem/Part_ItemRebirthTalent#2/BtnItem");
            game.WaitFor("Window_ReinTalent/TextTitle: 灵台清明(升级消耗：1轮回点，1000潜能。需累计消耗轮回点：0)");
            game.Click("Part_RebirthTalentGroup#1/RootItem/Part_ItemRebirthTalent#1/BtnAdd");

            // One level costs 1 point and 1000 potential: 10 points become 9, and potential goes
            // 1500 - 1000 = 500.
            string talents = game.WaitFor("轮回点：9/10");
            Assert.Contains("Part_RebirthTalentGroup#1/RootItem/Part_ItemRebirthTalent#1/TextNum: (1/3)", talents);
            Assert.Equal(500, main.Potential);
            game.Click("Part_RebirthTalentGroup#1/RootItem/Part_ItemRebirthTalent#1/BtnAdd");
            // With 500 potential left, the second level's 1000 is refused.
            game.WaitFor("Window_MessageBox/TextMsg: 潜能不足");
            game.Click("Window_MessageBox/BtnOk");
            game.Click("Window_ReinTalent/BtnReset");
            // A reset costs 500 diamonds: 600 - 500 = 100.
            game.WaitFor("是否花费500仙玉重置天赋？");
            game.Click("Window_MessageBox/BtnOk");

            talents = game.WaitFor("轮回点：10/10");
            Assert.Contains("Part_RebirthTalentGroup#1/RootItem/Part_ItemRebirthTalent#1/TextNum: (0/3)", talents);
            // With no points spent, reset is disabled.
            Assert.Contains("[Window_ReinTalent/BtnReset] (disabled)", talents);
            Assert.Equal(100, main.Diamond);
        }
    }

    /// <summary>A layer opens at its points spent; one talent of a mutex group shuts the others.</summary>
    [Fact]
    public void TalentRulesLayerNeedMutexAndTheResetsDiamonds()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(r =>
            {
                r.Level = 20;
                r.Potential = 100000;
                ReinPart rein = r.Part<ReinPart>();
                // The total shown is the points held plus the points consumed: 20 + 7 = 27.
                rein.ReinPoint = 20;
                rein.ReinConsume = 7;
                rein.Talents[1] = 3;
                rein.Talents[2] = 1;
            });
            OpenRein(game);
            game.Click("WindowBig_Rein/BtnTab1");
            string talents = game.WaitFor("轮回点：20/27");
            // Seven points consumed open the second layer but not the third.
            Assert.Contains("[Window_ReinTalent/ScrollView/Content/Part_RebirthTalentGroup#2/RootItem/Part_ItemRebirthTalent#2/BtnAdd]", talents);
            Assert.DoesNotContain("Part_RebirthTalentGroup#3/RootItem/Part_ItemRebirthTalent/BtnAdd", talents);
            // A talent at its top level, 3 of 3, has no BtnAdd.
            Assert.DoesNotContain("Part_RebirthTalentGroup#1/RootItem/Part_ItemRebirthTalent#1/BtnAdd", talents);
            game.Click("Part_RebirthTalentGroup#2/RootItem/Part_ItemRebirthTalent#1/BtnAdd");

            // This talent costs 2 points: 20 - 2 = 18.
            talents = game.WaitFor("轮回点：18/27");
            Assert.Contains("Part_RebirthTalentGroup#2/RootItem/Part_ItemRebirthTalent#1/TextNum: (1/3)", talents);
            // Its mutex partner in the same group loses its BtnAdd once one level is taken.
            Assert.DoesNotContain("Part_RebirthTalentGroup#2/RootItem/Part_ItemRebirthTalent#2/BtnAdd", talents);
            game.Click("Window_ReinTalent/BtnReset");
            game.Click("Window_MessageBox/BtnOk");
            // Without the reset's diamonds the reset is refused and the points stay as they were.
            game.WaitFor("Window_MessageBox/TextMsg: 钻石不足");
            Assert.Contains("轮回点：18/27", game.Host.Show());
        }
    }

    /// <summary>The list is pulled again only once its next pull time has passed.</summary>
    [Fact]
    public void TheRankListsTheRolesByPointsAcrossServersAndIsNotPulledAgainTooSoon()
    {
        using (var game = new GameSession())
        {
            // This role is created before the player's, so it takes uid 10001 and the player takes
            // 10002.
            Role other = game.Server.State.CreateRole("passport:other", 2, 2);
            other.Part<ReinPart>().ReinPoint = 500;
            game.EnterLobby(r =>
            {
                r.Level = 20;
                r.Part<ReinPart>().ReinPoint = 100;
            });
            OpenRein(game);
            game.Click("WindowBig_Rein/BtnTab2");

            // The other role's 500 points rank above the player's 100, so the player is second.
            string rank = game.WaitFor("Window_ReinRank/MyRankItem/TextRank: 2");
            Assert.Contains("Part_ItemRebirthRank#1/TextName: 仙子10001", rank);
            Assert.Contains("Part_ItemRebirthRank#1/TextServer: 昆仑墟", rank);
            Assert.Contains("Part_ItemRebirthRank#1/TextPoint: 500", rank);
            Assert.Contains("Part_ItemRebirthRank#2/TextName: 少侠10002", rank);
            Assert.Contains("Window_ReinRank/MyRankItem/TextPoint: 100", rank);
            Assert.False(TextNullShown());
            // Changed after the pull; switching tabs within the next pull time still shows 500.
            other.Part<ReinPart>().ReinPoint = 50;
            game.Click("WindowBig_Rein/BtnTab0");
            game.Click("WindowBig_Rein/BtnTab2");
            Assert.Contains("Part_ItemRebirthRank#1/TextPoint: 500", game.WaitFor("Window_ReinRank"));
        }
    }

    [Fact]
    public void AnEmptyRankShowsTextNull()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(r => r.Level = 20);
            OpenRein(game);
            game.Click("WindowBig_Rein/BtnTab2");

            // With no role on the rank the player's own rank reads 999+.
            Assert.Contains("Window_ReinRank/MyRankItem/TextRank: 999+", game.WaitFor("Window_ReinRank"));
            Assert.DoesNotContain("Part_ItemRebirthRank", game.Host.Show());
            Assert.True(TextNullShown());
        }
    }

    /// <summary>The cave hub's BtnRebirth, until the screen shows what it opens (the list by default).</summary>
    private static string OpenRein(GameSession game, string shows = "Window_ReinList/TextRank")
    {
        // The hub is opened directly with its CaveInfo arguments, not by walking through the
        // lobby.
        Assert.Null(game.Host.Open("WindowBig_CaveChoose", new[] { "CaveInfo", "false" }));
        game.Click("WindowBig_CaveChoose/BtnRebirth");
        return game.WaitFor(shows);
    }

    /// <summary>A divided self of the main role, of the given sect and level, kept on the server.</summary>
    private static Role DividedSelf(GameSession game, Role main, byte sect, int level)
    {
        // Same account and server as the main role, so the server keeps both under one player.
        Role vice = game.Server.State.CreateRole(main.AccountKey, main.ServerId, 2);
        vice.Sect = sect;
        vice.Level = level;
        // MainUid and ReinUid have to be set on both sides, or neither role finds the other.
        vice.Part<ReinPart>().MainUid = main.Uid;
        main.Part<ReinPart>().ReinUid = vice.Uid;
        return vice;
    }

    /// <summary>TextNull's words are the prefab's, so the placeholder has none to list: its active state tells.</summary>
    private static bool TextNullShown()
    {
        // activeInHierarchy is false when a parent is hidden too, so a closed window counts as not
        // shown.
        return UIRootMgr.Instance.transform.Find("Window_ReinRank/TextNull").gameObject.activeInHierarchy;
    }
}
