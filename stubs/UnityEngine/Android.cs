// Stand-in for Unity's AndroidJavaObject and AndroidJavaClass: there is no Android device or Java
// VM here. Each Java object made and each call on one is recorded (AndroidJavaObject.Calls), so a
// caller or a test can read what the game asked of Java; nothing answers, unless a stand-in for the
// Java side is installed (JavaSide), which is handed each call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private static readonly List<string> sCalls = new List<string>();

        /// <summary>The device's Java side, when a stand-in for it is installed: it gets each call ("Class.method", args).</summary>
        public static Action<string, object[]> JavaSide;

        /// <summary>The Java class; for an object read from a static field, "Class.field".</summary>
        public readonly string ClassName;

        public AndroidJavaObject(string className, params object[] args)
        {
            ClassName = className;
            Record("new " + className, args);
        }

        /// <summary>A handle that makes no Java object: a class, or an object read from a field.</summary>
        protected AndroidJavaObject(string className, bool isHandle) { ClassName = className; }

        /// <summary>Every object made and every call so far, oldest first: "new Class(args)", "Class.method(args)".</summary>
        public static string[] Calls
        {
            get { lock (sCalls) { return sCalls.ToArray(); } }
        }

        public void Call(string methodName, params object[] args)
        {
            Record(ClassName + "." + methodName, args);
            if (JavaSide != null)
            {
                JavaSide(ClassName + "." + methodName, args);
            }
        }

        /// <summary>A static field holding a Java object gives a handle to it; other fields give the type's default.</summary>
        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(ClassName + "." + fieldName, isHandle: true);
            }
            return default(T);
        }

        public void Dispose() { }

        private static void Record(string call, object[] args)
        {
            lock (sCalls)
            {
                sCalls.Add(call + "(" + string.Join(", ", args) + ")");
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, isHandle: true) { }
    }
}
