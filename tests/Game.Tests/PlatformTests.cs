using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using GameServer;
using NetPacket;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The platform glue, played as its callers outside the slice and the device would: rewarded ads
/// through each ads SDK, the channel SDK's events, init gate and exit, the log overlay, and buying
/// through the app store, Alipay and WeChat.
/// </summary>
public class PlatformTests
{
    private static string Play(IAdsSDK ads, string arg)
    {
        string result = null;
        ads.PlayAds((status, detail) => result = status + " " + detail, arg);
        return result;
    }

    /// <summary>The app store set up with the Recharge table's products, as the shop would.</summary>
    private static PurcharseIOS OpenStore(params string[] extraProducts)
    {
        // Clears any controller left from an earlier store, so that Init sets one up anew.
        Purchaser.m_StoreController = null;
        var store = new PurcharseIOS();
        List<string> products = Recharge.RechargeFetcher.GetRechargesByCopy().Select(r => r.ProductID).Concat(extraProducts).ToList();
        store.Init(products, ok => { });
        return store;
    }

    [Fact]
    public void EachAdsSdkPlaysAnAdAndReportsItToTheCallback()
    {
        using (var game = new GameSession())
        {
            var union = new GameObject("AdsUnion").AddComponent<AdsUnion>();
            var oneWay = new GameObject("AdsSdkOneWay").AddComponent<AdsSdkOneWay>();
            var gdt = new GameObject("GDT_AdsReceiver").AddComponent<GDT_AdsReceiver>();
            foreach (IAdsSDK ads in new IAdsSDK[] { union, oneWay, gdt })
            {
                ads.Init();
                Assert.True(ads.IsInitOk());
                // The GDT SDK loads an ad when asked for a ready one that it has not got.
                Assert.True(ads.IsAdsReady() || ads.IsAdsReady());
            }
            Assert.Equal("Success 广告播放成功", Play(union, string.Empty));
            Assert.Equal("Success 广告播放成功", Play(oneWay, string.Empty));
            // The GDT SDK plays only for its slot id and reports the result in both fields.
            Assert.Equal("Success Success", Play(gdt, GDT_AdsReceiver.AdsSlotId));
        }
    }

    [Fact]
    public void AnAdPlayedWithNoneLoadedReportsItsFailure()
    {
        using (var game = new GameSession())
        {
            var union = new GameObject("AdsUnion").AddComponent<AdsUnion>();
            var gdt = new GameObject("GDT_AdsReceiver").AddComponent<GDT_AdsReceiver>();
            union.Init();
            gdt.Init();
            // Loading one ad and playing it uses that ad up. The plays checked next have none
            // loaded.
            gdt.LoadAds(GDT_AdsReceiver.AdsSlotId);
            Play(union, string.Empty);
            Play(gdt, GDT_AdsReceiver.AdsSlotId);

            Assert.Equal("Error 广告播放失败", Play(union, string.Empty));
            Assert.Equal("NoneAds NoneAds", Play(gdt, GDT_AdsReceiver.AdsSlotId));
        }
    }

    [Fact]
    public void AnAdsSdkIsSetUpOnce()
    {
        using (var game = new GameSession())
        {
            var union = new GameObject("AdsUnion").AddComponent<AdsUnion>();
            union.Init();
            UnionSDK sdk = UnionSDK.Instance;
            // A second Init keeps the same SDK instance.
            union.Init();
            Assert.Same(sdk, UnionSDK.Instance);

            var oneWay = new GameObject("AdsSdkOneWay").AddComponent<AdsSdkOneWay>();
            oneWay.Init();
            oneWay.Init();
            int answers = 0;
            // After two Inits a play still answers exactly once.
            oneWay.PlayAds((status, detail) => answers++, string.Empty);
            Assert.Equal(1, answers);
        }
    }

