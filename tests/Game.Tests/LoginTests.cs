using System;
using Xunit;

/// <summary>
/// The login screens against the server stand-in, driven through the host as a player would.
/// </summary>
public class LoginTests
{
    [Fact]
    public void ANewPlayerRegistersChoosesAServerCreatesARoleAndEntersThenLogsInAgain()
    {
        using (var game = new GameSession())
        {
            game.CloseNotice();
            game.Register("player01", "secret1");

            game.PassIdentityCheck();

            // The fourth entry in the server list is server 3, as the saved current server id
            // shows.
            game.AgreeAndChoose("Part_ItemServer#4");
            game.WaitFor("天地初开");
            game.Host.Wait(0.1f);
            game.WaitFor("[Window_CreateRole/StoryBgBtn]");
            Assert.Contains("新的时代即将拉开序幕", game.WaitFor("拉开序幕。"));
            game.Click("StoryBgBtn");
            game.WaitFor("请选择你的性别");
            game.Click("ManBtn");
            game.WaitFor("一位云游道人叩响了你家的门扉……");
            game.Click("StoryBgBtn");
            string lobby = game.WaitFor("Lobby/TextSystemMsg");
            Assert.Contains("Lobby/TextSystemMsg: 少侠10001踏入了修仙之路", lobby);
            Assert.Equal(3, PlayerPrefsBridge.Instance.CurServerId);

            // Logging out returns to the passport tab with the account filled. Choosing the same
            // server then lists the role made before.
            GameSDKBridge.Instance.SDKLogout(true);
            game.WaitFor("LoginPassport/AccountInput [input]: player01");
            game.Click("LoginPassport/BtnLogin");
            game.WaitFor("Window_ChooseServer");
            game.Click("Part_ItemServer#4/BtnChoose");
            game.WaitFor("Window_ChooseRole/RootItem/Part_ItemRole/TextRole: 少侠10001  等级:1");
            game.Click("Part_ItemRole/BtnChoose");
            Assert.Contains("Lobby/TextRole: 少侠10001", game.WaitFor("踏入了修仙之路"));
        }
    }

    /// <summary>Back at the server list from the system window, the switch of passport connects the login again.</summary>
    [Fact]
    public void AfterARelogAnotherPassportRegistersAndEnters()
    {
        using (var game = new GameSession())
        {
            game.EnterLobby();
            game.Relog();
            game.Click("BtnSwitchPassport");
            game.Register("player02", "secret2");
            game.PassIdentityCheck();
            game.WaitFor("Window_ChooseServer");
            game.Click("Part_ItemServer#1/BtnChoose");
            game.WaitFor("天地初开");
            Assert.Equal("player02", PlayerPrefsBridge.Instance.PlayerPassportAccount);
        }
    }

    [Fact]
    public void TheServerListsNoticesOpenOnceAndTheNoticeButtonShowsThemAgain()
    {
        using (var game = new GameSession())
        {
            string screen = game.WaitFor("Window_ServerNotice");
            Assert.Contains("Part_ItemNotice#1/TextTitle: 新服开启", screen);
            Assert.Contains("Part_ItemNotice#2/TextContext: 欢迎来到修仙世界！", screen);
            Assert.Contains("Window_ServerNotice/TextCloseTime: 停服维护:2099-12-31 02:00 至 2099-12-31 06:00", screen);
            game.Click("Window_ServerNotice/BtnClose");

            // After a logout the notices are not opened again. Only the notice button brings them
            // back.
            GameSDKBridge.Instance.SDKLogout(true);
            game.WaitFor("LoginPassport/AccountInput");
            Assert.DoesNotContain("Window_ServerNotice", game.Host.Show());
            game.Click("Window_Login/NoticeBtn");
            game.WaitFor("Part_ItemNotice#1/TextAuthor: 运营团队");
        }
    }

    [Fact]
    public void AWrongPasswordShowsTheServersErrorText()
    {
        using (var game = new GameSession())
        {
            game.Server.State.RegisterPassport("player02", "secret2");
            game.CloseNotice();
            game.PassportLogin("player02", "wrong22");

            Assert.Contains("Window_MessageBox/TextMsg: 账号或密码错误", game.WaitFor("账号或密码错误"));
            Assert.DoesNotContain("Window_ChooseServer", game.Host.Show());
        }
    }

    /// <summary>The account and its password, saved encoded, fill the account tab at the next login.</summary>
    [Fact]
    public void AnOldAccountLogsInOnAnOldServerAndIsRememberedForTheNextLogin()
    {
        using (var game = new GameSession())
        {
            game.CloseNotice();
            game.Click("BtnLoginOld");
            game.Click("ChooseServerOld/Part_ItemOldServer#2/BtnChoose");
            game.WaitFor("LoginAccount/TextCurServer: 昆仑墟(火爆)");
            game.Type("LoginAccount/AccountInput", "laowang");
            game.Type("LoginAccount/PasswordInput", "123456");
            game.Click("LoginAccount/BtnLoginOld");
            game.WaitFor("天地初开");
            Assert.Equal("laowang", PlayerPrefsBridge.Instance.PlayerAccount);
            // The password is saved encoded, never as the typed text.
            Assert.NotEqual("123456", UnityEngine.PlayerPrefs.GetString("Password"));

            GameSDKBridge.Instance.SDKLogout(true);
            // The next login opens on the old-account tab, with both fields filled from the saved
            // values.
            game.WaitFor("[Window_Login/BtnLoginOld] (disabled)");
            game.Click("ChooseServerOld/Part_ItemOldServer#2/BtnChoose");
            string screen = game.WaitFor("LoginAccount/PasswordInput [input]: 123456");
            Assert.Contains("LoginAccount/AccountInput [input]: laowang", screen);
        }
    }

    /// <summary>With the server full, the player waits in its queue and gets in when a place frees.</summary>
    [Fact]
    public void AFullServerQueuesTheLoginUntilAPlaceFrees()
    {
        // One place online. A bare socket takes it first by logging in with another passport.
        using (var game = new GameSession(settings => settings.MaxOnline = 1))
        {
            int passportId;
            game.Server.State.RegisterPassport("other01", "secret1");
            string token = game.Server.State.PassportLogin("other01", "secret1", out passportId);
            var other = new System.Net.Sockets.TcpClient("127.0.0.1", game.Server.ServerPorts[1]);
            byte[] frame = GameClient.Frame(MessageBridge.Instance.C2S_LoginFormPassport(token, false));
            other.GetStream().Write(frame, 0, frame.Length);
            // Blocks until the server's first reply, so that place is taken before the player
            // tries to log in.
            new System.IO.BinaryReader(other.GetStream()).ReadInt32();

            game.Server.State.RegisterPassport("player03", "secret3");
            game.CloseNotice();
            game.PassportLogin("player03", "secret3");
            game.PassIdentityCheck();
            game.AgreeAndChoose("Part_ItemServer#1");
            Assert.Contains("Window_MessageBox/BtnOk/Text: 放弃", game.WaitFor("您前面还有1人"));

            // Closing the other connection frees the place, and the queued login goes on into role
            // creation.
            other.Close();
            game.WaitFor("天地初开");
        }
    }
}
