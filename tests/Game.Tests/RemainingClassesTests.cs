using System;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rest of the first commit's classes where the running game reaches them: the test script's
/// OnGUI button, the text mesh effects, the cave's guide point, the hero's stats, achievement
/// progress, and the player data pulled by the screens outside this slice or sent on entering.
/// </summary>
public class RemainingClassesTests
{
    private static Text DrawnText(string text)
    {
        Text label = new GameObject("TextEffect", typeof(RectTransform)).AddComponent<Text>();
        label.text = text;
        return label;
    }

    [Fact]
    public void TheTestScriptsButtonIsDrawnAndTakesAClick()
    {
        using (var game = new GameSession())
        {
            Exception thrown = null;
            // Any exception thrown from the player loop, OnGUI included, is kept so the test can
            // fail on it.
            PlayerLoop.ExceptionThrown += e => thrown = e;
            new GameObject("test").AddComponent<test>();
            // One frame has to pass before OnGUI has drawn the button.
            game.Host.Wait(0.05f);
            Assert.Contains("[1111111111111111111111]", GUI.Controls);
            GUI.Click("1111111111111111111111");
            game.Host.Wait(0.05f);
            Assert.Equal("1111111111111111111111", GUI.Pressed);
            Assert.Null(thrown);
        }
    }

    [Fact]
    public void TextGradientColoursATextFromBottomToTopThroughTheBlendAtItsCenter()
    {
        using (var game = new GameSession())
        {
            Text text = DrawnText("修\n仙");
            TextGradient gradient = text.gameObject.AddComponent<TextGradient>();
            gradient.topColor = new Color32(255, 0, 0, 255);
            gradient.bottomColor = new Color32(0, 0, 255, 255);
            game.Host.Wait(0.05f);
            UIVertex[] drawn = text.DrawnVertices;
            // Two glyphs with four vertices each.
            Assert.Equal(8, drawn.Length);
            // Vertex 0 is the first glyph's top and takes the full top colour; vertex 6 lies on
            // the second glyph's bottom and takes the full bottom colour.
            Assert.Equal(255, drawn[0].color.r);
            Assert.Equal(255, drawn[6].color.b);
            // Between the lines the colour runs from red towards blue: the first line's bottom is
            // above the center, the second line's top below it.
            Assert.InRange(drawn[3].color.r, 128, 254);
            Assert.InRange(drawn[4].color.r, 1, 127);

            gradient.enabled = false;
            game.Host.Wait(0.05f);
            // With the effect disabled the vertices keep the text's own colour, whose red is 255.
            Assert.Equal(255, text.DrawnVertices[6].color.r);
        }
    }

    [Fact]
    public void TextssSpacesTheGlyphsOfEachLineFromItsStart()
    {
        using (var game = new GameSession())
        {
            Text text = DrawnText("修仙之\n路");
            text.gameObject.AddComponent<Textss>()._textSpacing = 6;
            game.Host.Wait(0.05f);
            float[] starts = text.DrawnVertices.Where((v, i) => i % 4 == 0).Select(v => v.position.x).ToArray();
            // Each glyph is 24 wide, and the spacing of 6 adds to it: 0, 24 + 6 = 30, 60. The
            // second line starts again at 0.
            Assert.Equal(new float[] { 0, 30, 60, 0 }, starts);
            // Vertex 6 is the second glyph's right side: 30 + 24 = 54.
            Assert.Equal(54, text.DrawnVertices[6].position.x);
        }
    }

