// Stand-in for the callers outside this slice and for the device's part. Nothing in the game plays
// an ad, buys a product, exits through the channel SDK or adds the log overlay, the test script or a
// text effect: the reward and shop screens, the back key, the debug scene and the prefabs that
// would are not in it. This plays them once each in the started game (the console host, with no
// server: the store answers unpaid, so no order goes to one) and prints each result. Where Java on
// the device would answer, it sends the game's object the message that Java's UnitySendMessage would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    private static readonly Host sHost = new Host();

    public static void Main(string[] args)
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "platform-callers-" + Guid.NewGuid().ToString("N"));
        sHost.Start(AppContext.BaseDirectory);
        // The login screen finds no server to connect to, and says so: that box is closed first.
        while (!sHost.Show().Contains("Window_MessageBox"))
        {
            sHost.Wait(0.1f);
        }
        sHost.Click("Window_MessageBox/BtnOk");
        PlayAd(new GameObject("AdsUnion").AddComponent<AdsUnion>(), string.Empty);
        PlayAd(new GameObject("AdsSdkOneWay").AddComponent<AdsSdkOneWay>(), string.Empty);
        PlayAd(new GameObject("GDT_AdsReceiver").AddComponent<GDT_AdsReceiver>(), GDT_AdsReceiver.AdsSlotId);
        BuyOnAppStore();
        BuyWithAliPay();
        BuyWithWeChat();
        ChannelEvents();
        LogOverlay();
        TestScript();
        TextEffects();
    }

    /// <summary>A reward screen's button: an ad is played when the SDK has one ready.</summary>
    private static void PlayAd(IAdsSDK ads, string arg)
    {
        ads.Init();
        // A not-ready answer may start a load: asked again, as the screen would be.
        bool ready = ads.IsAdsReady() || ads.IsAdsReady();
        string result = "no answer";
        ads.PlayAds((status, detail) => result = status + " (" + detail + ")", arg);
        Console.WriteLine("{0}: ready {1}, played: {2}", ads.GetType().Name, ready, result);
    }

    /// <summary>The shop on iOS: the store is set up with the Recharge table's products, then one is bought.</summary>
    private static void BuyOnAppStore()
    {
        var store = new PurcharseIOS();
        List<string> products = Recharge.RechargeFetcher.GetRechargesByCopy().Select(r => r.ProductID).ToList();
        store.Init(products, ok => Console.WriteLine("PurcharseIOS: store ready {0}", ok == 1));
        store.BuyProduct(2, products[0], string.Empty);
        Console.WriteLine("PurcharseIOS: buy {0}: {1}", products[0], MessageBox());
    }

    /// <summary>The shop on Android with Alipay; the pay app, on the device, answers unpaid.</summary>
    private static void BuyWithAliPay()
    {
        GameObject payObject = new GameObject("PurcharseAndroid");
        payObject.AddComponent<PurcharseAndroid>().InitPurchaser(null);
        int calls = AndroidJavaObject.Calls.Length;
        PurcharseAndroid.AliPay("com.xiuxian.diamond60");
        Console.WriteLine("PurcharseAndroid: Java calls: {0}", string.Join("; ", AndroidJavaObject.Calls.Skip(calls)));
        payObject.SendMessage("AlipayResult", "PaymentDeclined");
        Console.WriteLine("PurcharseAndroid: Alipay's answer: {0}", MessageBox());
    }

    /// <summary>The shop on Android with WeChat, natively and through its pay activity; the pay app answers unpaid.</summary>
    private static void BuyWithWeChat()
    {
        GameObject payObject = GameObject.Find("PurcharseAndroid");
        int calls = AndroidJavaObject.Calls.Length;
        PurcharseAndroid.WeChatPay("com.xiuxian.diamond60");
        PurcharseAndroid.WeChatPayActivity("com.xiuxian.diamond60");
        Console.WriteLine("PurcharseAndroid: Java calls: {0}", string.Join("; ", AndroidJavaObject.Calls.Skip(calls)));
        payObject.SendMessage("WeChatResult", "PaymentDeclined");
        Console.WriteLine("PurcharseAndroid: WeChat's answer: {0}", MessageBox());
    }

    /// <summary>The channel SDK glue: its init gate, Java's events to the listeners, and Exit on the back key.</summary>
    private static void ChannelEvents()
    {
        ChannelSDKMyActivity sdk = ChannelSDKMyActivity.Instance;
        sdk.AddEventDelegate(SDKEventType.EVENT_LOGOUT, evt => Console.WriteLine("ChannelSDKMyActivity: listener got {0} for {1}", evt.evtType, evt.evtData.GetData("channelUserId")));
        sdk.AddEventDelegate(SDKEventType.EVENT_CANCEL_EXIT_GAME, evt => Console.WriteLine("ChannelSDKMyActivity: listener got {0}", evt.evtType));
        int calls = AndroidJavaObject.Calls.Length;
        sdk.Login(string.Empty);
        Console.WriteLine("ChannelSDKMyActivity: login before init, Java calls: {0}", AndroidJavaObject.Calls.Length - calls);
        sdk.Init();
        sdk.Login(string.Empty);
        GameObject.Find(ChannelSDKMyActivity.YingYongBaoSDKObjName).SendMessage("SDKJavaCallUnity", "{\"function\":\"EVENT_LOGOUT\",\"channelUserId\":\"chan01\"}");
        sdk.Exit();
        Console.WriteLine("ChannelSDKMyActivity: Java calls: {0}", string.Join("; ", AndroidJavaObject.Calls.Skip(calls)));
    }

    /// <summary>The debug scene's log overlay: the game's log and Java's ulog lines, drawn each frame.</summary>
    private static void LogOverlay()
    {
        GameObject overlay = new GameObject("javacallunity");
        overlay.AddComponent<javacallunity>();
        Debug.Log("a line of the game's log");
        overlay.SendMessage("ulog", "a line from Java");
        sHost.Wait(0.1f);
        string[] lines = GUI.Controls[GUI.Controls.Length - 1].Split('\n');
        Console.WriteLine("javacallunity: the overlay ends: {0}", string.Join(" | ", lines.Skip(lines.Length - 3)));
    }

    /// <summary>The debug scene's test script: its OnGUI button, pressed, runs DoDicTest (which shows nothing).</summary>
    private static void TestScript()
    {
        new GameObject("test").AddComponent<test>();
        sHost.Wait(0.1f);
        string button = GUI.Controls.First(c => c.StartsWith("[1111"));
        GUI.Click(button.Trim('[', ']'));
        sHost.Wait(0.1f);
        Console.WriteLine("test: OnGUI draws {0}; a click on it is taken: {1}", button, GUI.Pressed != null);
    }

    /// <summary>A prefab's texts with their mesh effects, drawn by the canvas: TextGradient's colours, Textss's spacing.</summary>
    private static void TextEffects()
    {
        Text title = PrefabText("TextTitle", "修仙");
        title.gameObject.AddComponent<TextGradient>();
        Text spaced = PrefabText("TextSpaced", "修仙之路");
        spaced.gameObject.AddComponent<Textss>()._textSpacing = 6;
        sHost.Wait(0.1f);
        Func<Color32, string> rgb = c => c.r + "," + c.g + "," + c.b;
        Console.WriteLine("TextGradient: top {0}, bottom {1}", rgb(title.DrawnVertices[0].color), rgb(title.DrawnVertices[3].color));
        Console.WriteLine("Textss: the glyphs start at x {0}", string.Join(", ", spaced.DrawnVertices.Where((v, i) => i % 4 == 0).Select(v => v.position.x)));
    }

    private static Text PrefabText(string name, string text)
    {
        Text label = new GameObject(name, typeof(RectTransform)).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>The message box's text, which is then closed.</summary>
    private static string MessageBox()
    {
        sHost.Wait(0.1f);
        string text = sHost.Show().Split('\n').Where(l => l.Contains("Window_MessageBox/TextMsg")).Select(l => l.Substring(l.IndexOf(": ") + 2)).FirstOrDefault();
        sHost.Click("Window_MessageBox/BtnOk");
        return text ?? "no message";
    }
}
