// Stand-in for Unity's legacy GUI: GUIText and GUITexture (placed in viewport space with pixel offsets, as
// the removed GUIElement types were), and the immediate-mode GUI.Box / GUI.Button drawn in OnGUI. The
// host's `screen` lists what they show.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public class GUIElement : Behaviour
    {
        public virtual Rect GetScreenRect() { return new Rect(0, 0, 0, 0); }
    }

    public class GUIText : GUIElement
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
        public Vector2 pixelOffset { get; set; }

        // a text grows with its longest line and its number of lines
        public override Rect GetScreenRect()
        {
            int size = fontSize > 0 ? fontSize : 16;
            string[] lines = (text ?? "").Split('\n');
            int longest = 0;
            foreach (string l in lines) longest = Math.Max(longest, l.Length);
            Vector3 p = transform.position;
            float h = lines.Length * size * 1.2f;
            return new Rect(p.x * Screen.width + pixelOffset.x, p.y * Screen.height + pixelOffset.y - h, longest * size * 0.5f, h);
        }
    }

    public class GUITexture : GUIElement
    {
        public Texture texture { get; set; }
        public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset { get; set; }

        public override Rect GetScreenRect()
        {
            Vector3 p = transform.position, s = transform.lossyScale;
            Rect r = pixelInset;
            return new Rect(p.x * Screen.width + r.x - s.x * Screen.width * 0.5f, p.y * Screen.height + r.y - s.y * Screen.height * 0.5f,
                r.width + s.x * Screen.width, r.height + s.y * Screen.height);
        }
    }

    public static class GUI
    {
        // what OnGUI drew in the last frame: the kind, the rectangle and the text
        public static readonly List<(string kind, Rect rect, string text)> drawn = new List<(string, Rect, string)>();

        internal static void BeginFrame() { drawn.Clear(); }

        public static void Box(Rect position, string text) { drawn.Add(("Box", position, text)); }

        // true when the left button goes up over the button in this frame; GUI rectangles count from the top
        public static bool Button(Rect position, string text)
        {
            drawn.Add(("Button", position, text));
            Vector3 m = Input.mousePosition;
            // True on any release over it, unlike Unity, which also needs the press to start on
            // the button.
            return Input.GetMouseButtonUp(0) && position.Contains(new Vector2(m.x, Screen.height - m.y));
        }
    }
}
