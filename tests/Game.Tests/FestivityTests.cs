using GameServer;
using Xunit;

/// <summary>
/// The festival lobby with its sub-event tabs, and the challenge-self trial, against the server
/// stand-in. Server 1 runs 春节庆典; the stand-in's chances are seeded (seed 1 rolls 2486 first,
/// seed 2 rolls 7710), a fight being won when the roll is below the floor's rate.
/// </summary>
public class FestivityTests
{
    private static FestivityRequests.FestivityPart Part(Role role)
    {
        return role.Part<FestivityRequests.FestivityPart>();
    }

    /// <summary>
    /// Opens the festival straight on the challenge-self tab and returns the screen once a floor
    /// index is drawn. A null from Open means the window opened without an error.
    /// </summary>
    private static string OpenChallengeSelf(GameSession game)
    {
        Assert.Null(game.Host.Open("WindowBig_Festivity", new[] { "ChallengeSelf" }));
        return game.WaitFor("Window_ChallengeSelf/TextIndex");
    }

    [Fact]
    public void TheFestivalShowsItsNameAndATabPerSubEventEachOpeningItsWindow()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby();
            // With "None" the festival opens on its first tab, the daily login, which is then
            // drawn disabled as the current tab.
            Assert.Null(game.Host.Open("WindowBig_Festivity", new[] { "None" }));

            string screen = game.WaitFor("Window_DailyLogin/TextDays: 已签到0天");
            Assert.Contains("WindowBig_Festivity/TextTitle: 春节庆典", screen);
            Assert.Contains("[WindowBig_Festivity/BtnFestivity0] (disabled)\nWindowBig_Festivity/BtnFestivity0/Text: 每日登录", screen);
            Assert.Contains("BtnFestivity1/Text: 寻宝探秘", screen);
            Assert.Contains("BtnFestivity2/Text: 心魔挑战", screen);
            Assert.Contains("BtnFestivity3/Text: 童子伐魔", screen);

