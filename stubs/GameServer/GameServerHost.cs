// Stand-in for the game server and the passport server: one listener for the passport and one per
// game server, on loopback. A frame is an Int32 body length, an Int16 code and the body; a reply's
// body starts with an Int32 status. Each request is answered from the request and the kept state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    public class GameServerHost
    {
        private readonly List<TcpListener> mListeners = new List<TcpListener>();
        private readonly Dictionary<int, ServerQueue> mQueues = new Dictionary<int, ServerQueue>();

        public GameServerHost(ServerSettings settings)
        {
            // The tables first: the settings' roles are made from them.
            ServerConfig.Load(Path.Combine(AppContext.BaseDirectory, "Config"));
            State = new ServerState(settings);
        }

        public ServerState State { get; private set; }

        public int PassportPort { get; private set; }

        /// <summary>The port each game server listens on, by server id.</summary>
        public Dictionary<int, int> ServerPorts { get; private set; }

        public void Start()
        {
            ServerSettings settings = State.Settings;
            PassportPort = Listen(settings.PassportPort, 0);
            ServerPorts = new Dictionary<int, int>();
            foreach (ServerSettings.ServerPort server in settings.Servers)
            {
                mQueues[server.ServerId] = new ServerQueue(settings.MaxOnline);
                ServerPorts[server.ServerId] = Listen(server.Port, server.ServerId);
            }
        }

        public void Stop()
        {
            foreach (TcpListener listener in mListeners)
            {
                listener.Stop();
            }
        }

        private int Listen(int port, int serverId)
        {
            var listener = new TcpListener(IPAddress.Parse(State.Settings.Ip), port);
            listener.Start();
            mListeners.Add(listener);
            var thread = new Thread(() => AcceptLoop(listener, serverId));
            thread.IsBackground = true;
            thread.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        private void AcceptLoop(TcpListener listener, int serverId)
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    ServerQueue queue;
                    mQueues.TryGetValue(serverId, out queue);
                    var session = new Session(client, serverId, State, queue);
                    var thread = new Thread(session.Run);
                    thread.IsBackground = true;
                    thread.Start();
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
                // Stopped before the loop's first accept.
            }
        }

        public static void Main(string[] args)
        {
            string path = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "settings.json");
            var host = new GameServerHost(ServerSettings.Load(path));
            host.Start();
            Console.WriteLine("passport server on {0}:{1}", host.State.Settings.Ip, host.PassportPort);
            foreach (KeyValuePair<int, int> server in host.ServerPorts)
            {
                Console.WriteLine("game server {0} on {1}:{2}", server.Key, host.State.Settings.Ip, server.Value);
            }
            Console.WriteLine("press Ctrl+C to stop");
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
            host.Stop();
        }
    }
}
