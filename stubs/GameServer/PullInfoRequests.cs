// Stand-in for the game server: the PullInfo request. Its reply is the kind's type byte, then what
// that kind writes; each request group adds the kinds it answers to Kinds when it registers.
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
    public class PullInfoRequests : IRequestGroup
    {
        /// <summary>By kind: writes the reply's data for the session's role and the request's parameter.</summary>
        public static readonly Dictionary<PullInfoType, Action<Session, BinaryWriter, int>> Kinds = new Dictionary<PullInfoType, Action<Session, BinaryWriter, int>>();

        public void Register(Dictionary<NetCode_C, Action<Session, BinaryReader>> requests)
        {
            requests[NetCode_C.PullInfo] = (session, ios) =>
            {
                var type = (PullInfoType)ios.ReadByte();
                int param = ios.ReadInt32();
                Action<Session, BinaryWriter, int> kind;
                if (!Kinds.TryGetValue(type, out kind))
                {
                    session.Send(NetCode_S.PullInfo, StatusCode.NotOpen, null);
                    return;
                }
                session.Send(NetCode_S.PullInfo, StatusCode.Ok, w =>
                {
                    w.Write((byte)type);
                    kind(session, w, param);
                });
            };
        }
    }
}
