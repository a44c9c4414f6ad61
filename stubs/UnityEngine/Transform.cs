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
        public Vector3 position;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;
        public Vector3 eulerAngles;

        public Transform parent
        {
            get { return mParent; }
            set { SetParent(value); }
        }

        public int childCount { get { return Children.Count; } }

        public Transform root { get { return mParent == null ? this : mParent.root; } }

        public Transform GetChild(int index) { return Children[index]; }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        /// <summary>Moving under an inactive parent deactivates, and the reverse activates, as in Unity.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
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
            position = source.position;
            localScale = source.localScale;
            localEulerAngles = source.localEulerAngles;
            RectTransform rect = this as RectTransform;
            RectTransform sourceRect = source as RectTransform;
            if (rect != null && sourceRect != null)
            {
                rect.sizeDelta = sourceRect.sizeDelta;
                rect.anchoredPosition = sourceRect.anchoredPosition;
                rect.anchorMin = sourceRect.anchorMin;
                rect.anchorMax = sourceRect.anchorMax;
                rect.pivot = sourceRect.pivot;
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

        public Transform FindChild(string path) { return Find(path); }

        public int GetSiblingIndex() { return mParent == null ? 0 : mParent.Children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            if (mParent == null)
            {
                return;
            }
            mParent.Children.Remove(this);
            mParent.Children.Insert(System.Math.Max(0, System.Math.Min(index, mParent.Children.Count)), this);
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.mParent)
            {
                if (t == parent)
                {
                    return true;
                }
            }
            return false;
        }

        public IEnumerator GetEnumerator() { return Children.ToArray().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
        public Vector3 anchoredPosition3D;
        public Vector2 anchorMin;
        public Vector2 anchorMax;
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 offsetMin;
        public Vector2 offsetMax;

        public Rect rect { get { return new Rect(0, 0, sizeDelta.x, sizeDelta.y); } }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }
}
