using Xunit;

/// <summary>
/// The rules the login screens rest on: what is refused before anything is sent, how an error
/// status is shown and when it logs out, and the agreement before choosing a server.
/// </summary>
public class LoginRuleTests
{
    [Fact]
    public void AnInvalidAccountOrPasswordIsRefusedBeforeSending()
    {
        using (var game = new GameSession())
        {
            game.CloseNotice();
            // "ab" is under the four-character minimum, and "12" fails the password rule. Both are
            // refused locally, so no loading screen appears.
            game.PassportLogin("ab", "secret1");
            Assert.Contains("Window_MessageBox/TextMsg: 账号不合法（4-16位字母或数字）", game.WaitFor("账号不合法"));
            game.Click("Window_MessageBox/BtnOk");

            game.PassportLogin("player04", "12");
            Assert.Contains("密码不合法", game.WaitFor("密码不合法"));
            Assert.DoesNotContain("加载中", game.Host.Show());
        }
    }

    [Fact]
    public void AnErrorStatusIsShownAndOnlyCodesOutsideThe3SeriesLogOut()
    {
        using (var game = new GameSession())
        {
            var handle = new ServerStatusHandle();
            // Status 1 is not an error, so it is left to the caller.
            Assert.False(handle.Handle(1));

            // A 3-series code only shows its text. The login screen stays, since its notice can
            // still be closed.
            Assert.True(handle.Handle(30010003));
            game.WaitFor("Window_MessageBox/TextMsg: 账号或密码错误");
            game.Click("Window_MessageBox/BtnOk");
            game.Click("Window_ServerNotice/BtnClose");
            Assert.DoesNotContain("Window_ServerNotice", game.Host.Show());

            // A code outside the 3 series logs out back to the login window once the box is
            // dismissed.
            Assert.True(handle.Handle(20000001));
            game.WaitFor("账号已在其他设备登录");
            game.Click("Window_MessageBox/BtnOk");
            Assert.Contains("Window_Login/TextVersion", game.WaitFor("Window_Login"));

            // An unlisted 3-series code shows its number after 未知错误.
            Assert.True(handle.Handle(30999999));
            game.WaitFor("未知错误:30999999");
        }
    }

    [Fact]
    public void AServerIsChosenOnlyAfterBothDocumentsAreReadAndAgreed()
    {
        using (var game = new GameSession())
        {
            game.Server.State.RegisterPassport("player05", "secret5");
            game.CloseNotice();
            game.PassportLogin("player05", "secret5");
            game.PassIdentityCheck();

            game.WaitFor("Window_ChooseServer");
            // Choosing is refused before agreeing. Agreeing is refused until the privacy policy is
            // read. Opening that policy and cancelling does not count as reading it, so the
            // refusal repeats.
            game.Click("Part_ItemServer#1/BtnChoose");
            game.WaitFor("请先阅读并勾选同意下方用户服务协议和隐私政策");
            game.Click("Window_MessageBox/BtnOk");
            game.Click("BtnAgree");
            game.WaitFor("请先阅读隐私政策");
            game.Click("Window_MessageBox/BtnOk");
            Assert.Contains("Window_Privacy/TextTitleMain: 隐私政策", game.WaitFor("Window_Privacy"));
            game.Click("Window_Privacy/BtnCancel");
            game.Click("BtnAgree");
            game.WaitFor("请先阅读隐私政策");
        }
    }
}
