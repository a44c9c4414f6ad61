using GameServer;
using Xunit;

/// <summary>
/// The endless trial: the road chooser, a floor's challenge, a road's ranking and the way back,
/// against the server stand-in.
/// </summary>
public class EndlessTests
{
    private static void EnterFirstRoad(GameSession game)
    {
        Assert.Null(game.Host.Open("Window_EndlessChoose", new string[0]));
        game.Click("Part_ItemEndlessChoose#1/BtnEnter");
        game.WaitFor("TextTitleName: 问心路第");
    }

    private static bool RankTextNullShown()
    {
        return UIRootMgr.Instance.transform.Find("Window_EndlessRoad/Panel_TowerRank/TextNull").gameObject.activeInHierarchy;
    }

    [Fact]
    public void TheChooserListsTheRoadsAndEntersOneWithItsInfoPulledOnlyWhenStale()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby();
            // The roads' info is pulled on this first open, and road 2's entry below depends on
            // it.
            Assert.Null(game.Host.Open("Window_EndlessChoose", new string[0]));
            string screen = game.WaitFor("Part_ItemEndlessChoose#4/TextName: 九天梯");
            Assert.Contains("Part_ItemEndlessChoose#1/TextDesc: 踏入无尽之路，心志不坚者寸步难行。", screen);

            game.Click("Part_ItemEndlessChoose#2/BtnEnter");
            screen = game.WaitFor("Panel_TowerChallenge/TextTitleName: 断魂桥第1关");
            Assert.Contains("Panel_TowerChallenge/TextNpcName: 山魈", screen);
            Assert.DoesNotContain("Window_EndlessChoose", screen);

            // Until its refresh time the pulled info stands: the server's change is not pulled.
            role.Part<EndlessRequests.EndlessPart>().Roads[2].TowerIndex = 1;
            // No lock is taken around this change; the client does not pull it, so the screen
            // keeps floor 1.
            Assert.Null(game.Host.Open("Window_EndlessChoose", new string[0]));
            game.Click("Part_ItemEndlessChoose#2/BtnEnter");
            // The wait leaves room for a pull; the unchanged floor shows none happened.
            game.Host.Wait(0.5f);
            Assert.Contains("断魂桥第1关", game.Host.Show());
        }
    }

    [Fact]
    public void AWonChallengeShowsTheDropsAndOpensTheNextFloor()
    {
        using (var game = new GameSession())
        {
            // Level 20 wins the first floor; the new role's default level loses it, as the
            // lost-challenge test relies on.
            Role role = game.EnterLobby(r => r.Level = 20);
            EnterFirstRoad(game);
            game.Click("BtnChallenge");

            string screen = game.WaitFor("Lobby/TextDrop: 获得: 烈火诀×1, 灵石×5000");
            Assert.Contains("TextTitleName: 问心路第2关", screen);
            Assert.Contains("TextNpcName: 妖兵先锋", screen);
            Assert.DoesNotContain("挑战失败", screen);
            // The 6000 includes the 5000 from the drop.
            Assert.Equal(6000, role.Gold);
        }
    }

    [Fact]
    public void ALostChallengeSaysSoAndUsesAFailureUntilNoneIsLeft()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby();
            EnterFirstRoad(game);
            // The road allows three failures; each loss lowers the count by one, and at 0 the
            // challenge button is disabled.
            Assert.Contains("TextFailNum: 可失败次数：3", game.Host.Show());
            string screen = null;
            for (int left = 2; left >= 0; left--)
            {
                game.Click("BtnChallenge");
                screen = game.WaitFor("可失败次数：" + left);
                Assert.Contains("Window_MessageBox/TextMsg: 挑战失败", screen);
                Assert.Contains("Lobby/TextSystemMsg: 挑战失败", screen);
                Assert.Contains("TextTitleName: 问心路第1关", screen);
                game.Click("Window_MessageBox/BtnOk");
            }
            Assert.Contains("[Window_EndlessRoad/Panel_TowerChallenge/BtnChallenge] (disabled)", screen);
            Assert.DoesNotContain("TextDrop", screen);
        }
    }

    [Fact]
    public void AClearedRoadShowsTheClearedText()
    {
        using (var game = new GameSession())
        {
            // Level 20 with this hero wins all three floors of road 1, after which the road shows
            // as cleared.
            game.EnterLobby(r => { r.Level = 20; r.HeroIdx = 2008; });
            EnterFirstRoad(game);
            game.Click("BtnChallenge");
            game.WaitFor("问心路第2关");
            game.Click("BtnChallenge");
            game.WaitFor("问心路第3关");
            game.Click("BtnChallenge");

            game.WaitFor("Panel_TowerChallenge/TextNull: 问心路已通关");
        }
    }

    [Fact]
    public void TheRankTabListsThePlayersByFloorWithTheOwnRankPinned()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(r => r.Level = 20);
            Role other = game.Server.State.CreateRole("passport:other", 2, 2);
            EndlessRequests.EndlessPart part = other.Part<EndlessRequests.EndlessPart>();
            // With no refresh time due, this role's road is left as set here.
            part.NextFreshTime = long.MaxValue;
            // TowerIndex 2 shows as floor 2. The own role, having won one floor, shows floor 1 and
            // so ranks below at 2.
            part.Roads[1] = new EndlessItem { EndlessModId = 1, TowerIndex = 2 };
            EnterFirstRoad(game);
            game.Click("BtnChallenge");
            game.WaitFor("问心路第2关");

            game.Click("BtnTab1");
            string screen = game.WaitFor("Panel_TowerRank/TextTitleName: 问心路高手榜");
            Assert.Contains("Part_ItemEndlessRank#1/TextName: 仙子10002\n" +
                "Window_EndlessRoad/Panel_TowerRank/ItemRoot/Part_ItemEndlessRank#1/TextSect: 昆仑墟\n" +
                "Window_EndlessRoad/Panel_TowerRank/ItemRoot/Part_ItemEndlessRank#1/TextRank: 1\n", screen);
            Assert.Contains("Part_ItemEndlessRank#1/TextFloor: 2", screen);
            Assert.Contains("Part_ItemEndlessRank#2/TextName: 少侠10001", screen);
            Assert.Contains("Part_ItemEndlessRank#2/TextRank: 2", screen);
            Assert.Contains("MyRankItem/TextRank: 2", screen);
            Assert.Contains("MyRankItem/TextFloor: 1", screen);
            Assert.DoesNotContain("Panel_TowerChallenge", screen);
            Assert.False(RankTextNullShown());
        }
    }

    [Fact]
    public void AnEmptyRankingShowsTextNullAndTheOwnRowUnranked()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby();
            EnterFirstRoad(game);
            game.Click("BtnTab1");

            // With no floor cleared the list is empty, and the own row shows 999+ instead of a
            // rank.
            string screen = game.WaitFor("MyRankItem/TextRank: 999+");
            Assert.DoesNotContain("Part_ItemEndlessRank", screen);
            Assert.True(RankTextNullShown());
        }
    }

    [Fact]
    public void BtnExitGoesBackToTheDailyActivityTab()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby();
            EnterFirstRoad(game);
            game.Click("Window_EndlessRoad/BtnExit");

            string screen = game.WaitFor("WindowBig_Activity/TextTitle: 日常活动");
            Assert.DoesNotContain("Window_EndlessRoad", screen);
        }
    }
}
