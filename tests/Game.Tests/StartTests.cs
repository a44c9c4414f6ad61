using System;
using System.IO;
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
            // Once the box has closed, the host refuses a click on the same button path.
            Assert.StartsWith("refused", game.Host.Click("Window_MessageBox/BtnOk"));
        }
    }

    [Fact]
    public void AnExceptionTheGameThrowsInACommandIsLoggedAndTheConsoleHostGoesOn()
    {
        // Main runs without GameSession here, so the player loop is reset by hand before the run
        // and again in finally. A later test then gets no state from this one.
        PlayerLoop.Reset();
        PlayerPrefsBridge.CreateInstance();
        // A fresh directory per run means Player.log, read at the end, holds only this run's
        // entries.
        string data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Application.dataPath = Path.Combine(data, "Data");
        // The console streams are restored in finally, so a failure inside Main cannot leave later
        // tests on redirected input and output.
        TextReader stdin = Console.In;
        TextWriter stdout = Console.Out;
        var output = new StringWriter();
        // Pet 99999 is no record: the window's first use of it throws.
        Console.SetIn(new StringReader("open Window_PetLevelUp 3004 99999\nshow\n"));
        Console.SetOut(output);
        try
        {
            Program.Main(new[] { "--data", data });
        }
        finally
        {
            Console.SetIn(stdin);
            Console.SetOut(stdout);
            PlayerLoop.Reset();
        }
        // The host writes "> " before each command. Part 0 is what comes before the first prompt,
        // part 1 answers "open" and part 2 answers "show". That "show" still answers shows the
        // host went on after the exception.
        string[] answers = output.ToString().Split("> ");
        Assert.StartsWith("error: Object reference not set to an instance of an object.\n", answers[1]);
        Assert.Contains("Window_Login/TextVersion", answers[2]);
        Assert.Contains("[Exception] System.NullReferenceException", File.ReadAllText(Path.Combine(data, "Player.log")));
    }

    [Fact]
    public void AButtonTurnedOffIsRefused()
    {
        using (var game = new GameSession())
        {
            // The OK button stays disabled while the countdown of 5 runs, and the test clicks
            // before it ends.
            UIRootMgr.Instance.MessageBox.ShowInfo_HaveCancel_OkTimeDown("转世?", () => { }, 5);
            Assert.Contains("[Window_MessageBox/BtnOk] (disabled)", game.WaitFor("转世?"));
            Assert.Equal("refused: the button is disabled", game.Host.Click("Window_MessageBox/BtnOk"));
        }
    }
}
