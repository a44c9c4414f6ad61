using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// The settings window and what it leads to (head icon, mail, system options, phone binding,
/// rebirth), and the channel's platform login, against the server stand-in.
/// </summary>
public class SettingTests
{
    /// <summary>
    /// The helper opens settings, switches to the system page and returns the screen once the role
    /// line has loaded.
    /// </summary>
    private static string OpenSystem(GameSession game)
    {
        game.Host.Open("WindowBig_Setting", new string[0]);
        game.Click("WindowBig_Setting/BtnSystem");
        return game.WaitFor("Window_System/TextRole");
    }

    [Fact]
    public void TheMailTabShowsTheMailboxWithItsUnreadBadges()
    {
        using (var game = new GameSession(settings =>
        {
            settings.NewRole.Mails.Add(new SettingRequests.Mail { MailId = 1, Title = "开服礼包", IsOpened = true });
            settings.NewRole.Mails.Add(new SettingRequests.Mail { MailId = 2, Title = "维护补偿" });
        }))
        {
            game.EnterLobby();
            game.Host.Open("WindowBig_Setting", new string[0]);
            // The settings window opens on the head tab, so the test waits for it before switching
            // to mail.
            game.WaitFor("Window_HeadSetting/TextPageNum");
            game.Click("WindowBig_Setting/BtnMail");

            string screen = game.WaitFor("Part_ItemMail#2/TextTitle: 维护补偿");
            Assert.Contains("Part_ItemMail#1/TextTitle: 开服礼包", screen);
            // A mail already opened carries no unread badge.
            Assert.DoesNotContain("Part_ItemMail#1/Badge", screen);
            Assert.Contains("Part_ItemMail#2/Badge: ●", screen);
            // The tab badge is lit because at least one mail is unread.
            Assert.Contains("WindowBig_Setting/BtnMail/Badge: ●", screen);

            game.Click("WindowBig_Setting/BtnMask");
            Assert.DoesNotContain("Window_Mail", game.Host.Show());
        }
    }

    /// <summary>The mailbox is pulled on the first open only; a later open shows what was kept.</summary>
    [Fact]
    public void TheMailboxIsPulledOnce()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby();
            game.Host.Open("WindowBig_Setting", new string[0]);
            game.Click("WindowBig_Setting/BtnMail");
            game.WaitFor("Window_Mail/TextNull: 暂无邮件");
            game.Click("WindowBig_Setting/BtnMask");

