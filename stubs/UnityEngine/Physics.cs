// Stand-in for the Unity engine (UnityEngine): plain box physics. A collider's box is its
// transform's position and scale; bodies fall by gravity and forces, land on colliders that have
// no Rigidbody2D, and send OnCollisionEnter2D (OnTriggerEnter2D with a trigger) when two boxes
// start to touch.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal bool Active { get { return !destroyed && gameObject.activeInHierarchy; } }

        internal void Box(out Vector3 min, out Vector3 max)
        {
            // The box ignores rotation and takes the scale as its size, while Unity's box
            // colliders also have their own size and offset.
            Vector3 p = transform.position, s = transform.lossyScale;
            Vector3 h = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f;
            min = p - h;
            max = p + h;
        }

        // Slab test of the segment origin + t * direction, t in [0, length]; returns t or -1.
        internal float Cast(Vector3 origin, Vector3 direction, float length, bool flat)
        {
            Vector3 min, max;
            Box(out min, out max);
            float near = 0, far = length;
            for (int axis = 0; axis < (flat ? 2 : 3); axis++)
            {
                float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
                float d = axis == 0 ? direction.x : axis == 1 ? direction.y : direction.z;
                float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
                float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
                if (d == 0)
                {
                    if (o < lo || o > hi) return -1;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return -1;
            }
            return near;
        }
    }

    public class BoxCollider : Collider { }

    public class Collider2D : Collider
    {
        /// <summary>How much of its speed a body keeps when it lands (its physics material's).</summary>
        public float bounciness;
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D { }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public float drag;
        public float gravityScale = 1;
        public bool isKinematic;
        public float angularVelocity;
        private Vector2 force;
        private float torque;

        public void AddForce(Vector2 f) { force = force + f; }

        public void AddTorque(float t) { torque += t; }

        internal void Integrate(float dt)
        {
            // A kinematic body stays put here, while in Unity a kinematic Rigidbody2D still moves
            // by its velocity.
            if (isKinematic) return;
            velocity = (velocity + (Physics2D.gravity * gravityScale + force * (1 / mass)) * dt) * (1 / (1 + drag * dt));
            // Angular velocity grows but never turns the transform, and torque is divided by mass
            // rather than by Unity's rotational inertia.
            angularVelocity += torque / mass * dt;
            force = Vector2.zero;
            torque = 0;
            transform.position = transform.position + (Vector3)(velocity * dt);
        }
    }

    public class Collision2D
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit) { return (object)hit.collider != null; }
    }

    public static class Physics
    {
        /// <summary>The nearest active BoxCollider that the ray meets.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = new RaycastHit { distance = float.PositiveInfinity };
            foreach (GameObject go in EngineLoop.objects.ToArray())
            {
                var box = go.GetComponent<BoxCollider>();
                if ((object)box == null || !box.Active) continue;
                float t = box.Cast(ray.origin, ray.direction, maxDistance, false);
                if (t >= 0 && t < hit.distance) hit = new RaycastHit { collider = box, distance = t };
            }
            return (object)hit.collider != null;
        }
    }

    public static class LayerMask
    {
        public static int NameToLayer(string name)
        {
            // Only these two names are known, each with a fixed number, and any other name gives
            // -1. Unity reads layer names from the project's settings.
            return name == "Default" ? 0 : name == "Ground" ? 8 : -1;
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        private const float Contact = 0.01f;
        private static HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            var hit = new RaycastHit2D();
            float nearest = 2;
            foreach (Collider2D c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t = c.Cast(start, (Vector3)end - start, 1, true);
                if (t >= 0 && t < nearest) { nearest = t; hit.collider = c; }
            }
            return hit;
        }

        private static Collider2D[] Colliders()
        {
            return EngineLoop.objects.ToArray().Select(o => o.GetComponent<Collider2D>()).Where(c => (object)c != null && c.Active).ToArray();
        }

        internal static void Step(float dt)
        {
            Collider2D[] colliders = Colliders();
            foreach (GameObject go in EngineLoop.objects.ToArray())
            {
                var body = go.GetComponent<Rigidbody2D>();
                if ((object)body == null || body.destroyed || !go.activeInHierarchy) continue;
                float bottom = Bottom(go.transform);
                body.Integrate(dt);
                var own = go.GetComponent<Collider2D>();
                if ((object)own == null || body.velocity.y > 0) continue;
                foreach (Collider2D ground in colliders)
                {
                    // Bodies land only on colliders without a Rigidbody2D, so two bodies pass
                    // through each other, which Unity would push apart.
                    if (ground == own || ground.isTrigger || own.isTrigger || ground.GetComponent<Rigidbody2D>() != null || !Touch(own, ground, 0)) continue;
                    Vector3 min, max;
                    ground.Box(out min, out max);
                    if (bottom < max.y - Contact) continue;
                    Vector3 p = go.transform.position;
                    go.transform.position = new Vector3(p.x, max.y + p.y - Bottom(go.transform), p.z);
                    body.velocity = new Vector2(body.velocity.x, -body.velocity.y * own.bounciness);
                }
            }
            var now = new HashSet<Tuple<Collider2D, Collider2D>>();
            var entered = new List<Tuple<Collider2D, Collider2D>>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null) continue;
                    if (!Touch(a, b, Contact)) continue;
                    var pair = Tuple.Create(a, b);
                    now.Add(pair);
                    if (!touching.Contains(pair)) entered.Add(pair);
                }
            touching = now;
            // Only the enter messages are sent. There are no Stay or Exit messages as there are in
            // Unity.
            foreach (var pair in entered)
            {
                if (pair.Item1.isTrigger || pair.Item2.isTrigger)
                {
                    pair.Item1.gameObject.Send("OnTriggerEnter2D", pair.Item2, true);
                    pair.Item2.gameObject.Send("OnTriggerEnter2D", pair.Item1, true);
                    continue;
                }
                pair.Item1.gameObject.Send("OnCollisionEnter2D", new Collision2D { gameObject = pair.Item2.gameObject }, true);
                pair.Item2.gameObject.Send("OnCollisionEnter2D", new Collision2D { gameObject = pair.Item1.gameObject }, true);
            }
        }

        private static float Bottom(Transform t)
        {
            return t.position.y - Math.Abs(t.lossyScale.y) / 2;
        }

        private static bool Touch(Collider a, Collider b, float gap)
        {
            Vector3 amin, amax, bmin, bmax;
            a.Box(out amin, out amax);
            b.Box(out bmin, out bmax);
            return amin.x <= bmax.x + gap && bmin.x <= amax.x + gap && amin.y <= bmax.y + gap && bmin.y <= amax.y + gap;
        }
    }
}
