// Stand-in for Unity's player loop: the scene's root objects and one frame of script calls
// (Start, Update, coroutines, LateUpdate, OnGUI), then the canvas draws the graphics that changed.
// The host calls RunFrame; Time advances in real time between frames.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        private static readonly List<GameObject> sRoots = new List<GameObject>();

        /// <summary>Exceptions thrown by scripts; Unity logs them and goes on with the frame.</summary>
        public static event Action<Exception> ExceptionThrown;

        internal static IEnumerable<GameObject> Roots { get { return sRoots.ToArray(); } }

        internal static void AddRoot(GameObject go)
        {
            if (!sRoots.Contains(go))
            {
                sRoots.Add(go);
            }
        }

        internal static void RemoveRoot(GameObject go) { sRoots.Remove(go); }

        internal static void ReportException(Exception e)
        {
            Debug.LogError(e);
            if (ExceptionThrown != null)
            {
                ExceptionThrown(e);
            }
        }

        /// <summary>Destroys every object of the scene, as loading a new scene does.</summary>
        public static void Reset()
        {
            foreach (GameObject root in sRoots.ToArray())
            {
                Object.Destroy(root);
            }
            sRoots.Clear();
        }

        public static void RunFrame()
        {
            Time.NextFrame();
            var behaviours = new List<MonoBehaviour>();
            foreach (GameObject root in sRoots.ToArray())
            {
                if (root.activeInHierarchy)
                {
                    behaviours.AddRange(root.GetComponentsInChildren<MonoBehaviour>());
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.isActiveAndEnabled && !behaviour.mStarted)
                {
                    behaviour.mStarted = true;
                    behaviour.SendScriptMessage("Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.isActiveAndEnabled)
                {
                    behaviour.SendScriptMessage("Update");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.isActiveAndEnabled)
                {
                    behaviour.RunCoroutines();
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.isActiveAndEnabled)
                {
                    behaviour.SendScriptMessage("LateUpdate");
                }
            }
            GUI.BeginPass();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.isActiveAndEnabled)
                {
                    behaviour.SendScriptMessage("OnGUI");
                }
            }
            GUI.EndPass();
            foreach (GameObject root in sRoots.ToArray())
            {
                foreach (UI.Graphic graphic in root.GetComponentsInChildren<UI.Graphic>())
                {
                    if (graphic.isActiveAndEnabled)
                    {
                        graphic.Draw();
                    }
                }
            }
        }
    }
}
