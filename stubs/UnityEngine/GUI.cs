// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, Rect): OnGUI runs once a frame after
// LateUpdate (PlayerLoop); the labels and buttons it draws are kept as that pass's controls, and a
// click queued with Click is taken by the button drawn with that text in the next pass.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class GUI
    {
        private static readonly List<string> sDrawing = new List<string>();
        private static string[] sControls = new string[0];
        private static string sClick;

        /// <summary>What the last OnGUI pass drew: each label's text, each button's as "[text]".</summary>
        public static string[] Controls { get { return sControls; } }

        /// <summary>The text of the button that took the last click; null until one takes it.</summary>
        public static string Pressed { get; private set; }

        /// <summary>A pointer click on the button with this text; a pass without that button drops it.</summary>
        public static void Click(string text) { sClick = text; Pressed = null; }

        public static void Label(Rect position, string text) { sDrawing.Add(text); }

        internal static bool Button(string text)
        {
            sDrawing.Add("[" + text + "]");
            if (sClick != text)
            {
                return false;
            }
            sClick = null;
            Pressed = text;
            return true;
        }

        internal static void BeginPass() { sDrawing.Clear(); }

        internal static void EndPass()
        {
            sControls = sDrawing.ToArray();
            sClick = null;
        }
    }

    public static class GUILayout
    {
        /// <summary>True in the pass that takes a click on it.</summary>
        public static bool Button(string text) { return GUI.Button(text); }
    }
}
