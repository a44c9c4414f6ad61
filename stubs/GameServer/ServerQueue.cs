// Stand-in for the game server: who is in one server's game, and who waits in its login queue
// while it is full.
using System.Collections.Generic;

namespace GameServer
{
    public class ServerQueue
    {
        private readonly int mMaxOnline;
        private readonly List<Session> mOnline = new List<Session>();
        private readonly List<Session> mWaiting = new List<Session>();

        public ServerQueue(int maxOnline)
        {
            mMaxOnline = maxOnline;
        }

        /// <summary>0 when the session is let in; else its place in the queue, from 1.</summary>
        public int Enter(Session session)
        {
            lock (this)
            {
                if (mOnline.Contains(session))
                {
                    return 0;
                }
                if (mOnline.Count < mMaxOnline)
                {
                    mOnline.Add(session);
                    return 0;
                }
                if (!mWaiting.Contains(session))
                {
                    mWaiting.Add(session);
                }
                return mWaiting.IndexOf(session) + 1;
            }
        }

        /// <summary>The session left: the first in the queue takes its place, the others move up.</summary>
        public void Leave(Session session)
        {
            Session admitted = null;
            List<Session> waiting;
            lock (this)
            {
                bool wasOnline = mOnline.Remove(session);
                bool wasWaiting = mWaiting.Remove(session);
                if (wasOnline && mWaiting.Count > 0)
                {
                    admitted = mWaiting[0];
                    mWaiting.RemoveAt(0);
                    mOnline.Add(admitted);
                }
                else if (!wasWaiting)
                {
                    return;
                }
                waiting = new List<Session>(mWaiting);
            }
            if (admitted != null)
            {
                admitted.Admitted();
            }
            for (int i = 0; i < waiting.Count; i++)
            {
                waiting[i].Waiting(i + 1);
            }
        }
    }
}
