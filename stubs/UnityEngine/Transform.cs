// Stand-in for Unity's UnityEngine.Transform and RectTransform: parent and children of the scene
// tree, with plain placement values (nothing is drawn).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        private Transform mParent;
        internal readonly List<Transform> Children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return mParent; }
            set { SetParent(value); }
        }

        public int childCount { get { return Children.Count; } }

        public Transform GetChild(int index) { return Children[index]; }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        /// <summary>Moving under an inactive parent deactivates, and the reverse activates, as in Unity.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            // worldPositionStays is ignored: local placement never changes, unlike Unity, where
            // true keeps the world placement.
            bool wasActive = gameObject.activeInHierarchy;
            SetParentSilently(parent);
            bool isActive = gameObject.activeInHierarchy;
            if (!wasActive && isActive)
            {
                gameObject.ActivateTree();
            }
            else if (wasActive && !isActive)
            {
                gameObject.DeactivateTree();
            }
        }

        internal void SetParentSilently(Transform parent)
        {
            if (mParent != null)
            {
                mParent.Children.Remove(this);
            }
            else
            {
                PlayerLoop.RemoveRoot(gameObject);
            }
            mParent = parent;
            if (parent != null)
            {
                parent.Children.Add(this);
            }
            else if (!gameObject.mDestroyed)
            {
                PlayerLoop.AddRoot(gameObject);
            }
        }

        internal void CopyPlacement(Transform source)
        {
            localPosition = source.localPosition;
            localScale = source.localScale;
            RectTransform rect = this as RectTransform;
            RectTransform sourceRect = source as RectTransform;
            if (rect != null && sourceRect != null)
            {
                rect.sizeDelta = sourceRect.sizeDelta;
                rect.anchoredPosition = sourceRect.anchoredPosition;
                rect.anchorMin = sourceRect.anchorMin;
                rect.anchorMax = sourceRect.anchorMax;
            }
        }

        /// <summary>A child by name, or a path of names separated by '/'.</summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.Children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public void SetSiblingIndex(int index)
        {
            // A root stays put, unlike Unity, which reorders the scene's root objects.
            if (mParent == null)
            {
                return;
            }
            mParent.Children.Remove(this);
            mParent.Children.Insert(System.Math.Max(0, System.Math.Min(index, mParent.Children.Count)), this);
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        public IEnumerator GetEnumerator() { return Children.ToArray().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
        public Vector2 anchorMin;
        public Vector2 anchorMax;
    }
}
