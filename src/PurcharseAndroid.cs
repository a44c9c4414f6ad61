/*
 * Bridges Android payment calls from Unity. Static methods create Java objects from fixed class
 * names through AndroidJavaObject and call them with an order string. The two Java objects live in
 * static fields shared by all instances, and they are created on first use if InitPurchaser has
 * not run. The instance methods AlipayResult and WeChatResult take a result string. Any value
 * other than "OK" shows a failure dialog with that string appended.
 */
using UnityEngine;

public class PurcharseAndroid : MonoBehaviour
{
    private static string alipayClass = "com.alipay.sdk.pay.demo.MyAliPay";
    private static string wechatClass = "com.sylevia.PocketImmortal.wxapi.MyWeChatPay";
    private static string wechatActivityClass = "net.sourceforge.simcpux.wxapi.WXPayEntryActivity";
    public static bool Sandbox = false;
    private AndroidJavaObject currentActivity;
    private static AndroidJavaObject aliPayObj;   //支付宝支付
    private static AndroidJavaObject weChatPayObj;//微信原生支付
    public enum AndroidPayType
    {
        /// <summary>
        /// 支付宝
        /// </summary>
        Alipay = 0,
        /// <summary>
        /// 微信
        /// </summary>
        WechatPay,
        /// <summary>
        /// 通道
        /// </summary>
        Channel
    }
    public PurcharseAndroid()
    {
    }
    public void InitPurchaser(System.Action<int> initCallback)
    {
        TDebug.Log("InitPurchaser");
        aliPayObj = new AndroidJavaObject(alipayClass);
        // Creates both Java objects up front and replaces any that already exist.
        weChatPayObj = new AndroidJavaObject(wechatClass);
        
    }


    public void AlipayResult(string result)
    {
        TDebug.LogFormat("BuyProduct{0}",result);
        // "OK" does nothing here. Any other string shows the recharge-failure text followed by the
        // raw result.
        if (result == "OK")
        {
            
        }
        else
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk(LobbyDialogue.GetDescStr("desc_recharge_fail") + result);
        }
        
        
    }

    public void AlipayResultLog(string result)
    {
        TDebug.LogFormat("BuyProductLog{0}", result);
    }

    //调用支付宝支付
    public static void AliPay(string orderInfo)
    {
        // Creates the object on first use if needed, then calls its Pay method with the order
        // string.
        if (null == aliPayObj)
        {
            aliPayObj = new AndroidJavaObject(alipayClass);
        }
        aliPayObj.Call("Pay", orderInfo);
    }

    public static void SetSandbox()
    {

        // Unlike AliPay, this does not create the object first, so AliPay or InitPurchaser must
        // have run before it.
        aliPayObj.Call("SetSandbox");

    }

    //调用微信支付
    public static void WeChatPay(string orderInfo)
    {
        // Creates the object on first use if needed, then calls its weChatPay method with the
        // order string.
        if (null == weChatPayObj)
        {
            weChatPayObj = new AndroidJavaObject(wechatClass);
        }
        weChatPayObj.Call("weChatPay", orderInfo);
        TDebug.Log("微信");
    }

    //调用微信支付
    public static void WeChatPayActivity(string orderInfo)
    {
        if (null == weChatPayObj)
        {
            weChatPayObj = new AndroidJavaObject(wechatClass);
        }
        // Uses the same WeChat object as WeChatPay, but calls createActivity instead.
        weChatPayObj.Call("createActivity", orderInfo);

        TDebug.Log("微信WeChatPayActivity");
    }

    
    public static void NewWeChat()
    {
        // Replaces the shared WeChat object unconditionally, even when one already exists.
        weChatPayObj = new AndroidJavaObject(wechatClass);
    }

    public void WeChatResult(string result)
    {
        TDebug.LogFormat("BuyProduct{0}", result);
        // As with AlipayResult, "OK" is silent, and anything else shows the failure text with the
        // result appended.
        if (result == "OK")
        {

        }
        else
        {
            UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk(LobbyDialogue.GetDescStr("desc_recharge_fail") + result);
        }
    }
}
