// Stands in for Unity's API for this project: colliders as boxes aligned with the world axes,
// trigger contacts, ray and line casts, and layers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool isTrigger;

        /// <summary>
        /// The lowest and highest corners of the box in world space.
        /// </summary>
        internal abstract (Vector3 min, Vector3 max) Bounds { get; }

        internal bool IsLive => !isDestroyed && !gameObject.isPrefab && gameObject.activeInHierarchy;

        internal (Vector3 min, Vector3 max) Box(Vector3 localCenter, Vector3 localSize)
        {
            Vector3 center = transform.TransformPoint(localCenter);
            Vector3 size = Vector3.Scale(localSize, transform.lossyScale);
            // The box ignores the transform's rotation and stays aligned with the world axes,
            // whereas a Unity BoxCollider turns with its object.
            Vector3 half = new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)) * 0.5f;
            return (center - half, center + half);
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override (Vector3 min, Vector3 max) Bounds => Box(center, size);
    }

    /// <summary>
    /// A box radius wide and height tall around its centre; moves stop at a flat floor at height 0.
    /// </summary>
    public sealed class CharacterController : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        public Vector3 center;

        internal override (Vector3 min, Vector3 max) Bounds => Box(center, new Vector3(radius * 2f, height, radius * 2f));

        public void Move(Vector3 motion)
        {
            // Unlike Unity's, this Move returns no collision flags, passes through every collider
            // and stops only at a floor at height 0 that Unity does not have: with centre 0 and
            // height 2, a move to y 0.5 gives a bottom of -0.5, so y is raised to 1.
            Vector3 next = transform.position + motion;
            float bottom = next.y + center.y - height * 0.5f;
            if (bottom < 0f)
            {
                next.y -= bottom;
            }
            transform.position = next;
        }
    }

    public struct RaycastHit
    {
        public float distance;
    }

    public struct LayerMask
    {
        internal static readonly string[] Names = new string[32];

        static LayerMask()
        {
            ResetNames();
        }

        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;

        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        public static int NameToLayer(string layerName) => Array.IndexOf(Names, layerName);

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                int layer = NameToLayer(layerName);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }

        internal static void ResetNames()
        {
            Array.Clear(Names);
            Names[0] = "Default";
            Names[1] = "TransparentFX";
            Names[2] = "Ignore Raycast";
            Names[4] = "Water";
            Names[5] = "UI";
        }
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> Overlaps = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            return Cast(origin, direction.normalized, maxDistance, layerMask, out _);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            Vector3 line = end - start;
            bool hit = Cast(start, line.normalized, line.magnitude, layerMask, out float distance);
            hitInfo = new RaycastHit { distance = distance };
            return hit;
        }

        /// <summary>
        /// The nearest box on the mask's layers that the ray enters within maxDistance.
        /// </summary>
        private static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, out float distance)
        {
            distance = float.PositiveInfinity;
            foreach (Collider collider in LiveColliders())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0)
                {
                    continue;
                }
                (Vector3 min, Vector3 max) = collider.Bounds;
                float enter = float.NegativeInfinity;
                float exit = float.PositiveInfinity;
                float[] o = { origin.x, origin.y, origin.z };
                float[] d = { direction.x, direction.y, direction.z };
                float[] lo = { min.x, min.y, min.z };
                float[] hi = { max.x, max.y, max.z };
                for (int axis = 0; axis < 3; axis++)
                {
                    if (Math.Abs(d[axis]) < 1e-8f)
                    {
                        if (o[axis] < lo[axis] || o[axis] > hi[axis])
                        {
                            exit = float.NegativeInfinity;
                        }
                        continue;
                    }
                    float t1 = (lo[axis] - o[axis]) / d[axis];
                    float t2 = (hi[axis] - o[axis]) / d[axis];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter <= exit && enter >= 0f && enter <= maxDistance && enter < distance)
                {
                    distance = enter;
                }
            }
            return !float.IsPositiveInfinity(distance);
        }

        private static List<Collider> LiveColliders()
        {
            List<Collider> colliders = new List<Collider>();
            foreach (GameObject gameObject in World.Objects)
            {
                colliders.AddRange(gameObject.components.OfType<Collider>().Where(c => c.IsLive));
            }
            return colliders;
        }

        /// <summary>
        /// Sends OnTriggerEnter to both objects when two boxes, one a trigger, start to overlap.
        /// </summary>
        internal static void DetectTriggers()
        {
            List<Collider> colliders = LiveColliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && Overlap(a.Bounds, b.Bounds))
                    {
                        now.Add((a, b));
                    }
                }
            }
            // Only OnTriggerEnter is sent here, once when a pair starts to overlap, whereas Unity
            // also sends OnTriggerStay while the pair overlaps and OnTriggerExit when it
            // separates.
            foreach ((Collider a, Collider b) in now.Where(pair => !Overlaps.Contains(pair)).ToList())
            {
                SendEnter(a, b);
                SendEnter(b, a);
            }
            Overlaps.Clear();
            Overlaps.UnionWith(now);
        }

        private static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b)
        {
            return a.min.x <= b.max.x && b.min.x <= a.max.x
                && a.min.y <= b.max.y && b.min.y <= a.max.y
                && a.min.z <= b.max.z && b.min.z <= a.max.z;
        }

        private static void SendEnter(Collider self, Collider other)
        {
            if (!self.IsLive || !other.IsLive)
            {
                return;
            }
            foreach (Behaviour behaviour in self.gameObject.components.OfType<Behaviour>().ToList())
            {
                World.Send(behaviour, "OnTriggerEnter", other);
            }
        }
    }
}
