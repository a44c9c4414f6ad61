// Stand-in for Unity's UnityEngine.Object: names, destruction (a destroyed object compares equal
// to null, as in Unity) and Instantiate, which copies a GameObject with its children and
// components the way Unity copies serialized state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool mDestroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.mDestroyed;
            bool bNull = ReferenceEquals(b, null) || b.mDestroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object obj) { return obj != null; }

        public override bool Equals(object other) { return ReferenceEquals(this, other); }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name; }

        public static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            // Destruction happens at once here; Unity defers it to the end of the frame.
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.DestroyTree();
                return;
            }
            Component component = obj as Component;
            if (component != null)
            {
                component.gameObject.RemoveComponent(component);
                return;
            }
            obj.mDestroyed = true;
        }

        /// <summary>
        /// The delay is ignored and destruction is immediate; Unity waits that many seconds.
        /// </summary>
        public static void Destroy(Object obj, float delay) { Destroy(obj); }

        /// <summary>The stand-in loads no other scene (PlayerLoop.Reset starts a fresh player), so there is nothing to keep it from.</summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)CloneObject(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)CloneObject(original, parent);
        }

        public static Object Instantiate(Object original)
        {
            return CloneObject(original, null);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return CloneObject(original, parent);
        }

        private static Object CloneObject(Object original, Transform parent)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceGo = original is Component ? ((Component)original).gameObject : original as GameObject;
            if (sourceGo == null)
            {
                return (Object)original.MemberwiseClone();
            }
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(sourceGo, map);
            copy.name = sourceGo.name + "(Clone)";
            copy.transform.SetParentSilently(parent);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                Component component = pair.Value as Component;
                if (component != null && !(component is Transform))
                {
                    CopySerializedFields(pair.Key, component, map);
                }
            }
            copy.ActivateTree();
            return original is Component ? map[original] : copy;
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform, false);
            copy.mActiveSelf = source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.CopyPlacement(source.transform);
            foreach (Component component in source.Components)
            {
                if (component is Transform)
                {
                    continue;
                }
                map[component] = copy.AddComponentSilently(component.GetType());
            }
            for (int i = 0; i < source.transform.childCount; i++)
            {
                GameObject child = CopyTree(source.transform.GetChild(i).gameObject, map);
                child.transform.SetParentSilently(copy.transform);
            }
            return copy;
        }

        /// <summary>
        /// Public fields and [SerializeField] ones are copied, as Unity's serializer does; references
        /// to objects inside the copied tree point at their copies; events start without runtime
        /// listeners; everything else keeps the value its new instance was built with.
        /// </summary>
        private static void CopySerializedFields(Object source, Component target, Dictionary<Object, Object> map)
        {
            for (Type type = source.GetType(); type != null && type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField), false);
                    if (!serialized || field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly || typeof(Delegate).IsAssignableFrom(field.FieldType)
                        || typeof(Events.UnityEventBase).IsAssignableFrom(field.FieldType) || typeof(IDictionary).IsAssignableFrom(field.FieldType))
                    {
                        continue;
                    }
                    object value = field.GetValue(source);
                    Object reference = value as Object;
                    Object mapped;
                    if (reference != null && map.TryGetValue(reference, out mapped))
                    {
                        value = mapped;
                    }
                    // Lists, arrays and nested serializable objects are shared with the source
                    // here rather than copied as Unity does. References inside them are not
                    // redirected to the copies.
                    field.SetValue(target, value);
                }
            }
        }
    }
}
