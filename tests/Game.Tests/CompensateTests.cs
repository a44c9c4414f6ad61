using System;
using GameServer;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The race champion's screens from the cave hub (the champion panel, listening to his insight,
/// his income and notice, the diamond tab), the gold exchange with its daily count, the count
/// pickers and the level cap, against the server stand-in.
/// </summary>
public class CompensateTests
{
    /// <summary>Another role on the player's server that holds the race champion title.</summary>
    private static Role Champion(GameSession game, int level)
    {
        // The title in Titles is what marks this role as the race champion the hub looks up, and
        // the name, level and sect are what the champion panel is checked against.
        Role champion = game.Server.State.CreateRole("passport:champion", 1, 1);
        champion.Name = "剑尊";
        champion.Level = level;
        champion.Sect = 1;
        champion.Titles.Add(GameConstUtils.id_race_champion_title);
        return champion;
    }

    /// <summary>
    /// Returns the whole screen dump once the rule text is up, so callers can assert on any widget
    /// of the window.
    /// </summary>
    private static string OpenCompensate(GameSession game)
    {
        game.Host.Open("WindowBig_CaveChoose", new[] { "CaveInfo", "false" });
        game.Click("BtnCompensate");
        return game.WaitFor("Window_Compensate/TextRule");
    }

    [Fact]
    public void WithoutAChampionTheHubSaysSoFirstFromThePullThenFromWhatItKept()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(role => role.Level = 12);
            game.Host.Open("WindowBig_CaveChoose", new[] { "CaveInfo", "false" });
            game.Click("BtnCompensate");
            // The first click has nothing kept yet, so it pulls, and the refusal comes with the
            // pull's message.
            game.WaitFor("Window_MessageBox/TextMsg: 精英争霸赛至尊暂未产生");
            game.Click("Window_MessageBox/BtnOk");

