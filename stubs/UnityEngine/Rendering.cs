// Stand-in for the Unity engine's rendering components (Renderer, MeshRenderer, SpriteRenderer,
// LineRenderer, TextMesh) and Camera. They hold their state and draw nothing; the camera does
// Unity's projection maths for the scripts that place things on screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;

        // Seen by a camera: in front of it and inside its view.
        public bool isVisible
        {
            get
            {
                // Each camera tests only the transform's position against the full screen here.
                // Unity's isVisible reports whether the renderer's bounds were rendered by any
                // camera.
                if (!enabled || !gameObject.activeInHierarchy)
                    return false;
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                {
                    Vector3 p = c.WorldToScreenPoint(transform.position);
                    if (p.z > 0f && p.x >= 0f && p.x <= Screen.width && p.y >= 0f && p.y <= Screen.height)
                        return true;
                }
                return false;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public sealed class LineRenderer : Renderer
    {
        public readonly List<Vector3> positions = new List<Vector3>();

        public void SetVertexCount(int count)
        {
            while (positions.Count < count)
                positions.Add(Vector3.zero);
            if (positions.Count > count)
                positions.RemoveRange(count, positions.Count - count);
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }
    }

    public sealed class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;

        public float aspect
        {
            // This is always the screen ratio here. Unity's aspect can also be set.
            get { return (float)Screen.width / Screen.height; }
        }

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled)
                        return c;
                }
                return null;
            }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float sx = position.x / Screen.width * 2f - 1f;
            float sy = position.y / Screen.height * 2f - 1f;
            if (orthographic)
                return new Ray(transform.TransformPoint(new Vector3(sx * orthographicSize * aspect, sy * orthographicSize, 0f)), transform.forward);
            float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
            // The ray starts at the camera position here, or on the camera's own plane when
            // orthographic. Unity's ray starts on the near clip plane.
            return new Ray(transform.position, transform.TransformDirection(new Vector3(sx * t * aspect, sy * t, 1f)));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = transform.InverseTransformDirection(position - transform.position);
            float halfHeight = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f) * p.z;
            if (halfHeight == 0f)
                return new Vector3(Screen.width / 2f, Screen.height / 2f, p.z);
            float sx = p.x / (halfHeight * aspect);
            float sy = p.y / halfHeight;
            return new Vector3((sx + 1f) * 0.5f * Screen.width, (sy + 1f) * 0.5f * Screen.height, p.z);
        }
    }
}