    [Fact]
    public void JavasEventsReachTheirListenersWithTheirData()
    {
        using (var game = new GameSession())
        {
            U3DTypeEvent received = null;
            ChannelSDKMyActivity.Instance.AddEventDelegate(SDKEventType.EVENT_PAY_RESULT, evt => received = evt);
            GameObject java = GameObject.Find(ChannelSDKMyActivity.YingYongBaoSDKObjName);

            // A message without a function, or with an event nobody listens to, reaches no
            // listener.
            java.SendMessage("SDKJavaCallUnity", "{\"code\":0}");
            java.SendMessage("SDKJavaCallUnity", "{\"function\":\"EVENT_SWITCH\"}");
            Assert.Null(received);

            java.SendMessage("SDKJavaCallUnity", "{\"function\":\"EVENT_PAY_RESULT\",\"orderId\":\"A1\",\"code\":0}");
            Assert.Equal(SDKEventType.EVENT_PAY_RESULT, received.evtType);
            Assert.Equal("A1", received.evtData.GetData("orderId"));
            // The numeric code arrives in the event's data as the string "0".
            Assert.Equal("0", received.evtData.GetData("code"));
        }
    }

    [Fact]
    public void TheChannelSdkSignsInOnlyOnceInitialised()
    {
        using (var game = new GameSession())
        {
            int calls = AndroidJavaObject.Calls.Length;
            ChannelSDKMyActivity.Instance.Login("qq");
            // Signing in before Init makes no Java call.
            Assert.Equal(calls, AndroidJavaObject.Calls.Length);

            ChannelSDKMyActivity.Instance.Init();
            ChannelSDKMyActivity.Instance.Login("qq");
            Assert.Equal(new[] { "com.unity3d.player.UnityPlayer.currentActivity.init()", "com.unity3d.player.UnityPlayer.currentActivity.login(qq)" },
                AndroidJavaObject.Calls.Skip(calls));
        }
    }

    [Fact]
    public void ExitTellsJavaAndCancelsTheExitForTheListener()
    {
        using (var game = new GameSession())
        {
            SDKEventType? received = null;
            ChannelSDKMyActivity.Instance.AddEventDelegate(SDKEventType.EVENT_CANCEL_EXIT_GAME, evt => received = evt.evtType);
            // Exit calls Java's exit and then raises the cancel-exit event to its listener.
            ChannelSDKMyActivity.Instance.Exit();
            Assert.Equal("com.unity3d.player.UnityPlayer.currentActivity.exit()", AndroidJavaObject.Calls.Last());
            Assert.Equal(SDKEventType.EVENT_CANCEL_EXIT_GAME, received);
        }
    }

    [Fact]
    public void TheLogOverlayDrawsTheLogAndJavasLines()
    {
        using (var game = new GameSession())
        {
            GameObject overlay = new GameObject("javacallunity");
            overlay.AddComponent<javacallunity>();
            UnityEngine.Debug.Log("a log line");
            overlay.SendMessage("ulog", "a line from Java");
            game.Host.Wait(0.05f);
            // The overlay's label is found by its leading text. It holds the log line and the Java
            // line on lines of their own.
            string label = GUI.Controls.Single(c => c.StartsWith("1111111111"));
            Assert.Contains("\na log line\n", label);
            Assert.Contains("\na line from Java", label);
        }
    }

