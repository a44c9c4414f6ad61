// Stand-in for the Unity player: the console's command loop, which ends on quit or when the game
// quits (Application.Quit). Options: --data DIR sets the data folder (PlayerPrefs, log, exported
// tables); UNITY_DATA_PATH does the same. --channel NAME makes the game a channel's package
// (ChannelGroupType), --channel-account NAME the account signed in with that channel.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--data")
            {
                Application.persistentDataPath = args[i + 1];
            }
            if (args[i] == "--channel")
            {
                AppSetting.ChannelGroup = (ChannelGroupType)Enum.Parse(typeof(ChannelGroupType), args[i + 1]);
            }
            if (args[i] == "--channel-account")
            {
                ChannelSignIn.Account = args[i + 1];
            }
        }
        PlayerLoop.ExceptionThrown += e => Console.WriteLine("error: " + e.Message);
        bool quitting = false;
        Application.quitting += () => quitting = true;
        var host = new Host();
        host.Start(AppContext.BaseDirectory);
        host.Wait(host.StepSeconds * 2);
        Console.WriteLine("commands: show, click PATH, type PATH TEXT, wait SECONDS, open WinName [args], quit");
        Console.Write(host.Show());
        string line;
        while ((line = Prompt()) != null)
        {
            string[] parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                continue;
            }
            string error = null;
            try
            {
                switch (parts[0])
                {
                    case "quit":
                        return;
                    case "show":
                        break;
                    case "click":
                        error = parts.Length < 2 ? "usage: click PATH" : host.Click(parts[1]);
                        break;
                    case "type":
                        error = parts.Length < 2 ? "usage: type PATH TEXT" : host.Type(parts[1], parts.Length > 2 ? parts[2] : string.Empty);
                        break;
                    case "wait":
                        float seconds;
                        if (parts.Length < 2 || !float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                        {
                            error = "usage: wait SECONDS";
                            break;
                        }
                        host.Wait(seconds);
                        break;
                    case "open":
                        string[] rest = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        error = rest.Length < 2 ? "usage: open WinName [args]" : host.Open(rest[1], rest[2..]);
                        break;
                    default:
                        error = "unknown command: " + parts[0];
                        break;
                }
            }
            catch (Exception e)
            {
                // As Unity does with an exception a script throws, the host logs it and goes on.
                e = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Debug.LogException(e);
                error = "error: " + e.Message;
            }
            if (error != null)
            {
                Console.WriteLine(error);
            }
            host.Wait(host.StepSeconds);
            if (quitting)
            {
                return;
            }
            Console.Write(host.Show());
        }
    }

    private static string Prompt()
    {
        Console.Write("> ");
        return Console.ReadLine();
    }
}
