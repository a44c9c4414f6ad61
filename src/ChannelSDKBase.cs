/*
 * Keeps one static map from SDK event type to a single callback, shared by every subclass, and
 * declares the empty virtual entry points a channel is meant to fill. Subclasses raise events
 * through SendToListener, and game code registers callbacks through AddEventDelegate.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChannelSDKBase : MonoBehaviour
{
    /// <summary>
    /// Static, so every channel subclass reads and writes this same map.
    /// </summary>
    public static Dictionary<SDKEventType, U3DTypeEventDelegate> ListenerDict = new Dictionary<SDKEventType, U3DTypeEventDelegate>();
    protected void SendToListener(U3DTypeEvent data)
    {
        // An event type with no registered callback is only logged and then dropped.
        if (ListenerDict.ContainsKey(data.evtType))
        {
            ListenerDict[data.evtType](data);
        }
        else
        {
            TDebug.LogFormat("不存在此类型的回调:{0}", data.evtType);
        }
    }

    /// <summary>
    /// 添加事件回调
    /// </summary>
    public void AddEventDelegate(SDKEventType _in_type, U3DTypeEventDelegate _in_delegate)
    {
        // Registering again for the same type replaces the earlier callback instead of chaining
        // it, so only the last one is called.
        if (!ListenerDict.ContainsKey(_in_type))
        {
            ListenerDict.Add(_in_type, _in_delegate);
        }
        else
        {
            ListenerDict[_in_type] = _in_delegate;
        }
    }
    #region 继承渠道必须填写的接口
    public virtual void Init() { }
    public virtual void Login(string loginType) { }
    public virtual void SetPlayerData(U3DTypeBaseData playerData, SetPlayerDataScene scene) { }
    public virtual void Logout() { }
    public virtual void Exit() { }
    public virtual void BuyProduct(int price, string productName, int productCount, string productId) { }
    #endregion
}
