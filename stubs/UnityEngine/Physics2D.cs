// Stand-in for the Unity engine (not the real UnityEngine): plain 2D physics on the fixed step.
// Bodies move under gravity and drag, are pushed out of solid colliders (each body collider is
// treated as the circle around it), lose the velocity into them, and send the collision and trigger
// messages. No joints, no continuous collision.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Runs a simple 2D fixed step. Non-kinematic bodies first integrate gravity, drag and effector
    /// pushes. Then they are pushed out of overlapping colliders and slowed over eight velocity
    /// passes. Last, messages come from comparing this step's touching pairs with the sets kept
    /// from the step before, and bodies that stay still fall asleep.
    /// </summary>
    public class PhysicsMaterial2D : Object
    {
        public float bounciness;
        public float friction = 0.4f;
    }

    /// <summary>
    /// Carries only the two colliders and the object, while Unity's Collision2D also gives contact
    /// points, relative velocity and the rigidbodies.
    /// </summary>
    public class Collision2D
    {
        public Collider2D collider, otherCollider;
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public class Rigidbody2D : Component
    {
        Vector2 v;
        internal bool sleeping;
        internal float stillTime;
        public float angularVelocity, mass = 1, drag, angularDrag = 0.05f, gravityScale = 1;
        public bool isKinematic;
        public Vector2 velocity { get { return v; } set { v = value; if (value.sqrMagnitude > 0) WakeUp(); } }
        /// <summary>The physics step's own change, which does not wake the body.</summary>
        internal Vector2 stepVelocity { set { v = value; } }
        public bool IsSleeping() { return sleeping; }
        public void Sleep() { sleeping = true; v = Vector2.zero; angularVelocity = 0; }
        public void WakeUp() { sleeping = false; stillTime = 0; }
        public void AddForce(Vector2 force) { velocity = v + force / Mathf.Max(mass, 1e-4f) * Time.fixedDeltaTime; }
        /// <summary>Turns it as a plain disc whose inertia is a tenth of its mass, in degrees per second.</summary>
        public void AddTorque(float torque) { angularVelocity += torque / Mathf.Max(mass * 0.1f, 1e-4f) * Time.fixedDeltaTime * 180 / Mathf.PI; WakeUp(); }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public PhysicsMaterial2D sharedMaterial;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent) { var r = t.gameObject.GetComponent<Rigidbody2D>(); if (r != null) return r; }
                return null;
            }
        }

        /// <summary>The shape's outline in world space; empty for a circle.</summary>
        internal abstract Vector2[][] WorldPaths();
        internal virtual float WorldRadius() { Bounds b = bounds; return Mathf.Max(b.extents.x, b.extents.y); }
        internal virtual Vector2 WorldCenter() { return bounds.center; }
        public virtual Bounds bounds { get { return Bounds.FromPoints(WorldPaths().SelectMany(p => p)); } }

        internal Vector2[] ToWorld(IEnumerable<Vector2> local) { return local.Select(p => (Vector2)transform.TransformPoint(p + offset)).ToArray(); }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2[][] WorldPaths() { return new Vector2[0][]; }
        internal override float WorldRadius() { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); }
        internal override Vector2 WorldCenter() { return transform.TransformPoint(offset); }
        public override Bounds bounds { get { float r = WorldRadius(); return new Bounds(WorldCenter(), new Vector3(2 * r, 2 * r, 0)); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2[][] WorldPaths()
        {
            float x = size.x / 2, y = size.y / 2;
            return new[] { ToWorld(new[] { new Vector2(-x, -y), new Vector2(x, -y), new Vector2(x, y), new Vector2(-x, y) }) };
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        List<Vector2[]> paths = new List<Vector2[]> { new Vector2[0] };
        public int pathCount { get { return paths.Count; } set { while (paths.Count < value) paths.Add(new Vector2[0]); while (paths.Count > value) paths.RemoveAt(paths.Count - 1); } }
        public Vector2[] GetPath(int i) { return (Vector2[])paths[i].Clone(); }
        public void SetPath(int i, Vector2[] p) { pathCount = Math.Max(pathCount, i + 1); paths[i] = (Vector2[])p.Clone(); }
        internal override Vector2[][] WorldPaths() { return paths.Select(p => ToWorld(p)).ToArray(); }
    }

    public class PointEffector2D : Behaviour
    {
        public float forceMagnitude;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        public static float velocityThreshold = 1f;
        static readonly HashSet<long> ignoredLayers = new HashSet<long>();
        static HashSet<Tuple<Collider2D, Collider2D>> contacts = new HashSet<Tuple<Collider2D, Collider2D>>();

        public static void IgnoreLayerCollision(int a, int b, bool ignore = true)
        {
            long key = Math.Min(a, b) * 64L + Math.Max(a, b);
            if (ignore) ignoredLayers.Add(key); else ignoredLayers.Remove(key);
        }
        public static bool GetIgnoreLayerCollision(int a, int b) { return ignoredLayers.Contains(Math.Min(a, b) * 64L + Math.Max(a, b)); }

        internal static void ResetSettings() { gravity = new Vector2(0, -9.81f); ignoredLayers.Clear(); contacts.Clear(); }

        static bool Live(Collider2D c) { return c.enabled && c.gameObject.activeInHierarchy; }

        internal static bool stepping;

        internal static void Step(float dt)
        {
            stepping = true;
            try { Simulate(dt); }
            finally { stepping = false; }
        }

        static void Simulate(float dt)
        {
            var all = PlayerLoop.All<Collider2D>().Where(Live).ToList();
            var bodies = PlayerLoop.All<Rigidbody2D>().Where(r => r.gameObject.activeInHierarchy).ToList();
            // Each collider's body and the active effectors, found once for the whole step.
            Dictionary<Collider2D, Rigidbody2D> owner = all.ToDictionary(c => c, c => c.attachedRigidbody);
            // Any enabled PointEffector2D on a trigger collider pushes here, measured from the
            // body's transform position, with no need for Unity's usedByEffector flag.
            var effectors = all.Where(c => c.isTrigger).Select(c => Tuple.Create(c, c.GetComponent<PointEffector2D>())).Where(e => e.Item2 != null && e.Item2.enabled).ToList();
            var now = new HashSet<Tuple<Collider2D, Collider2D>>();
            var triggerPairs = new HashSet<Tuple<Collider2D, Collider2D>>();
            var touching = new List<Tuple<Rigidbody2D, Collider2D, Vector2, Collider2D>>();
            var edges = new List<Vector2>();

            foreach (Rigidbody2D body in bodies)
            {
                // Kinematic bodies are skipped entirely, so they never move by their velocity,
                // whereas Unity moves them by it.
                if (body.isKinematic) continue;
                Vector2 push = Vector2.zero;
                foreach (var e in effectors)
                {
                    if (owner[e.Item1] == body) continue;
                    Vector2 d = (Vector2)body.transform.position - e.Item1.WorldCenter();
                    if (d.magnitude <= e.Item1.WorldRadius()) push += d.normalized * e.Item2.forceMagnitude / Mathf.Max(body.mass, 1e-4f) * dt;
                }
                // A force wakes the body, as in the engine.
                if (push != Vector2.zero) body.WakeUp();
                if (body.sleeping) continue;
                Vector2 v = body.velocity + gravity * body.gravityScale * dt;
                body.stepVelocity = v * (1f / (1f + body.drag * dt)) + push;
                body.angularVelocity *= 1f / (1f + body.angularDrag * dt);
                body.transform.position += (Vector3)(body.velocity * dt);
                body.transform.rotation = body.transform.rotation * Quaternion.Euler(0, 0, body.angularVelocity * dt);
            }

            foreach (Rigidbody2D body in bodies)
            {
                foreach (Collider2D mine in all.Where(c => owner[c] == body))
                {
                    foreach (Collider2D other in all)
                    {
                        if (other == mine || owner[other] == body) continue;
                        if (GetIgnoreLayerCollision(mine.gameObject.layer, other.gameObject.layer)) continue;
                        Vector2 normal; float depth;
                        edges.Clear();
                        if (!Overlap(mine, other, out normal, out depth, edges)) continue;
                        var pair = Tuple.Create(mine, other);
                        if (mine.isTrigger || other.isTrigger) { if (depth > 0) triggerPairs.Add(pair); continue; }
                        if (now.Contains(Tuple.Create(other, mine))) continue;
                        now.Add(pair);
                        Resolve(body, other, normal, Mathf.Max(depth, 0), mine);
                        touching.Add(Tuple.Create(body, other, normal, mine));
                        // Each other edge it touches, as in a dip, stops the velocity into it too.
                        foreach (Vector2 edge in edges) touching.Add(Tuple.Create(body, other, edge, mine));
                    }
                }
            }
            // Seven more passes over the contacts' velocities (eight with the first, the engine's
            // default; the other edges join from the second), so that bodies resting on each other
            // or in a dip come to rest.
            for (int i = 0; i < 7; i++)
                foreach (var t in touching) Resolve(t.Item1, t.Item2, t.Item3, 0, t.Item4);

            stepping = false;
            Report(contacts, now, "OnCollisionEnter2D", "OnCollisionStay2D", "OnCollisionExit2D", true);
            contacts = now;
            Report(triggers, triggerPairs, "OnTriggerEnter2D", "OnTriggerStay2D", "OnTriggerExit2D", false);
            triggers = triggerPairs;

            foreach (Rigidbody2D body in bodies)
            {
                if (body.sleeping || body.isKinematic) continue;
                // A body sleeps after half a second below 0.05 units per second and 5 degrees per
                // second, tolerances higher than Unity's defaults.
                if (body.velocity.magnitude < 0.05f && Mathf.Abs(body.angularVelocity) < 5f) body.stillTime += dt; else body.stillTime = 0;
                if (body.stillTime >= 0.5f) body.Sleep();
            }
        }

        static HashSet<Tuple<Collider2D, Collider2D>> triggers = new HashSet<Tuple<Collider2D, Collider2D>>();

        static void Report(HashSet<Tuple<Collider2D, Collider2D>> before, HashSet<Tuple<Collider2D, Collider2D>> after, string enter, string stay, string exit, bool collision)
        {
            foreach (var p in after) Tell(p, before.Contains(p) ? stay : enter, collision);
            foreach (var p in before) if (!after.Contains(p) && p.Item1 && p.Item2) Tell(p, exit, collision);
        }

        static void Tell(Tuple<Collider2D, Collider2D> p, string message, bool collision)
        {
            Collider2D a = p.Item1, b = p.Item2;
            object toA = collision ? (object)new Collision2D { collider = b, otherCollider = a } : b;
            object toB = collision ? (object)new Collision2D { collider = a, otherCollider = b } : a;
            foreach (GameObject g in Targets(a)) PlayerLoop.SendToObject(g, message, toA);
            foreach (GameObject g in Targets(b)) PlayerLoop.SendToObject(g, message, toB);
        }

        static IEnumerable<GameObject> Targets(Collider2D c)
        {
            yield return c.gameObject;
            Rigidbody2D r = c.attachedRigidbody;
            if (r != null && r.gameObject != c.gameObject) yield return r.gameObject;
        }

        /// <summary>
        /// Overlap of a body collider, as a circle, with another collider; normal points out of the
        /// other. The normals of all the outline's edges within reach go to edges.
        /// </summary>
        static bool Overlap(Collider2D mine, Collider2D other, out Vector2 normal, out float depth, List<Vector2> edges)
        {
            Vector2 c = mine.WorldCenter();
            float r = mine.WorldRadius();
            normal = Vector2.up; depth = 0;
            Vector2[][] paths = other.WorldPaths();
            if (paths.Length == 0)
            {
                Vector2 d = c - other.WorldCenter();
                float dist = d.magnitude, sum = r + other.WorldRadius();
                if (dist > sum + 0.01f) return false;
                normal = dist > 1e-5f ? d / dist : Vector2.up;
                depth = sum - dist;
                return true;
            }
            float best = float.MaxValue; Vector2 closest = c; bool inside = false;
            foreach (Vector2[] path in paths)
            {
                if (path.Length < 2) continue;
                if (Inside(c, path)) inside = !inside;
                for (int i = 0; i < path.Length; i++)
                {
                    Vector2 p = ClosestOnSegment(c, path[i], path[(i + 1) % path.Length]);
                    float d = (p - c).sqrMagnitude;
                    if (d < best) { best = d; closest = p; }
                    if (d > 1e-10f && d <= (r + 0.01f) * (r + 0.01f)) edges.Add((c - p) / Mathf.Sqrt(d));
                }
            }
            if (best == float.MaxValue) return false;
            float distance = Mathf.Sqrt(best);
            if (inside) edges.Clear();
            if (!inside && distance > r + 0.01f) return false;
            Vector2 dir = distance > 1e-5f ? (c - closest) / distance : Vector2.up;
            normal = inside ? -dir : dir;
            depth = inside ? r + distance : r - distance;
            return true;
        }

        static bool Inside(Vector2 p, Vector2[] poly)
        {
            bool result = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
                if ((poly[i].y > p.y) != (poly[j].y > p.y) && p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
                    result = !result;
            return result;
        }

        static Vector2 ClosestOnSegment(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float len = ab.sqrMagnitude;
            float t = len > 0 ? Mathf.Clamp01(Vector2.Dot(p - a, ab) / len) : 0;
            return a + ab * t;
        }

        static void Resolve(Rigidbody2D body, Collider2D other, Vector2 n, float depth, Collider2D mine)
        {
            Rigidbody2D otherBody = other.attachedRigidbody;
            bool shared = otherBody != null && !otherBody.isKinematic;
            float share = shared ? otherBody.mass / (body.mass + otherBody.mass) : 1;
            body.transform.position += (Vector3)(n * depth * share);
            if (shared) otherBody.transform.position -= (Vector3)(n * depth * (1 - share));

            Vector2 rel = body.velocity - (shared ? otherBody.velocity : Vector2.zero);
            float vn = Vector2.Dot(rel, n);
            if (vn >= 0) return;
            PhysicsMaterial2D ma = mine.sharedMaterial, mb = other.sharedMaterial;
            float bounce = Mathf.Max(ma != null ? ma.bounciness : 0, mb != null ? mb.bounciness : 0);
            if (-vn < velocityThreshold) bounce = 0;
            float friction = Mathf.Sqrt((ma != null ? ma.friction : 0.4f) * (mb != null ? mb.friction : 0.4f));
            Vector2 tangent = rel - n * vn;
            float slow = Mathf.Min(tangent.magnitude, friction * -vn);
            Vector2 change = -n * vn * (1 + bounce) - tangent.normalized * slow;
            // A sleeping body that is touched wakes, as in the engine; one that is awake keeps its
            // time at rest, so that bodies resting on each other can fall asleep.
            if (body.sleeping) body.WakeUp();
            body.stepVelocity = body.velocity + change * share;
            if (shared && otherBody.sleeping) otherBody.WakeUp();
            if (shared) otherBody.stepVelocity = otherBody.velocity - change * (1 - share);
            float radius = mine.WorldRadius();
            // The spin is set straight to rolling without slipping along the contact, rather than
            // built up from friction torque as in Unity.
            if (radius > 0) body.angularVelocity = Vector2.Dot(body.velocity, new Vector2(-n.y, n.x)) / radius * 180 / Mathf.PI;
        }
    }
}