            // Each tab click swaps the sub-window, and the clicked tab becomes the disabled one.
            game.Click("BtnFestivity1");
            Assert.Contains("Window_SearchMap/TextNum: 剩余寻宝次数:0", game.Host.Show());
            game.Click("BtnFestivity2");
            screen = game.WaitFor("Window_ChallengeSelf/TextIndex: 第1关");
            Assert.Contains("Window_ChallengeSelf/TextTitle: 心魔挑战", screen);
            Assert.Contains("[WindowBig_Festivity/BtnFestivity2] (disabled)", screen);
        }
    }

    [Fact]
    public void WithoutTheFestivalRecordOnlyTheMessageShows()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby();
            // A zero festival id stands for a missing local record, so only the message box opens:
            // no title and no daily login window.
            PlayerPrefsBridge.Instance.FestivityAccessor.FestivityId = 0;
            Assert.Null(game.Host.Open("WindowBig_Festivity", new[] { "None" }));

            string screen = game.WaitFor("Window_MessageBox/TextMsg: 本地数据丢失，请重新更新客户端");
            Assert.DoesNotContain("TextTitle: 春节庆典", screen);
            Assert.DoesNotContain("Window_DailyLogin", screen);
        }
    }

    /// <summary>
    /// The world boss is pulled when never loaded, and not again within its refresh CD; the first
    /// single and total damage are the server's highest, from the settings' roles.
    /// </summary>
    [Fact]
    public void TheWorldBossTabPullsTheDamagesOnlyWhenStale()
    {
        using (var game = new GameSession(settings =>
        {
            settings.NewRole.ChildWorldBossDamage = 700;
            settings.NewRole.ChildWorldBossDamageAll = 1200;
            settings.NewRole.ChildWorldBossRewards = 2;
            settings.NewRole.ChildWorldBossDeadChildren = new[] { 2 };
            settings.Roles.Add(new ServerSettings.ExistingRole { Account = "other", Password = "secret1", ServerId = 1, Name = "仙子", ChildWorldBossDamage = 800, ChildWorldBossDamageAll = 1000 });
        }))
        {
            Role role = game.EnterLobby();
            Assert.Null(game.Host.Open("WindowBig_Festivity", new[] { "ChildWorldBoss" }));

            // The boss's damage is the sum of both roles' totals: 1200 + 1000 = 2200. The
            // single-hit first is the other role's 800, above this role's 700. The total first is
            // this role's 1200, above 1000.
            string screen = game.WaitFor("Window_ChildWorldBoss/TextMyDamage: 累计伤害:1200");
            Assert.Contains("Window_ChildWorldBoss/TextBossDamage: BOSS已承受伤害:2200", screen);
            Assert.Contains("TextFirstOnce: 单次伤害第一:仙子 800", screen);
            Assert.Contains("TextFirstTotal: 累计伤害第一:" + role.Name + " 1200", screen);
            Assert.Contains("TextMyDamageOnce: 单次最高伤害:700", screen);
            Assert.Contains("TextRewardNum: 奖励次数:2", screen);
            // Dead child 2 from the settings is shown by its name.
            Assert.Contains("TextDeadChild: 阵亡弟子:苏灵儿", screen);

            // The server's total changes after the first pull. Leaving the tab and coming back
            // within the refresh CD must not pull again, so the screen keeps 1200.
            Part(role).ChildWorldBossDamageAll = 1500;
            game.Click("BtnFestivity0");
            game.Click("BtnFestivity3");
            game.Host.Wait(0.3f);
            Assert.Contains("累计伤害:1200", game.Host.Show());
        }
    }

    [Fact]
    public void AWonChallengeShowsTheWinBoxAndTheDropsAndOpensTheNextFloor()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby();
            string screen = OpenChallengeSelf(game);
            Assert.Contains("Window_ChallengeSelf/TextIndex: 第1关", screen);
            Assert.Contains("Window_ChallengeSelf/TextEnemyIndex: 1阶心魔", screen);
            Assert.Contains("Window_ChallengeSelf/TextSuccessRate: 90%", screen);
            Assert.Contains("Window_ChallengeSelf/TextReward: 烈火诀×1\n    灵石×5000", screen);

            // The session's default seed wins floor 1. The gold check then adds the drop to the
            // starting 1000: 1000 + 5000 = 6000.
            game.Click("BtnChallenge");
            screen = game.WaitFor("Window_MessageBox/TextMsg: 你战胜了自己的心魔，道心更加坚定！");
            Assert.Contains("Lobby/TextSystemMsg: 你战胜了自己的心魔，道心更加坚定！", screen);
            Assert.Contains("Lobby/TextDrop: 获得: 烈火诀×1, 灵石×5000", screen);
            Assert.Contains("TextIndex: 第2关", screen);
            Assert.Contains("TextEnemyIndex: 2阶心魔", screen);
            Assert.Contains("TextSuccessRate: 80%", screen);
            Assert.Equal(6000, role.Gold);
        }
    }

    [Fact]
    public void ALostChallengeShowsTheFailBoxAndTheLastFailureDisablesTheButton()
    {
        // Seed 2's first roll of 7710 loses against floor 3's 65% rate.
        using (var game = new GameSession(s => s.Seed = 2))
        {
            Role role = game.EnterLobby(r =>
            {
                // A refresh time that never comes keeps the day's failures from being reset.
                Part(r).NextFreshTime = long.MaxValue;
                // Index 2 is shown as 第3关, so the floor shown is the index plus one.
                Part(r).ChallengeSelfIndex = Part(r).ChallengeSelfEnemyIndex = 2;
                // Two failures so far. A third fails the last allowed attempt, so the button turns
                // disabled and the gold stays at 1000.
                Part(r).ChallengeSelfFailNum = 2;
            });
            Assert.Contains("TextSuccessRate: 65%", OpenChallengeSelf(game));

            game.Click("BtnChallenge");
            string screen = game.WaitFor("Window_MessageBox/TextMsg: 心魔难除，请提升实力后再来挑战。");
            Assert.Contains("Lobby/TextSystemMsg: 心魔难除，请提升实力后再来挑战。", screen);
            Assert.Contains("TextIndex: 第3关", screen);
            Assert.Contains("[Window_ChallengeSelf/BtnChallenge] (disabled)", screen);
            Assert.DoesNotContain("TextDrop", screen);
            Assert.Equal(3, Part(role).ChallengeSelfFailNum);
            Assert.Equal(1000, role.Gold);
        }
    }

    [Fact]
    public void TheFailuresStartAfreshOnANewDay()
    {
        using (var game = new GameSession())
        {
            // With no refresh time set, the new day resets the three failures. The "\n" straight
            // after the button name shows that no "(disabled)" follows.
            game.EnterLobby(r => Part(r).ChallengeSelfFailNum = 3);

            string screen = OpenChallengeSelf(game);
            Assert.Contains("[Window_ChallengeSelf/BtnChallenge]\n", screen);
        }
    }

    [Fact]
    public void WinningTheLastFloorShowsThePassBoxAndNoFurtherChallengeIsTaken()
    {
        using (var game = new GameSession())
        {
            // Index 4 is drawn as 第5关, the last floor. Winning it moves the index past the end,
            // drawn as 第6关.
            game.EnterLobby(r => Part(r).ChallengeSelfIndex = Part(r).ChallengeSelfEnemyIndex = 4);
            Assert.Contains("TextSuccessRate: 35%", OpenChallengeSelf(game));

            game.Click("BtnChallenge");
            string screen = game.WaitFor("Window_MessageBox/TextMsg: 你已通过所有心魔试炼。");
            Assert.Contains("Lobby/TextSystemMsg: 你已通过所有心魔试炼。", screen);
            Assert.Contains("Lobby/TextDrop: 获得: 流光身法×1, 灵石×20000, 凝元丹×1", screen);
            Assert.Contains("TextIndex: 第6关", screen);

            game.Click("Window_MessageBox/BtnOk");
            // Past the last floor, a challenge gets the not-open message instead of a fight.
            game.Click("BtnChallenge");
            game.WaitFor("Window_MessageBox/TextMsg: 该功能暂未开放");
        }
    }

    [Fact]
    public void BtnQAShowsTheTrialsIntroduction()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby();
            OpenChallengeSelf(game);
            game.Click("BtnQA");

            game.WaitFor("心魔试炼：与自身镜像对决，战胜心魔可获得奖励。");
        }
    }
}
