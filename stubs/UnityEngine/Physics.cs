// Stand-in for the Unity engine's physics queries: colliders have world bounds (axis-aligned
// boxes), and Raycast, OverlapSphere and CheckSphere test those bounds and the layer mask.
// LayerMask knows Unity's built-in layer names and the project's, from the project settings
// (ProjectSettings/Layers.txt beside the program: "number;name" a line).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly Dictionary<string, int> names = new Dictionary<string, int>();

        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        internal static void Reset()
        {
            names.Clear();
            names["Default"] = 0;
            names["TransparentFX"] = 1;
            names["Ignore Raycast"] = 2;
            names["Water"] = 4;
            names["UI"] = 5;
            string settings = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "Layers.txt");
            if (File.Exists(settings))
            {
                foreach (string line in File.ReadAllLines(settings))
                {
                    string[] split = line.Split(';');
                    if (split.Length == 2)
                        names[split[1].Trim()] = int.Parse(split[0]);
                }
            }
        }

        static LayerMask()
        {
            Reset();
        }

        public static int NameToLayer(string layerName)
        {
            int layer;
            return names.TryGetValue(layerName, out layer) ? layer : -1;
        }
    }

    public struct Bounds
    {
        public Vector3 min;
        public Vector3 max;

        public Vector3 center { get { return (min + max) * 0.5f; } }
        public Vector3 size { get { return max - min; } }

        public Vector3 ClosestPoint(Vector3 p)
        {
            return new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
        }

        // Distance along the ray to where it enters the box, or -1 if it misses.
        internal float Enter(Ray ray)
        {
            float tMin = 0f, tMax = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z };
            float[] hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                        return -1f;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
                if (tMin > tMax)
                    return -1f;
            }
            // A ray that starts inside the box gets 0 and so counts as a hit, while Unity's
            // raycast does not detect a collider that contains the ray's origin.
            return tMin;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 GetPoint(float distance)
        {
            return origin + direction * distance;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;

        public virtual Bounds bounds
        {
            get
            {
                Vector3 p = transform.TransformPoint(center);
                return new Bounds { min = p, max = p };
            }
        }

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            return bounds.ClosestPoint(position);
        }

        internal bool Live(int layerMask)
        {
            return enabled && gameObject.activeInHierarchy && (layerMask & (1 << gameObject.layer)) != 0;
        }
    }

    public sealed class Rigidbody : Component
    {
        public void MovePosition(Vector3 position)
        {
            // The transform moves at once, while Unity applies MovePosition in the next physics
            // step.
            transform.position = position;
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        /// <summary>
        /// Raycast, OverlapSphere and CheckSphere test this world-aligned box around the eight
        /// corners, so space beside a rotated box can still be hit, while Unity tests the rotated
        /// box itself.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                Vector3 hi = -lo;
                for (int i = 0; i < 8; i++)
                {
                    var corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                    Vector3 w = transform.TransformPoint(center + Vector3.Scale(corner, size));
                    lo = new Vector3(Math.Min(lo.x, w.x), Math.Min(lo.y, w.y), Math.Min(lo.z, w.z));
                    hi = new Vector3(Math.Max(hi.x, w.x), Math.Max(hi.y, w.y), Math.Max(hi.z, w.z));
                }
                return new Bounds { min = lo, max = hi };
            }
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        static IEnumerable<Collider> Colliders(int layerMask)
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                foreach (Collider c in go.GetComponents<Collider>())
                {
                    if (c.Live(layerMask))
                        yield return c;
                }
            }
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            foreach (Collider c in Colliders(layerMask))
            {
                float d = c.bounds.Enter(ray);
                if (d >= 0f && d <= maxDistance && d < hitInfo.distance)
                    hitInfo = new RaycastHit { distance = d, point = ray.GetPoint(d), collider = c };
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            var found = new List<Collider>();
            foreach (Collider c in Colliders(~0))
            {
                Bounds b = c.bounds;
                if ((b.ClosestPoint(position) - position).sqrMagnitude <= radius * radius)
                    found.Add(c);
            }
            return found.ToArray();
        }

        public static bool CheckSphere(Vector3 position, float radius)
        {
            return OverlapSphere(position, radius).Length > 0;
        }
    }
}
