// Stand-in for the game server: one client's connection, to the passport server (server id 0)
// or to a game server, and the answers to its requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;

namespace GameServer
{
    public class Session
    {
        private readonly TcpClient mClient;
        private readonly NetworkStream mStream;
        private readonly int mServerId;
        private readonly ServerState mState;
        private readonly ServerQueue mQueue;
        private readonly object mSendLock = new object();
        private string mAccountKey;

        /// <summary>The handlers of the requests beyond login, by code, from every IRequestGroup.</summary>
        private static readonly Dictionary<NetCode_C, Action<Session, BinaryReader>> mRequests = RequestGroups.Collect();

        public Session(TcpClient client, int serverId, ServerState state, ServerQueue queue)
        {
            mClient = client;
            mStream = client.GetStream();
            mServerId = serverId;
            mState = state;
            mQueue = queue;
        }

        public ServerState State
        {
            get { return mState; }
        }

        /// <summary>The game server the client is connected to (0 for the passport server).</summary>
        public int ServerId
        {
            get { return mServerId; }
        }

        /// <summary>The role the client entered the game with.</summary>
        public Role Role { get; private set; }

        public void Run()
        {
            var reader = new BinaryReader(mStream);
            try
            {
                while (true)
                {
                    int length = reader.ReadInt32();
                    var code = (NetCode_C)reader.ReadInt16();
                    byte[] body = reader.ReadBytes(length);
                    if (body.Length < length)
                    {
                        break;
                    }
                    Handle(code, new BinaryReader(new MemoryStream(body)));
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                mClient.Close();
                if (mQueue != null)
                {
                    mQueue.Leave(this);
                }
            }
        }

        private void Handle(NetCode_C code, BinaryReader ios)
        {
            switch (code)
            {
                case NetCode_C.RegisterPassport:
                    {
                        string account = NetUtils.ReadUTF(ios);
                        string password = NetUtils.ReadUTF(ios);
                        if (mState.RegisterPassport(account, password) == 0)
                        {
                            Send(NetCode_S.RegisterPassport, StatusCode.AccountExists, null);
                            return;
                        }
                        Send(NetCode_S.RegisterPassport, StatusCode.Ok, w => NetUtils.WriteUTF(w, account));
                        return;
                    }
                case NetCode_C.PassportLogin:
                    {
                        string account = NetUtils.ReadUTF(ios);
                        string password = NetUtils.ReadUTF(ios);
                        int passportId;
                        string token = mState.PassportLogin(account, password, out passportId);
                        if (token == null && ChannelSignIn.Verify(account, password))
                        {
                            token = mState.ChannelLogin(account, out passportId);
                        }
                        if (token == null)
                        {
                            Send(NetCode_S.PassportLogin, StatusCode.WrongPassword, null);
                            return;
                        }
                        Send(NetCode_S.PassportLogin, StatusCode.Ok, w =>
                        {
                            NetUtils.WriteUTF(w, token);
                            w.Write(passportId);
                            w.Write(0); // Adult: the stand-in keeps no real-name record, so the age is not known
                        });
                        return;
                    }
                case NetCode_C.PassportVerity:
                    {
                        bool valid = mState.AccountOfToken(NetUtils.ReadUTF(ios)) != null;
                        Send(NetCode_S.PassportVerity, StatusCode.Ok, w => w.Write(valid));
                        return;
                    }
                case NetCode_C.LoginFormPassport:
                    {
                        string account = mState.AccountOfToken(NetUtils.ReadUTF(ios));
                        if (account == null)
                        {
                            Send(NetCode_S.LoginFormPassport, StatusCode.TokenInvalid, null);
                            return;
                        }
                        EnterServer("passport:" + account);
                        return;
                    }
                case NetCode_C.Login:
                    {
                        string account = NetUtils.ReadUTF(ios);
                        string password = NetUtils.ReadUTF(ios);
                        if (!mState.OldAccountExists(account))
                        {
                            Send(NetCode_S.Login, StatusCode.NoAccount, null);
                            return;
                        }
                        if (!mState.OldAccountLogin(account, password))
                        {
                            Send(NetCode_S.Login, StatusCode.WrongPassword, null);
                            return;
                        }
                        EnterServer("account:" + account);
                        return;
                    }
                case NetCode_C.CreateRole:
                    {
                        if (mAccountKey == null)
                        {
                            Send(NetCode_S.CreateRole, StatusCode.NoAccount, null);
                            return;
                        }
                        Role role = mState.CreateRole(mAccountKey, mServerId, ios.ReadByte());
                        Send(NetCode_S.CreateRole, StatusCode.Ok, w => w.Write(role.Uid));
                        return;
                    }
                case NetCode_C.EnterGame:
                    {
                        int uid = ios.ReadInt32();
                        Role role = mAccountKey == null ? null : mState.Roles(mAccountKey, mServerId).Find(r => r.Uid == uid);
                        if (role == null)
                        {
                            Send(NetCode_S.EnterGame, StatusCode.NoRole, null);
                            return;
                        }
                        Role = role;
                        Send(NetCode_S.EnterGame, StatusCode.Ok, w =>
                        {
                            w.Write((long)role.Uid);
                            NetUtils.WriteUTF(w, role.Name);
                            w.Write(role.Sex);
                            w.Write((short)role.Level);
                            w.Write(role.Exp);
                            w.Write(role.Gold);
                            w.Write(role.Diamond);
                            w.Write(role.Sect);
                            w.Write(mServerId);
                            w.Write(role.HeroIdx);
                            w.Write((short)role.CaveLevel);
                            w.Write(role.Potential);
                            w.Write(role.Nimbus);
                            w.Write(role.CrossGold);
                            w.Write(role.SagePoint);
                            w.Write(role.VipTime);
                            w.Write(role.BirthTime);
                            w.Write(role.RebirthFromUid);
                            w.Write(role.IsBindPhone);
                            w.Write(role.ExchangeGoldNum);
                            w.Write(role.IsGetCompensateIncome);
                            w.Write(role.NextDailyRefreshTime);
                            w.Write(role.Godhood);
                            w.Write(role.CurCampPrestigeIdx);
                            w.Write(role.CrossTitle);
                            w.Write(role.CrossCityEnterTime);
                            w.Write(role.ZazenStartTime);
                            w.Write(role.RetreatStartTime);
                            w.Write(role.RetreatEndTime);
                            w.Write(role.HeadIcon);
                            w.Write((byte)role.Icons.Count);
                            foreach (KeyValuePair<int, long> icon in role.Icons)
                            {
                                w.Write(icon.Key);
                                w.Write(icon.Value);
                            }
                            w.Write((byte)role.Titles.Count);
                            role.Titles.ForEach(w.Write);
                            w.Write((byte)role.PrestigeLevels.Length);
                            Array.ForEach(role.PrestigeLevels, v => w.Write((short)v));
                            w.Write((byte)role.AuxSkillLevels.Length);
                            Array.ForEach(role.AuxSkillLevels, v => w.Write((short)v));
                            w.Write((byte)role.PropLevels.Length);
                            Array.ForEach(role.PropLevels, v => w.Write((short)v));
                            w.Write((byte)role.SpellList.Length);
                            Array.ForEach(role.SpellList, w.Write);
                            w.Write((byte)role.EquipList.Length);
                            Array.ForEach(role.EquipList, w.Write);
                            w.Write((short)role.SpellSlots.Count);
                            role.SpellSlots.ForEach(w.Write);
                            role.SpellLevels.ForEach(w.Write);
                            w.Write((short)role.EquipSlots.Count);
                            role.EquipSlots.ForEach(w.Write);
                            w.Write((short)role.PetSlots.Count);
                            role.PetSlots.ForEach(w.Write);
                            w.Write((short)role.Items.Count);
                            foreach (KeyValuePair<int, int> item in role.Items)
                            {
                                w.Write(item.Key);
                                w.Write(item.Value);
                            }
                            w.Write((short)role.Recipes.Count);
                            role.Recipes.ForEach(w.Write);
                            PlayerDataRequests.WriteEnterGame(role, w);
                        });
                        return;
                    }
                default:
                    Action<Session, BinaryReader> handler;
                    if (Role == null || !mRequests.TryGetValue(code, out handler))
                    {
                        Send((NetCode_S)code, StatusCode.NotOpen, null);
                        return;
                    }
                    lock (mState)
                    {
                        handler(this, ios);
                    }
                    return;
            }
        }

        /// <summary>Logged in: into the game, or into the queue while the server is full.</summary>
        private void EnterServer(string accountKey)
        {
            if (mQueue == null)
            {
                Send(NetCode_S.Login, StatusCode.NotOpen, null);
                return;
            }
            mAccountKey = accountKey;
            int place = mQueue.Enter(this);
            if (place == 0)
            {
                Admitted();
            }
            else
            {
                Waiting(place);
            }
        }

        public void Admitted()
        {
            List<Role> roles = mState.Roles(mAccountKey, mServerId);
            Send(NetCode_S.Login, StatusCode.Ok, w =>
            {
                w.Write((byte)roles.Count);
                foreach (Role role in roles)
                {
                    w.Write(role.Uid);
                    NetUtils.WriteUTF(w, role.Name);
                    w.Write(role.Sect);
                    w.Write((short)role.Level);
                    w.Write(role.BirthTime);
                }
            });
        }

        public void Waiting(int place)
        {
            Send(NetCode_S.SnapshotLoginWait, StatusCode.Ok, w => w.Write(place));
        }

        /// <summary>A reply or push: the status, then what writeBody writes.</summary>
        public void Send(NetCode_S code, int status, Action<BinaryWriter> writeBody)
        {
            var body = new MemoryStream();
            var writer = new BinaryWriter(body);
            writer.Write(status);
            if (writeBody != null)
            {
                writeBody(writer);
            }
            writer.Flush();
            var frame = new MemoryStream();
            var frameWriter = new BinaryWriter(frame);
            frameWriter.Write((int)body.Length);
            frameWriter.Write((short)code);
            frameWriter.Write(body.ToArray());
            lock (mSendLock)
            {
                try
                {
                    mStream.Write(frame.GetBuffer(), 0, (int)frame.Length);
                }
                catch (IOException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }
    }
}
