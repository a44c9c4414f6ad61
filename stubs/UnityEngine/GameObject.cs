// Stand-in for Unity's UnityEngine.GameObject: a node of the scene tree holding components, with
// an active flag of its own and one that follows its parents.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        private readonly List<Component> mComponents = new List<Component>();
        private readonly Transform mTransform;
        internal bool mActiveSelf = true;

        public GameObject(string name) : this(name, false, true) { }

        /// <summary>Asking for a RectTransform makes it the object's transform, as in Unity.</summary>
        public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0, true)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        internal GameObject(string name, bool rect, bool register)
        {
            this.name = name;
            mTransform = rect ? new RectTransform() : new Transform();
            mTransform.mGameObject = this;
            mComponents.Add(mTransform);
            if (register)
            {
                PlayerLoop.AddRoot(this);
            }
        }

        internal List<Component> Components { get { return mComponents; } }

        public Transform transform { get { return mTransform; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return mActiveSelf; } }

        public bool activeInHierarchy
        {
            get { return mActiveSelf && (mTransform.parent == null || mTransform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            mActiveSelf = value;
            if (!wasActive && activeInHierarchy)
            {
                ActivateTree();
            }
            else if (wasActive && !activeInHierarchy)
            {
                DeactivateTree();
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type0) == null)
                {
                    AddComponent(require.m_Type0);
                }
            }
            Component component = AddComponentSilently(type);
            if (activeInHierarchy)
            {
                Behaviour behaviour = component as Behaviour;
                if (behaviour != null)
                {
                    behaviour.Wake();
                    if (behaviour.enabled)
                    {
                        behaviour.CallEnable();
                    }
                }
            }
            return component;
        }

        internal Component AddComponentSilently(Type type)
        {
            if (type == typeof(RectTransform) && mTransform is RectTransform)
            {
                return mTransform;
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component.mGameObject = this;
            mComponents.Add(component);
            return component;
        }

        internal void RemoveComponent(Component component)
        {
            Behaviour behaviour = component as Behaviour;
            if (behaviour != null && activeInHierarchy && behaviour.enabled && behaviour.mAwoken)
            {
                behaviour.CallDisable();
            }
            if (behaviour != null)
            {
                // OnDestroy runs here even if Awake never did; Unity calls it only on behaviours
                // that were once active.
                behaviour.CallDestroy();
            }
            mComponents.Remove(component);
            component.mDestroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in mComponents)
            {
                if (component is T)
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in mComponents)
            {
                if (type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component component in mComponents)
            {
                if (component is T)
                {
                    list.Add((T)(object)component);
                }
            }
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            CollectComponents(list, includeInactive);
            return list.ToArray();
        }

        private void CollectComponents<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component component in mComponents)
            {
                if (component is T)
                {
                    list.Add((T)(object)component);
                }
            }
            for (int i = 0; i < mTransform.childCount; i++)
            {
                mTransform.GetChild(i).gameObject.CollectComponents(list, includeInactive);
            }
        }

        /// <summary>Calls the named method with the value on each script of the object that has one (what UnitySendMessage from Java does).</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component component in mComponents.ToArray())
            {
                MethodInfo method = component is MonoBehaviour ? component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { value.GetType() }, null) : null;
                // A missing receiver is skipped silently; Unity's SendMessage logs an error by
                // default.
                if (method == null)
                {
                    continue;
                }
                try
                {
                    method.Invoke(component, new[] { value });
                }
                catch (TargetInvocationException e)
                {
                    PlayerLoop.ReportException(e.InnerException);
                }
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject root in PlayerLoop.Roots)
            {
                if (root.name == name && root.activeInHierarchy)
                {
                    return root;
                }
                Transform found = root.transform.Find(name);
                if (found != null && found.gameObject.activeInHierarchy)
                {
                    return found.gameObject;
                }
            }
            return null;
        }

        /// <summary>Awake on first activation, then OnEnable, for this object and its active children.</summary>
        internal void ActivateTree()
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (Component component in mComponents.ToArray())
            {
                Behaviour behaviour = component as Behaviour;
                if (behaviour == null)
                {
                    continue;
                }
                behaviour.Wake();
                if (behaviour.enabled)
                {
                    behaviour.CallEnable();
                }
            }
            foreach (Transform child in mTransform.Children.ToArray())
            {
                child.gameObject.ActivateTree();
            }
        }

        internal void DeactivateTree()
        {
            foreach (Component component in mComponents.ToArray())
            {
                Behaviour behaviour = component as Behaviour;
                if (behaviour != null && behaviour.enabled && behaviour.mAwoken)
                {
                    behaviour.CallDisable();
                }
            }
            foreach (Transform child in mTransform.Children.ToArray())
            {
                if (child.gameObject.mActiveSelf)
                {
                    child.gameObject.DeactivateTree();
                }
            }
        }

        internal void DestroyTree()
        {
            if (mDestroyed)
            {
                return;
            }
            if (activeInHierarchy)
            {
                DeactivateTree();
            }
            foreach (Transform child in mTransform.Children.ToArray())
            {
                child.gameObject.DestroyTree();
            }
            foreach (Component component in mComponents.ToArray())
            {
                Behaviour behaviour = component as Behaviour;
                if (behaviour != null)
                {
                    // This also reaches behaviours that were never awoken, as on removal.
                    behaviour.CallDestroy();
                }
                component.mDestroyed = true;
            }
            mTransform.SetParentSilently(null);
            PlayerLoop.RemoveRoot(this);
            mDestroyed = true;
        }
    }
}
