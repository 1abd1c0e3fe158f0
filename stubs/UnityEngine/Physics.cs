// Stands in for the Unity engine (not rebuilt): box colliders, ray casts against them, layers and
// trigger entry.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>
        /// Box tests use this enclosing axis-aligned box, so a ray can hit the empty corners around
        /// a turned box. Unity tests the turned box itself.
        /// </summary>
        internal virtual bool GetBounds(out Vector3 min, out Vector3 max)
        {
            min = max = Vector3.zero;
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = new Vector3(1f, 1f, 1f);

        /// <summary>World axis-aligned box: the size turned with the rotation, scale ignored.</summary>
        internal override bool GetBounds(out Vector3 min, out Vector3 max)
        {
            Quaternion rotation = transform.rotation;
            Vector3 middle = transform.position + rotation * center;
            Vector3 ax = rotation * new Vector3(size.x / 2f, 0f, 0f);
            Vector3 ay = rotation * new Vector3(0f, size.y / 2f, 0f);
            Vector3 az = rotation * new Vector3(0f, 0f, size.z / 2f);
            Vector3 extent = new Vector3(
                Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            min = middle - extent;
            max = middle + extent;
            return true;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
        public Vector3 point { get; internal set; }
    }

    public struct LayerMask
    {
        private static readonly string[] Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Obstacle", "Player", "Automap" };
        private int mask;

        public static implicit operator LayerMask(int intVal)
        {
            return new LayerMask { mask = intVal };
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.mask;
        }

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(Names, layerName);
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
        {
            return Raycast(origin, direction, out hitInfo, distance, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            RaycastHit[] hits = Cast(origin, direction, distance, layerMask);
            hitInfo = hits.OrderBy(h => h.distance).FirstOrDefault();
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
        {
            return Cast(origin, direction, distance, DefaultRaycastLayers);
        }

        internal static IEnumerable<Collider> ActiveColliders()
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToList();
        }

        /// <summary>Slab test against each enabled box; a box the ray starts inside is not hit.</summary>
        private static RaycastHit[] Cast(Vector3 origin, Vector3 direction, float distance, int layerMask)
        {
            Vector3 d = direction.normalized;
            float[] o = { origin.x, origin.y, origin.z };
            float[] dir = { d.x, d.y, d.z };
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider collider in ActiveColliders())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0 || !collider.GetBounds(out Vector3 min, out Vector3 max))
                {
                    continue;
                }
                float[] lo = { min.x, min.y, min.z };
                float[] hi = { max.x, max.y, max.z };
                float near = float.NegativeInfinity;
                float far = float.PositiveInfinity;
                bool miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    if (Math.Abs(dir[axis]) < 1e-6f)
                    {
                        miss = o[axis] < lo[axis] || o[axis] > hi[axis];
                        continue;
                    }
                    float t1 = (lo[axis] - o[axis]) / dir[axis];
                    float t2 = (hi[axis] - o[axis]) / dir[axis];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (miss || near > far || near < 0f || near > distance)
                {
                    continue;
                }
                hits.Add(new RaycastHit { collider = collider, distance = near, point = origin + d * near });
            }
            return hits.ToArray();
        }

        private static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Forget()
        {
            touching.Clear();
        }

        /// <summary>Sends OnTriggerEnter to both sides when a collider first comes inside a trigger.</summary>
        internal static void CheckTriggers()
        {
            List<Collider> colliders = ActiveColliders().ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            foreach (Collider trigger in colliders.Where(c => c.isTrigger))
            {
                trigger.GetBounds(out Vector3 tMin, out Vector3 tMax);
                foreach (Collider other in colliders)
                {
                    if (other.gameObject == trigger.gameObject || !other.GetBounds(out Vector3 min, out Vector3 max))
                    {
                        continue;
                    }
                    bool overlap = min.x < tMax.x && max.x > tMin.x && min.y < tMax.y && max.y > tMin.y && min.z < tMax.z && max.z > tMin.z;
                    if (!overlap)
                    {
                        continue;
                    }
                    now.Add((trigger, other));
                    if (!touching.Contains((trigger, other)))
                    {
                        trigger.gameObject.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
                        other.gameObject.SendMessage("OnTriggerEnter", trigger, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }
    }
}
