using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace SeverStressTest
{
    /// <summary>
    /// Runs stress-test robots, each on its own connection: the passport steps go to the passport
    /// server, the rest to the first open game server of the server list. A robot sends one step at a
    /// time and waits for its reply, keeps the passport token and its role's uid from the replies,
    /// counts the replies by code, and stops after Repeat rounds of the repeated steps.
    /// </summary>
    public static class StressTestRunner
    {
        /// <summary>Arguments: robots (3), rounds (2), the server list (Config/ServerList.json).</summary>
        public static void Main(string[] args)
        {
            int robots = args.Length > 0 ? int.Parse(args[0]) : 3;
            int repeat = args.Length > 1 ? int.Parse(args[1]) : 2;
            string listPath = args.Length > 2 ? args[2] : Path.Combine(AppContext.BaseDirectory, "Config", "ServerList.json");
            ServerAreaInfo.Load(File.ReadAllText(listPath));
            Run(robots, repeat, Console.Out);
        }

        /// <summary>The robots with their names robot1..robotN, once all have finished.</summary>
        public static List<StressTestRobot> Run(int count, int repeat, TextWriter output)
        {
            output = TextWriter.Synchronized(output);
            ServerArea server = ServerAreaInfo.ServerList.Find(s => s.Status == (int)ServerAreaInfo.EnterStatus.CanEnter);
            var robots = new List<StressTestRobot>();
            var threads = new List<Thread>();
            for (int i = 1; i <= count; i++)
            {
                var robot = new StressTestRobot("robot" + i);
                robot.Repeat = repeat;
                robots.Add(robot);
                var thread = new Thread(() => RunRobot(robot, server, output));
                thread.Start();
                threads.Add(thread);
            }
            threads.ForEach(thread => thread.Join());
            output.WriteLine("{0} robots finished", count);
            return robots;
        }

        private static void RunRobot(StressTestRobot robot, ServerArea server, TextWriter output)
        {
            TcpClient client = Connect(ServerAreaInfo.Setting.PassportIp, ServerAreaInfo.Setting.PassportPort);
            int round = 1;
            while (round <= robot.Repeat)
            {
                StressTestStepType step = robot.GetCurStep();
                if (step == StressTestStepType.LoginFormPassport)
                {
                    client.Close();
                    client = Connect(server.Ip, server.Port);
                }
                BinaryReader reply = Request(client, StressTestRobot.GetC2S_Packet(step, robot), robot);
                int status = reply.ReadInt32();
                if (status == 0 && step == StressTestStepType.PassportLogin)
                {
                    robot.PassportToken = robot.mMessageBridge.S2C_PassportLogin(reply).Token;
                }
                else if (status == 0 && step == StressTestStepType.CreateRole)
                {
                    robot.PlayerUid = robot.mMessageBridge.S2C_CreateRole(reply).RoleUid;
                }
                output.WriteLine("{0} round {1}/{2} {3}: {4}", robot.RobotName, round, robot.Repeat, step, status == 0 ? "ok" : status.ToString());
                if (robot.CurStepIndex == robot.StepList.Count - 1)
                {
                    round++;
                }
                robot.NextStep();
            }
            client.Close();
            output.WriteLine("{0} finished: role {1}, {2} rounds", robot.RobotName, robot.PlayerUid, robot.Repeat);
        }

        private static TcpClient Connect(string ip, int port)
        {
            var client = new TcpClient();
            client.NoDelay = true;
            client.Connect(ip, port);
            return client;
        }

        /// <summary>Sends the request and returns its reply's body; the login queue's places before it are counted and passed over.</summary>
        private static BinaryReader Request(TcpClient client, IPacket packet, StressTestRobot robot)
        {
            byte[] frame = GameClient.Frame(packet);
            client.GetStream().Write(frame, 0, frame.Length);
            var reader = new BinaryReader(client.GetStream());
            while (true)
            {
                int length = reader.ReadInt32();
                var code = (NetCode_S)reader.ReadInt16();
                byte[] reply = reader.ReadBytes(length);
                int count;
                robot.MessageDict.TryGetValue((int)code, out count);
                robot.MessageDict[(int)code] = count + 1;
                if (code != NetCode_S.SnapshotLoginWait)
                {
                    return new BinaryReader(new MemoryStream(reply));
                }
            }
        }
    }
}