    [Fact]
    public void AnUnpaidPurchaseIsRefusedAndNoOrderIsSent()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby();
            // A declined payment shows its reason, clears the loading screen and sends no order.
            // The wait leaves time for any order to reach the server.
            OpenStore().BuyProduct(2, "com.xiuxian.diamond60", string.Empty);
            string screen = game.WaitFor("Window_MessageBox/TextMsg: 购买失败(PaymentDeclined)");
            Assert.DoesNotContain("Loading", screen);
            game.Host.Wait(0.2f);
            Assert.Empty(role.Part<PayRequests.PayPart>().Orders);
        }
    }

    [Fact]
    public void APaidPurchaseIsVerifiedByTheServer()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby();
            PurcharseIOS store = OpenStore();
            S2C_VerifyPayOrder reply = null;
            GameClient.Instance.RegisterNetCodeHandler(NetCode_S.VerifyPayOrder, ios => reply = MessageBridge.Instance.S2C_VerifyPayOrder(ios));
            StoreStandIn.Paid = true;
            try
            {
                store.BuyProduct(3, "com.xiuxian.diamond300", string.Empty);
            }
            finally
            {
                StoreStandIn.Paid = false;
            }
            game.WaitUntil(() => reply != null, () => "timed out", 10);
            Assert.Equal("com.xiuxian.diamond300", reply.ProductId);
            // The server keeps the order under the store's transaction id.
            Assert.Equal("com.xiuxian.diamond300", role.Part<PayRequests.PayPart>().Orders[store.CurTransactionID]);
        }
    }

    [Fact]
    public void AnOrderForAProductTheServerDoesNotSellIsRefused()
    {
        using (var game = new GameSession())
        {
            Role role = game.EnterLobby();
            StoreStandIn.Paid = true;
            try
            {
                // The store knows this extra product, but the server does not sell it, so
                // verification fails and no order is kept.
                OpenStore("com.xiuxian.retired").BuyProduct(9, "com.xiuxian.retired", string.Empty);
            }
            finally
            {
                StoreStandIn.Paid = false;
            }
            game.WaitFor("Window_MessageBox/TextMsg: 订单验证失败");
            Assert.Empty(role.Part<PayRequests.PayPart>().Orders);
        }
    }

    [Fact]
    public void BuyingGoesNoFurtherWhenTheStoreIsNotReadyOrHasNotTheProduct()
    {
        using (var game = new GameSession())
        {
            Purchaser.m_StoreController = null;
            var store = new PurcharseIOS();
            // An empty product list fails the store's init, which reports 0. Buying then shows the
            // init failure rather than a purchase failure.
            store.Init(new List<string>(), ok => Assert.Equal(0, ok));
            store.BuyProduct(2, "com.xiuxian.diamond60", string.Empty);
            string screen = game.WaitFor("Window_MessageBox/TextMsg: 商店初始失败");
            Assert.DoesNotContain("购买失败", screen);
            game.Click("Window_MessageBox/BtnOk");

            // A product the ready store does not have stops the buy silently: no loading and no
            // message.
            OpenStore().BuyProduct(2, "com.xiuxian.unknown", string.Empty);
            game.Host.Wait(0.05f);
            screen = game.Host.Show();
            Assert.DoesNotContain("Loading", screen);
            Assert.DoesNotContain("Window_MessageBox/TextMsg", screen);
        }
    }

    [Fact]
    public void AlipayAndWeChatCallJavaAndShowAFailedAnswer()
    {
        using (var game = new GameSession())
        {
            GameObject payObject = new GameObject("PurcharseAndroid");
            payObject.AddComponent<PurcharseAndroid>().InitPurchaser(null);
            PurcharseAndroid.AliPay("order-1");
            Assert.Equal("com.alipay.sdk.pay.demo.MyAliPay.Pay(order-1)", AndroidJavaObject.Calls.Last());

            // "OK" shows nothing. Any other Alipay or WeChat result shows the failure with its
            // text.
            payObject.SendMessage("AlipayResult", "OK");
            Assert.DoesNotContain("Window_MessageBox/TextMsg", game.Host.Show());
            payObject.SendMessage("AlipayResult", "PaymentDeclined");
            game.WaitFor("Window_MessageBox/TextMsg: 充值失败：PaymentDeclined");
            game.Click("Window_MessageBox/BtnOk");

            PurcharseAndroid.WeChatPay("order-2");
            Assert.Equal("com.sylevia.PocketImmortal.wxapi.MyWeChatPay.weChatPay(order-2)", AndroidJavaObject.Calls.Last());
            PurcharseAndroid.WeChatPayActivity("order-3");
            Assert.Equal("com.sylevia.PocketImmortal.wxapi.MyWeChatPay.createActivity(order-3)", AndroidJavaObject.Calls.Last());
            payObject.SendMessage("WeChatResult", "PaymentDeclined");
            game.WaitFor("Window_MessageBox/TextMsg: 充值失败：PaymentDeclined");
        }
    }
}
