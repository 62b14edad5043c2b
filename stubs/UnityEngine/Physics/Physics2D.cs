// Stand-in for UnityEngine (Unity engine): 2D physics: layers, colliders with real geometry, per-frame trigger/collision messages, queries and casts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] s_Names = new string[32];
        static LayerMask() { s_Names[0] = "Default"; s_Names[1] = "TransparentFX"; s_Names[2] = "Ignore Raycast"; s_Names[4] = "Water"; s_Names[5] = "UI"; s_Names[8] = "Path"; s_Names[9] = "Enemies"; s_Names[10] = "Pickups"; s_Names[11] = "Sensors"; }
        int m_Mask;
        public int value { get { return m_Mask; } set { m_Mask = value; } }
        public static implicit operator int(LayerMask m) { return m.m_Mask; }
        public static implicit operator LayerMask(int i) { return new LayerMask { m_Mask = i }; }
        public static int NameToLayer(string name) { return Array.IndexOf(s_Names, name); }
        internal static int Ensure(string name) { int l = NameToLayer(name); if (l < 0) { l = Array.IndexOf(s_Names, null, 8); if (l >= 0) s_Names[l] = name; } return Math.Max(l, 0); }
        public static int GetMask(params string[] names) { int m = 0; foreach (string n in names) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; } return m; }
    }

    public class Rigidbody2D : Component
    {
        /// <summary>
        /// In this stub velocity is only a stored value, and Step never moves a body by it or
        /// applies gravity, whereas Unity's physics step moves a dynamic Rigidbody2D by its
        /// velocity.
        /// </summary>
        public Vector2 velocity;
        public bool isKinematic;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 centroid { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public float fraction { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public static implicit operator bool(RaycastHit2D h) { return h.collider != null; }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        // The world shape: a core (a point, a polyline, or a closed filled polygon) grown by a radius.
        internal readonly List<Vector2> m_Core = new List<Vector2>();
        internal bool m_Closed;
        internal float m_Radius;
        internal Rect m_Box;
        internal abstract void BuildCore();
        internal void Build()
        {
            m_Core.Clear(); m_Closed = false; m_Radius = 0;
            BuildCore();
            Vector2 mn = m_Core[0], mx = m_Core[0];
            foreach (Vector2 p in m_Core) { mn = Vector2.Min(mn, p); mx = Vector2.Max(mx, p); }
            m_Box = Rect.MinMaxRect(mn.x - m_Radius, mn.y - m_Radius, mx.x + m_Radius, mx.y + m_Radius);
        }
        internal Vector2 World(Vector2 local) { return transform.TransformPoint(local + offset); }

        public Bounds bounds
        {
            get { Build(); return new Bounds(new Vector3(m_Box.center.x, m_Box.center.y, transform.position.z), new Vector3(m_Box.width, m_Box.height, 0)); }
        }

        internal override void OnSceneEnter() { Physics2D.s_Colliders.Add(this); }
        internal override void OnSceneLeave() { Physics2D.s_Colliders.Remove(this); }
        internal bool Live { get { return !m_Destroyed && m_Enabled && gameObject.activeInHierarchy; } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override void BuildCore()
        {
            Vector3 s = transform.lossyScale;
            m_Core.Add(World(Vector2.zero));
            m_Radius = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public float edgeRadius;
        internal override void BuildCore()
        {
            Vector2 h = size * 0.5f;
            m_Core.Add(World(new Vector2(-h.x, -h.y))); m_Core.Add(World(new Vector2(-h.x, h.y))); m_Core.Add(World(new Vector2(h.x, h.y))); m_Core.Add(World(new Vector2(h.x, -h.y)));
            m_Closed = true;
            m_Radius = edgeRadius;
        }
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
        public float edgeRadius;
        internal override void BuildCore()
        {
            foreach (Vector2 p in points) m_Core.Add(World(p));
            if (m_Core.Count == 0) m_Core.Add(World(Vector2.zero));
            m_Radius = edgeRadius;
        }
    }

    static class Geometry
    {
        static float Cross(Vector2 a, Vector2 b) { return a.x * b.y - a.y * b.x; }

        internal static Vector2 Closest(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float l = ab.sqrMagnitude;
            return l < 1e-12f ? a : a + ab * Mathf.Clamp01(Vector2.Dot(p - a, ab) / l);
        }

        static bool Intersect(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
        {
            float d1 = Cross(b - a, c - a), d2 = Cross(b - a, d - a), d3 = Cross(d - c, a - c), d4 = Cross(d - c, b - c);
            return (d1 > 0) != (d2 > 0) && (d3 > 0) != (d4 > 0) && d1 != 0 && d2 != 0 && d3 != 0 && d4 != 0;
        }

        static float SegDist(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
        {
            if (Intersect(a, b, c, d)) return 0;
            return Math.Min(Math.Min((Closest(a, c, d) - a).magnitude, (Closest(b, c, d) - b).magnitude), Math.Min((Closest(c, a, b) - c).magnitude, (Closest(d, a, b) - d).magnitude));
        }

        static bool Inside(Vector2 p, List<Vector2> poly)
        {
            bool inside = false;
            for (int i = 0, j = poly.Count - 1; i < poly.Count; j = i++)
                if ((poly[i].y > p.y) != (poly[j].y > p.y) && p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x) inside = !inside;
            return inside;
        }

        internal static int Segments(Collider2D c) { return c.m_Core.Count == 1 ? 1 : c.m_Closed ? c.m_Core.Count : c.m_Core.Count - 1; }
        internal static Vector2 A(Collider2D c, int i) { return c.m_Core[i]; }
        internal static Vector2 B(Collider2D c, int i) { return c.m_Core[(i + 1) % c.m_Core.Count]; }

        // Distance between the cores of two shapes (0 where they cross or one holds the other).
        internal static float Distance(Collider2D x, Collider2D y)
        {
            if (x.m_Closed && y.m_Core.Any(p => Inside(p, x.m_Core)) || y.m_Closed && x.m_Core.Any(p => Inside(p, y.m_Core))) return 0;
            float best = float.MaxValue;
            for (int i = 0; i < Segments(x); i++)
                for (int j = 0; j < Segments(y); j++) best = Math.Min(best, SegDist(A(x, i), B(x, i), A(y, j), B(y, j)));
            return best;
        }

        internal static Vector2 ClosestPoint(Vector2 p, Collider2D c)
        {
            if (c.m_Closed && Inside(p, c.m_Core)) return p;
            Vector2 best = c.m_Core[0];
            for (int i = 0; i < Segments(c); i++) { Vector2 q = Closest(p, A(c, i), B(c, i)); if ((q - p).sqrMagnitude < (best - p).sqrMagnitude) best = q; }
            return best;
        }
        internal static float Distance(Vector2 p, Collider2D c) { return (ClosestPoint(p, c) - p).magnitude; }

        static float RayCircle(Vector2 o, Vector2 d, Vector2 c, float r)
        {
            Vector2 m = o - c;
            float b = Vector2.Dot(m, d), q = Vector2.Dot(m, m) - r * r;
            if (q > 0 && b > 0) return float.MaxValue;
            float disc = b * b - q;
            return disc < 0 ? float.MaxValue : Math.Max(0, -b - (float)Math.Sqrt(disc));
        }

        // First distance along the unit ray o+t*d at which a disc of radius r touches the shape.
        internal static float Cast(Vector2 o, Vector2 d, float r, Collider2D c)
        {
            float rr = r + c.m_Radius;
            if (Distance(o, c) <= rr) return 0;
            float best = float.MaxValue;
            for (int i = 0; i < Segments(c); i++)
            {
                Vector2 a = A(c, i), b = B(c, i);
                best = Math.Min(best, Math.Min(RayCircle(o, d, a, rr), RayCircle(o, d, b, rr)));
                Vector2 ab = b - a;
                float l = ab.magnitude;
                if (l < 1e-6f) continue;
                Vector2 n = new Vector2(-ab.y, ab.x) / l;
                float den = Vector2.Dot(d, n);
                if (Math.Abs(den) < 1e-9f) continue;
                for (int s = -1; s <= 1; s += 2)
                {
                    float t = Vector2.Dot(a + n * (s * rr) - o, n) / den;
                    if (t < 0) continue;
                    float u = Vector2.Dot(o + d * t - a, ab) / (l * l);
                    if (u >= 0 && u <= 1) best = Math.Min(best, t);
                }
            }
            return best;
        }
    }

    public static class Physics2D
    {
        internal static readonly List<Collider2D> s_Colliders = new List<Collider2D>();
        static Dictionary<long, Collider2D[]> s_Contacts = new Dictionary<long, Collider2D[]>();
        // The layer collision matrix: bit b of s_Ignore[a] set = layers a and b never touch.
        static readonly int[] s_Ignore = new int[32];
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) { s_Ignore[layer1] |= 1 << layer2; s_Ignore[layer2] |= 1 << layer1; }
            else { s_Ignore[layer1] &= ~(1 << layer2); s_Ignore[layer2] &= ~(1 << layer1); }
        }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return (s_Ignore[layer1] & 1 << layer2) != 0; }
        public const int DefaultRaycastLayers = -5, AllLayers = -1;

        static List<Collider2D> Live(int layerMask, float minDepth, float maxDepth)
        {
            var r = new List<Collider2D>();
            foreach (Collider2D c in s_Colliders)
            {
                if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float z = c.transform.position.z;
                if (z < minDepth || z > maxDepth) continue;
                c.Build();
                r.Add(c);
            }
            return r;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            return Live(layerMask, minDepth, maxDepth).Where(c => Geometry.Distance(point, c) <= radius + c.m_Radius).ToArray();
        }
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            return OverlapCircleAll(point, 0, layerMask, minDepth, maxDepth);
        }
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            return OverlapPointAll(point, layerMask, minDepth, maxDepth).FirstOrDefault();
        }

        static RaycastHit2D[] CastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
        {
            Vector2 d = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Live(layerMask, minDepth, maxDepth))
            {
                float t = Geometry.Cast(origin, d, radius, c);
                if (t > distance) continue;
                Vector2 centre = origin + d * t, q = Geometry.ClosestPoint(centre, c), n = (centre - q).normalized;
                if (n == Vector2.zero) n = -d;
                hits.Add(new RaycastHit2D { collider = c, centroid = centre, point = q + n * c.m_Radius, normal = n, distance = t, fraction = distance > 0 && !float.IsInfinity(distance) ? t / distance : 0 });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
        static int Fill(RaycastHit2D[] all, RaycastHit2D[] results) { int n = Math.Min(all.Length, results.Length); Array.Copy(all, results, n); return n; }

        public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            return Fill(CastAll(origin, 0, direction, distance, layerMask, minDepth, maxDepth), results);
        }
        public static int CircleCastNonAlloc(Vector2 origin, float radius, Vector2 direction, RaycastHit2D[] results, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            return Fill(CastAll(origin, radius, direction, distance, layerMask, minDepth, maxDepth), results);
        }

        // A 3D ray meets each collider where it crosses the collider's z plane.
        public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Live(layerMask, float.NegativeInfinity, float.PositiveInfinity))
            {
                float dz = ray.direction.z, t = Math.Abs(dz) < 1e-9f ? (ray.origin.z == c.transform.position.z ? 0 : -1) : (c.transform.position.z - ray.origin.z) / dz;
                if (t < 0 || t > distance) continue;
                Vector2 p = ray.GetPoint(t);
                if (Geometry.Distance(p, c) <= c.m_Radius) hits.Add(new RaycastHit2D { collider = c, point = p, centroid = p, normal = -(Vector2)ray.direction, distance = t });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static RaycastHit2D GetRayIntersection(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return GetRayIntersectionAll(ray, distance, layerMask).FirstOrDefault();
        }

        // Colliders of one body (one object, or a parent and child under the same rigidbody or none) never touch.
        static bool SameBody(Collider2D a, Collider2D b)
        {
            if (a.gameObject == b.gameObject) return true;
            Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
            if (ra != null) return ra == rb;
            return rb == null && (a.transform.IsChildOf(b.transform) || b.transform.IsChildOf(a.transform));
        }

        static void Tell(Collider2D self, Collider2D other, string what, bool trigger)
        {
            if (!self || !self.gameObject) return;
            object arg = trigger ? (object)other : new Collision2D { collider = other };
            string msg = (trigger ? "OnTrigger" : "OnCollision") + what + "2D";
            foreach (GameObject g in Bodies(self)) g.Send(msg, arg);
        }

        // The collider's object and, if another, its rigidbody's: both hear its contacts.
        static IEnumerable<GameObject> Bodies(Collider2D c)
        {
            Rigidbody2D rb = c.attachedRigidbody;
            yield return c.gameObject;
            if (rb != null && rb.gameObject != c.gameObject) yield return rb.gameObject;
        }

        static readonly string[] s_Contact = { "OnTriggerEnter2D", "OnTriggerExit2D", "OnCollisionEnter2D", "OnCollisionExit2D" };
        // Whether a script on the collider's object (or its rigidbody's) takes contact messages; pairs nobody hears are skipped.
        static readonly Dictionary<Type, bool> s_Hears = new Dictionary<Type, bool>();
        static bool Listens(Collider2D c)
        {
            foreach (GameObject g in Bodies(c))
                foreach (Component m in g.m_Components)
                {
                    if (!(m is MonoBehaviour)) continue;
                    Type t = m.GetType();
                    bool h;
                    if (!s_Hears.TryGetValue(t, out h)) s_Hears[t] = h = s_Contact.Any(n => EngineMessages.Lookup(t, n, 1) != null);
                    if (h) return true;
                }
            return false;
        }

        // Once per frame: compares which live colliders overlap now with the last frame and raises Enter and Exit on both sides (no script takes Stay).
        internal static void Step()
        {
            var live = s_Colliders.Where(c => c.Live).ToList();
            foreach (Collider2D c in live) c.Build();
            var ears = new HashSet<Collider2D>(live.Where(Listens));
            var now = new Dictionary<long, Collider2D[]>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    // Pairs are tested here whether or not either side has a Rigidbody2D, so two
                    // static colliders still raise Enter and Exit, whereas in Unity a pair makes
                    // contact only when at least one collider has a Rigidbody2D.
                    if (!ears.Contains(a) && !ears.Contains(b) || GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) continue;
                    Rect x = a.m_Box, y = b.m_Box;
                    if (x.xMin > y.xMax || y.xMin > x.xMax || x.yMin > y.yMax || y.yMin > x.yMax || SameBody(a, b)) continue;
                    if (Geometry.Distance(a, b) > a.m_Radius + b.m_Radius) continue;
                    if (a.GetInstanceID() > b.GetInstanceID()) { Collider2D t = a; a = b; b = t; }
                    now[((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID()] = new[] { a, b };
                }
            var old = s_Contacts;
            s_Contacts = now;
            foreach (KeyValuePair<long, Collider2D[]> p in old)
                if (!now.ContainsKey(p.Key)) Pair(p.Value, "Exit");
            foreach (KeyValuePair<long, Collider2D[]> p in now)
                if (!old.ContainsKey(p.Key)) Pair(p.Value, "Enter");
        }

        static void Pair(Collider2D[] p, string what)
        {
            bool trigger = p[0].isTrigger || p[1].isTrigger;
            Tell(p[0], p[1], what, trigger);
            Tell(p[1], p[0], what, trigger);
        }

        internal static void Reset() { s_Colliders.Clear(); s_Contacts.Clear(); Array.Clear(s_Ignore, 0, 32); }
        // A collider that leaves the simulation (disabled or deactivated) starts anew: it enters again when it comes back.
        internal static void Forget(Collider2D c)
        {
            foreach (long key in s_Contacts.Where(p => p.Value[0] == c || p.Value[1] == c).Select(p => p.Key).ToList()) s_Contacts.Remove(key);
        }
    }

    public class Collider : Component { }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    // No 3D colliders exist here: a 3D ray meets nothing.
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -5) { hitInfo = default(RaycastHit); return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -5) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask); }
    }
}