    [Fact]
    public void TheLifeSkillGuidePointBadgesItsTabUntilTheTabIsOpened()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby();
            // The badge is set before the hub opens, so the tab shows it from the start.
            GuideMgr.Instance.SetUIStatus(GuidePointUI.Cave_AuxSkillTab, BadgeStatus.ShowBadge, () => { });
            game.Host.Open("WindowBig_CaveChoose", new[] { "CaveInfo", "false" });
            game.WaitFor("BtnLifeSkill/Badge: ●");
            game.Click("BtnLifeSkill");
            string screen = game.WaitFor("Window_Recipe/TextNull: 暂无炼制");
            Assert.DoesNotContain("BtnLifeSkill/Badge", screen);
            // Opening the tab sets the guide point back to Normal, not just the badge's drawing.
            Assert.Equal(BadgeStatus.Normal, GuideMgr.Instance.GetUIStatus(GuidePointUI.Cave_AuxSkillTab));
        }
    }

    [Fact]
    public void AnEquipmentsSubValuesAddOnlyToTheirOwnStats()
    {
        using (var game = new GameSession())
        {
            var hero = new HeroDataMgr(1, 1);
            Assert.Equal(20 + 32, hero.GetAttack());
            // 青锋剑, quality 1: attack +40 from its main value, its first sub value hit +15.
            hero.EquipList.Add(Equip.EquipFetcher.GetEquipByCopy(3001));
            Assert.Equal(20 + 32 + 40, hero.GetAttack());
            Assert.Equal(100 + 15, hero.GetHit());
            // Dodge and crit stay at 50, so the sub value went only to hit.
            Assert.Equal(50, hero.GetDodge());
            Assert.Equal(50, hero.GetCrit());
        }
    }

    [Fact]
    public void AchievementProgressShowsThePulledTotals()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(role =>
            {
                var totals = role.Part<PlayerDataRequests.AchievementPart>();
                totals.ZazenTime = 9000;
                totals.ProduceEquip = new[] { 7, 2, 1 };
            });
            game.Pull(PullInfoType.Achievement);
            // 闭关苦修 shows whole hours; 炼器有成 counts the equipment from quality 1 up.
            Assert.Equal("累计打坐10小时(2/10)", new Achieve(Achievement.AchievementFetcher.GetAchievementByCopy(3), 0, false).Desc);
            Assert.Equal("炼制法宝5件(3/5)", new Achieve(Achievement.AchievementFetcher.GetAchievementByCopy(7), 0, false).Desc);
            // A finished achievement shows its description without the progress.
            Assert.Equal("炼制法宝5件", new Achieve(Achievement.AchievementFetcher.GetAchievementByCopy(7), 0, true).Desc);
        }
    }

    /// <summary>
    /// The lobby pulls the career on entering, a new role's without the old race's bouts fought before
    /// it was made; each fight the server decides comes in the career's snapshot.
    /// </summary>
    [Fact]
    public void TheBattleRecordShowsTheCareerAsItsFightsCount()
    {
        using (var game = new GameSession(settings =>
        {
            settings.Roles.Add(new ServerSettings.ExistingRole { Account = "jian1", Password = "secret1", ServerId = 1, Name = "剑一" });
            settings.Roles.Add(new ServerSettings.ExistingRole { Account = "jian2", Password = "secret1", ServerId = 1, Name = "剑二" });
        }))
        {
            Role role = game.EnterLobby(r => r.Part<PlayerDataRequests.CareerPart>().XinMoLose = 2);
            game.Host.Open("Window_BattleRecord", new string[0]);
            // The preset XinMoLose does not count toward the total fights.
            game.WaitFor("Window_BattleRecord/TextBattleCount: 战斗总场次：0场");
            Assert.Null(game.Host.Open("Window_EndlessChoose", new string[0]));
            game.Click("Part_ItemEndlessChoose#1/BtnEnter");
            game.WaitFor("TextTitleName: 问心路第1关");
            game.Click("BtnChallenge");
            game.WaitFor("Window_MessageBox/TextMsg: 挑战失败");
            game.Click("Window_MessageBox/BtnOk");
            // The server thread reads the role as well, so the level is raised under the state's
            // lock.
            lock (game.Server.State)
            {
                role.Level = 20;
            }
            game.Click("BtnChallenge");
            game.WaitFor("问心路第2关");
            game.Host.Open("Window_BattleRecord", new string[0]);
            // One fight lost and one won: 2 fights and a 50% win rate.
            string screen = game.WaitFor("Window_BattleRecord/TextBattleCount: 战斗总场次：2场");
            Assert.Contains("Window_BattleRecord/TextWinRate: 战斗总胜率：50%", screen);
            Assert.Contains("Window_BattleRecord/TextLoseXinMo: 被心魔击败：2次", screen);
        }
    }

    [Fact]
    public void AWorldMessageSentComesBackIntoTheChatCacheAndCountsAgainstTheFreeMessages()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(role => role.Level = 10);
            ChatMsgAccessor chat = PlayerPrefsBridge.Instance.ChatMsgAccessor;
            int free = chat.WorldFreeChatCount(10);
            GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_SendPublicChat("道友请留步", ChannelType.World, true));
            game.WaitUntil(() => chat.WorldMsgCached.Count > 0, () => "no reply to the chat", 5);
            Assert.Equal("少侠" + PlayerPrefsBridge.Instance.PlayerData.PlayerUid + ":道友请留步", chat.WorldMsgCached[0].PlayerName + ":" + chat.WorldMsgCached[0].Content);
            // At level 10 each world message sent takes one of the free messages.
            Assert.Equal(free - 1, chat.WorldFreeChatCount(10));
        }
    }

    [Fact]
    public void TheArenaDrawsItsOpponentFromTheServersOtherRolesForTheDay()
    {
        using (var game = new GameSession())
        {
            // The player's own role is the only other role on server 1, so the arena has to pick
            // this one.
            Role rival = game.Server.State.CreateRole("passport:rival", 1, 2);
            rival.Level = 12;
            game.EnterLobby(role => role.Part<PlayerDataRequests.ArenaPart>().ChallangeNum = 3);
            game.Pull(PullInfoType.PVPActivity);
            ActivityAccessor arena = PlayerPrefsBridge.Instance.ActivityData;
            Assert.True(arena.ArenaIsInit);
            Assert.Equal(rival.Name, arena.ArenaHeroName);
            Assert.Equal(rival.Uid, arena.ArenaPlayerId);
            Assert.Equal(12, arena.ArenaHeroLevel);
            // The rival was created with 2 as its last argument, which the assertion shows to be
            // the female sex.
            Assert.Equal(Hero.Sex.Female, arena.ArenaHeroSex);
            // A new day starts the counts afresh.
            Assert.Equal(0, arena.ArenaChallangeNum);
            Assert.True(arena.ArenaNextFreshTime > AppTimer.CurTimeStampMsSecond);
        }
    }

    /// <summary>The godhood window pulls each god's seats: its holders, then its NPCs.</summary>
    [Fact]
    public void AGodPositionsSeatsAreItsHoldersThenItsNpcs()
    {
        using (var game = new GameSession())
        {
            Role holder = game.Server.State.CreateRole("passport:holder", 1, 1);
            holder.Godhood = 1;
            holder.Level = 5;
            game.EnterLobby(r => r.Level = 16);
            game.Host.Open("WindowBig_CaveChoose", new[] { "CaveInfo", "false" });
            game.Click("WindowBig_CaveChoose/BtnGodhood");
            string level = HeroLevelUp.LevelUpFetcher.GetLevelUpByNoCopy(5).Name;
            // The holder's name comes first, with its level's name, and the NPCs follow.
            string screen = game.WaitFor("Part_ItemGod#1/TextSeats: " + holder.Name + "(" + level + ")、妖兵先锋(");
            Assert.Contains("Part_ItemGod#1/TextName: 土地神(下位神)", screen);
            Assert.Contains("Part_ItemGod#4/TextSeats: 守关妖王(", screen);
            Assert.Equal(8, PlayerPrefsBridge.Instance.GodhoodAccessor.GodhoodInfos[1].Count);
            // Eight seats for this god: one holder and seven NPCs. A seat without a holder has uid
            // -1.
            Assert.Equal(-1, PlayerPrefsBridge.Instance.GodhoodAccessor.GodhoodInfos[1][7].uid);
        }
    }

    [Fact]
    public void TheFormationAndProductionComeOnEnteringAndTheBeastPanelShowsTheStagesSlain()
    {
        using (var game = new GameSession())
        {
            long now = AppTimer.CurTimeStampMsSecond;
            game.EnterLobby(role =>
            {
                var format = role.Part<PlayerDataRequests.FormatPart>();
                format.NimbusWormIndex = 1;
                format.FormatId = 2;
                format.Souls[Soul.SoulType.JIN] = 3;
                var produce = role.Part<PlayerDataRequests.ProducePart>().Items;
                // Only the item already past its finish time counts as finished; the other is
                // still ten minutes out.
                produce.Add(new PlayerDataRequests.ProducePart.Item { RecipeId = 6001, Num = 2, FinishTime = now - 1000 });
                produce.Add(new PlayerDataRequests.ProducePart.Item { RecipeId = 6002, Num = 1, FinishTime = now + 600000 });
            });
            Assert.Equal(2, PlayerPrefsBridge.Instance.FormatAccessor.FormatId);
            Assert.Equal(3, PlayerPrefsBridge.Instance.FormatAccessor.SoulDic[Soul.SoulType.JIN]);
            Assert.Equal(new[] { 6001 }, PlayerPrefsBridge.Instance.ProduceAccessor.GetFinishRecipeList());
            game.Host.Open("WindowBig_CaveChoose", new[] { "CaveInfo", "false" });
            game.Click("BtnEnterNimbus");
            // The progress follows NimbusWormIndex 1: one of three slain.
            string screen = game.WaitFor("Window_Nimbus/Panel_ChallengeWorm/TextProgress: 已斩1/3");
            Assert.Contains("Panel_ChallengeWorm/TextNext: 斩中尸·彭踬", screen);
        }
    }
}
