using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

/// <summary>
/// The connection to the passport or a game server. A frame is an Int32 body length, an Int16 code
/// and the body; a reply's body starts with an Int32 status. A reader thread queues what arrives
/// and each frame dispatches it on the main thread: an error status goes to ServerStatusHandle;
/// otherwise MessageBridge applies the reply's data and the handler registered for its code runs.
/// </summary>
public class GameClient : MonoBehaviour
{
    private static GameClient mInstance;

    public static AppModeType AppMode = AppModeType.Release;

    /// <summary>
    /// There is one handler per code. Registering again replaces it, and passing null removes it.
    /// </summary>
    private readonly Dictionary<NetCode_S, ServPacketHander> mHandlers = new Dictionary<NetCode_S, ServPacketHander>();
    private readonly Queue<Action> mMainThreadActions = new Queue<Action>();
    private readonly List<IPacket> mPendingPackets = new List<IPacket>();
    private readonly ServerStatusHandle mStatusHandle = new ServerStatusHandle();
    private TcpClient mClient;
    private NetworkStream mStream;
    /// <summary>
    /// Every Disconnect bumps this id. Callbacks capture the id they were made under and do nothing
    /// once it differs, so results, frames and close notices from an older socket are dropped.
    /// </summary>
    private int mConnectionId;
    private bool mConnecting;

