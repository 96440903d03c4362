// Stand-in for the Unity engine (not the real thing): 2D physics queries and trigger contacts over box colliders
// (axis-aligned: world position and scale, rotation ignored). No bodies are simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    public sealed class Rigidbody2D : Component
    {
        [SerializeField] RigidbodyType2D m_BodyType = RigidbodyType2D.Dynamic;
        public RigidbodyType2D bodyType { get => m_BodyType; set => m_BodyType = value; }
    }

    public class Collider2D : Behaviour
    {
        [SerializeField] bool m_IsTrigger;
        [SerializeField] Vector2 m_Offset;
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        public Vector2 offset { get => m_Offset; set => m_Offset = value; }
        /// <summary>
        /// This base version gives a zero-size box at the transform's position, unlike Unity, which
        /// works out real bounds for each collider shape.
        /// </summary>
        internal virtual void WorldBox(out Vector2 min, out Vector2 max) { min = max = (Vector2)transform.position; }
        public Bounds bounds
        {
            get
            {
                WorldBox(out var min, out var max);
                var c = (min + max) * 0.5f;
                return new Bounds(new Vector3(c.x, c.y, transform.position.z), (Vector3)(max - min));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = Vector2.one;
        public Vector2 size { get => m_Size; set => m_Size = value; }
        internal override void WorldBox(out Vector2 min, out Vector2 max)
        {
            Vector3 s = transform.lossyScale;
            Vector2 c = (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            Vector2 e = new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) * 0.5f;
            min = c - e; max = c + e;
        }
    }

    public struct RaycastHit2D
    {
        Vector2 m_Point; float m_Distance; Collider2D m_Collider;
        internal RaycastHit2D(Collider2D collider, Vector2 point, float distance) { m_Collider = collider; m_Point = point; m_Distance = distance; }
        public Collider2D collider => m_Collider;
        public Transform transform => m_Collider != null ? m_Collider.transform : null;
        public Vector2 point { get => m_Point; set => m_Point = value; }
        public float distance { get => m_Distance; set => m_Distance = value; }
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;
        // Unity's "Queries Start In Colliders" setting: when false, a raycast misses the colliders its origin is inside.
        public static bool queriesStartInColliders = true;

        static HashSet<(int, int)> s_Overlapping = new HashSet<(int, int)>();

        /// <summary>
        /// Only BoxCollider2D components are gathered, so queries and triggers never see other
        /// collider shapes, unlike Unity, where every enabled Collider2D takes part.
        /// </summary>
        static List<BoxCollider2D> Colliders(int layerMask)
        {
            var list = new List<BoxCollider2D>();
            foreach (var go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (var c in go.GetComponents<BoxCollider2D>())
                    if (c != null && c.enabled) list.Add(c);
            }
            return list;
        }

        public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit2D>();
            Vector3 o = ray.origin, d = ray.direction;
            if (d.z == 0f) return hits.ToArray();
            foreach (var c in Colliders(layerMask))
            {
                float t = (c.transform.position.z - o.z) / d.z;
                if (t < 0f || t > distance) continue;
                Vector3 p = ray.GetPoint(t);
                c.WorldBox(out var min, out var max);
                if (p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y) hits.Add(new RaycastHit2D(c, p, t));
            }
            var sorted = new List<RaycastHit2D>(hits.Count);
            foreach (var h in hits) { int i = sorted.Count; while (i > 0 && sorted[i - 1].distance > h.distance) i--; sorted.Insert(i, h); }
            return sorted.ToArray();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var best = new RaycastHit2D();
            Vector2 d = direction.normalized;
            if (d == Vector2.zero) return best;
            float bestT = float.PositiveInfinity;
            foreach (var c in Colliders(layerMask))
            {
                c.WorldBox(out var min, out var max);
                if (!queriesStartInColliders && origin.x >= min.x && origin.x <= max.x && origin.y >= min.y && origin.y <= max.y) continue;
                if (!Slab(origin.x, d.x, min.x, max.x, out float n0, out float f0) || !Slab(origin.y, d.y, min.y, max.y, out float n1, out float f1)) continue;
                float tNear = Math.Max(Math.Max(n0, n1), 0f), tFar = Math.Min(f0, f1);
                if (tNear > tFar || tNear > distance || tNear >= bestT) continue;
                bestT = tNear; best = new RaycastHit2D(c, origin + d * tNear, tNear);
            }
            return best;
        }

        static bool Slab(float o, float d, float min, float max, out float tNear, out float tFar)
        {
            if (Math.Abs(d) < 1e-9f) { tNear = float.NegativeInfinity; tFar = float.PositiveInfinity; return o >= min && o <= max; }
            float a = (min - o) / d, b = (max - o) / d;
            tNear = Math.Min(a, b); tFar = Math.Max(a, b); return true;
        }

        // Once a frame: OnTriggerEnter2D(other) to both objects when two colliders, at least one a trigger, start to overlap.
        internal static void Step()
        {
            // No Rigidbody2D is needed on either object, and only the enter message is ever sent,
            // unlike Unity, which needs a Rigidbody2D on at least one side and also sends
            // OnTriggerStay2D and OnTriggerExit2D.
            var cols = Colliders(AllLayers);
            var boxes = new (Vector2 min, Vector2 max)[cols.Count];
            for (int i = 0; i < cols.Count; i++) { cols[i].WorldBox(out var mn, out var mx); boxes[i] = (mn, mx); }
            var now = new HashSet<(int, int)>();
            var enters = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (a.gameObject == b.gameObject) continue;
                    var (amin, amax) = boxes[i]; var (bmin, bmax) = boxes[j];
                    if (amin.x > bmax.x || bmin.x > amax.x || amin.y > bmax.y || bmin.y > amax.y) continue;
                    int ia = a.GetInstanceID(), ib = b.GetInstanceID();
                    var key = ia < ib ? (ia, ib) : (ib, ia);
                    now.Add(key);
                    if (!s_Overlapping.Contains(key)) enters.Add((a, b));
                }
            s_Overlapping = now;
            foreach (var (a, b) in enters)
            {
                if (a != null && b != null) Engine.SendMessage(a.gameObject, "OnTriggerEnter2D", b);
                if (a != null && b != null) Engine.SendMessage(b.gameObject, "OnTriggerEnter2D", a);
            }
        }

        internal static void ResetAll() { s_Overlapping = new HashSet<(int, int)>(); queriesStartInColliders = true; }
    }
}
