// Stand-in for the Unity engine's Debug (printed through Engine.Print; errors are also kept in
// Engine.Errors) and Gizmos (the spheres drawn in the last Engine.DrawGizmos pass are recorded).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Print(message == null ? "Null" : message.ToString());
        }

        public static void LogWarning(object message)
        {
            Engine.Print("[warning] " + message);
        }

        public static void LogError(object message)
        {
            string line = "[error] " + message;
            Engine.Errors.Add(line);
            Engine.Print(line);
        }

        public static void LogException(Exception exception)
        {
            LogError(exception);
        }

        /// <summary>
        /// Draws nothing here; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }
    }

    public static class Gizmos
    {
        public struct Sphere
        {
            public Vector3 center;
            public float radius;
            public Color color;
        }

        public static Color color = Color.white;
        public static readonly List<Sphere> Drawn = new List<Sphere>();

        internal static void Reset()
        {
            color = Color.white;
            Drawn.Clear();
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
            Drawn.Add(new Sphere { center = center, radius = radius, color = color });
        }
    }
}
