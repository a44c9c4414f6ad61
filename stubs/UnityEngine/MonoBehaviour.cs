// Stand-in for Unity's UnityEngine.MonoBehaviour: the script messages (Awake, OnEnable, Start,
// Update, LateUpdate, OnGUI, OnDisable, OnDestroy) found by name and called by the frame loop, and
// coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> sMessages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        private static readonly string[] sMessageNames = { "Awake", "OnEnable", "Start", "Update", "LateUpdate", "OnDisable", "OnDestroy", "OnGUI" };

        internal bool mStarted;
        internal readonly List<Coroutine> mCoroutines = new List<Coroutine>();

        internal void SendScriptMessage(string message)
        {
            Dictionary<string, MethodInfo> methods;
            lock (sMessages)
            {
                Type type = GetType();
                if (!sMessages.TryGetValue(type, out methods))
                {
                    methods = new Dictionary<string, MethodInfo>();
                    foreach (string name in sMessageNames)
                    {
                        MethodInfo method = FindMethod(type, name);
                        if (method != null)
                        {
                            methods[name] = method;
                        }
                    }
                    sMessages[type] = methods;
                }
            }
            MethodInfo found;
            if (methods.TryGetValue(message, out found))
            {
                try
                {
                    // A message returning IEnumerator, such as Start, is not run as a coroutine
                    // here as Unity would run it; the enumerator is dropped.
                    found.Invoke(this, null);
                }
                catch (TargetInvocationException e)
                {
                    PlayerLoop.ReportException(e.InnerException);
                }
            }
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    return method;
                }
            }
            return null;
        }

        internal override void CallAwake() { SendScriptMessage("Awake"); }
        internal override void CallEnable() { SendScriptMessage("OnEnable"); }

        /// <summary>Unity stops a behaviour's coroutines when its object goes inactive.</summary>
        internal override void CallDisable()
        {
            // This also runs when only enabled turns false, which in Unity leaves coroutines
            // running.
            mCoroutines.Clear();
            SendScriptMessage("OnDisable");
        }

        internal override void CallDestroy() { SendScriptMessage("OnDestroy"); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(routine);
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                coroutine.Done = true;
                return coroutine;
            }
            mCoroutines.Add(coroutine);
            coroutine.Step(this);
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.Done = true;
                mCoroutines.Remove(routine);
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            mCoroutines.RemoveAll(c => c.Root == routine);
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in mCoroutines)
            {
                coroutine.Done = true;
            }
            mCoroutines.Clear();
        }

        internal void RunCoroutines()
        {
            foreach (Coroutine coroutine in mCoroutines.ToArray())
            {
                if (!coroutine.Done && coroutine.Ready())
                {
                    coroutine.Step(this);
                }
                if (coroutine.Done)
                {
                    mCoroutines.Remove(coroutine);
                }
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }

    /// <summary>A running coroutine: a stack of enumerators and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly IEnumerator Root;
        private readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        private float mWaitUntil;
        private int mResumeFrame;
        private Coroutine mWaitFor;
        internal bool Done;

        internal Coroutine(IEnumerator routine)
        {
            Root = routine;
            mStack.Push(routine);
        }

        internal bool Ready()
        {
            if (mWaitFor != null)
            {
                return mWaitFor.Done;
            }
            return Time.frameCount >= mResumeFrame && Time.time >= mWaitUntil;
        }

        internal void Step(MonoBehaviour owner)
        {
            mWaitFor = null;
            mWaitUntil = 0;
            mResumeFrame = Time.frameCount + 1;
            while (mStack.Count > 0)
            {
                IEnumerator top = mStack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Done = true;
                    PlayerLoop.ReportException(e);
                    return;
                }
                if (!more)
                {
                    mStack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    mStack.Push((IEnumerator)current);
                    continue;
                }
                if (current is WaitForSeconds)
                {
                    mWaitUntil = Time.time + ((WaitForSeconds)current).Seconds;
                }
                else if (current is Coroutine)
                {
                    mWaitFor = (Coroutine)current;
                }
                return;
            }
            Done = true;
        }
    }
}
