using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheGameStartsOnTheLoginWindowAfterTheConfigLoads()
    {
        using (var game = new GameSession())
        {
            string screen = game.WaitFor("游戏版本");
            Assert.Contains("Window_Login/TextVersion: 游戏版本:1.0.3", screen);
            Assert.Equal("青云山", ServerSetting.GetServerName(1));
        }
    }

    [Fact]
    public void AMessageBoxButtonClickedThroughTheHostRunsItsCallback()
    {
        using (var game = new GameSession())
        {
            bool called = false;
            UIRootMgr.Instance.MessageBox.ShowInfo_HaveCancel("是否继续?", () => called = true);
            Assert.Contains("Window_MessageBox/TextMsg: 是否继续?", game.WaitFor("是否继续"));

            game.Click("Window_MessageBox/BtnOk");

            Assert.True(called);
            Assert.DoesNotContain("是否继续", game.Host.Show());
            Assert.StartsWith("refused", game.Host.Click("Window_MessageBox/BtnOk"));
        }
    }

    [Fact]
    public void AButtonTurnedOffIsRefused()
    {
        using (var game = new GameSession())
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_HaveCancel_OkTimeDown("转世?", () => { }, 5);
            Assert.Contains("[Window_MessageBox/BtnOk] (disabled)", game.WaitFor("转世?"));
            Assert.Equal("refused: the button is disabled", game.Host.Click("Window_MessageBox/BtnOk"));
        }
    }
}
