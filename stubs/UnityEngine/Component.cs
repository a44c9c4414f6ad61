// Stand-in for Unity's UnityEngine.Component and Behaviour: a part attached to a GameObject.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject mGameObject;

        public GameObject gameObject { get { return mGameObject; } }

        public Transform transform { get { return mGameObject.transform; } }

        public override string name
        {
            get { return mGameObject != null ? mGameObject.name : base.name; }
            set { if (mGameObject != null) mGameObject.name = value; else base.name = value; }
        }

        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }

        public Component GetComponent(Type type) { return mGameObject.GetComponent(type); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        private bool mEnabled = true;
        internal bool mAwoken;

        /// <summary>Turning it off stops Update and calls OnDisable, as in Unity.</summary>
        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value)
                {
                    return;
                }
                mEnabled = value;
                if (mGameObject != null && mGameObject.activeInHierarchy && mAwoken)
                {
                    if (value) CallEnable(); else CallDisable();
                }
            }
        }

        public bool isActiveAndEnabled { get { return mEnabled && mGameObject != null && mGameObject.activeInHierarchy; } }

        /// <summary>Awake once, the first time the behaviour is on an active object.</summary>
        internal void Wake()
        {
            if (!mAwoken)
            {
                mAwoken = true;
                CallAwake();
            }
        }

        internal virtual void CallAwake() { }
        internal virtual void CallEnable() { }
        internal virtual void CallDisable() { }
        internal virtual void CallDestroy() { }
    }
}