    public static GameClient Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new GameObject("GameClient").AddComponent<GameClient>();
            }
            return mInstance;
        }
    }

    public void SetAppMode(bool isSave)
    {
        TDebug.LogFormat("AppMode:{0}", AppMode);
    }

    public void RegisterNetCodeHandler(NetCode_S code, ServPacketHander handler)
    {
        if (handler == null)
        {
            mHandlers.Remove(code);
        }
        else
        {
            mHandlers[code] = handler;
        }
    }

    /// <summary>Connects to the passport server; the packet is sent and onConnected runs once connected.</summary>
    public void ConnectPassport(IPacket packet, Action onConnected)
    {
        Connect(ServerAreaInfo.Setting.PassportIp, ServerAreaInfo.Setting.PassportPort, packet, onConnected);
    }

    /// <summary>Leaves the current connection for the chosen game server.</summary>
    public void SwitchServer(IPacket packet, Action onConnected)
    {
        ServerArea server = ServerInfo.GetCurServer();
        Connect(server.Ip, server.Port, packet, onConnected);
    }

    private void Connect(string ip, int port, IPacket packet, Action onConnected)
    {
        // Disconnect raises mConnectionId before it is captured below, which makes any earlier
        // connect attempt or reader stale.
        Disconnect(false);
        mConnecting = true;
        if (packet != null)
        {
            mPendingPackets.Add(packet);
        }
        int connectionId = mConnectionId;
        var client = new TcpClient();
        client.NoDelay = true;
        // The continuation runs off the main thread, so its work is queued for Update, where the
        // UI and fields are touched.
        client.ConnectAsync(ip, port).ContinueWith(task => RunOnMainThread(() =>
        {
            // A newer Connect or Disconnect happened while this one was pending. Its socket is
            // closed and nothing else changes.
            if (connectionId != mConnectionId)
            {
                client.Close();
                return;
            }
            mConnecting = false;
            if (task.IsFaulted)
            {
                client.Close();
                mPendingPackets.Clear();
                TDebug.LogErrorFormat("连接失败 {0}:{1} {2}", ip, port, task.Exception.InnerException.Message);
                UIRootMgr.Instance.IsLoading = false;
                UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("连接服务器失败，请检查网络后重试", Color.red);
                return;
            }
            // mStream is set before the queued packets go out, so SendMessage writes them instead
            // of queueing them again.
            mClient = client;
            mStream = client.GetStream();
            var reader = new Thread(() => ReadLoop(client.GetStream(), connectionId));
            reader.IsBackground = true;
            reader.Start();
            // The list is copied first because a failed write calls OnClosed, and its Disconnect
            // clears mPendingPackets during the loop.
            foreach (IPacket pending in mPendingPackets.ToArray())
            {
                SendMessage(pending);
            }
            mPendingPackets.Clear();
            if (onConnected != null)
            {
                onConnected();
            }
        }));
    }

    /// <summary>Closes the connection; what it still had queued is dropped.</summary>
    public void Disconnect(bool showTips = false)
    {
        mConnectionId++;
        mConnecting = false;
        mPendingPackets.Clear();
        if (mClient != null)
        {
            mClient.Close();
        }
        mClient = null;
        mStream = null;
    }

    /// <summary>Writes the request; while connecting it waits for the connection.</summary>
    public void SendMessage(IPacket packet)
    {
        if (mStream == null)
        {
            // Without a stream, a packet waits only while a connect is pending. Otherwise it is
            // logged and dropped.
            if (mConnecting)
            {
                mPendingPackets.Add(packet);
            }
            else
            {
                TDebug.LogErrorFormat("未连接服务器，无法发送:{0}", packet.Code);
            }
            return;
        }
        byte[] frame = Frame(packet);
        try
        {
            mStream.Write(frame, 0, frame.Length);
        }
        catch (IOException e)
        {
            TDebug.LogError(e.Message);
            OnClosed(mConnectionId);
        }
    }

    /// <summary>The request as the wire carries it: the body's length, the code, the body.</summary>
    public static byte[] Frame(IPacket packet)
    {
        // Example: a 6-byte body with code 3 gives 12 bytes: the Int32 6, the Int16 3, then the
        // body, all little-endian. The length counts only the body.
        byte[] body = packet.GetBody();
        var frame = new MemoryStream();
        var writer = new BinaryWriter(frame);
        writer.Write(body.Length);
        writer.Write((short)packet.Code);
        writer.Write(body);
        return frame.ToArray();
    }

    private void ReadLoop(NetworkStream stream, int connectionId)
    {
        var reader = new BinaryReader(stream);
        try
        {
            while (true)
            {
                int length = reader.ReadInt32();
                var code = (NetCode_S)reader.ReadInt16();
                byte[] body = reader.ReadBytes(length);
                // ReadBytes returns fewer bytes when the stream ends mid-frame, so a short body is
                // treated as a closed connection.
                if (body.Length < length)
                {
                    throw new EndOfStreamException();
                }
                RunOnMainThread(() =>
                {
                    if (connectionId == mConnectionId)
                    {
                        Dispatch(code, body);
                    }
                });
            }
        }
        catch (Exception)
        {
            // Any failure ends the loop, including the socket being closed by Disconnect. OnClosed
            // ignores that case because the id has already changed, so no message appears.
            RunOnMainThread(() => OnClosed(connectionId));
        }
    }

    private void OnClosed(int connectionId)
    {
        if (connectionId != mConnectionId)
        {
            return;
        }
        Disconnect(false);
        UIRootMgr.Instance.IsLoading = false;
        UIRootMgr.Instance.MessageBox.ShowInfo_OnlyOk("与服务器的连接已断开", Color.red);
    }

    private void Dispatch(NetCode_S code, byte[] body)
    {
        // The first 4 bytes are the status. When the status handler takes it, neither the bridge
        // nor the handler sees the reply.
        int status = BitConverter.ToInt32(body, 0);
        if (mStatusHandle.Handle(status))
        {
            return;
        }
        // Each reader gets its own stream over the bytes after the status, so what ApplyReply
        // reads does not move the handler's position. The bridge runs first, so the handler sees
        // data that has already been applied.
        MessageBridge.Instance.ApplyReply(code, new BinaryReader(new MemoryStream(body, 4, body.Length - 4)));
        ServPacketHander handler;
        if (mHandlers.TryGetValue(code, out handler))
        {
            handler(new BinaryReader(new MemoryStream(body, 4, body.Length - 4)));
        }
    }

    private void RunOnMainThread(Action action)
    {
        lock (mMainThreadActions)
        {
            mMainThreadActions.Enqueue(action);
        }
    }

    void Update()
    {
        while (true)
        {
            Action action;
            // The lock covers only the dequeue, so an action may queue more work, which then runs
            // in this same Update.
            lock (mMainThreadActions)
            {
                if (mMainThreadActions.Count == 0)
                {
                    return;
                }
                action = mMainThreadActions.Dequeue();
            }
            action();
        }
    }

    void OnDestroy()
    {
        Disconnect(false);
        if (mInstance == this)
        {
            mInstance = null;
        }
    }
}
