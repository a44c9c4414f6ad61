using System;
using System.Diagnostics;
using System.IO;
using GameServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game started as the console host starts it, in a fresh data folder, against a server
/// stand-in on free ports.
/// </summary>
public sealed class GameSession : IDisposable
{
    public readonly Host Host = new Host();
    public GameServerHost Server;
    public GameSession(Action<ServerSettings> configure = null)
    {
        PlayerLoop.Reset();
        PlayerPrefsBridge.CreateInstance();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Application.dataPath = Path.Combine(Application.persistentDataPath, "Data");
        PlayerPrefs.Reload();
        Host.StepSeconds = 0.05f;
        Host.Start(AppContext.BaseDirectory);
        var settings = ServerSettings.Load(Path.Combine(AppContext.BaseDirectory, "settings.json"));
        settings.PassportPort = 0;
        settings.Servers.ForEach(s => s.Port = 0);
        if (configure != null)
        {
            configure(settings);
        }
        Server = new GameServerHost(settings);
        Server.Start();
        string listPath = Path.Combine(Application.dataPath, "Resources", "ServerList.json");
        var list = LitJson.JsonMapper.ToObject<ServerAreaInfo.Settings>(File.ReadAllText(listPath));
        list.PassportPort = Server.PassportPort;
        list.Servers.ForEach(s => s.Port = Server.ServerPorts[s.ServerId]);
        File.WriteAllText(listPath, LitJson.JsonMapper.ToJson(list));
        WaitFor("游戏版本");
    }

    /// <summary>Runs frames until the screen shows the text; fails after the timeout.</summary>
    public string WaitFor(string text, float timeoutSeconds = 15)
    {
        string screen = null;
        WaitUntil(() => (screen = Host.Show()).Contains(text), () => "no '" + text + "' on screen:\n" + screen, timeoutSeconds);
        return screen;
    }

    /// <summary>Runs frames until the condition holds; fails with what was missing after the timeout.</summary>
    public void WaitUntil(Func<bool> done, Func<string> missing, float timeoutSeconds = 15)
    {
        var clock = Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(clock.Elapsed.TotalSeconds < timeoutSeconds, missing());
            Host.Wait(0.05f);
        }
    }

    /// <summary>A pull that a screen outside this slice sends; returns once its reply is applied.</summary>
    public void Pull(PullInfoType type, int param = 0)
    {
        bool answered = false;
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullInfo, ios => answered = true);
        GameClient.Instance.SendMessage(MessageBridge.Instance.C2S_PullInfo(type, param));
        WaitUntil(() => answered, () => "no reply to the " + type + " pull", 5);
        GameClient.Instance.RegisterNetCodeHandler(NetCode_S.PullInfo, null);
    }

    public void Click(string path)
    {
        Assert.Null(Host.Click(path));
        Host.Wait(0.05f);
    }

    public void Type(string path, string text)
    {
        Assert.Null(Host.Type(path, text));
    }

    public void CloseNotice()
    {
        WaitFor("Window_ServerNotice");
        Click("Window_ServerNotice/BtnClose");
    }

    public void PassportLogin(string account, string password)
    {
        Type("LoginPassport/AccountInput", account);
        Type("LoginPassport/PasswordInput", password);
        Click("LoginPassport/BtnLogin");
    }

    public void Register(string account, string password)
    {
        Click("LoginPassport/BtnRegister");
        Type("RegisterPanel/AccountInput", account);
        Type("RegisterPanel/PasswordInput", password);
        Type("RegisterPanel/PasswordAgainInput", password);
        Click("RegisterPanel/BtnRegister");
    }

    /// <summary>A new passport's first login asks for a real-name check.</summary>
    public void PassIdentityCheck()
    {
        WaitFor("Window_Identify");
        Type("NameInput", "张三");
        Type("IDInput", "110101199001011234");
        Click("Window_Identify/BtnOk");
        WaitFor("实名认证成功");
        Click("Window_MessageBox/BtnOk");
    }

    /// <summary>From the lobby back to the server list through the settings' system window.</summary>
    public void Relog()
    {
        Host.Open("WindowBig_Setting", new string[0]);
        Click("WindowBig_Setting/BtnSystem");
        Click("Window_System/BtnReLogin");
        WaitFor("Window_ChooseServer");
    }

    /// <summary>Reads and agrees to both documents, then picks the server of the list row.</summary>
    public void AgreeAndChoose(string serverRow)
    {
        WaitFor("Window_ChooseServer");
        Click("BtnAgree");
        Click("Window_MessageBox/BtnOk");
        Click("Window_Privacy/BtnOk");
        Click("BtnAgree");
        Click("Window_MessageBox/BtnOk");
        Click("Window_Privacy/BtnOk");
        Click("BtnAgree");
        Click(serverRow + "/BtnChoose");
    }

    /// <summary>The identity service outside the game remembers a checked account for the whole run: a new account each session.</summary>
    private static int sPlayers;

    /// <summary>
    /// A player whose role waits on server 1 logs in and enters the lobby; setup may change the
    /// role's values on the server first.
    /// </summary>
    public Role EnterLobby(Action<Role> setup = null)
    {
        string account = "tester" + ++sPlayers;
        Server.State.RegisterPassport(account, "secret1");
        Role role = Server.State.CreateRole("passport:" + account, 1, 1);
        if (setup != null)
        {
            setup(role);
        }
        CloseNotice();
        PassportLogin(account, "secret1");
        PassIdentityCheck();
        AgreeAndChoose("Part_ItemServer#1");
        WaitFor("Window_ChooseRole");
        Click("Part_ItemRole/BtnChoose");
        WaitFor("Lobby/TextRole");
        // The lobby pulls the server's festival and the career on entering: their replies are in before a window pulls.
        WaitUntil(() => PlayerPrefsBridge.Instance.FestivityAccessor.IsInit && !PlayerPrefsBridge.Instance.CareerAccessor.needFresh, () => "no festival or career pulled");
        return role;
    }

    public void Dispose()
    {
        PlayerLoop.Reset();
        Server.Stop();
    }
}
