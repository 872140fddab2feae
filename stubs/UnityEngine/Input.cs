// Stand-in for the Unity engine's device state: Input (read-only for the scripts; the host sets
// it through SetKey, SetMousePosition and SetTouches), Touch, KeyCode, Screen and SystemInfo.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Space = 32,
        Escape = 27,
        RightArrow = 275,
        LeftArrow = 276,
        Menu = 319,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> heldLastFrame = new HashSet<KeyCode>();
        static readonly List<Touch> touchList = new List<Touch>();
        static Vector3 mouse;

        internal static void Reset()
        {
            held.Clear();
            heldLastFrame.Clear();
            touchList.Clear();
            mouse = Vector3.zero;
        }

        internal static void EndFrame()
        {
            heldLastFrame.Clear();
            heldLastFrame.UnionWith(held);
        }

        // ---- host side ----

        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
                held.Add(key);
            else
                held.Remove(key);
        }

        // Unity's screen pixels: origin at the bottom left.
        public static void SetMousePosition(Vector3 position)
        {
            mouse = position;
        }

        public static void SetTouches(params Touch[] touches)
        {
            touchList.Clear();
            touchList.AddRange(touches);
        }

        // ---- Unity's surface ----

        public static Vector3 mousePosition
        {
            get { return mouse; }
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return held.Contains(key) && !heldLastFrame.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !held.Contains(key) && heldLastFrame.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return GetKeyUp(KeyCode.Mouse0 + button);
        }

        public static int touchCount
        {
            get { return touchList.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return touchList[index];
        }
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }

        internal static void Reset()
        {
            // The size is fixed at 1024 by 768 until the host calls SetResolution, while Unity
            // reports the real screen or window size.
            SetResolution(1024, 768);
        }

        // Host side: the device's screen size.
        public static void SetResolution(int w, int h)
        {
            width = w;
            height = h;
        }

        static Screen()
        {
            Reset();
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The setter is public in this stub, while Unity's property is read-only.
        /// </summary>
        public static string deviceUniqueIdentifier { get; set; }

        internal static void Reset()
        {
            // Every run gets this same fixed value, while Unity returns an identifier of the
            // device.
            deviceUniqueIdentifier = "0123456789abcdef";
        }

        static SystemInfo()
        {
            Reset();
        }
    }
}