            // The second click answers from what the client kept after the first, with a different
            // message, and the window still never opens.
            game.Click("BtnCompensate");
            Assert.DoesNotContain("WindowBig_Compensate", game.WaitFor("Window_MessageBox/TextMsg: 当前未产生至尊"));
        }
    }

    [Fact]
    public void AListenerHearsTheChampionForDiamondsAfterAConfirmAndTheChampionIsPaid()
    {
        using (var game = new GameSession())
        {
            // Champion at level 20 and listener at level 12: at this gap listening costs 80
            // diamonds after a confirm.
            Role champion = Champion(game, 20);
            Role player = game.EnterLobby(role =>
            {
                role.Level = 12;
                role.Diamond = 100;
            });
            string screen = OpenCompensate(game);
            Assert.Contains("Champion/TextName: 剑尊", screen);
            Assert.Contains("Champion/TextState: 化神中期（20级）", screen);
            Assert.Contains("Champion/TextSect: 剑宗", screen);
            // The player holds no champion title, so the notice button stays disabled; the title
            // holder's test below uses it.
            Assert.Contains("[Window_Compensate/BtnChange] (disabled)", screen);
            // No badge before listening, so the badge asserted after listening comes from the
            // experience it grants.
            Assert.DoesNotContain("BtnRetreat/Badge", screen);

            game.Click("BtnGetReward");
            game.WaitFor("是否花费80仙玉聆听心得？");
            game.Click("Window_MessageBox/BtnOk");
            // 100 diamonds minus the 80 price leaves 20, on the server role and in the client's
            // copy alike. Those 80 go to the champion's Income and TotalIncome.
            screen = game.WaitFor("Lobby/TextSystemMsg: 获得 经验×14400");
            // The level's experience is full: the hub behind badges the breakthrough retreat.
            Assert.Contains("WindowBig_CaveChoose/BtnRetreat/Badge: ●", screen);
            Assert.Contains("[Window_Compensate/BtnGetReward] (disabled)", screen);
            Assert.Contains("BtnGetReward/Text: 已领取", screen);
            Assert.Equal(20, player.Diamond);
            Assert.Equal(20, PlayerPrefsBridge.Instance.PlayerData.Diamond);
            Assert.Equal(80, champion.Part<CompensateRequests.CompensatePart>().Income);
            Assert.Equal(80, champion.Part<CompensateRequests.CompensatePart>().TotalIncome);
        }
    }

    [Fact]
    public void WithoutTheDiamondsTheInsightIsRefused()
    {
        using (var game = new GameSession())
        {
            Champion(game, 20);
            Role player = game.EnterLobby(role =>
            {
                role.Level = 12;
                // 50 diamonds is below the 80 price asked at this level gap.
                role.Diamond = 50;
            });
            OpenCompensate(game);
            game.Click("BtnGetReward");
            // The confirm is still shown and accepted; the refusal comes only from the request,
            // and no experience is given.
            game.Click("Window_MessageBox/BtnOk");
            Assert.Contains("Window_MessageBox/TextMsg: 钻石不足", game.WaitFor("钻石不足"));
            Assert.Equal(0, player.Exp);
        }
    }

    [Fact]
    public void FarBelowTheChampionTheInsightIsFreeAndStopsAtTwiceTheLevelsExperience()
    {
        using (var game = new GameSession())
        {
            // Champion at level 21 against level 12: no price is asked, so there is no confirm to
            // click.
            Champion(game, 21);
            Role player = game.EnterLobby(role =>
            {
                role.Level = 12;
                role.Exp = 20000;
            });
            OpenCompensate(game);
            game.Click("BtnGetReward");
            // Only 8800 of the insight is granted: 20000 + 8800 = 28800, twice the 14400 a
            // level-12 listener gets in full above.
            string screen = game.WaitFor("Lobby/TextDrop: 聆听了至尊心得: 经验×8800");
            Assert.Contains("Lobby/TextSystemMsg: 实际获得 经验×8800", screen);
            Assert.Contains("BtnGetReward/Text: 已领取", screen);
            Assert.Equal(28800, player.Exp);
        }
    }

    [Fact]
    public void NearTheChampionThereIsNothingToHear()
    {
        using (var game = new GameSession())
        {
            Champion(game, 20);
            // Level 18 against the champion's 20 is too close: the button is disabled but keeps
            // its listen label instead of the taken one.
            game.EnterLobby(role => role.Level = 18);
            string screen = OpenCompensate(game);
            Assert.Contains("[Window_Compensate/BtnGetReward] (disabled)", screen);
            Assert.Contains("BtnGetReward/Text: 聆听心得", screen);
        }
    }

    [Fact]
    public void TheTitleHolderTakesWhatListenersPaidAndPostsANotice()
    {
        using (var game = new GameSession())
        {
            Role player = game.EnterLobby(role =>
            {
                role.Level = 20;
                role.Sect = 2;
                role.Titles.Add(GameConstUtils.id_race_champion_title);
                // The player holds the title itself, so the panel shows the player's own name and
                // the income is its to take.
                role.Part<CompensateRequests.CompensatePart>().Income = 80;
            });
            string screen = OpenCompensate(game);
            Assert.Contains("Champion/TextName: 少侠10001", screen);
            Assert.Contains("Window_Compensate/TextNull: 本届至尊可发布", screen);

            game.Click("BtnGetReward");
            game.WaitFor("Lobby/TextDrop: 领取了至尊奖励: 仙玉×80");
            // 180 is the 80 income on top of the 100 the role holds here.
            Assert.Equal(180, player.Diamond);

            // BtnChange is clicked once before typing and once after; the notice is posted by the
            // second click.
            game.Click("BtnChange");
            game.Type("NoticeInput", "诸位道友，勤修不辍。");
            game.Click("BtnChange");
            game.WaitFor("Window_MessageBox/TextMsg: 发布成功");
            game.Click("Window_MessageBox/BtnOk");
            // After the box closes, the input still holds the posted text and the server part
            // stores the same string.
            Assert.Contains("Window_Compensate/NoticeInput [input]: 诸位道友，勤修不辍。", game.Host.Show());
            Assert.Equal("诸位道友，勤修不辍。", player.Part<CompensateRequests.CompensatePart>().Notice);
        }
    }

    /// <summary>The diamond tab shows what listeners paid the title holder, and once he took them, that they were taken.</summary>
    [Fact]
    public void TheDiamondTabShowsTheChampionsIncomeAndPullsItAgainOnceStale()
    {
        using (var game = new GameSession())
        {
            Role player = game.EnterLobby(role =>
            {
                role.Level = 12;
                role.Sect = 2;
                role.Titles.Add(GameConstUtils.id_race_champion_title);
                role.Part<CompensateRequests.CompensatePart>().Income = 70;
                // Income is what can be taken now (70); TotalIncome is the running quota shown
                // beside it (120).
                role.Part<CompensateRequests.CompensatePart>().TotalIncome = 120;
            });
            OpenCompensate(game);
            game.Click("WindowBig_Compensate/BtnDiamond");
            string screen = game.WaitFor("Window_GetDistributeDiamond/TextState: 可领取");
            Assert.Contains("Window_GetDistributeDiamond/TextDiamond: 应补仙玉:70", screen);
            Assert.Contains("Window_GetDistributeDiamond/TextAccumulate: 仙玉配额:120", screen);
            // The take window is the 24 hours (86,400,000 ms) ending at the role's next daily
            // refresh.
            Assert.Contains("Window_GetDistributeDiamond/TextTime: 领取时间:" + TUtility.ConvertToDateTime(player.NextDailyRefreshTime - 24 * 3600 * 1000).ToString("yyyy-MM-dd HH:mm")
                + " 至 " + TUtility.ConvertToDateTime(player.NextDailyRefreshTime).ToString("yyyy-MM-dd HH:mm"), screen);

            game.Click("WindowBig_Compensate/BtnCompensate");
            game.Click("BtnGetReward");
            game.WaitFor("Lobby/TextDrop: 领取了至尊奖励: 仙玉×70");
            game.Click("WindowBig_Compensate/BtnDiamond");
            // After taking the 70, reopening the tab still shows it as takeable: the client
            // answers from what it kept and does not pull again.
            game.WaitFor("Window_GetDistributeDiamond/TextState: 可领取");
            // A zero NextFreshTime marks the kept income as stale, so the next open pulls and
            // shows 0 and taken.
            PlayerPrefsBridge.Instance.CompensateAccessor.NextFreshTime = 0;
            game.Click("WindowBig_Compensate/BtnCompensate");
            game.Click("WindowBig_Compensate/BtnDiamond");
            screen = game.WaitFor("Window_GetDistributeDiamond/TextState: 已领取");
            Assert.Contains("Window_GetDistributeDiamond/TextDiamond: 应补仙玉:0", screen);
        }
    }

    [Fact]
    public void WithNothingPaidTheDiamondTabHasNothingToTakeAndATakeIsRefused()
    {
        using (var game = new GameSession())
        {
            Role player = game.EnterLobby(role =>
            {
                role.Level = 12;
                role.Sect = 2;
                role.Titles.Add(GameConstUtils.id_race_champion_title);
            });
            OpenCompensate(game);
            game.Click("WindowBig_Compensate/BtnDiamond");
            // With no Income set the tab shows 0 and the untakeable state.
            Assert.Contains("Window_GetDistributeDiamond/TextDiamond: 应补仙玉:0", game.WaitFor("Window_GetDistributeDiamond/TextState: 不可领取"));

            game.Click("WindowBig_Compensate/BtnCompensate");
            game.Click("BtnGetReward");
            // A take with nothing paid is refused with the not-open message, and the role's taken
            // flag stays false.
            game.WaitFor("Window_MessageBox/TextMsg: 该功能暂未开放");
            Assert.False(player.IsGetCompensateIncome);
        }
    }

    [Fact]
    public void ExchangingGoldPaysTodaysPriceAndShowsTheGold()
    {
        using (var game = new GameSession())
        {
            Role player = game.EnterLobby(role =>
            {
                role.Level = 12;
                role.Diamond = 100;
            });
            game.Host.Open("Window_ExchangeGold", new string[0]);
            string screen = game.WaitFor("TextExchangeNum: 今日已兑换:0/5");
            Assert.Contains("Window_ExchangeGold/TextDiamondAmount: 10", screen);
            // The first exchange costs 10 diamonds for 22000 gold, shown in units of ten thousand
            // as 2.2万.
            Assert.Contains("Window_ExchangeGold/TextGoldAmount: 2.2万", screen);

            game.Click("TBtnOk");
            screen = game.WaitFor("Lobby/TextDrop: 你进行了灵石兑换: 灵石×22000");
            Assert.Contains("TextExchangeNum: 今日已兑换:1/5", screen);
            // Each exchange raises the next price: the second costs 20, and the daily count goes
            // from 0/5 to 1/5.
            Assert.Contains("Window_ExchangeGold/TextDiamondAmount: 20", screen);
            Assert.Equal(90, player.Diamond);
            // 23000 is the 22000 bought plus the 1000 the role already held, on the server and in
            // the client's copy.
            Assert.Equal(23000, player.Gold);
            Assert.Equal(23000, PlayerPrefsBridge.Instance.PlayerData.Gold);
        }
    }

    [Fact]
    public void APastDayStartsAfreshAndThePriceMustBeMet()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(role =>
            {
                role.Diamond = 5;
                role.ExchangeGoldNum = 4;
                // The refresh time is a second past, so the day is over: the count of 4 reads as
                // 0/5 and the price falls back to the first one, 10 above, which 5 diamonds do not
                // meet.
                role.NextDailyRefreshTime = AppTimer.CurTimeStampMsSecond - 1000;
            });
            game.Host.Open("Window_ExchangeGold", new string[0]);
            game.WaitFor("TextExchangeNum: 今日已兑换:0/5");
            game.Click("TBtnOk");
            game.WaitFor("Window_MessageBox/TextMsg: 仙玉不足");
        }
    }

    [Fact]
    public void TodaysExchangesUsedUpAreKeptWithoutAPullAndRefused()
    {
        using (var game = new GameSession())
        {
            Role player = game.EnterLobby(role =>
            {
                role.Diamond = 500;
                role.ExchangeGoldNum = 5;
                // The refresh is an hour (3,600,000 ms) ahead, so today's 5 of 5 stand and no
                // diamond is spent.
                role.NextDailyRefreshTime = AppTimer.CurTimeStampMsSecond + 3600000;
            });
            game.Host.Open("Window_ExchangeGold", new string[0]);
            game.WaitFor("TextExchangeNum: 今日已兑换:5/5");
            game.Click("TBtnOk");
            game.WaitFor("Window_MessageBox/TextMsg: 今日兑换次数已用完");
            Assert.Equal(500, player.Diamond);
        }
    }

    [Fact]
    public void TheBuyPickerCountsBetweenOneAndTheMostAndHandsTheCountOver()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(role => role.Diamond = 100);
            // The third argument is the highest count; the picker starts at 1 with BtnSub
            // disabled, and the price shown is for that count.
            game.Host.Open("Window_BuyNumChoose", new[] { "2", "callback", "3" });
            Assert.Contains("[Window_BuyNumChoose/BtnSub] (disabled)", game.WaitFor("TextPirceTips: 是否花费<color=#004B06FF>30</color>仙玉购买"));
            game.Click("BtnAdd");
            game.Click("BtnAdd");
            string screen = game.WaitFor("TextNameNum: <color=#004B06FF>3</color>份聚气丹？");
            // At the highest count, 3, BtnAdd is disabled.
            Assert.Contains("[Window_BuyNumChoose/BtnAdd] (disabled)", screen);
            game.Click("BtnSub");
            game.Click("BtnOk");
            // The callback gets the first argument and the picked count, and the picker closes.
            Assert.DoesNotContain("Window_BuyNumChoose", game.WaitFor("callback(2, 2)"));
        }
    }

    [Fact]
    public void TheBuyPickerKeepsTheCountWhenThePriceIsNotMet()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(role => role.Diamond = 100);
            // Here even one unit costs more than the 100 diamonds held.
            game.Host.Open("Window_BuyNumChoose", new[] { "3", "callback", "5" });
            game.Click("BtnOk");
            string screen = game.WaitFor("Window_MessageBox/TextMsg: 钻石不足");
            // The refused count stays at 1 and the callback is never called.
            Assert.Contains("Window_BuyNumChoose/TextInputNum: 1", screen);
            Assert.DoesNotContain("callback(", screen);
        }
    }

    [Fact]
    public void TheUsePickerCountsByButtonsAndSliderAndHandsTheCountOver()
    {
        using (var game = new GameSession())
        {
            game.Host.Open("Window_UseNumChoose", new[] { "10002", "4", "callback" });
            game.WaitFor("Window_UseNumChoose/TextNum: 使用数量:1");
            // Four clicks from 1 stop at the cap of 4, the second argument.
            for (int i = 0; i < 4; i++)
            {
                game.Click("AddNumBtn");
            }
            game.WaitFor("Window_UseNumChoose/TextNum: 使用数量:4");
            // The slider dragged to the middle.
            UIRootMgr.Instance.transform.Find("Window_UseNumChoose/NumSlider").GetComponent<Slider>().value = 0.5f;
            game.WaitFor("Window_UseNumChoose/TextNum: 使用数量:2");
            game.Click("OkBtn");
            game.WaitFor("callback(10002, 2)");
        }
    }

    [Fact]
    public void TheLevelCapPulledOnEnteringShowsThenItsLiftingOnceARoleReachesIt()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby();
            game.Host.Open("Window_LevelLimit", new string[0]);
            // Right after entering, no role has reached the cap yet, so the lifting has not
            // started.
            string screen = game.WaitFor("TextLimitLevel: 当前境界上限：练气九层（9级）");
            Assert.Contains("TextCondition: 解禁启动条件：1名修士达到练气九层（9级）", screen);
            Assert.Contains("TextLimitTime: 解禁剩余时间：未开启", screen);
            game.Click("Window_LevelLimit/BtnExit");

            // A single role at the cap's level 9 meets the one-role condition.
            game.Server.State.CreateRole("passport:other", 1, 1).Level = 9;
            // As the next entry into the game pulls it.
            game.Pull(PullInfoType.LevelLimitInfo);
            game.Host.Open("Window_LevelLimit", new string[0]);
            // Once started the lifting shows seven days left, and the text tells how each taking
            // part shortens it.
            screen = game.WaitFor("TextLimitTime: 解禁剩余时间：7天");
            Assert.Contains("当前已有1位修士参与", screen);
            Assert.Contains("减少解禁剩余时间1小时，最多将解禁剩余时间减少至1天", screen);
        }
    }
}
