// Stand-in for the Unity engine's immediate GUI (GUI, GUISkin) and Graphics. It is the renderer
// stand-in: nothing is drawn, each draw of the last frame is recorded in Graphics.Drawn.
// GUI coordinates have their origin at the top left; a button is clicked when the left mouse
// button is released over it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUISkin : Object
    {
        public Font font;
    }

    public static class GUI
    {
        static Vector2 origin;

        public static GUISkin skin = new GUISkin();

        public delegate void WindowFunction(int id);

        static Rect Place(Rect r)
        {
            return new Rect(r.x + origin.x, r.y + origin.y, r.width, r.height);
        }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            Graphics.Record("Window", clientRect, text, null);
            Vector2 saved = origin;
            origin = new Vector2(clientRect.x, clientRect.y);
            func(id);
            origin = saved;
            return clientRect;
        }

        public static void Label(Rect position, string text)
        {
            Graphics.Record("Label", Place(position), text, null);
        }

        public static void Box(Rect position, string text)
        {
            Graphics.Record("Box", Place(position), text, null);
        }

        public static bool Button(Rect position, string text)
        {
            Rect r = Place(position);
            Graphics.Record("Button", r, text, null);
            Vector3 m = Input.mousePosition;
            return Input.GetMouseButtonUp(0) && r.Contains(new Vector2(m.x, Screen.height - m.y));
        }
    }

    public static class Graphics
    {
        public class DrawCall
        {
            public string kind;
            public Rect rect;
            public string text;
            public Texture texture;
            public Rect source;
            public Color color;
        }

        public static readonly List<DrawCall> Drawn = new List<DrawCall>();

        internal static void Reset()
        {
            Drawn.Clear();
        }

        internal static void Record(string kind, Rect rect, string text, Texture texture)
        {
            Drawn.Add(new DrawCall { kind = kind, rect = rect, text = text, texture = texture, color = Color.white });
        }

        public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder, Color color, Material mat)
        {
            Drawn.Add(new DrawCall { kind = "Texture", rect = screenRect, texture = texture, source = sourceRect, color = color });
        }
    }
}
