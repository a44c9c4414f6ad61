// Stand-in for the game server: the requests beyond login come in groups, one file a group; each
// group adds its handlers to the table, which Session looks them up in. A handler runs under the
// server state's lock and answers through Session.Send.
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
    public interface IRequestGroup
    {
        void Register(Dictionary<NetCode_C, Action<Session, BinaryReader>> requests);
    }

    public static class RequestGroups
    {
        public static Dictionary<NetCode_C, Action<Session, BinaryReader>> Collect()
        {
            var requests = new Dictionary<NetCode_C, Action<Session, BinaryReader>>();
            foreach (Type type in typeof(RequestGroups).Assembly.GetTypes())
            {
                if (!type.IsAbstract && typeof(IRequestGroup).IsAssignableFrom(type))
                {
                    ((IRequestGroup)Activator.CreateInstance(type)).Register(requests);
                }
            }
            return requests;
        }
    }
}