            // The mail is added on the server only after the first pull, so it shows up only if
            // the client asks again.
            role.Part<SettingRequests.SettingPart>().Mails.Add(new SettingRequests.Mail { MailId = 1, Title = "新邮件" });
            game.Host.Open("WindowBig_Setting", new string[0]);
            game.Click("WindowBig_Setting/BtnMail");
            // The pause gives a second pull time to land. The box still being empty proves none
            // was made.
            game.Host.Wait(0.3f);
            Assert.Contains("Window_Mail/TextNull: 暂无邮件", game.Host.Show());
        }
    }

    [Fact]
    public void ChangingTheHeadShowsTheNewHeadAndItsRemainingTime()
    {
        using (var game = new GameSession())
        {
            // The icon expires in 2 days, 1 hour and 1 minute, i.e. (2 * 24 + 1) * 3600000 + 60000
            // = 176,460,000 ms. The spare minute keeps the label at "2天1小时" while the test runs.
            Role role = game.EnterLobby(r => r.Icons[4] = AppTimer.CurTimeStampMsSecond + (2 * 24 + 1) * 3600000L + 60000);
            game.Host.Open("WindowBig_Setting", new string[0]);
            Assert.Contains("Window_HeadSetting/TextCurHead: 初入仙途", game.WaitFor("TextPageNum: 1/1"));

            game.Click("Part_ItemHeadIcon#4/BtnHeadIcon");
            game.WaitFor("Window_HeadSetting/TextChosedHead: 玄门真人(剩余2天1小时)");
            game.Click("Window_HeadSetting/BtnChange");

            string screen = game.WaitFor("Window_HeadSetting/TextCurHead: 玄门真人(剩余2天1小时)");
            // The head in use cannot be picked again.
            Assert.Contains("[Window_HeadSetting/RootHeadItem/Part_ItemHeadIcon#4/BtnHeadIcon] (disabled)", screen);
            Assert.DoesNotContain("TextChosedHead", screen);
            Assert.Equal(4, role.HeadIcon);
        }
    }

    /// <summary>Eight icons a page; the window opens on the page of the head in use.</summary>
    [Fact]
    public void TheHeadsArePagedByEight()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(role =>
            {
                // Seven more icons push the list past eight, onto two pages. Head 9 sits on the
                // second page, where the window opens.
                for (int icon = 4; icon <= 10; icon++)
                {
                    role.Icons[icon] = 0;
                }
                role.HeadIcon = 9;
            });
            game.Host.Open("WindowBig_Setting", new string[0]);
            string screen = game.WaitFor("Window_HeadSetting/TextPageNum: 2/2");
            Assert.Contains("[Window_HeadSetting/BtnNext] (disabled)", screen);
            Assert.Contains("Part_ItemHeadIcon#2/BtnHeadIcon]", screen);
            // The second page holds two items, so the list totals ten.
            Assert.DoesNotContain("Part_ItemHeadIcon#3", screen);

            game.Click("Window_HeadSetting/BtnPre");
            screen = game.WaitFor("Window_HeadSetting/TextPageNum: 1/2");
            Assert.Contains("Part_ItemHeadIcon#8/BtnHeadIcon]", screen);
            Assert.Contains("[Window_HeadSetting/BtnPre] (disabled)", screen);

            game.Click("Window_HeadSetting/BtnNext");
            game.WaitFor("Window_HeadSetting/TextPageNum: 2/2");
        }
    }

    [Fact]
    public void AnExpiredHeadIsNotSet()
    {
        using (var game = new GameSession())
        {
            // The icon expired one second ago.
            Role role = game.EnterLobby(r => r.Icons[4] = AppTimer.CurTimeStampMsSecond - 1000);
            game.Host.Open("WindowBig_Setting", new string[0]);
            game.WaitFor("TextPageNum: 1/1");
            game.Click("Part_ItemHeadIcon#4/BtnHeadIcon");
            game.WaitFor("Window_HeadSetting/TextChosedHead: 玄门真人(已过期)");
            game.Click("Window_HeadSetting/BtnChange");

            Assert.Contains("Window_HeadSetting/TextCurHead: 初入仙途", game.WaitFor("Window_MessageBox/TextMsg: 此头像已过期"));
            // The head stays at the default icon 1.
            Assert.Equal(1, role.HeadIcon);
        }
    }

    /// <summary>The system page waits for the phone reward time; then its switches, texts, reward and relogin.</summary>
    [Fact]
    public void TheSystemPageShowsTheRoleTakesThePhoneRewardAndLogsOut()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby(r =>
            {
                r.IsBindPhone = true;
                // Three days plus half an hour. The label shows "3天0小时", and the extra 30 min
                // keeps it from dropping to 2 days 23 hours during the test.
                r.VipTime = AppTimer.CurTimeStampMsSecond + 3 * 86400000L + 1800000;
            });
            string screen = OpenSystem(game);
            Assert.Contains("Window_System/TextRole: 角色ID: " + role.Uid, screen);
            Assert.Contains("Window_System/TextVIPTime: 月卡剩余时间: 3天0小时", screen);
            Assert.Contains("Window_System/TextQQ0: 官方一群：100000001", screen);
            Assert.Contains("Window_System/TBtnGetReward/Text: 领取奖励", screen);

            game.Click("Window_System/BtnMusic");
            game.Click("Window_System/TBtnNight");
            screen = game.Host.Show();
            Assert.Contains("Window_System/TextBtnMusic: 已关闭", screen);
            Assert.Contains("Window_System/TBtnNight/Text: 已开启", screen);
            // The music switch is kept in PlayerPrefs, where 1 means on and is the default when
            // the key is missing.
            Assert.Equal(0, PlayerPrefs.GetInt("IsMusic", 1));

            game.Click("Window_System/TBtnGetReward");
            screen = game.WaitFor("Window_System/TBtnGetReward/Text: 已领取");
            Assert.Contains("Lobby/TextDrop: 获得: 仙玉×100", screen);
            Assert.Contains("Window_System/TextBindReward: 绑定手机可领取：仙玉×100、下品灵石×50。", screen);
            Assert.Contains("[Window_System/TBtnGetReward] (disabled)", screen);
            // 200 is the starting 100 diamonds plus the 100 reward. The gold check below is 1000
            // plus 50, and both the server role and the client copy must agree.
            Assert.Equal(200, role.Diamond);
            Assert.Equal(200, PlayerPrefsBridge.Instance.PlayerData.Diamond);
            Assert.Equal(1050, role.Gold);
            Assert.Equal(1050, PlayerPrefsBridge.Instance.PlayerData.Gold);

            game.Click("Window_System/BtnReLogin");
            Assert.DoesNotContain("Window_System", game.WaitFor("LoginPassport/AccountInput [input]: tester"));
        }
    }

    [Fact]
    public void AnUnboundPhoneGetsNoReward()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby();
            OpenSystem(game);
            game.Click("Window_System/TBtnGetReward");

            Assert.Contains("Window_System/TBtnGetReward/Text: 领取奖励", game.WaitFor("Window_MessageBox/TextMsg: 请先绑定手机"));
            Assert.Equal(100, role.Diamond);
        }
    }

    [Fact]
    public void TheCodeTheServerSentBindsThePhone()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby();
            OpenSystem(game);
            game.Click("Window_System/TBtnBind");
            game.Type("Window_BindPhone/PhoneInput", "13800138000");
            game.Click("Window_BindPhone/GetCodeTBtn");
            // After a code is sent, the button is locked through a 60 s countdown.
            Assert.Contains("[Window_BindPhone/GetCodeTBtn] (disabled)", game.WaitFor("Window_BindPhone/GetCodeTBtn/Text: 60秒"));

            game.Type("Window_BindPhone/CodeInput", SettingRequests.SentCode(game.Server.State, PlayerPrefsBridge.Instance.PlayerPassportAccount));
            game.Click("Window_BindPhone/BindBtn");

            string screen = game.WaitFor("Lobby/TextTips: 绑定手机成功");
            Assert.Contains("Window_System/TBtnBind/Text: 解除绑定", screen);
            Assert.DoesNotContain("Window_BindPhone", screen);
            Assert.True(role.IsBindPhone);
        }
    }

    [Fact]
    public void AShortNumberGetsNoCodeAndAWrongCodeDoesNotBind()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby();
            OpenSystem(game);
            game.Click("Window_System/TBtnBind");
            game.Type("Window_BindPhone/PhoneInput", "138001");
            game.Click("Window_BindPhone/GetCodeTBtn");
            game.WaitFor("Window_MessageBox/TextMsg: 请输入正确的手机号码");
            // A number this short must not make the server send any code.
            Assert.Null(SettingRequests.SentCode(game.Server.State, PlayerPrefsBridge.Instance.PlayerPassportAccount));
            game.Click("Window_MessageBox/BtnOk");

            game.Type("Window_BindPhone/PhoneInput", "13800138000");
            game.Click("Window_BindPhone/GetCodeTBtn");
            game.WaitFor("GetCodeTBtn/Text: 60秒");
            // This always types a code that differs from the one the server sent.
            game.Type("Window_BindPhone/CodeInput", SettingRequests.SentCode(game.Server.State, PlayerPrefsBridge.Instance.PlayerPassportAccount) == "111111" ? "222222" : "111111");
            game.Click("Window_BindPhone/BindBtn");

            Assert.Contains("Window_System/TBtnBind/Text: 开始绑定", game.WaitFor("Window_MessageBox/TextMsg: 验证码错误"));
            Assert.False(role.IsBindPhone);
        }
    }

    /// <summary>
    /// The rebirth asks twice, the second time with the diamonds paid and the month card days it
    /// keeps, and waits 5 s; the new role replaces the old one, and the player logs in again.
    /// </summary>
    [Fact]
    public void ARebirthMakesANewRoleInTheOldOnesPlace()
    {
        using (var game = new GameSession())
        {
            Role old = game.EnterLobby(r =>
            {
                r.PayDiamond = 300;
                // Two days and one hour are left, yet the rebirth prompt below says 3 days, so a
                // started day counts as a whole one there.
                r.VipTime = AppTimer.CurTimeStampMsSecond + 2 * 86400000L + 3600000;
            });
            string account = PlayerPrefsBridge.Instance.PlayerPassportAccount;
            OpenSystem(game);
            game.Click("Window_System/BtnReBirth");
            game.WaitFor("Window_MessageBox/TextMsg: 转世将放弃当前角色重新开始，是否确定？");
            game.Click("Window_MessageBox/BtnOk");
            string screen = game.WaitFor("Window_MessageBox/TextMsg: 转世后将返还已充值的300仙玉，剩余3天会员时长保留，是否继续？");
            // During the 5 s countdown the confirm button is disabled, and a click on it must not
            // go through.
            Assert.Contains("[Window_MessageBox/BtnOk] (disabled)", screen);
            Assert.NotNull(game.Host.Click("Window_MessageBox/BtnOk"));
            // The wait allows up to 7 s to cover the 5 s countdown. The trailing newline matches
            // the label only once it reads exactly "确定", with no seconds left in it.
            game.WaitFor("Window_MessageBox/BtnOk/Text: 确定\n", 7);
            game.Click("Window_MessageBox/BtnOk");

            game.WaitFor("[Window_CreateRole/StoryBgBtn]");
            game.Click("StoryBgBtn");
            game.WaitFor("拉开序幕。");
            game.Host.Wait(0.1f);
            game.Click("StoryBgBtn");
            game.WaitFor("请选择你的性别");
            game.Click("WomanBtn");
            game.WaitFor("Window_MessageBox/TextMsg: 转世成功，前尘尽去，重新踏上修仙之路。");
            game.Click("Window_MessageBox/BtnOk");
            game.WaitFor("Window_Login");

            // Exactly one role remains under the account on server 1, so the reborn role replaced
            // the old one rather than joining it.
            Role reborn = game.Server.State.Roles("passport:" + account, 1).Single();
            Assert.Equal(old.Uid, reborn.RebirthFromUid);
            Assert.Equal(2, reborn.Sex);
            // 400 is the 300 paid diamonds returned on top of the 100 a role starts with (see
            // AnUnboundPhoneGetsNoReward).
            Assert.Equal(400, reborn.Diamond);
            Assert.Equal(old.VipTime, reborn.VipTime);
        }
    }

    [Fact]
    public void AReincarnatedRoleWaitsForTheRebirthCooldown()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby(r =>
            {
                r.RebirthFromUid = 9999;
                // The role was born one day ago, well inside the 7-day cooldown after a rebirth.
                r.BirthTime = AppTimer.CurTimeStampMsSecond - 86400000L;
            });
            OpenSystem(game);
            game.Click("Window_System/BtnReBirth");
            game.WaitFor("Window_MessageBox/TextMsg: 转世后7天内无法再次转世。");
            game.Click("Window_MessageBox/BtnOk");
            Assert.DoesNotContain("Window_MessageBox", game.Host.Show());
        }
    }

    /// <summary>A channel's package signs in with the channel's SDK; its login gets a passport and the server list.</summary>
    [Fact]
    public void AChannelLoginOpensTheServerList()
    {
        // These static settings outlive the test, so the finally block restores the own-channel
        // defaults for other tests.
        AppSetting.ChannelGroup = ChannelGroupType.YiJie;
        ChannelSignIn.Account = "chan01";
        try
        {
            using (var game = new GameSession())
            {
                game.WaitFor("Window_ChooseServer");
                // Signing in must go through the channel SDK's Android login call, not the
                // platform login window.
                Assert.Contains("com.unity3d.player.UnityPlayer.currentActivity.login()", AndroidJavaObject.Calls);
                Assert.DoesNotContain("Window_PlatformLogin", game.Host.Show());

                game.AgreeAndChoose("Part_ItemServer#1");
                game.WaitFor("天地初开");
                Assert.Equal("chan01", ChannelSDKMyActivity.channelUserId);
            }
        }
        finally
        {
            AppSetting.ChannelGroup = ChannelGroupType.Self;
            ChannelSignIn.Account = string.Empty;
        }
    }
}
