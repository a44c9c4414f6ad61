// Stand-in for Unity's UI mesh types: UIVertex, VertexHelper (a graphic's vertices and the
// triangles over them), UIBehaviour and BaseMeshEffect (a component that changes the mesh of the
// graphic beside it each time that graphic is drawn).
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }
}

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        private readonly List<UIVertex> mVertices = new List<UIVertex>();
        private readonly List<int> mIndices = new List<int>();

        public int currentVertCount { get { return mVertices.Count; } }

        public int currentIndexCount { get { return mIndices.Count; } }

        public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = mVertices[i]; }

        public void SetUIVertex(UIVertex vertex, int i) { mVertices[i] = vertex; }

        /// <summary>The vertices of each triangle in turn, so a quad gives six: corners 0, 1, 2, 2, 3, 0.</summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in mIndices)
            {
                stream.Add(mVertices[i]);
            }
        }

        internal UIVertex[] Vertices { get { return mVertices.ToArray(); } }

        /// <summary>Corners top-left, top-right, bottom-right, bottom-left, as two triangles.</summary>
        internal void AddQuad(Vector3 topLeft, Vector3 bottomRight, Color32 color)
        {
            int start = mVertices.Count;
            mVertices.Add(new UIVertex { position = topLeft, color = color });
            mVertices.Add(new UIVertex { position = new Vector3(bottomRight.x, topLeft.y), color = color });
            mVertices.Add(new UIVertex { position = bottomRight, color = color });
            mVertices.Add(new UIVertex { position = new Vector3(topLeft.x, bottomRight.y), color = color });
            mIndices.AddRange(new[] { start, start + 1, start + 2, start + 2, start + 3, start });
        }
    }

    public abstract class BaseMeshEffect : EventSystems.UIBehaviour
    {
        public Graphic graphic { get { return GetComponent<Graphic>(); } }

        public abstract void ModifyMesh(VertexHelper vh);

        /// <summary>Turning the effect on or off redraws its graphic, as in Unity.</summary>
        internal override void CallEnable()
        {
            base.CallEnable();
            Redraw();
        }

        internal override void CallDisable()
        {
            base.CallDisable();
            Redraw();
        }

        private void Redraw()
        {
            Graphic target = graphic;
            if (target != null)
            {
                target.SetVerticesDirty();
            }
        }
    }
}
